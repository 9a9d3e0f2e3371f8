/*
 * Shows numbered branding JPEGs from a folder beside the data path as splash images, or loads the
 * movie scene when there are none. Each loaded image goes onto the raw image before the animator's
 * show trigger fires; a click or the last splash activates the loading object.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Splash : MonoBehaviour {

	bool m_loadingAlready;
	DirectoryInfo m_dir;
	FileInfo[] m_files;
	int m_splashCount;

	public RawImage m_splashImage;
	public Animator m_animSplash;
	int m_splashToLoad;

	public GameObject m_loading_GO;

	void Awake()
	{
		Screen.fullScreen = true;
		Application.targetFrameRate = 100;
		Screen.showCursor = false;

		m_dir = new DirectoryInfo(Application.dataPath + "/../branding");
		// A missing folder gives an empty array, so the count is zero and the scene loads at once.
		m_files = m_dir.Exists ? m_dir.GetFiles ("*.jpg") : new FileInfo[0];
		m_splashCount = m_files.GetLength (0);
		Debug.Log ("Files count = " + m_splashCount);

		if (m_splashCount == 0) {
			LoadMenuScene ();
		} else {
			// Paths come from this 1-based counter, not from the names found, so three files mean
			// splash1 to splash3 must exist.
			m_splashToLoad = 1;
			StartCoroutine(LoadTexture ());
		}
	}

	void Update () {
		if (! m_loadingAlready && Input.GetMouseButtonDown (0)) {
			m_loadingAlready = true;
			m_loading_GO.SetActive (true);
		}
	}

	void LoadMenuScene()
	{
		Application.LoadLevel ("movie");
	}

	IEnumerator LoadTexture()
	{
		string filePath = "file://" + Application.dataPath + "/../branding/splash" + m_splashToLoad.ToString () + ".jpg";
		Debug.Log ("File path = " + filePath);


		WWW www = new WWW(filePath);
		yield return www;

		var texPic = www.texture;
		m_splashImage.texture = texPic;
		www.Dispose();

		m_animSplash.SetTrigger ("show");
	}

	public void TryLoadNextSplash()
	{
		m_splashToLoad += 1;

		// With two files, a third call sees 3 > 2 and loads nothing.
		if (m_splashToLoad > m_splashCount)
			return;

		StartCoroutine(LoadTexture ());
	}



	public void CheckLastSplash()
	{
		if (m_splashToLoad == m_splashCount) {
			// Setting the flag also stops a later click from activating the loading object again.
			m_loadingAlready = true;
			m_loading_GO.SetActive (true);
		}
	}
}
