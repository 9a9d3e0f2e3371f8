/*
 * Plays the intro movie texture and its audio, then loads the "menu" scene when a fixed timer runs
 * out or when the player clicks to skip.
 */
using UnityEngine;
using System.Collections;

public class Movie : MonoBehaviour 
{
	private MovieTexture m_movie = null;
	private AudioSource m_audio = null;
	private bool m_alreadyPlaying = false;
	private float m_startTimestamp;

	void Awake () 
	{
		// Asks for up to 100 frames per second.
		Application.targetFrameRate = 100;
	}

	void Start () 
	{
		var renderer = GetComponent <Renderer >();
		m_movie = renderer.material.mainTexture as UnityEngine.MovieTexture;

		m_audio = this.GetComponent <AudioSource >();

		m_startTimestamp = Time.time;

	}

	void LoadActualMenuScene()
	{
		Application.LoadLevel( "menu" );
	}
	
	// Update is called once per frame
	void Update () 
	{
		//check for touch or click input to skip the movie
		if( Input.GetMouseButtonDown(0) && ( Time.time > m_startTimestamp + 0.5f ))
		{
			// A click only skips once 0.5 s have passed since `Start`, and the renderer is hidden
			// before the scene loads.
			GetComponent <Renderer >().enabled = false;
			LoadActualMenuScene();
			return;
		}

		if( null != m_movie )
		{
			// `m_alreadyPlaying` makes sure playback and the end timer start only once, on the
			// first frame the texture is ready.
			if( m_movie.isReadyToPlay && !m_alreadyPlaying )
			{
				m_alreadyPlaying = true;
				m_movie.Play();
				m_audio.Play();
				StartCoroutine( FindEnd() );
			}
		}
	}

	IEnumerator FindEnd()
	{
		// A fixed 26.5 s timer ends the scene, not the movie's own length.
		yield return new WaitForSeconds( 26.5f );
		LoadActualMenuScene();
	}
}
