/*
 * Drives the in-game HUD, the pause panel and the end-of-level scoreboards in a Unity scene. Awake
 * reads saved hint, charger and audio settings from the GameProgress component, and Start builds
 * the HUD for the current level and objective. After that, Game calls in to update the hint, timer
 * and star displays and to show a won or lost scoreboard. The won path waits 2 s, saves any better
 * objective result, then animates the reward bar with coroutines. Button handlers go through
 * ClickCommonAction, act after INVOKE_BUTTON_DELAY, close the curtain and load a scene 1 s later,
 * sharing state through GameProgress static fields.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;


public class MenuIngame : MonoBehaviour
{
	/// <summary>
	/// Added to the bar's fractional progress every 0.02 s step, so one star needs about 20 to 21
	/// steps (over 1.0), roughly 0.4 s plus frame time per star.
	/// </summary>
	private const float PROGRESS_BAR_SPEED = 0.05f;
	/// <summary>
	/// Seconds the canvas GraphicRaycaster stays disabled after each button click, so UI clicks in
	/// that window are ignored.
	/// </summary>
	private const float RAYCASTER_DELAY = 0.6f;
	
	public GameObject m_canvas;
	/// <summary>
	/// Fetched in Start and toggled by EnableRaycasterAfter and EnableRaycaster.
	/// </summary>
	private GraphicRaycaster m_rayCaster;

	/// <summary>
	/// Decides whether the next pause toggle opens or closes the pause panel; set only by
	/// InvokeOnPauseClick and OnResumeClick.
	/// </summary>
	public bool m_gamePaused;

	public Game m_gameScript;
	
	public GameObject m_pause;

	public GameObject m_gameEnd;

	public GameObject m_btnObjectiveGeneral;
	public GameObject m_btnObjectiveColored;
	public GameObject m_btnObjectiveTimer;

	public GameObject m_objectiveGeneral;
	public GameObject m_objectiveColored;
	public GameObject m_objectiveTimer;
	public GameObject m_btnNext;
	public GameObject m_btnMenu;
	public GameObject m_btnPlay;
	public GameObject m_btnReplay;

	private GameProgress m_gameProgressScript;
	public GameObject m_trophy_anim;

	private GameObject m_timerGO;
	private Text m_timerText;
	public Image m_timerFillerImage;
	
	public GameObject m_hints_GO;
	private Text m_hintsText;

	public GameObject m_gameLost;
	
	/// <summary>
	/// Built by casting the int enemy argument of ShowScoreboardLost, so the order matters: TIMER
	/// is 0, STRING 1, INSULATOR 2, LONE_CHARGE 3.
	/// </summary>
	private enum ScoreBoard_Enemy
	{
		TIMER, STRING, INSULATOR, LONE_CHARGE
	}
	
	// science
	public Text m_chargerText;

	public Animator m_animPause;
	public Animator m_animCurtain;
	public Animator m_animHUD_stars;
	public Animator m_animHUD_hints;
	public Animator m_animHUD_pauseBtn;
	public Animator m_animHUD_charger;

	private bool m_audioState = true;
	private bool m_musicState = true;
	public GameObject m_audioRedline;
	public GameObject m_musicRedline;
	
	public GameObject m_catGeneral_GO;
	public GameObject m_catColored_GO;
	public GameObject m_catTimer_GO;
	public GameObject m_catBG_GO;
	

	public GameObject m_catSelected_GO;

	public GameObject m_starsHud_GO;
	public GameObject m_hudStar1_GO;
	public GameObject m_hudStar2_GO;
	public GameObject m_hudStar3_GO;
	
	public GameObject m_btnPause_GO;
	public GameObject m_btnMenuPause_GO;
	public GameObject m_btnReplayPause_GO;
	
	public Text m_txtLevelNum;

	public GameObject m_partyPaperFX_GO;

	public GameObject m_modeUnlock_Colored_GO;
	public GameObject m_modeUnlock_Timer_GO;

	public GameObject m_glintFXScoreboard_GO;

	public GameObject m_btnResume_GO;
	public Animator m_animBlackscreen;

	public GameObject m_gameTitle_GO;
	public GameObject m_glowBG_GO;

	/// <summary>
	/// Set by both scoreboards; while true, Update ignores Escape so the pause panel cannot open
	/// over a scoreboard.
	/// </summary>
	public bool m_scoreBoardShown;
	
	/// <summary>
	/// Both values are captured in ShowScoreboardWon before the 2 s delay; m_currentMode is later
	/// compared by SelectPlayOrReplayBtn.
	/// </summary>
	private int m_starsCollected;
	private int m_currentMode;

	/// <summary>
	/// Delay between a click and its action, and also the total wobble length in WobbleButton (half
	/// out, half back).
	/// </summary>
	public float INVOKE_BUTTON_DELAY = 0.25f;
	
	/// <summary>
	/// Looks up the GameObject named "GameProgress", so that object must exist before this runs. A
	/// saved status of 0 means off: the red line is shown and the player is muted. Music starts
	/// here only when it is on.
	/// </summary>
	private void Awake()
	{
		m_gameProgressScript = GameObject.Find("GameProgress").GetComponent<GameProgress>();

		CheckForHints();
		CheckForCharger();

		if (m_gameProgressScript.GetSfxStatus() == 0)
		{
			m_audioRedline.SetActive(true);
			AudioManagerIngame.Instance.SetSfxPlayerStatus(0);
		}

		if (m_gameProgressScript.GetMusicStatus() == 0)
		{
			m_musicRedline.SetActive(true);
			AudioManagerIngame.Instance.SetMusicPlayerStatus(0);
		}
		else
		{
			AudioManagerIngame.Instance.PlayMusic();
		}
		
	}

	/// <summary>
	/// Reads GameProgress.m_currentLevel and m_currentObjective, which the menu sets before loading
	/// this scene.
	/// </summary>
	private void Start()
	{
		AudioManagerIngame.Instance.PlayCurtainSlide();

		m_rayCaster = m_canvas.GetComponent<GraphicRaycaster>();

		SetHUDInfo();
		CheckForTImerLevel();
	}

	/// <summary>
	/// Escape toggles pause like the pause button but skips ClickCommonAction, so there is no
	/// wobble and no raycaster block.
	/// </summary>
	private void Update() 
	{
		if (Input.GetKeyUp(KeyCode.Escape) && !m_scoreBoardShown)
		{
			AudioManagerIngame.Instance.PlayBtnClick();
			InvokeOnPauseClick();
		}
	}

	/// <summary>
	/// Caches the hint label before the first UpdateHintsDisplay; Game's later calls depend on
	/// m_hintsText being set here.
	/// </summary>
	private void CheckForHints()
	{
		int hintsLeft = m_gameProgressScript.GetHintsLeft();

		m_hintsText = m_hints_GO.transform.FindChild("Text").GetComponent<Text>();

		UpdateHintsDisplay( hintsLeft );
	}

	// called from Game
	public void UpdateHintsDisplay(int hintsLeft)
	{
		// HACK
		if (hintsLeft < 0)
		{
			// A negative count shows as "0" and disables the button, e.g. -1 displays 0.
			hintsLeft = 0;
		}

		m_hintsText.text = hintsLeft.ToString();

		// Nothing in this class makes the hints button interactable again once disabled.
		if (hintsLeft == 0)
		{
			DisableHintsBtn();
		}
	}

	public void DisableHintsBtn()
	{
		Button m_btnHints = m_hints_GO.GetComponent<Button>();
		m_btnHints.interactable = false;
	}

	/// <summary>
	/// The trigger name goes straight to the Animator; the call does nothing if m_hints_GO has no
	/// Animator.
	/// </summary>
	public void AnimateHintsButton(string strAnim)
	{
		Animator animHints = m_hints_GO.GetComponent<Animator>();
		
		if (null != animHints)
		{
			animHints.SetTrigger(strAnim);
		}
	}

	public void DestroyHintsBtn()
	{
		Destroy(m_hints_GO);
	}

	private void CheckForCharger()
	{
		int chargerLeft = m_gameProgressScript.GetBatteryCharger();

		UpdateChargerDisplay(chargerLeft);
	}

	/// <summary>
	/// Unlike hints, this re-enables the button whenever the count is nonzero, so a refill through
	/// UpdateTotalChargerBy makes it clickable again.
	/// </summary>
	public void UpdateChargerDisplay(int chargerLeft)
	{
		m_chargerText.text = chargerLeft.ToString();

		if (chargerLeft == 0)
		{
			DisableChargerBtn();
		}
		else
		{
			EnableChargerBtn();
		}

	}

	public void DisableChargerBtn()
	{
		// The "charger" child is looked up under the canvas on every call rather than cached.
		GameObject btnGO = m_canvas.transform.FindChild("charger").gameObject;
		Button m_btnCharger = btnGO.GetComponent<Button>();
		m_btnCharger.interactable = false;
	}

	public void EnableChargerBtn()
	{
		GameObject btnGO = m_canvas.transform.FindChild("charger").gameObject;
		Button m_btnCharger = btnGO.GetComponent<Button>();
		m_btnCharger.interactable = true;
	}

	private void CheckForTImerLevel()
	{
		// Objective 3 is the timed mode; only then is the timer shown and m_timerText assigned,
		// which UpdateTimerDisplay needs.
		if (GameProgress.m_currentObjective == 3)
		{
			
			m_timerGO = m_canvas.transform.FindChild("timer").gameObject;
			m_timerGO.SetActive(true);
			m_timerText = m_timerGO.transform.FindChild("Text").gameObject.GetComponent<Text>();

		}
	}

	/// <summary>
	/// The bar fills by the remaining fraction, e.g. 15 left of 60 gives fillAmount 0.25.
	/// </summary>
	public void UpdateTimerDisplay(int timeLeft, int totalTime)
	{
		// update timer display
		m_timerText.text = timeLeft.ToString();
		
		// calc ratio
		float fillAmount = (float)timeLeft / (float)totalTime;

		m_timerFillerImage.fillAmount = fillAmount;
	}

	/// <summary>
	/// Levels above 0 show the star HUD; for objective 2 or 3 all three stars get the same sprite
	/// loaded from Resources.
	/// </summary>
	private void SetHUDInfo()
	{
		int currentLevel = GameProgress.m_currentLevel;

		// show the bottom right hud stars
		if (currentLevel > 0)
		{
			m_starsHud_GO.SetActive(true);
			
			// change HUD color if objective is colored or timed
			if ( GameProgress.m_currentObjective > 1)
			{
				string redStar1_name = "StarHUD/redBlueStarFill";
				Sprite redStar1Sprite = Resources.Load<Sprite>(redStar1_name);
				
				Image imgSetter = m_hudStar1_GO.GetComponent<Image>();
				imgSetter.overrideSprite = redStar1Sprite;

				imgSetter = m_hudStar2_GO.GetComponent<Image>();
				imgSetter.overrideSprite = redStar1Sprite;
				
				imgSetter = m_hudStar3_GO.GetComponent<Image>();
				imgSetter.overrideSprite = redStar1Sprite;
			}

		}

	}

	/// <summary>
	/// Turns on only the star matching the count and relies on earlier calls for the lower ones,
	/// e.g. 3 shows star 3 only. Counts outside 1 to 3 change nothing.
	/// </summary>
	public void UpdateStarsHUD(int starsCollected)
	{
		if (starsCollected == 1)
		{
			m_hudStar1_GO.SetActive(true);
		}
		else if (starsCollected == 2)
		{
			m_hudStar2_GO.SetActive(true);
		}
		else if (starsCollected == 3)
		{
			m_hudStar3_GO.SetActive(true);
		}
		
	}

	/// <summary>
	/// The stars and charger animators get the trigger only when active, since the star HUD stays
	/// inactive on levels of 0 or below.
	/// </summary>
	public void HideHUD()
	{
		if (m_animHUD_stars.isActiveAndEnabled)
		{
			m_animHUD_stars.SetTrigger("out");
		}
		
		m_animHUD_hints.SetTrigger("out");
		m_animHUD_pauseBtn.SetTrigger("out");
		
		if (m_animHUD_charger.isActiveAndEnabled)
		{
			m_animHUD_charger.SetTrigger("out");
		}
	}

	/// <summary>
	/// Picks a loss picture from the charge code and the enemy. A charge of -1 means time ran out,
	/// 1 means red, and any other value is taken as blue. Pairs with no case, such as a charge of
	/// -1 with an enemy other than TIMER, keep the image's existing sprite.
	/// </summary>
	public void ShowScoreboardLost(int charge, int enemy)
	{
		m_scoreBoardShown = true;

		if (GameProgress.m_currentLevel > 0)
		{
			m_txtLevelNum.text = "Level " + GameProgress.m_currentLevel.ToString();
		}
		else
		{
			m_txtLevelNum.gameObject.SetActive(false);
		}

		// play the cage opening sfx
		if (enemy != (int) ScoreBoard_Enemy.TIMER)
		{
			AudioManagerIngame.Instance.PlayCageOpen();
		}
		
		ScoreBoard_Enemy enemyER = (ScoreBoard_Enemy) enemy;
		
		// PLAY GAME
		m_btnObjectiveGeneral.SetActive(false);
		m_btnObjectiveColored.SetActive(false);
		m_btnObjectiveTimer.SetActive(false);
		m_btnNext.SetActive(false);

		// hide cats
		m_catBG_GO.SetActive(false);

		m_catSelected_GO.SetActive(false);
		
		// END GAME
		m_gameEnd.SetActive(true);
		m_gameLost.SetActive(true);

		m_glintFXScoreboard_GO.SetActive(false);

		// The sprite is replaced on the Image of m_gameLost itself.
		Image imgGameLost = m_gameLost.GetComponent<Image>();

		// game lost because of timer run out described by charge = -1
		if ((charge == -1 ))	// TIMER
		{
			switch (enemyER)
			{
			case ScoreBoard_Enemy.TIMER:

				imgGameLost.sprite = Resources.Load<Sprite>("GameLost/timeUp");
				break;
			}
		}

		// game lost because the target's charge is red => player's charge is blue
		else if ( charge == 1 )	// RED
		{
			switch (enemyER)
			{
			case ScoreBoard_Enemy.STRING:
				imgGameLost.sprite = Resources.Load<Sprite>("GameLost/redChargeStringBreak");
				break;
			case ScoreBoard_Enemy.INSULATOR:
				imgGameLost.sprite = Resources.Load<Sprite>("GameLost/redChargeInsulator");
				break;
			// A lone-charge loss with a red charge shows the blue lone-charge picture, and the
			// blue branch shows the red one.
			case ScoreBoard_Enemy.LONE_CHARGE:
				imgGameLost.sprite = Resources.Load<Sprite>("GameLost/blueLoneCharge");
				break;
			}
		}
		else 	// BLUE
		{
			switch (enemyER)
			{
			case ScoreBoard_Enemy.STRING:
				imgGameLost.sprite = Resources.Load<Sprite>("GameLost/blueChargeStringBreak");
				break;
			case ScoreBoard_Enemy.INSULATOR:
				imgGameLost.sprite = Resources.Load<Sprite>("GameLost/blueChargeInsulator");
				break;
			case ScoreBoard_Enemy.LONE_CHARGE:
				imgGameLost.sprite = Resources.Load<Sprite>("GameLost/redLoneCharge");
				break;
			}
		}
	}

	/// <summary>
	/// Runs 2 s after ShowScoreboardWon. The bar is first drawn from the saved progress. An
	/// improved result is saved only after that, and AnimateObjectivesReward then animates from the
	/// old best to the new count. Example: best 1, collected 3 saves 3, adds 2 total stars and
	/// animates two steps.
	/// </summary>
	private void InvokeScoreBoardWon()
	{
		StartCoroutine(AudioManagerIngame.Instance.FadeOutMusic());
		AudioManagerIngame.Instance.PlayVictoryTune();
		AudioManagerIngame.Instance.PlayBalloonBurst();

		Instantiate(Resources.Load("Prefabs/Balloons/BalloonCreator"));
		m_partyPaperFX_GO.SetActive(true);

		if (GameProgress.m_currentLevel > 0)
		{
			m_txtLevelNum.text = "Level " + GameProgress.m_currentLevel.ToString();
		}
		else
		{
			m_txtLevelNum.gameObject.SetActive(false);
		}

		int currentCollected = m_starsCollected;
		int currentLevel = GameProgress.m_currentLevel;
		int currentProgress = m_gameProgressScript.GetLevelProgress(currentLevel);
		int currentObjective = GameProgress.m_currentObjective;
		// Read before any save, so this holds the previous best used as the animation start.
		int currentProgressObjective = m_gameProgressScript.GetLevelProgressObjective(currentLevel, currentObjective);

		m_btnMenu.SetActive(false);
		
		// set initial progress bar value, without animation
		SetCurrentObjectiveProgress(currentLevel);

		// if need to update current objective progress
		if ( currentCollected > currentProgressObjective )
		{
			// Saved before the totals update, because CheckAllObjectivesCompleted reads stored
			// progress and must see this win.
			m_gameProgressScript.SetLevelProgressObjective(currentLevel, currentObjective, currentCollected);

			UpdateTotalStarsCoinsTrophyPlayerprefs(currentObjective, currentProgressObjective, currentCollected);
		}

		// END GAME
		m_gameEnd.SetActive(true);

		// The flag is cleared when read, so the unlock popup runs once; otherwise both mode
		// buttons are simply enabled.
		if (GameProgress.m_justUnlockedObjectives)
		{
			GameProgress.m_justUnlockedObjectives = false;
			StartCoroutine("ObjectivesButtonPopup");
		}
		else	// just enable buttons normally
		{
			Button btncolored = m_btnObjectiveColored.GetComponent<Button>();
			btncolored.interactable = true;
			
			Button btntimer = m_btnObjectiveTimer.GetComponent<Button>();
			btntimer.interactable = true;
		}

		// which objective was winned
		switch(currentObjective)
		{
		case 1:
			// select general bg
			SelectCategoryGeneral();
			StartCoroutine( AnimateObjectivesReward(currentProgressObjective, currentCollected, m_objectiveGeneral, currentObjective) );
			break;
		case 2:
			// select colored bg
			SelectCategoryColored();
			StartCoroutine( AnimateObjectivesReward(currentProgressObjective, currentCollected, m_objectiveColored, currentObjective) );
			break;
		case 3:
			// select timer bg
			SelectCategoryTimer();
			StartCoroutine( AnimateObjectivesReward(currentProgressObjective, currentCollected, m_objectiveTimer, currentObjective) );
			break;
		}

		// The glow background appears 0.35 s after the scoreboard.
		Invoke("InvokeShowGlowBG", 0.35f);
	}

	private void InvokeShowGlowBG()
	{
		m_glowBG_GO.SetActive(true);
	}

	private void DeselectAllCategories()
	{
		m_catGeneral_GO.SetActive(false);
		m_catColored_GO.SetActive(false);
		m_catTimer_GO.SetActive(false);
	}

	private void SelectCategoryGeneral()
	{
		DeselectAllCategories();
		m_catGeneral_GO.SetActive(true);
	}

	private void SelectCategoryColored()
	{
		DeselectAllCategories();
		m_catColored_GO.SetActive(true);
	}

	private void SelectCategoryTimer()
	{
		DeselectAllCategories();
		m_catTimer_GO.SetActive(true);
	}
	
	/// <summary>
	/// Only records state here; the scoreboard itself shows 2 s later through Invoke by method
	/// name.
	/// </summary>
	public void ShowScoreboardWon(int starsCollected)
	{
		m_scoreBoardShown = true;
		m_currentMode = GameProgress.m_currentObjective;
		m_starsCollected = starsCollected;
		
		Invoke("InvokeScoreBoardWon", 2f);
	}

	/// <summary>
	/// Draws the saved progress of all three objectives without animation. The array keeps index 0
	/// null so objective numbers 1 to 3 index it directly. Fill is progress times 0.33333, clamped,
	/// e.g. 2 gives 0.66666. Star objects are only switched on, so a progress of 0 leaves them as
	/// they are.
	/// </summary>
	private void SetCurrentObjectiveProgress(int currentLevel)
	{
		GameObject[] objectivesArray = { null, m_objectiveGeneral, m_objectiveColored, m_objectiveTimer};
		
		for (int i = 1; i <= 3; i++)
		{
			GameObject objectiveGO = objectivesArray[i];
			
			// get progress objective
			int progressObjective = m_gameProgressScript.GetLevelProgressObjective(currentLevel, i);
			
			// reward_1
			GameObject reward_1_filledGO = objectiveGO.transform.FindChild("reward_1/reward_1_filled").gameObject;
			
			// reward_2
			GameObject reward_2_1_filledGO = objectiveGO.transform.FindChild("reward_2/reward_2_1_filled").gameObject;
			GameObject reward_2_2_filledGO = objectiveGO.transform.FindChild("reward_2/reward_2_2_filled").gameObject;
			
			// reward_3
			GameObject reward_3_1_filledGO = objectiveGO.transform.FindChild("reward_3/reward_3_1_filled").gameObject;
			GameObject reward_3_2_filledGO = objectiveGO.transform.FindChild("reward_3/reward_3_2_filled").gameObject;
			GameObject reward_3_3_filledGO = objectiveGO.transform.FindChild("reward_3/reward_3_3_filled").gameObject;
			
			// get progress bar
			GameObject reward_progress = objectiveGO.transform.FindChild("progress_bar/filler").gameObject;
			float objValue = 0.33333f * progressObjective;
			objValue = Mathf.Clamp01(objValue);
			reward_progress.GetComponent<Image>().fillAmount = objValue;
			
			// reset progress items
			switch(progressObjective)
			{
			case 1:
				reward_1_filledGO.SetActive(true);
				break;
				
			case 2:
				reward_1_filledGO.SetActive(true);
				
				reward_2_1_filledGO.SetActive(true);
				reward_2_2_filledGO.SetActive(true);
				break;
				
			case 3:
				reward_1_filledGO.SetActive(true);
				
				reward_2_1_filledGO.SetActive(true);
				reward_2_2_filledGO.SetActive(true);
				
				reward_3_1_filledGO.SetActive(true);
				reward_3_2_filledGO.SetActive(true);
				reward_3_3_filledGO.SetActive(true);
				break;
			}
		}
	}

	/// <summary>
	/// Shows the panel of the won objective, then raises the bar from the old best to
	/// starsCollected in 0.02 s steps, one star per whole unit. It switches on the star icons and
	/// starts a coin coroutine each time a unit completes. Example: from 1 to 3 lights reward_2
	/// then reward_3.
	/// </summary>
	private IEnumerator AnimateObjectivesReward(int currentProgressObjective, int starsCollected, GameObject objectiveGO, int currentObjective)
	{
		objectiveGO.SetActive(true);
		
		// reward_1
		GameObject reward_1_filledGO = objectiveGO.transform.FindChild("reward_1/reward_1_filled").gameObject;
		
		// reward_2
		GameObject reward_2_1_filledGO = objectiveGO.transform.FindChild("reward_2/reward_2_1_filled").gameObject;
		GameObject reward_2_2_filledGO = objectiveGO.transform.FindChild("reward_2/reward_2_2_filled").gameObject;
		
		// reward_3
		GameObject reward_3_1_filledGO = objectiveGO.transform.FindChild("reward_3/reward_3_1_filled").gameObject;
		GameObject reward_3_2_filledGO = objectiveGO.transform.FindChild("reward_3/reward_3_2_filled").gameObject;
		GameObject reward_3_3_filledGO = objectiveGO.transform.FindChild("reward_3/reward_3_3_filled").gameObject;
		
		// get progress bar
		GameObject reward_progress = objectiveGO.transform.FindChild("progress_bar/filler").gameObject;
		
		// if no new stars, don't animate
		if (starsCollected <= currentProgressObjective)
		{
			// The panel has already been activated, so it stays visible even when nothing new is
			// animated.
			yield break;
		}

		float progressValue = currentProgressObjective;

		int progressMarker = currentProgressObjective;

		float lastProgressDelta = 0.0f;
		
		while (progressMarker < starsCollected)
		{
			lastProgressDelta += PROGRESS_BAR_SPEED;
			progressValue = progressMarker + lastProgressDelta;
			
			reward_progress.GetComponent<Image>().fillAmount = 0.33333f * progressValue;
			
			// Crossing 1.0 completes one star: the fraction resets and the marker moves to the
			// next whole star.
			if (lastProgressDelta > 1.0f)
			{
				lastProgressDelta = 0.0f;
				
				progressMarker++;
				
				// turn on respective objective's stars
				if (progressMarker == 1)
				{
					reward_1_filledGO.SetActive(true);
				}
				
				if (progressMarker == 2)
				{
					reward_2_1_filledGO.SetActive(true);
					reward_2_2_filledGO.SetActive(true);
				}
				
				if (progressMarker == 3)
				{
					reward_3_1_filledGO.SetActive(true);
					reward_3_2_filledGO.SetActive(true);
					reward_3_3_filledGO.SetActive(true);
				}
				
				// add coins for each new star
				StartCoroutine( UpdateTotalCoinsStarsByObjective(currentObjective, progressMarker) );
			}
			
			yield return new WaitForSeconds(0.02f);
		}
	}

	/// <summary>
	/// Used to hide the trophy animation 5 s after it starts.
	/// </summary>
	private IEnumerator DeactivateGOAfterDelay(GameObject GO, float delay)
	{
		yield return new WaitForSeconds(delay);
		GO.SetActive(false);
	}

	/// <summary>
	/// True only when all three stored objectives of the current level are exactly 3.
	/// </summary>
	private bool CheckAllObjectivesCompleted()
	{
		// get current level
		int progress_1 = m_gameProgressScript.GetLevelProgressObjective(GameProgress.m_currentLevel, 1);
		int progress_2 = m_gameProgressScript.GetLevelProgressObjective(GameProgress.m_currentLevel, 2);
		int progress_3 = m_gameProgressScript.GetLevelProgressObjective(GameProgress.m_currentLevel, 3);

		// check if the level has its 3 objectives completed
		if( progress_1 == 3 && progress_2 == 3 && progress_3 == 3)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Adds one to the total stars for each newly gained star. When the marker reaches 3 and every
	/// objective is at 3, it also adds one trophy and one spin and sets m_spinCollected. Example:
	/// stored 2, collected 3, others 3 adds 1 star, 1 trophy and 1 spin. PlayerPrefs is flushed
	/// once after all increments.
	/// </summary>
	private void UpdateTotalStarsCoinsTrophyPlayerprefs(int currentObjective, int currentProgressObjective, int starsCollected)
	{
		int progressMarker = currentProgressObjective;
		while (progressMarker < starsCollected)
		{
			progressMarker++;

			m_gameProgressScript.AddTotalStarsCollectedBy(1);

			// trophy
			if (progressMarker == 3 )
			{
				// check is level has all its objectives finished
				if( CheckAllObjectivesCompleted() )
				{
					m_gameProgressScript.AddTotalTrophiesCollectedBy(1);
					
					// add spin
					m_gameProgressScript.AddSpinsLeftBy(1);
					
					// so the GameProgress script can also be informed of this unlock and can pop up the button and plop a plushie
					GameProgress.m_spinCollected = true;
				}
				
			}
		}

		PlayerPrefs.Save();

	}

	/// <summary>
	/// Started once for each star reached in the animation. Every star from 1 to 3 plays the coin
	/// sound. Reaching 3 with all objectives done also plays the trophy sound and animation and
	/// sets m_achievementDone.
	/// </summary>
	private IEnumerator UpdateTotalCoinsStarsByObjective(int currentObjective, int progressMarker)
	{
		switch (progressMarker)
		{
		case 1:
			AudioManagerIngame.Instance.PlayCoinReward();
			break;
		case 2:
			AudioManagerIngame.Instance.PlayCoinReward();
			break;
		case 3:

			AudioManagerIngame.Instance.PlayCoinReward();
			
			// trophy anim
			if (CheckAllObjectivesCompleted())
			{
				AudioManagerIngame.Instance.PlayTrophyWin();

				m_trophy_anim.SetActive(true);
				m_trophy_anim.GetComponent<Animator>().SetTrigger("move");
				StartCoroutine( DeactivateGOAfterDelay(m_trophy_anim, 5.0f) );
				
				// so that EnergyPack's CheckScore can know that display the trophyMessage 
				GameProgress.m_achievementDone = true;
			}

			break;
		}

		yield return new WaitForSeconds(1.0f);

		if (CheckAllObjectivesCompleted())
		{
		}
	}

	// called from GameProgress
	public void UpdateTotalCoinsBy(int coinsToAdd)
	{
		m_gameProgressScript.AddTotalCoinsCollectedBy(coinsToAdd);
		
		int totalCoinsCollected = m_gameProgressScript.GetTotalCoinsCollected();
	}

	// called from GameProgress
	public void UpdateTotalChargerBy(int voltsToAdd)
	{
		m_gameProgressScript.AddBatteryChargerBy(voltsToAdd);

		int totalCharger = m_gameProgressScript.GetBatteryCharger();

		UpdateChargerDisplay(totalCharger);
	}

	/// <summary>
	/// Started by name after a first unlock, it enables the colored and timer buttons 0.5 s apart
	/// with the unlock marks, a click sound and a wobble.
	/// </summary>
	private IEnumerator ObjectivesButtonPopup()
	{
		yield return new WaitForSeconds(0.5f);

		Button btncolored = m_btnObjectiveColored.GetComponent<Button>();
		btncolored.interactable = true;
		m_modeUnlock_Colored_GO.SetActive(true);
		AudioManagerIngame.Instance.PlayBtnClick();
		StartCoroutine( WobbleButton(m_btnObjectiveColored) );

		yield return new WaitForSeconds(0.5f);
		
		Button btntimer = m_btnObjectiveTimer.GetComponent<Button>();
		btntimer.interactable = true;
		m_modeUnlock_Timer_GO.SetActive(true);
		AudioManagerIngame.Instance.PlayBtnClick();
		StartCoroutine( WobbleButton(m_btnObjectiveTimer) );
	}




	private void HideAllObjectives()
	{
		m_objectiveGeneral.SetActive(false);
		m_objectiveColored.SetActive(false);
		m_objectiveTimer.SetActive(false);
	}

	/// <summary>
	/// Both buttons are hidden first so exactly one shows. Choosing the objective just played shows
	/// Replay; any other shows Play.
	/// </summary>
	private void SelectPlayOrReplayBtn()
	{
		m_btnPlay.SetActive(false);
		m_btnReplay.SetActive(false);

		// if the new objective is different from last objective, then show play btn
		if (m_currentMode != GameProgress.m_currentObjective)
		{
			m_btnPlay.SetActive(true);
		}
		else
		{
			m_btnReplay.SetActive(true);
		}
	}

	/// <summary>
	/// Each objective click writes GameProgress.m_currentObjective, which the next play uses to
	/// build the level name.
	/// </summary>
	public void OnClickObjectiveGeneral()
	{
		AudioManagerIngame.Instance.PlayBtnClick();
		HideAllObjectives();
		m_objectiveGeneral.SetActive(true);
		GameProgress.m_currentObjective = 1;

		SelectCategoryGeneral();

		SelectPlayOrReplayBtn();
	}
	
	public void OnClickObjectiveColored()
	{
		AudioManagerIngame.Instance.PlayBtnClick();
		HideAllObjectives();
		m_objectiveColored.SetActive(true);
		GameProgress.m_currentObjective = 2;

		SelectCategoryColored();

		SelectPlayOrReplayBtn();
	}
	
	public void OnClickObjectiveTimer()
	{
		AudioManagerIngame.Instance.PlayBtnClick();
		HideAllObjectives();
		m_objectiveTimer.SetActive(true);
		GameProgress.m_currentObjective = 3;

		SelectCategoryTimer();

		SelectPlayOrReplayBtn();
	}

	// scoreboard
	public void OnClickScoreboardPlay()
	{
		// update the next level's object attributes depending on selected objective
		// and only if it this a regular level, not GA
		
		ClickCommonAction(m_btnPlay);
		
		Invoke("InvokeOnClickScoreboardPlay", INVOKE_BUTTON_DELAY);
	}
	
	public void OnClickScoreboardReplay()
	{
		ClickCommonAction(m_btnReplay);
		
		Invoke("InvokeOnClickScoreboardPlay", INVOKE_BUTTON_DELAY);
	}
	
	/// <summary>
	/// For levels above 0 the level key is level and objective joined by "_", with objective capped
	/// at 2, e.g. level 5 objective 3 gives "5_2". Otherwise m_strLevelToPlay is left as it is. The
	/// check uses GetLevelPlaying, while the string uses m_currentLevel.
	/// </summary>
	private void InvokeOnClickScoreboardPlay()
	{
		// get level
		int currentLevel = m_gameProgressScript.GetLevelPlaying();
		
		// get objective
		if (currentLevel > 0)
		{
			int objective = Mathf.Min(GameProgress.m_currentObjective, 2);
			string level_to_play = GameProgress.m_currentLevel.ToString() + "_" + objective.ToString();
			
			Game.m_strLevelToPlay = level_to_play;
		}

		StartCoroutine(AudioManagerIngame.Instance.FadeOutMusic());
		AudioManagerIngame.Instance.PlayCurtainSlide();
		
		m_animCurtain.SetTrigger("in");
		
		// The scene loads 1 s later, after the curtain trigger and music fade have started.
		Invoke("InvokeGame", 1.0f);
	}

	private void InvokeGame()
	{
		Application.LoadLevel("game");
	}
	
	/// <summary>
	/// The button that wobbles depends on the current state, then the shared toggle runs straight
	/// away with no button delay.
	/// </summary>
	public void OnPauseClick()
	{
		if (m_gamePaused)
		{
			ClickCommonAction(m_btnResume_GO);
		}
		else
		{
			ClickCommonAction(m_btnPause_GO);
		}

		InvokeOnPauseClick();
	}

	/// <summary>
	/// Toggles the pause panel. Resuming goes through OnResumeClick; pausing sets the flag and
	/// plays the "in" triggers.
	/// </summary>
	private void InvokeOnPauseClick()
	{
		if (m_gamePaused)
		{
			OnResumeClick();
			
			return;
		}

		m_gamePaused = true;
		
		m_animPause.SetTrigger("in");
		m_animBlackscreen.SetTrigger("in");
	}

	public void OnResumeClick()
	{
		m_gamePaused = false;
		
		m_animPause.SetTrigger("out");

		m_animBlackscreen.SetTrigger("out");
	}

	public void OnReplayClick()
	{
		ClickCommonAction(m_btnReplayPause_GO);
		
		Invoke("RestartGame", INVOKE_BUTTON_DELAY);
	}

	/// <summary>
	/// A current level of -1 sets m_startWithHints before the reload.
	/// </summary>
	public void RestartGame()
	{
		m_animPause.SetTrigger("out");
		
		// if this is GA
		if (GameProgress.m_currentLevel == -1)
		{
			GameProgress.m_startWithHints = true;
		}

		StartCoroutine(AudioManagerIngame.Instance.FadeOutMusic());
		AudioManagerIngame.Instance.PlayCurtainSlide();
		
		// start Curtains
		m_animCurtain.SetTrigger("in");
		
		Invoke("InvokeGame", 1.0f);
	}

	/// <summary>
	/// Acts after INVOKE_BUTTON_DELAY so the wobble plays first.
	/// </summary>
	public void OnMenuClick()
	{
		ClickCommonAction(m_btnMenuPause_GO);
		
		Invoke("InvokeOnMenuClick", INVOKE_BUTTON_DELAY);
	}
	
	/// <summary>
	/// Shared by the pause menu and the scoreboard menu buttons. It shows the title, fades the
	/// music, closes the curtain and loads the "menu" scene 1 s later.
	/// </summary>
	private void InvokeOnMenuClick()
	{
		m_animPause.SetTrigger("out");
		
		m_gameTitle_GO.SetActive(true);
		StartCoroutine(AudioManagerIngame.Instance.FadeOutMusic());
		AudioManagerIngame.Instance.PlayCurtainSlide();
		
		// start Curtains
		m_animCurtain.SetTrigger("in");
		
		Invoke("InvokeMenu", 1.0f);
	}

	private void InvokeMenu()
	{
		Application.LoadLevel("menu");
	}

	/// <summary>
	/// Flips the stored sfx status with 1 minus the value, so 0 and 1 swap; 0 shows the red line.
	/// It is saved through GameProgress and then applied to the player.
	/// </summary>
	public void OnAudioClick()
	{
		int sfxStatus = m_gameProgressScript.GetSfxStatus();

		// toggle
		sfxStatus = 1-sfxStatus;

		// if 0 show red line, else hide red line
		if (sfxStatus == 0)
		{
			m_audioRedline.SetActive(true);
		}
		else
		{
			m_audioRedline.SetActive(false);
		}
		
		// save status to disk
		m_gameProgressScript.SetSfxStatus(sfxStatus);

		// set status to sfx player
		AudioManagerIngame.Instance.SetSfxPlayerStatus(sfxStatus);
	}

	/// <summary>
	/// Saved and applied before the red line is updated; music restarts only when it is turned back
	/// on.
	/// </summary>
	public void OnMusicClick()
	{
		int musicStatus = m_gameProgressScript.GetMusicStatus();
		
		// toggle
		musicStatus = 1-musicStatus;
		
		// save status to disk
		m_gameProgressScript.SetMusicStatus(musicStatus);
		
		// set status to music player
		AudioManagerIngame.Instance.SetMusicPlayerStatus(musicStatus);
		
		if (musicStatus == 0)
		{
			m_musicRedline.SetActive(true);
		}
		else  // start music
		{
			m_musicRedline.SetActive(false);
			
			AudioManagerIngame.Instance.PlayMusic();
		}
	}

	/// <summary>
	/// A coroutine that waits 2 s and then acts as a press of the Next button.
	/// </summary>
	public IEnumerator OnClickNextLeveDelayed()
	{
		yield return new WaitForSeconds(2.0f);
		
		OnClickNextLevel();
	}
	
	public void OnScoreboardMenuClick()
	{
		ClickCommonAction(m_btnMenu);
		
		Invoke("InvokeOnMenuClick", INVOKE_BUTTON_DELAY);
	}
	
	public void OnClickNextLevel()
	{
		ClickCommonAction(m_btnNext);
		
		Invoke("InvokeOnClickNextLevel", INVOKE_BUTTON_DELAY);
	}
	
	/// <summary>
	/// Sets bFromGame and loads the "menu" scene, not "game", after the curtain closes.
	/// </summary>
	private void InvokeOnClickNextLevel()
	{
		GameProgress.bFromGame = true;
		
		StartCoroutine(AudioManagerIngame.Instance.FadeOutMusic());
		AudioManagerIngame.Instance.PlayCurtainSlide();
		
		// start Curtains
		m_animCurtain.SetTrigger("in");
		
		Invoke("InvokeMenu", 1.0f);
	}

	// used for scoreboardend mode clicks
	private void DisablePause()
	{
		m_pause.SetActive(false);
	}
	
	private void DisablePauseAfter(float delay)
	{
		Invoke("DisablePause", delay);
	}
	
	private void EnableRaycaster()
	{
		m_rayCaster.enabled = true;
	}
	
	/// <summary>
	/// Disables the raycaster at once and schedules its return, so clicks in the window are
	/// ignored.
	/// </summary>
	private void EnableRaycasterAfter(float enableDelay)
	{
		m_rayCaster.enabled = false;
		Invoke("EnableRaycaster", enableDelay);
	}

	/// <summary>
	/// The Next button plays no click sound on levels of 0 or below; every button still blocks the
	/// raycaster and wobbles.
	/// </summary>
	public void ClickCommonAction(GameObject btn)
	{
		// if this is GA, don't play the sfx
		bool bPlaysfxConditionAllowed = true;
		if (btn == m_btnNext)
		{
			if (GameProgress.m_currentLevel <= 0)
			{
				bPlaysfxConditionAllowed = false;
			}
		}
		
		if (bPlaysfxConditionAllowed)
		{
			AudioManagerIngame.Instance.PlayBtnClick();
		}
		
		// deavtivate so that frail slow player's don't trick the system
		EnableRaycasterAfter(RAYCASTER_DELAY);

		StartCoroutine( WobbleButton(btn) );
	}

	// called from button clicks
	private IEnumerator WobbleButton(GameObject btn)
	{		
		// get the scale
		RectTransform rect = btn.GetComponent<RectTransform>();
		Vector3 startScale = rect.localScale;
		
		// define the wobbly values
		Vector3 endScale	= startScale + new Vector3(0.13f, -0.13f, 0.0f);
		
		// lerp values
		float elapsedTime 	= 0.0f;
		float halfTime		= INVOKE_BUTTON_DELAY * 0.5f;
		float lerp;
		
		// now start wobbling!
		while ( elapsedTime != halfTime )
		{
			elapsedTime += Time.deltaTime;
			if ( elapsedTime >= halfTime )
			{
				elapsedTime = halfTime;
			}
			
			lerp = elapsedTime / halfTime;
			rect.localScale = Vector3.Lerp(startScale, endScale, lerp);
			
			yield return null;
		}
		
		elapsedTime = 0.0f;
		
		// then back!
		while ( elapsedTime != halfTime )
		{
			elapsedTime += Time.deltaTime;
			if ( elapsedTime >= halfTime )
			{
				elapsedTime = halfTime;
			}
			
			lerp = elapsedTime / halfTime;
			rect.localScale = Vector3.Lerp(endScale, startScale, lerp);
			
			yield return null;
		}
		
		// reset incase of diplacement
		rect.localScale = startScale;
	}
}
