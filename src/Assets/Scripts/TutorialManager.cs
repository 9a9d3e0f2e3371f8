/*
 * Drives the in-level tutorials. CheckTutorialLevel picks what to show from the current level: a
 * fullscreen image for levels -1 and 0, or an instantiated prefab for a handful of specific
 * levels. While a level prefab is up, battery colliders stay disabled until DestroyTutorial
 * wobbles its OK sprite, plays the hide trigger and re-enables them. Level 0 also spawns two
 * region boxes that ManageRegions shows and hides by tap count, and the fullscreen play button
 * staggers hiding the image, showing a world canvas and showing a hand pointer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour {

	public Game m_gameScript;

	public GameObject m_tut_GO;
	/// <summary>
	/// Set when a tutorial appears and cleared when it is dismissed; DestroyTutorial checks it so a
	/// dismissal runs only once.
	/// </summary>
	public bool m_tutShown;
	public Button m_chargerBtn;
	Animator m_anim;

	public GameObject m_tutFullscreen_GO;
	public Animator m_animTutFullscreen;
	public Image m_tutFullscreenImage;
	public GameObject m_btnPlay_GO;
	/// <summary>
	/// Serves as both the total button wobble time (two halves) and the delay before hiding the
	/// fullscreen tutorial, so the hide starts as the wobble ends.
	/// </summary>
	public float INVOKE_BUTTON_DELAY = 0.25f;
	public GameObject m_canvasWorldTut1_GO;

	GameObject m_tut_region_hor_GO;
	GameObject m_tut_region_ver_GO;

	Animator m_animTutHor;
	Animator m_animTutVer;

	public Text m_txtCanvasTut;
	string m_strTut_2 = "Tap the\nbattery to see\nthe influence\nregion";

	public void CheckTutorialLevel()
	{		
		// The charger button appears only once a battery has been charged, and only from level 17
		// on.
		if (PlayerPrefs.GetInt (GameProgress.KEY_BATTERY_CHARGED_ONCE) == 1 && GameProgress.m_currentLevel >= 17)
			m_chargerBtn.gameObject.SetActive (true);

		// Levels above 0 use neither the fullscreen image nor the world canvas, so both are
		// removed at once.
		if (GameProgress.m_currentLevel > 0) {
			DestroyFullscreenTut ();
			DestroyWorldCanvas ();
		}

		// A tutorial appears only when the current objective is 1 or lower.
		if (GameProgress.m_currentObjective > 1)
			return;

		string tutPath = "Tutorial/Prequel/";
		string prefabPath;
		if (GameProgress.m_currentLevel <= 0)
			prefabPath = "Prefabs/Tutorial/Prequel/";
		else
			prefabPath = "Prefabs/Tutorial/Levels/";
			
		switch(GameProgress.m_currentLevel)
		{
		case -1:
			m_tutFullscreenImage.sprite = Resources.Load<Sprite> (tutPath + "tut_attraction");
			m_tutFullscreen_GO.SetActive (true);
			m_tutShown = true;
			break;
		case 0:
			m_txtCanvasTut.text = m_strTut_2;
			m_tutFullscreenImage.sprite = Resources.Load<Sprite> (tutPath + "tut_region");
			m_tutFullscreen_GO.SetActive (true);

			// Both boxes are kept for ManageRegions, and their animators are kept for the out
			// trigger in HideTutRegionHor and HideTutRegionVer.
			m_tut_region_ver_GO = (GameObject) Instantiate (Resources.Load (prefabPath + "tut_region_box_ver"));
			m_tut_region_hor_GO = (GameObject) Instantiate (Resources.Load (prefabPath + "tut_region_box_hor"));
			m_animTutHor = m_tut_region_hor_GO.GetComponent <Animator> ();
			m_animTutVer = m_tut_region_ver_GO.GetComponent <Animator> ();
			m_tutShown = true;
			break;
		case 6:
			m_tut_GO = (GameObject) Instantiate (Resources.Load (prefabPath + "tut_insulator"));
			m_tutShown = true;
			break;
		case 17:
			m_tut_GO = (GameObject) Instantiate (Resources.Load (prefabPath + "tut_battery_volts"));
			m_tutShown = true;
			break;
		case 23:
			m_tut_GO = (GameObject) Instantiate (Resources.Load (prefabPath + "tut_conductor_single"));
			m_tutShown = true;
			break;
		case 39:
			m_tut_GO = (GameObject) Instantiate (Resources.Load (prefabPath + "tut_semiconductor"));
			m_tutShown = true;
			break;
		case 46:
			m_tut_GO = (GameObject) Instantiate (Resources.Load (prefabPath + "tut_lone_charge"));
			m_tutShown = true;
			break;
		case 54:
			m_tut_GO = (GameObject) Instantiate (Resources.Load (prefabPath + "tut_cage"));
			m_tutShown = true;
			break;
		}

		// Applies only to level prefabs: the show trigger fires after 2 s, and batteries stop
		// taking clicks until WobbleOKSprite turns their colliders back on.
		if (m_tutShown && GameProgress.m_currentLevel > 0) {
			Invoke ("ActivateTutGO", 2.0f);
			m_anim = m_tut_GO.GetComponent <Animator> ();
			ToggleBatteryColliders (false);
		}
	}

	/// <summary>
	/// Expects the level 0 boxes to exist. Taps 1, 3, 5, 7 and 9 show the ver box at x 3, the ver
	/// box at x -3, the hor box at y 3, the hor box at y -3 and the ver box at x 3 again. Each
	/// following even tap hides that box, and taps above 10 do nothing.
	/// </summary>
	public void ManageRegions(int tapCount)
	{
		if (tapCount == 1) {
			m_tut_region_ver_GO.SetActive (true);
			m_tut_region_ver_GO.transform.position = new Vector3 (3.0f, 0.0f, 0.0f);
		} else if (tapCount == 2) {
			StartCoroutine (HideTutRegionVer ());
		} else if (tapCount == 3) {
			m_tut_region_ver_GO.SetActive (true);
			m_tut_region_ver_GO.transform.position = new Vector3 (-3.0f, 0.0f, 0.0f);
		} else if (tapCount == 4) {
			StartCoroutine (HideTutRegionVer ());
		} else if (tapCount == 5) {
			m_tut_region_hor_GO.SetActive (true);
			m_tut_region_hor_GO.transform.position = new Vector3 (0.0f, 3.0f, 0.0f);
		} else if (tapCount == 6) {
			StartCoroutine (HideTutRegionHor ());
		} else if (tapCount == 7) {
			m_tut_region_hor_GO.SetActive (true);
			m_tut_region_hor_GO.transform.position = new Vector3 (0.0f, -3.0f, 0.0f);
		} else if (tapCount == 8) {
			StartCoroutine (HideTutRegionHor ());
		} else if (tapCount == 9) {
			m_tut_region_ver_GO.SetActive (true);
			m_tut_region_ver_GO.transform.position = new Vector3 (3.0f, 0.0f, 0.0f);
		} else if (tapCount == 10) {
			StartCoroutine (HideTutRegionVer ());
		}
	}

	IEnumerator HideTutRegionHor()
	{
		m_animTutHor.SetTrigger ("out");
		// Waits before deactivating so the out animation can finish playing.
		yield return new WaitForSeconds (1);
		m_tut_region_hor_GO.SetActive (false);
	}

	IEnumerator HideTutRegionVer()
	{
		m_animTutVer.SetTrigger ("out");
		yield return new WaitForSeconds (1);
		m_tut_region_ver_GO.SetActive (false);
	}

	public void DestroyWorldCanvas()
	{
		if (null != m_canvasWorldTut1_GO) {
			Destroy (m_canvasWorldTut1_GO);
		}
	}

	public void OnClickTutFullscreenPlay()
	{
		AudioManagerIngame.Instance.PlayBtnClick ();

		StartCoroutine (WobbleButton (m_btnPlay_GO));
		Invoke ("InvokeHideFullscreenTut", INVOKE_BUTTON_DELAY);
	}

	void InvokeHideFullscreenTut()
	{
		m_tutShown = false;

		m_animTutFullscreen.SetTrigger ("out");

		// Staggered so the world canvas appears at 0.5 s and the hand at 1 s, and the fullscreen
		// object is destroyed at 1.5 s, after its out animation.
		Invoke ("DestroyFullscreenTut", 1.5f);
		Invoke ("ShowHandPointer", 1.0f);
		Invoke ("ShowTutCanvas", 0.5f);
	}

	void ShowHandPointer()
	{
		Hints hintsScript = GameObject.Find ("Hints").GetComponent <Hints>();
		if (null != hintsScript)		
			hintsScript.ShowTutHandPointer ();
	}

	void ShowTutCanvas()
	{
		AudioManagerIngame.Instance.PlayPsychoMovement ();
		m_canvasWorldTut1_GO.SetActive (true);
	}

	void DestroyFullscreenTut ()
	{
		Destroy (m_tutFullscreen_GO);
	}

	void ActivateTutGO()
	{		
		if (null != m_anim) {
			m_anim.SetTrigger ("show");
		}
	}

	public void DestroyTutorial()
	{
		if (!m_tutShown)
			return;

		m_tutShown = false;

		StartCoroutine (WobbleOKSprite ());
	}

	public IEnumerator AnimateHandToCharger(GameObject battery_GO)
	{
		m_tutShown = true;
		m_chargerBtn.gameObject.SetActive (true);
		// The hand starts 20 pixels in from the bottom-left screen corner.
		var startPos = Camera.main.ScreenToWorldPoint (new Vector2 (20, 20));
		GameObject hand_GO = (GameObject) Instantiate (Resources.Load ("Prefabs/Tutorial/Prequel/tut_hand_pointer"), startPos, Quaternion.identity);
		hand_GO.GetComponent <SpriteRenderer> ().enabled = true;
		yield return new WaitForSeconds (0.5f);

		var lerp = 0.0f;
		var elapsedTime = 0.0f;
		var totalTime = 1.0f;
		startPos = hand_GO.transform.position;
		Vector3 targetPos = battery_GO.transform.position;

		// Each pass eases the hand from startPos to the battery over 1 s, waits 1 s, then jumps
		// back to startPos. The pref is checked only between passes, so the hand can stay up to
		// about 2 s after charging.
		while (PlayerPrefs.GetInt (GameProgress.KEY_BATTERY_CHARGED_ONCE) == 0) {
			// lerp
			elapsedTime = 0.0f;
			while (elapsedTime < totalTime) {
				elapsedTime += Time.deltaTime;
				if (elapsedTime > totalTime)
					elapsedTime = totalTime;

				lerp = elapsedTime / totalTime;
				lerp = lerp*lerp*(3f-2f*lerp);
				hand_GO.transform.position = Vector3.Lerp (startPos, targetPos, lerp);

				yield return null;
			}
			yield return new WaitForSeconds (1.0f);
		}

		m_tutShown = false;
		Destroy (hand_GO);
	}

	IEnumerator WobbleButton(GameObject btn)
	{
		RectTransform rect = btn.GetComponent <RectTransform> ();
		var startScale = rect.localScale;
		var endScale = startScale + new Vector3 (0.13f, -0.13f, 0);

		var elapsedTime = 0.0f;
		var halfTime = INVOKE_BUTTON_DELAY*0.5f;
		float lerp;
		// Equality works as the exit because elapsedTime is clamped to exactly halfTime. The scale
		// grows x by 0.13 and shrinks y by 0.13, then returns; with a halfTime of 0, both loops
		// are skipped.
		while (elapsedTime != halfTime) {
			elapsedTime += Time.deltaTime;
			if (elapsedTime >= halfTime)
				elapsedTime = halfTime;

			lerp = elapsedTime / halfTime;
			rect.localScale = Vector3.Lerp (startScale, endScale, lerp);

			yield return null;
		}			
		elapsedTime = 0.0f;

		while (elapsedTime != halfTime) {
			elapsedTime += Time.deltaTime;
			if (elapsedTime >= halfTime)
				elapsedTime = halfTime;

			lerp = elapsedTime / halfTime;
			rect.localScale = Vector3.Lerp (endScale, startScale, lerp);

			yield return null;
		}			

		rect.localScale = startScale;
	}

	IEnumerator WobbleOKSprite()
	{
		// Needs a child named tut_btn_ok under m_tut_GO.
		GameObject btnGO = m_tut_GO.transform.Find ("tut_btn_ok").gameObject;
		var startScale = btnGO.transform.localScale;
		var endScale = startScale + new Vector3 (0.13f, -0.13f, 0);

		var elapsedTime = 0.0f;
		var halfTime = INVOKE_BUTTON_DELAY*0.5f;
		float lerp;
		while (elapsedTime != halfTime) {
			elapsedTime += Time.deltaTime;
			if (elapsedTime >= halfTime)
				elapsedTime = halfTime;

			lerp = elapsedTime / halfTime;
			btnGO.transform.localScale = Vector3.Lerp (startScale, endScale, lerp);

			yield return null;
		}			
		elapsedTime = 0.0f;

		while (elapsedTime != halfTime) {
			elapsedTime += Time.deltaTime;
			if (elapsedTime >= halfTime)
				elapsedTime = halfTime;

			lerp = elapsedTime / halfTime;
			btnGO.transform.localScale = Vector3.Lerp (endScale, startScale, lerp);

			yield return null;
		}			

		btnGO.transform.localScale = startScale;

		// proceed
		AudioManagerIngame.Instance.PlayCurtainSlide ();
		// Restores the battery input removed in CheckTutorialLevel; the 1 s destroy delay leaves
		// time for the hide animation.
		ToggleBatteryColliders (true);
		if (null != m_anim) {
			m_anim.SetTrigger ("hide");
		}
		Destroy (m_tut_GO, 1.0f);
	}

	void ToggleBatteryColliders(bool toggle)
	{
		// Each battery in the list must carry a BoxCollider2D.
		foreach (GameObject battery in m_gameScript.m_listBattery) {
			battery.GetComponent<BoxCollider2D> ().enabled = toggle;
		}
	}
}
