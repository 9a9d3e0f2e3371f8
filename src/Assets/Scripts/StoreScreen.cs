/*
 * Runs the customisation store screen. It reads the selected hair, eyewear and neck items for the
 * red and blue characters from GameProgress, loads the matching sprites from Resources, and
 * applies a new pick only when the player's unlocked level count meets that item's threshold.
 * Every pick sets the same item on both characters, saves PlayerPrefs and redraws both previews
 * through SetChargeImages. The three category buttons scroll one RectTransform to fixed offsets
 * with an eased coroutine, and a shared sliding flag drops clicks while a scroll is running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StoreScreen : MonoBehaviour {

	const int MAX_HAIR = 7;
	const int MAX_EYE = 6;
	const int MAX_NECK = 6;

	GameProgress m_gameProgressScript;

	public Image m_redHair;
	public Image m_blueHair;
	public Image m_redSpecs;
	public Image m_blueSpecs;
	public Image m_redNeck;
	public Image m_blueNeck;

	public Text m_txtTitle;

	public GameObject m_redCharge_GO;
	public GameObject m_blueCharge_GO;

	public ChargeMenu m_redChargeScript;
	public ChargeMenu m_blueChargeScript;

	public RectTransform m_rectCustom;

	public Menu m_menuScript;

	string m_strTitleCustom = "Customisation";

	bool m_customSliding = false;

	/// <summary>
	/// The index is the item number and the value is the unlocked level count it needs; item 0
	/// needs 0, so the default is always available. For example, hair 3 needs 20, so with 19 levels
	/// unlocked OnClickHairPack shows the popup instead.
	/// </summary>
	int [] m_hairLevelNeeded = new int [] { 0, 4, 12, 20, 30, 42, 52, 400 };
	int [] m_eyeLevelNeeded = new int [] { 0, 6, 15, 24, 34, 45, 54 };
	int [] m_neckLevelNeeded = new int [] { 0, 10, 18, 28, 38, 48, 56 };

	void Awake()
	{
		// Looked up in Awake so it is ready before Start calls SetChargeImages; the scene needs an
		// object named GameProgress that carries this component.
		m_gameProgressScript = GameObject.Find ("GameProgress").GetComponent <GameProgress> ();
	}

	void Start () {
		SetChargeImages ();
	}

	public void SetChargeImages()
	{
		SetFemaleImages ();
		SetMaleImages ();
	}

	/// <summary>
	/// Hair is always loaded, including number 0, while eyewear or neck number 0 hides that image
	/// instead of loading a sprite. Paths take the form Charges/Red/&lt;folder&gt;/&lt;number&gt;.
	/// </summary>
	void SetFemaleImages()
	{
		int hairNum, eyeNum, neckNum;
		string spritePath;

		hairNum = m_gameProgressScript.GetFemaleHair ();

		spritePath = "Charges/Red/Hair/" + hairNum.ToString ();
		m_redHair.sprite = Resources.Load<Sprite> (spritePath);

		eyeNum = m_gameProgressScript.GetFemaleEye ();
		if (eyeNum != 0) {
			spritePath = "Charges/Red/Specs/" + eyeNum.ToString ();
			m_redSpecs.sprite = Resources.Load<Sprite> (spritePath);
			m_redSpecs.gameObject.SetActive (true);
		} else {
			m_redSpecs.gameObject.SetActive (false);
		}

		neckNum = m_gameProgressScript.GetFemaleNeck ();
		if (neckNum != 0) {
			spritePath = "Charges/Red/Neck/" + neckNum.ToString ();
			m_redNeck.sprite = Resources.Load<Sprite> (spritePath);
			m_redNeck.gameObject.SetActive (true);
		} else {
			m_redNeck.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Mirrors SetFemaleImages, reading the male selections into the blue images under
	/// Charges/Blue.
	/// </summary>
	void SetMaleImages()
	{
		int hairNum, eyeNum, neckNum;
		string spritePath;

		hairNum = m_gameProgressScript.GetMaleHair ();

		spritePath = "Charges/Blue/Hair/" + hairNum.ToString ();
		m_blueHair.sprite = Resources.Load<Sprite> (spritePath);

		eyeNum = m_gameProgressScript.GetMaleEye ();
		if (eyeNum != 0) {
			spritePath = "Charges/Blue/Specs/" + eyeNum.ToString ();
			m_blueSpecs.sprite = Resources.Load<Sprite> (spritePath);
			m_blueSpecs.gameObject.SetActive (true);
		} else {
			m_blueSpecs.gameObject.SetActive (false);
		}

		neckNum = m_gameProgressScript.GetMaleNeck ();
		if (neckNum != 0) {
			spritePath = "Charges/Blue/Neck/" + neckNum.ToString ();
			m_blueNeck.sprite = Resources.Load<Sprite> (spritePath);
			m_blueNeck.gameObject.SetActive (true);
		} else {
			m_blueNeck.gameObject.SetActive (false);
		}
	}

	public void OnClickCustomRestore()
	{
		AudioManagerMenu.Instance.PlayBtnClick ();

		m_gameProgressScript.SetFemaleHair (0);
		m_gameProgressScript.SetMaleHair (0);
		m_gameProgressScript.SetFemaleEye (0);
		m_gameProgressScript.SetMaleEye (0);
		m_gameProgressScript.SetFemaleNeck (0);
		m_gameProgressScript.SetMaleNeck (0);

		// PlayerPrefs.Save writes pending preference changes to storage right away, so the reset
		// survives quitting.
		PlayerPrefs.Save ();

		SetChargeImages ();
	}

	public void OnClickHairPack(int hairNum)
	{
		AudioManagerMenu.Instance.PlayBtnClick ();

		// MAX_HAIR skips the level check, so its 400 entry is never consulted; any other number is
		// used as an index into the table and must be 0..7.
		if (hairNum == MAX_HAIR || m_gameProgressScript.GetLevelsUnlocked () >= m_hairLevelNeeded [hairNum]) {
			SetHairPack (hairNum);
		} else {
			StartCoroutine (PopupWindow.Instance.ShowPopup (4));
		}
	}

	void SetHairPack(int hairNum)
	{
		m_gameProgressScript.SetFemaleHair (hairNum);
		m_gameProgressScript.SetMaleHair (hairNum);

		PlayerPrefs.Save ();

		SetChargeImages ();
	}

	public void OnClickEyePack(int eyeNum)
	{
		AudioManagerMenu.Instance.PlayBtnClick ();

		// The value 7 short-circuits before indexing; any other value indexes the seven-entry
		// table and must be 0..6.
		if (eyeNum == 7 || m_gameProgressScript.GetLevelsUnlocked () >= m_eyeLevelNeeded [eyeNum]) {
			SetEyePack (eyeNum);
		} else {
			StartCoroutine (PopupWindow.Instance.ShowPopup (4));
		}
	}

	void SetEyePack(int eyeNum)
	{
		m_gameProgressScript.SetFemaleEye (eyeNum);
		m_gameProgressScript.SetMaleEye (eyeNum);

		PlayerPrefs.Save ();

		SetChargeImages ();
	}

	public void OnClickNeckPack(int neckNum)
	{
		AudioManagerMenu.Instance.PlayBtnClick ();

		if (neckNum == 7 || m_gameProgressScript.GetLevelsUnlocked () >= m_neckLevelNeeded [neckNum]) {
			SetNeckPack (neckNum);
		} else {
			StartCoroutine (PopupWindow.Instance.ShowPopup (4));
		}
	}

	void SetNeckPack(int neckNum)
	{
		m_gameProgressScript.SetFemaleNeck (neckNum);
		m_gameProgressScript.SetMaleNeck (neckNum);

		PlayerPrefs.Save ();

		SetChargeImages ();
	}


	public void SelectStartPage()
	{
		m_txtTitle.text = m_strTitleCustom;
	}

	public void HideCharges()
	{
		m_redCharge_GO.SetActive (false);
		m_blueCharge_GO.SetActive (false);
	}

	public void OnClickBtnEye()
	{
		// Ignores the click while SlideCustomToPos is running, so two coroutines never write the
		// position at the same time.
		if (m_customSliding)
			return;

		AudioManagerMenu.Instance.PlaySpinBtnClick ();
		StartCoroutine(SlideCustomToPos (new Vector2(0, -1221)));
	}

	public void OnClickBtnHair()
	{
		if (m_customSliding)
			return;

		AudioManagerMenu.Instance.PlaySpinBtnClick ();
		StartCoroutine(SlideCustomToPos (new Vector2(0, -3922)));
	}

	public void OnClickBtnDress()
	{
		if (m_customSliding)
			return;		

		AudioManagerMenu.Instance.PlaySpinBtnClick ();
		StartCoroutine(SlideCustomToPos (new Vector2(0, 1572)));
	}

	IEnumerator SlideCustomToPos(Vector2 targetPos)
	{
		m_customSliding = true;

		var startPos = m_rectCustom.anchoredPosition;
		var elapsedTime = 0.0f;
		var totalTime = 0.5f;
		float lerpValue = 0.0f;

		// Time is clamped to totalTime so the last frame lands exactly on targetPos. Smoothstep
		// t*t*(3-2t) eases both ends: at 0.125 s, t=0.25 gives 0.156, and at 0.25 s, t=0.5 gives
		// 0.5.
		while (elapsedTime < totalTime) {
			elapsedTime += Time.deltaTime;
			if (elapsedTime > totalTime)
				elapsedTime = totalTime;

			lerpValue = elapsedTime / totalTime;
			lerpValue = lerpValue*lerpValue*(3f-2f*lerpValue);
			m_rectCustom.anchoredPosition = Vector2.Lerp (startPos, targetPos, lerpValue);

			yield return null;
		}			

		m_customSliding = false;
	}
}
