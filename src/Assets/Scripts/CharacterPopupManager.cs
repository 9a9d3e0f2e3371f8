/*
 * Shows a timed character cameo on six specific levels while objective 1 is current. Awake decides
 * whether to run, then a chain of Invoke delays plays the portal sound and effect, fills in the
 * dialogue, shows the canvas and spawns a character that grows, waits, shrinks and is destroyed.
 * The level number picks both the dialogue line and the character type. m_char_GO is shared by the
 * create and scaling steps.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CharacterPopupManager : MonoBehaviour {

	/// <summary>
	/// Level numbers compared with GameProgress.m_currentLevel; each pair picks one character type,
	/// and each level picks its own dialogue line.
	/// </summary>
	private const int CONDUCTOR_LEVEL_1 = 9;
	private const int CONDUCTOR_LEVEL_2 = 18;
	private const int SEMICONDUCTOR_LEVEL_1 = 12;
	private const int SEMICONDUCTOR_LEVEL_2 = 20;
	private const int LONECHARGE_LEVEL_1 = 25;
	private const int LONECHARGE_LEVEL_2 = 35;
	
	public GameObject m_canvasCharacter_GO;
	private GameObject m_portalFx_GO;
	/// <summary>
	/// Holds the spawned character so both scaling coroutines and the final Destroy act on the same
	/// object.
	/// </summary>
	private GameObject m_char_GO;

	// strings
	public Text m_txtDialogue;
	private string m_strCond_1 = "Howdy! I meet new people in Kitchen, but I don’t cook for you";
	private string m_strCond_2 = "oh! I made you wait so long, let’s meet up in Level 23";

	private string m_strSemiCond_1 = "I hate intruders who peek in to my Bathroom";
	private string m_strSemiCond_2 = "Your curiosity to sneak peek makes us meet in Level 39";

	private string m_strLone_1 = "You are so attractive. Do you wish to see my Bedroom ?";
	private string m_strLone_2 = "You are pulled towards me, lets meet in Level 46";

	// position of character
	private Vector3 m_charPos = new Vector3(14.21f, 2.43f, 0.0f);

	void Awake(){
		// On any other level or objective, the canvas and this object are removed, so nothing is
		// ever scheduled.
		if (CheckCharacterPopup() && GameProgress.m_currentObjective ==  1) {
			Invoke ("InvokeShowAll", 7.0f);
		}
		else{
			Destroy(m_canvasCharacter_GO);
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Timings from here: the character is created at +1.5s, the canvas shows at +2s and is
	/// destroyed at +7s, so the dialogue stays up about five seconds.
	/// </summary>
	void InvokeShowAll(){
		AudioManagerIngame.Instance.PlayPortalEntry ();
		SetDialogueText ();
		m_portalFx_GO = (GameObject) Instantiate (Resources.Load ("PortalFx"));
		Invoke ("InvokeShowCanvas", 2.0f);
		Destroy (m_canvasCharacter_GO, 7f);
		CreateCharacter ();
	}

	void CreateCharacter(){
		// A level outside these cases creates no character, but Awake already filters such levels
		// out.
		switch (GameProgress.m_currentLevel) {
			case CONDUCTOR_LEVEL_1:
			case CONDUCTOR_LEVEL_2:
				Invoke("InvokeCreateConductor", 1.5f);
				break;
			case SEMICONDUCTOR_LEVEL_1:
			case SEMICONDUCTOR_LEVEL_2:
				Invoke("InvokeCreateSemiConductor", 1.5f);
				break;
			case LONECHARGE_LEVEL_1:
			case LONECHARGE_LEVEL_2:
				Invoke("InvokeCreateLoneCharge", 1.5f);
				break;
		}
	}

	bool CheckCharacterPopup(){

		bool result = false;

		if (GameProgress.m_currentLevel == CONDUCTOR_LEVEL_1 || GameProgress.m_currentLevel== CONDUCTOR_LEVEL_2) {
			result = true;
		}
		if (GameProgress.m_currentLevel == SEMICONDUCTOR_LEVEL_1 || GameProgress.m_currentLevel == SEMICONDUCTOR_LEVEL_2) {
			result = true;
		}
		if (GameProgress.m_currentLevel == LONECHARGE_LEVEL_1 || GameProgress.m_currentLevel == LONECHARGE_LEVEL_2) {
			result = true;
		}		
		return result;
	}

	void InvokeCreateConductor(){
		ConductorBase newChar = new ConductorSingle (1, 1);
		newChar.TriggerIntroAnim ();
		m_char_GO = newChar.m_GO;
		m_char_GO.transform.position = m_charPos;
		StartCoroutine (ScaleUpChar ());
		Invoke ("InvokeScaleDownChar", 5.0f);
	}

	void InvokeCreateSemiConductor(){
		SemiconductorBase newChar = new SemiconductorSingle (1, 1);
		newChar.TriggerIntroAnim ();
		m_char_GO = newChar.m_GO;
		m_char_GO.transform.position = m_charPos;
		StartCoroutine (ScaleUpChar ());
		Invoke ("InvokeScaleDownChar", 5.0f);
	}

	void InvokeCreateLoneCharge(){
		// gameobject for ligt field is not required
		// so destroy
		int chargeType = 1;		// 1 = +ve
		// Level 25 keeps the positive charge; level 35 switches it to negative.
		if (GameProgress.m_currentLevel == LONECHARGE_LEVEL_2) {
			chargeType = 2;		//2 = -ve
		}
		LoneChargeBase newChar = new LoneChargeStatic (1, 1, chargeType, 0.5f);
		Destroy (newChar.m_fieldGO);

		m_char_GO = newChar.m_GO;
		m_char_GO.transform.position = m_charPos;
		StartCoroutine (ScaleUpChar ());
		Invoke ("InvokeScaleDownChar", 5.0f);
	}

	IEnumerator ScaleUpChar(){
		float scale = 0.2f;
		float maxScale = 2.0f;
		// At 4 units per second, growing from 0.2 to 2.0 takes about 0.45s; Mathf.Min lands scale
		// exactly on maxScale, so the equality test ends the loop.
		while (scale != maxScale) {
			scale += Time.deltaTime * 4;
			scale = Mathf.Min(scale, maxScale);
			m_char_GO.transform.localScale = new Vector3(scale, scale, scale);
			yield return null;
		}
	}

	// invoked to scale the character down
	void InvokeScaleDownChar(){

		StartCoroutine (ScaleDownChar ());
	}

	IEnumerator ScaleDownChar(){
		float scale = 2.0f;
		float minScale = 0.1f;
		// Mathf.Max lands exactly on minScale; shrinking from 2.0 to 0.1 takes about 0.475s before
		// the character is destroyed.
		while (scale != minScale) {
			scale -= Time.deltaTime * 4;
			scale = Mathf.Max(scale, minScale);
			m_char_GO.transform.localScale = new Vector3(scale, scale, scale);
			yield return null;
		}
		Destroy (m_char_GO);
	}

	// some method to show canvas after particle burst 
	// game started after canvas is visible. so not enabled in the inspector
	// get the canvas to SetActive(true)
	void InvokeShowCanvas() {
		m_canvasCharacter_GO.SetActive (true);
	}

	void SetDialogueText(){
		// Uses the same level cases as CreateCharacter, so the text matches the character shown.
		switch (GameProgress.m_currentLevel) {
			case CONDUCTOR_LEVEL_1:		m_txtDialogue.text = m_strCond_1;		break;
			case CONDUCTOR_LEVEL_2:		m_txtDialogue.text = m_strCond_2;		break;
			case SEMICONDUCTOR_LEVEL_1:	m_txtDialogue.text = m_strSemiCond_1;	break;
			case SEMICONDUCTOR_LEVEL_2:	m_txtDialogue.text = m_strSemiCond_2;	break;
			case LONECHARGE_LEVEL_1:	m_txtDialogue.text = m_strLone_1;		break;
			case LONECHARGE_LEVEL_2:	m_txtDialogue.text = m_strLone_2;		break;
		}
	}

}
