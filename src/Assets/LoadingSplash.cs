/*
 * Loads the scene named "movie" when `LoadMenuScene` is called.
 */
using UnityEngine;

public class LoadingSplash : UnityEngine.MonoBehaviour
{
	public void LoadMenuScene()
	{
		UnityEngine.Application.LoadLevel( "movie" );
	}
}
