/*
 * Draws a smoothed frame rate across the top of the screen.
 */
using UnityEngine;

public class Fps : MonoBehaviour {
	
	private float deltaTime ;
	
	void Update(){
		// Moving average: each frame moves the stored delta 10% toward the latest frame time.
		this.deltaTime += ((Time.deltaTime - this.deltaTime) * 0.1f);
	}
	
	void OnGUI(){
		int w = Screen.width, h = Screen.height;
		GUIStyle style = new GUIStyle();
		// for 480x320, height = 6, hence y position =  2% of screen.
		Rect rect = new Rect(0, 0, w, h * 2 / 100);
		
		
		style.alignment = TextAnchor.UpperCenter;
		style.fontSize = h * 2 / 100;
		style.normal.textColor = new Color (0.0f, 0.0f, 0.5f, 1.0f);
		float fps = 1.0f / deltaTime;
		string text = fps.ToString();
		GUI.Label(rect, text, style);
	}
}
