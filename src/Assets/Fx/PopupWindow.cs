/*
 * Runs the single modal popup whose message and buttons depend on a numeric ID. On Awake it
 * becomes the static Instance and checks saved progress for a finished tutorial, a newly unlocked
 * location, a picked memento or collected spins, opening at most one popup in that order of
 * priority. ShowPopup stores the ID, shows the root, then after 0.4 s sets the default buttons and
 * the ID-specific text and buttons. A yes click waits for the menu's button delay and then acts on
 * the stored m_ID. HidePopup clears and hides the children at once and deactivates the root 0.5 s
 * later, after firing the animator's "hide" trigger.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class PopupWindow : MonoBehaviour {

	/// <summary>
	/// ID of the popup now shown. ShowPopup sets it and InvokeOnClickYes reads it to choose the yes
	/// action.
	/// </summary>
	public int m_ID = 0;
	/// <summary>
	/// Page within a multi-step popup. ShowPopup resets it to 1, and only ID 1 advances it, to show
	/// a second tutorial message before closing.
	/// </summary>
	public int m_stage = 0;
	public GameObject m_popup_GO,m_yes_GO,m_no_GO,m_text_GO,m_tutor_GO,m_addCoins_GO;
	public static PopupWindow Instance{ get; private set; }

	string m_txt_ID_1_1 = "Congrats! You have successfully completed the tutorials";
	string m_txt_ID_1_2 = "Now lets untangle the couple and unite them!";
	string m_txt_ID_2 = "A new location is available !";
	string m_txt_ID_3 = "To unlock this location, please finish all levels before this";
	string m_txt_ID_4 = "This item requires more levels to get unlocked!";
	string m_txt_ID_5_1 = "Would you like to unlock levels with ";
	string m_txt_ID_5_2 = " coins ?";
	string m_txt_ID_6 = "Congrats! You have collected a photograph and unlocked an achievement";
	string m_txt_ID_7_1 = "Would you like to buy this item with ";
	string m_txt_ID_7_2 = " coins ?";
	string m_txt_ID_8 = "Are you sure you want \n to quit the game ?";
	string m_txt_ID_9 = "No network connection";
	string m_txt_ID_10 = "100 coins added !";
	string m_txt_ID_11 = "Thank you for the purchase!";
	string m_txt_ID_12 = "Billing not supported. Please try later.";
	string m_txt_ID_13 = "Oops..could not fetch item list. Please try later.";
	string m_txt_ID_14 = "Spins were collected. You can spin the wheel anytime !";
	string m_txt_ID_15 = "Game launches expired. Please contact us at support@studio.example";

	public Text m_text;
	public GameProgress m_gameProgressScript;
	public Animator m_animPopup;
	public Menu m_menuScript;
	public StoreScreen m_storeScreen;
	/// <summary>
	/// Becomes true as soon as ShowPopup starts, before its 0.4 s wait, and false at the start of
	/// HidePopup.
	/// </summary>
	public bool m_isVisible = false;

	void Awake()
	{
		Instance = this;

		CheckPopupAtStart();
	}

	// Use this for initialization
	void CheckPopupAtStart () {

		// The branch order sets the priority: if the tutorial is at stage 1 and a new location is
		// also flagged, only the tutorial popup opens. The location flag stays set for a later
		// Awake. Moving to stage 2 keeps the 50-coin reward from being granted again.
		if(m_gameProgressScript.GetTutorialStage() == 1)
		{
			m_gameProgressScript.AddTotalCoinsCollectedBy(50);
			m_gameProgressScript.SetTutorialStage(2);
			StartCoroutine(ShowPopup(1));
		}
		else if(m_gameProgressScript.GetNewLocationUnlocked() == 1)
		{
			StartCoroutine(ShowPopup(2));
		}
		else if(m_gameProgressScript.GetMementoPicked()==1)
		{
			StartCoroutine(ShowPopup(6));
		}
		else if(GameProgress.m_spinCollected && m_gameProgressScript.GetLevelsUnlocked()<7)
		{
			StartCoroutine(ShowPopup(14));
		}

		// Cleared whichever branch ran, so a spin collection is reported at most once. It is
		// dropped if another popup took priority or 7 or more levels are unlocked.
		GameProgress.m_spinCollected = false;
	}

	void InvokeLevel1UnlockFX()
	{
		m_menuScript.InvokeNewLevelUnlockFX();
	}

	public void OnClickYes()
	{
		m_menuScript.ClickCommonAction(m_yes_GO);
		// Invoke looks the method up by its string name, so renaming InvokeOnClickYes silently
		// breaks the yes button.
		Invoke("InvokeOnClickYes",m_menuScript.INVOKE_BUTTON_DELAY);

	}

	void InvokeOnClickYes()
	{
		switch(m_ID)
		{
			// tutorial
			case 1:
			// The first yes on the tutorial popup only swaps in the second message and keeps the
			// popup open. The second yes hides it and starts the level unlock effect 0.3 s later.
			if(m_stage==1)
			{
				m_stage = 2;
				m_text.text = m_txt_ID_1_2;
			}
			else
			{
				StartCoroutine(HidePopup());
				Invoke("InvokeLevel1UnlockFX",0.3f);
			}
			break;
			
			// new location is available
			case 2:
			// Clearing the saved flag keeps the next CheckPopupAtStart from showing this popup
			// again. The effect plays only on the location selection page and is started by its
			// string name.
			m_gameProgressScript.SetNewLocationUnlocked(0);
			StartCoroutine(HidePopup());
			if(m_menuScript.m_pageType == Menu.PAGE_TYPE.LOCATION_SELECTION)
			{
				StartCoroutine("LocationUnlockFX");
			}
			break;

			// to unlock this location...
			case 3:
			StartCoroutine(HidePopup());
			break;
			
		
			// this item require more levels...
			case 4:
			StartCoroutine(HidePopup());
			break;

			// unlock levels with coins
			case 5:
			StartCoroutine(HidePopup());
			break;
			
		
			// congrats you have collected a memento
			case 6:
			// Clears the memento flag so the popup does not return on the next Awake.
			m_gameProgressScript.SetMementoPicked(0);
			StartCoroutine(HidePopup());
			break;
			
		
			// buy this item..
			case 7:
			StartCoroutine(HidePopup());
			break;

			// Quit the game ?	
			case 8:
			// Quits without hiding the popup.
			Application.Quit();
			break;

			// no network
			case 9:
			StartCoroutine(HidePopup());
			break;

			// 100 coins added
			case 10:
			StartCoroutine(HidePopup());
			break;

			// thank u for the purchase
			case 11:
			StartCoroutine(HidePopup());
			break;

			// billing not supported
			case 12:
			StartCoroutine(HidePopup());
			break;

			// couldnt fetch item list
			case 13:
			StartCoroutine(HidePopup());
			break;

			// spins were collected
			case 14:
			StartCoroutine(HidePopup());
			break;

			case 15:
			Application.Quit();
			break;
		}
	}

	IEnumerator LocationUnlockFX()
	{
		AudioManagerMenu.Instance.PlayLocationUnlock();
		// Loads the effect prefab from Resources by name and destroys it 3 s later, while the
		// unlock sound plays.
		GameObject GO = (GameObject)Instantiate(Resources.Load("LocationUnlockFx"));
				
		yield return new WaitForSeconds(3f);

		Destroy(GO);
		

	}

	/// <summary>
	/// Dismisses any ID without touching saved flags. Saying no to ID 2 or 6 leaves its flag set,
	/// so that popup shows again on the next Awake.
	/// </summary>
	public void OnClickNo()
	{

		AudioManagerMenu.Instance.PlayBtnClick();
		StartCoroutine(HidePopup());
	}

	

	public IEnumerator ShowPopup(int ID)
	{
		AudioManagerMenu.Instance.PlayMemento();
		m_ID = ID;
		m_popup_GO.SetActive(true);
		m_isVisible = true;
		
		// The text and buttons are set only after this wait. m_ID is already updated, so a yes
		// during the wait acts on the new ID.
		yield return new WaitForSeconds (0.4f);

		// Defaults for every ID: yes, no and tutor shown, add-coins hidden. The cases below only
		// change what differs.
		m_yes_GO.SetActive(true);
		m_tutor_GO.SetActive(true);
		m_addCoins_GO.SetActive(false);
		m_no_GO.SetActive(true);
		m_stage = 1;

		switch(ID)
		{
			// tutorial
			case 1:
			m_text.text = m_txt_ID_1_1;
			break;

			// new location is available
			case 2:
			m_text.text = m_txt_ID_2;
			break;

			// to unlock this location...
			case 3:
			m_text.text = m_txt_ID_3;
			break;

			// this item require more levels...
			case 4:
			m_text.text = m_txt_ID_4;
			// On the level or location selection page, the yes button is swapped for the add-coins
			// button. Elsewhere ID 4 keeps the default yes and no buttons.
			if(m_menuScript.m_pageType == Menu.PAGE_TYPE.LEVEL_SELECTION || m_menuScript.m_pageType == Menu.PAGE_TYPE.LOCATION_SELECTION)
			{
				m_yes_GO.SetActive(false);
				m_addCoins_GO.SetActive(true);
			

				m_no_GO.SetActive(true);
			}
			break;

			// unlock levels
			case 5:
			m_no_GO.SetActive(true);
			break;

			// congrats you have collected a memento
			case 6:
			m_text.text = m_txt_ID_6;
			break;

			// buy this item
			case 7:
			m_no_GO.SetActive(true);
			break;

			// Quit the game ?
			case 8:
			m_text.text = m_txt_ID_8;
			m_no_GO.SetActive(true);
			break;

			// no network
			case 9:
			m_text.text = m_txt_ID_9;
			break;

			// 100 coins added
			case 10:
			m_text.text = m_txt_ID_10;
			break;

			// thank u for the purchase
			case 11:
			m_text.text = m_txt_ID_11;
			break;

			// billing not supported
			case 12:
			m_text.text = m_txt_ID_12;
			break;

			// couldnt fetch item list
			case 13:
			m_text.text = m_txt_ID_13;
			break;

			// spins were collected
			case 14:
			m_no_GO.SetActive(true);
			m_text.text = m_txt_ID_14;
			break;

			// app expired
			case 15:
			// Hiding no leaves yes, which quits, as the only choice.
			m_no_GO.SetActive(false);
			m_text.text = m_txt_ID_15;
			break;
		}
		// The text object is turned on only after its text has been set.
		m_text_GO.SetActive(true);
	}

	public IEnumerator HidePopup()
	{
		m_isVisible = false;
		m_text.text = string.Empty;
		m_text_GO.SetActive(false);
		m_yes_GO.SetActive(false);
		m_no_GO.SetActive(false);
		m_tutor_GO.SetActive(false);
		m_addCoins_GO.SetActive(false);
		// The root stays active for 0.5 s after the "hide" trigger so the animator can play before
		// the object is switched off.
		m_animPopup.SetTrigger("hide");
		yield return new WaitForSeconds(0.5f);
		m_popup_GO.SetActive(false);
	}

	public void OnClickAddCoins()
	{
		// Hides the popup, then calls InvokeStoreScreen by name after 0.15 s.
		StartCoroutine(HidePopup());
		Invoke("InvokeStoreScreen",0.15f);
	}

	void InvokeStoreScreen()
	{
	}
}
