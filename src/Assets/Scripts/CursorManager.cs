/*
 * Keeps a single cursor manager alive across scenes that applies the saved cursor choice and
 * cycles it on each right-button release, storing the choice in PlayerPrefs.
 */
using UnityEngine;

public class CursorManager : MonoBehaviour {

	private const int TOTAL_CURSORS = 5;

	public Texture2D[] cursorTexture = new Texture2D[TOTAL_CURSORS];

	private static CursorManager _instance = null;

	void Awake() {
		if (null == _instance) {

			Screen.showCursor = true;

			_instance = this;
			DontDestroyOnLoad(this.gameObject);
		}
		else if (_instance != this) {
			Destroy(this.gameObject);
		}

	}

	void Start(){
		SetCursor ();
	}

	void Update(){

		if(Input.GetMouseButtonUp(1)){
			// A missing key reads as 0, so the first click gives cursor 1; after 5 it wraps to 1.
			int cursorNo = PlayerPrefs.GetInt (GameProgress.KEY_CURSOR_NUMBER);
			cursorNo += 1;
			if(cursorNo > TOTAL_CURSORS){
				cursorNo = 1;
			}
			PlayerPrefs.SetInt (GameProgress.KEY_CURSOR_NUMBER, cursorNo);
			SetCursor();
		}
	}

	void SetCursor(){
		// change cursor
		int cursorNo = 1;	// default cursor no . 1
		if (!PlayerPrefs.HasKey (GameProgress.KEY_CURSOR_NUMBER)) {
			cursorNo = 1;
		} else {
			cursorNo = PlayerPrefs.GetInt (GameProgress.KEY_CURSOR_NUMBER);
		}

		// Clamping keeps stored values within 1 to 5 before the 1-based number indexes the 0-based
		// array.
		cursorNo = Mathf.Clamp (cursorNo, 1, TOTAL_CURSORS);
		Cursor.SetCursor (cursorTexture [cursorNo - 1], Vector2.zero, CursorMode.Auto);
	}

}
