/*
 * Runs a Unity main-menu scene as a set of pages tracked in m_pageType: main, location carousel,
 * level grid, objective picker, settings with credits and reset, and store. Most button handlers
 * play a click, wobble the button and switch off UI raycasting, then use Invoke to make the actual
 * page change after INVOKE_BUTTON_DELAY, so the wobble finishes first. Progress and audio settings
 * are read from and saved to the GameProgress component and its static fields. Starting a level
 * writes location, level and objective into those statics, sets Game.m_strLevelToPlay, plays a
 * curtain animation and loads the "game" scene two seconds later. Start uses
 * GameProgress.bFromGame to choose the first page, and Update handles Escape and per-frame
 * scrolling on the level page.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Menu : MonoBehaviour 
{
    /// <summary>
    /// Levels are numbered across all locations, so level n of location L is (L-1)*15+n. Taking the
    /// number modulo 15 maps it back to a tile, with 0 meaning tile 15.
    /// </summary>
    private const int LEVELS_PER_LOCATION = 15;
    /// <summary>
    /// Seconds the canvas raycaster stays off after a click, which blocks further taps while the
    /// transitions play.
    /// </summary>
    private const float RAYCASTER_DELAY = 0.6f;

    /// <summary>
    /// Update, OnBackClick and OnBackSettingsClick all branch on this value, so each page change
    /// must set it.
    /// </summary>
    public enum PAGE_TYPE
    {
        MAIN,
        LOCATION_SELECTION,
        LEVEL_SELECTION,
        SETTINGS,
        STORE,
        CREDITS,
        RESET,
        OBJECTIVE_SELECTION
    }

    public PAGE_TYPE m_pageType;

    public Canvas m_canvas;

    public GameObject m_location1;
    public GameObject m_location2;
    public GameObject m_location3;
    public GameObject m_location4;

    public GameObject m_levelSelection;
    public GameObject m_levelMarker;

    public GameObject m_objectiveSelection;
    public GameObject m_objectiveGeneral;
    public GameObject m_objectiveColored;
    public GameObject m_objectiveTimer;

    public GameObject m_btnPlay;
    public GameObject m_btnColored;
    public GameObject m_btnTimer;

    public GameObject m_audioRedline;
    public GameObject m_musicRedline;

    public GameObject m_store;

    /// <summary>
    /// Fetched from m_canvas in Start; EnableRaycasterAfter switches it off and on.
    /// </summary>
    private GraphicRaycaster m_rayCaster;

    /// <summary>
    /// Location number from 1 to 4. Every array access subtracts 1 from it.
    /// </summary>
    private int m_locationSelected;
    /// <summary>
    /// Global level number built by OnLevelClicked, e.g. location 3, tile 4 gives 34.
    /// </summary>
    private int m_levelSelected;
    /// <summary>
    /// 1 is general, 2 is colored and 3 is timer; InvokeOnPlayGameClick caps it at 2 for the level
    /// file name.
    /// </summary>
    private int m_objectiveSelected;

    private GameProgress m_gameProgressScript;
    private UnlockManager m_unlockManagerScript;

    // animators
    public Animator m_animBottomPan;
    public Animator m_animLocBottomPan;
    public Animator m_animLocSelect;
    public Animator m_animLevelSelection;
    public Animator m_animSettings;
    public Animator m_animObjectives;
    public Animator m_animCurtain;
    public Animator m_animBackSettings;
    public Animator m_animStore;

    // object references
    public GameObject m_level_A1_GO;
    public GameObject m_level_B1_GO;
    public GameObject m_resetSuccess_GO;
    public GameObject m_locContent_GO;
    public GameObject m_catGeneral_GO;
    public GameObject m_catColored_GO;
    public GameObject m_catTimer_GO;
    public GameObject m_BG_GO;

    public GameObject m_btnPlayMain_GO;
    public GameObject m_btnSettingsMain_GO;
    public GameObject m_btnCredits_GO;
    public GameObject m_btnReset_GO;
    public GameObject m_btnResetYes_GO;
    public GameObject m_btnResetNo_GO;
    public GameObject m_btnBackLocation_GO;
    public GameObject m_btnBackSettings_GO;
    public GameObject m_btnStore_GO;

    public GameObject m_store_GO;

    /// <summary>
    /// Both arrays are indexed by location minus one; Update reads all four entries every frame on
    /// the level page.
    /// </summary>
    public GameObject[] m_levelContent_GO = new GameObject[4];
    public GameObject[] m_levelTIles_GO   = new GameObject[4];

    public ChargeMenu m_redChargeScript;
    public ChargeMenu m_blueChargeScript;

    // text references
    public Text m_txtLevelNum;
    public Text m_txtObjective;
    public Text m_txtTitleSettings;

    /// <summary>
    /// Shown in m_txtObjective when the matching objective tab is chosen.
    /// </summary>
    private string m_strObjGeneral = "Collect 3 golden stars";
    private string m_strObjColored = "Collect 3 colored stars";
    private string m_strObjTimer = "Collect all stars in time";

    private string m_strTitleSettings_settings = "Settings";
    private string m_strTitleSettings_credits = "Credits";
    private string m_strTitleSettings_reset = "Reset";

    public StoreScreen m_storeScreenScript;

    public GameObject m_bulbGUIFX_GO;
    public Animator m_animBlackscreen;

    public GameObject m_loading;
    public GameObject m_loadingTips;
    public Tips m_tipsScript;
    public Text m_tipsTxt;

    public GameObject m_starObjectives_fx;

    /// <summary>
    /// Carousel focus from 1 to 4. It indexes m_locFocusX directly, so slot 0 of that array is not
    /// reached while the focus stays in range.
    /// </summary>
    private int m_locFocus = 1;
    /// <summary>
    /// Anchored x of m_rectLocContent for each focus value, used by both the instant and the
    /// animated slide.
    /// </summary>
    private float[] m_locFocusX = new float[]{0, 4355, 1661, -1108, -3826};
    /// <summary>
    /// Also sets the wobble length, since WobbleButton spends half of this value scaling out and
    /// half scaling back.
    /// </summary>
    public float INVOKE_BUTTON_DELAY = 0.25f;

    public GameObject[] m_locUI_FX_GO = new GameObject[5];

    public Button m_btnLocRight;
    public Button m_btnLocLeft;

    public GameObject m_btnLocRight_GO;
    public GameObject m_btnLocLeft_GO;

    public RectTransform m_rectLocContent;
    /// <summary>
    /// Anchored x of m_locContent_GO for each location, indexed by location minus one in
    /// SetLocContentPos.
    /// </summary>
    private float[] m_locContentX = new float[] {3888, 2332, 785, -777};
    /// <summary>
    /// True while SlideLocToPos runs; the arrow handlers ignore clicks while it is set.
    /// </summary>
    private bool m_locFocusSliding = false;

    public GameObject m_btnObjBack_GO;

    public Animator m_animLogo;

    public GameObject m_levTut2_GO;

    /// <summary>
    /// Page-indicator dots, indexed by focus minus one; the arrow handlers keep one dot on for the
    /// current focus.
    /// </summary>
    public GameObject[] m_loc_dot = new GameObject[4];

    /// <summary>
    /// Runs through Invoke by name, so the string has to match the method name exactly.
    /// </summary>
    public void InvokeLocUIFX_ON(float delay)
    {
        Invoke("SetLocUIFX_ON", delay);
    }

    private void SetLocUIFX_ON()
    {
        foreach (var go in m_locUI_FX_GO)
        {
            go.SetActive(true);
        }
    }

    public void SetLocUIFX_OFF()
    {
        foreach (var go in m_locUI_FX_GO)
        {
            go.SetActive(false);
        }
    }

    /// <summary>
    /// GameObject.Find returns null when no object has that name, and calling GetComponent on it
    /// then throws, so both named objects must exist in the scene. Turning off multitouch leaves
    /// one touch in charge of the UI.
    /// </summary>
    void Awake()
    {
        m_gameProgressScript = GameObject.Find("GameProgress").GetComponent<GameProgress>();
        m_unlockManagerScript = GameObject.Find("UnlockManager").GetComponent<UnlockManager>();
        Input.multiTouchEnabled = false;
    }

	/// <summary>
	/// CheckUnlockAll runs before any progress is read, so the page chosen below sees the current
	/// unlock state.
	/// </summary>
	void Start () 
	{
        m_pageType = PAGE_TYPE.MAIN;

        m_rayCaster = m_canvas.GetComponent<GraphicRaycaster>();

        m_unlockManagerScript.CheckUnlockAll();

        if (GameProgress.bFromGame == true)
        {
            // The static flag is cleared here, so a later load of the menu opens the main page
            // unless the flag is set again.
            GameProgress.bFromGame = false;

            // A value of 1 opens the carousel, so the new location can be seen. Any other value
            // goes back to the level grid with the background hidden at once rather than after
            // ShowLevelSelection's 0.8 s delay.
            if (m_gameProgressScript.GetNewLocationUnlocked() == 1)
            {
                ShowLocationSelection();
                InvokeLocUIFX_ON(0.2f);
            }
            else
            {
                DisableBG();
                ShowLevelSelection();
            }
        }
        else
        {
            ShowMenu();
        }

        // Activate audio/music red-lines if needed
        if (m_gameProgressScript.GetSfxStatus() == 0)
        {
            // A status of 0 means off: the red line marks the muted button and the player is
            // muted. Music only starts when its status is not 0.
            m_audioRedline.SetActive(true);
            AudioManagerMenu.Instance.SetSfxPlayerStatus(0);
        }

        if (m_gameProgressScript.GetMusicStatus() == 0)
        {
            m_musicRedline.SetActive(true);
            AudioManagerMenu.Instance.SetMusicPlayerStatus(0);
        }
        else
        {
            AudioManagerMenu.Instance.PlayMusic();
        }
	}

	void Update ()
	{
	    // Escape first closes a visible popup and returns, so the level-page work is skipped for
	    // that frame. Otherwise, when the spin wheel is hidden, only the main page reacts and
	    // opens popup 8.
	    if (Input.GetKeyUp(KeyCode.Escape))
	    {
            if (PopupWindow.Instance.m_isVisible == true)
            {
                StartCoroutine(PopupWindow.Instance.HidePopup());
                return;
            }
            else if (SpinsManager.Instance.m_spinWheelShown == false)
            {
                switch (m_pageType)
                {
                    case PAGE_TYPE.MAIN: StartCoroutine(PopupWindow.Instance.ShowPopup(8)); break;
                }
            }
	    }

        // Runs each frame on the level page while no popup is shown: first edge scrolling, then a
        // tile offset for every location panel, hidden ones included.
        if (m_pageType == PAGE_TYPE.LEVEL_SELECTION && PopupWindow.Instance.m_isVisible == false)
        {
            CheckForLevelScroll();

            for (int i = 0; i < 4; i++)
            {
                float x1, x2, y1, y2;
                // Location 1's panel uses its own end points for the mapping below; the other
                // three share one set.
                if (i == 0)
                {
                    x1 = 2436.0f;
                    x2 = -2436.0f;
                    y1 = -405.0f;
                    y2 = -2000.0f;
                }
                else
                {
                    x1 = 2102.0f;
                    x2 = -2102.0f;
                    y1 = -410.0f;
                    y2 = -2000.0f;
                }

                RectTransform contentLevelRT = m_levelContent_GO[i].GetComponent<RectTransform>();
                RectTransform levelTileRT = m_levelTIles_GO[i].GetComponent<RectTransform>();

                float x = contentLevelRT.anchoredPosition.y;
                // Straight line through (x1,y1) and (x2,y2). For locations 2–4 with the scroll at
                // 0, the slope is -1590/-4204 ≈ 0.378 and y ≈ 0.378*(0-2102)-410 ≈ -1205. Scroll
                // 2102 gives -410 and -2102 gives -2000.
                float y = (((y2-y1)/(x2-x1))*(x-x1)) + y1;

                // The sign is flipped, so the -1205 example sets offsetMax.y to 1205 and keeps
                // offsetMax.x.
                levelTileRT.offsetMax = new Vector2(levelTileRT.offsetMax.x, y * -1.0f);
            }
        }
	}

    /// <summary>
    /// Only the pointer position is checked, not whether it is pressed. On a 1080x1920 screen, x
    /// must lie in 270–810; y at or above 1632 lowers the content y and y at or below 288 raises
    /// it, by 4000 units per second.
    /// </summary>
    private void CheckForLevelScroll()
    {
        Vector2 mousePos = Input.mousePosition;

        if (mousePos.x >= Screen.width * 0.25f && mousePos.x <= Screen.width * 0.75f)
        {
            if (mousePos.y >= Screen.height*0.85f)
            {
                // Indexes by m_locationSelected-1, so a location must have been chosen before the
                // level page is active.
                RectTransform rt = m_levelContent_GO[m_locationSelected-1].GetComponent<RectTransform>();
                Vector2 pos = rt.anchoredPosition;
                pos.y -= 4000.0f * Time.deltaTime;
                rt.anchoredPosition = pos;
            }
            else if (mousePos.y <= Screen.height * 0.15f)
            {
                RectTransform rt = m_levelContent_GO[m_locationSelected-1].GetComponent<RectTransform>();
                Vector2 pos = rt.anchoredPosition;
                pos.y += 4000.0f * Time.deltaTime;
                rt.anchoredPosition = pos;
            }
        }
    }

    // Aux methods

    private void ShowMenu()
    {
        // Used on the way back to the main page from the carousel, settings and store. Each time
        // it restarts the bottom panel, logo and play-button animations and moves both charges to
        // their main positions.
        m_pageType = PAGE_TYPE.MAIN;
        m_animBottomPan.SetTrigger("in");
        m_animLogo.SetTrigger("fade_in");

        // Activate play button fx.
        // - Deactivate first to restart the animation.
        m_btnPlayMain_GO.SetActive(false);
        m_btnPlayMain_GO.SetActive(true);

        // Both charges are switched on if needed before being moved.
        if (m_redChargeScript.gameObject.activeSelf == false)
            m_redChargeScript.gameObject.SetActive(true);

        if (m_blueChargeScript.gameObject.activeSelf == false)
            m_blueChargeScript.gameObject.SetActive(true);

        m_redChargeScript.MoveToMainPosition();
        m_blueChargeScript.MoveToMainPosition();
    }

    /// <summary>
    /// Opens the level grid on return from a game, using the location stored in GameProgress. The
    /// background stays for 0.8 s while the grid fades in, and only the chosen location's panel is
    /// left on.
    /// </summary>
    private void ShowLevelSelection()
    {
        Invoke("DisableBG", 0.8f);

        m_pageType = PAGE_TYPE.LEVEL_SELECTION;
        m_locationSelected = GameProgress.m_currentLocation;

        m_levelSelection.SetActive(true);
        DisableAllLevels();
        ActivateLevelsForLocation(m_locationSelected);

        m_animLevelSelection.SetTrigger("fade_in");
        m_animLocBottomPan.SetTrigger("in");

        // Place level marker, and level content y-position to determine the initial position of the panel at the beginning
        SetLevelMarkerAndContentPosition();

        m_bulbGUIFX_GO.SetActive(false);

        // Flag value 1 plays the unlock effect 0.3 s later; InvokeNewLevelUnlockFX clears it, so
        // it plays once.
        if (m_gameProgressScript.GetNewLevelUnlocked() == 1)
        {
            Invoke("InvokeNewLevelUnlockFX", 0.3f);
        }
    }

    /// <summary>
    /// Finds the tile for the newest unlocked level and plays a sound plus a short effect on it.
    /// </summary>
    public void InvokeNewLevelUnlockFX()
    {
        m_gameProgressScript.SetNewLevelUnlocked(0);

        int levelsUnlocked = m_gameProgressScript.GetLevelsUnlocked();

        GameObject parentGO = null;


        // A count of 0 or less points at the second tutorial tile.
        if (levelsUnlocked <= 0)
        {
            parentGO = m_levTut2_GO;
        }
        else
        {
            // The count becomes a tile number: 16 gives 1, 30 gives 0, which becomes tile 15. When
            // the result is tile 1 and the selected location is not 1, the method returns with no
            // effect and no sound.
            int levelToUnlock = levelsUnlocked % LEVELS_PER_LOCATION;

            if (levelToUnlock == 1 && m_locationSelected != 1)
            {
                return;
            }

            if (levelToUnlock == 0)
            {
                levelToUnlock = LEVELS_PER_LOCATION;
            }

            // FindChild returns null for a missing path and .gameObject then throws, so the panel
            // hierarchy must follow levels_location_L/content_location_L/N.
            parentGO = m_levelSelection.transform.FindChild("levels_location_" + m_locationSelected.ToString() + "/content_location_" + m_locationSelected.ToString() + "/" + levelToUnlock.ToString()).gameObject;
        }

        AudioManagerMenu.Instance.PlayLevelUnlock();

        // The prefab is loaded from Resources, destroyed after 2 s, and parented to the tile;
        // localPosition is set after parenting so the offset is relative to the tile.
        GameObject fxUnlock = (GameObject)Instantiate(Resources.Load("LevelUnlockFx"), Vector3.zero, Quaternion.identity);
        Destroy(fxUnlock, 2.0f);
        fxUnlock.transform.parent = parentGO.transform;
        fxUnlock.transform.localPosition = new Vector3(-8.0f, 26.0f, 0.0f);
    }

    /// <summary>
    /// The carousel opens on the highest unlocked location. At focus 1 only the right arrow works,
    /// at 4 only the left, and both in between.
    /// </summary>
    private void ShowLocationSelection()
    {
        m_bulbGUIFX_GO.SetActive(false);

        m_pageType = PAGE_TYPE.LOCATION_SELECTION;
        m_animLocSelect.SetTrigger("in");
        m_animLocBottomPan.SetTrigger("in");

        // Active button only if there are more levels to unlock.
        m_locFocus = m_gameProgressScript.GetLocationsUnlocked();

        if (m_locFocus == 1)
        {
            m_btnLocRight.interactable = true;
            m_btnLocLeft.interactable = false;
        }
        else if (m_locFocus == 4)
        {
            m_btnLocRight.interactable = false;
            m_btnLocLeft.interactable = true;
        }
        else
        {
            m_btnLocRight.interactable = true;
            m_btnLocLeft.interactable = true;
        }

        // Jumps without animation, using the focus before it is clamped.
        SlideLocToFocusInstantly();

        // Dot 0 is switched off and the focus is clamped to 1–4 before its dot is switched on, so
        // the dot index stays in range.
        m_loc_dot[0].SetActive(false);
        m_locFocus = Mathf.Clamp(m_locFocus, 1, 4);
        m_loc_dot[m_locFocus - 1].SetActive(true);
    }

    /// <summary>
    /// Moves the carousel content to the stored x for a location from 1 to 4.
    /// </summary>
    private void SetLocContentPos(int location)
    {
        RectTransform rt = m_locContent_GO.GetComponent<RectTransform>();
        Vector3 pos = rt.anchoredPosition;
        pos.x = m_locContentX[location-1];
        rt.anchoredPosition = pos;
    }

    /// <summary>
    /// Fills three objective panels for a level. Slot 0 of the array is null, so indices match
    /// objective numbers 1–3.
    /// </summary>
    private void SetCurrentObjectiveProgress(int currentLevel)
    {
        GameObject[] objectiveTypes = new GameObject[] {null, m_objectiveGeneral, m_objectiveColored, m_objectiveTimer};

        for (int obj = 1; obj <= 3; obj++)
        {
            GameObject parent = objectiveTypes[obj];
            int objProgress = m_gameProgressScript.GetLevelProgressObjective(currentLevel, obj);
            GameObject goStep1_1, goStep2_2, goStep2_3, goStep3_4, goStep3_5, goStep3_6, goProgressTop;

            goStep1_1 = parent.transform.FindChild("reward_1/reward_1_filled").gameObject;
            goStep2_2 = parent.transform.FindChild("reward_2/reward_2_1_filled").gameObject;
            goStep2_3 = parent.transform.FindChild("reward_2/reward_2_2_filled").gameObject;
            goStep3_4 = parent.transform.FindChild("reward_3/reward_3_1_filled").gameObject;
            goStep3_5 = parent.transform.FindChild("reward_3/reward_3_2_filled").gameObject;
            goStep3_6 = parent.transform.FindChild("reward_3/reward_3_3_filled").gameObject;
            goProgressTop = parent.transform.FindChild("progress_bar/filler").gameObject;

            // Progress 2 fills 0.66666 of the bar and 3 fills 0.99999; larger values are clamped
            // to 1.
            float stepAmount = 0.33333f * objProgress;
            stepAmount = Mathf.Clamp01(stepAmount);

            Image progressTopImg = goProgressTop.GetComponent<Image>();
            progressTopImg.fillAmount = stepAmount;

            // All reward images are cleared first, then switched on cumulatively: progress 1 shows
            // one, 2 shows three, 3 shows six, and any other value shows none.
            goStep1_1.SetActive(false);
            goStep2_2.SetActive(false);
            goStep2_3.SetActive(false);
            goStep3_4.SetActive(false);
            goStep3_5.SetActive(false);
            goStep3_6.SetActive(false);

            switch (objProgress)
            {
                case 1:
                    {
                        goStep1_1.SetActive(true);
                    }
                    break;
                case 2:
                    {    
                        goStep1_1.SetActive(true);

                        goStep2_2.SetActive(true);
                        goStep2_3.SetActive(true);
                    }
                    break;
                case 3:
                    {
                        goStep1_1.SetActive(true);

                        goStep2_2.SetActive(true);
                        goStep2_3.SetActive(true);

                        goStep3_4.SetActive(true);
                        goStep3_5.SetActive(true);
                        goStep3_6.SetActive(true);
                    }
                    break;
            }
        }        
    }

    /// <summary>
    /// The music fade starts at once, while the handoff to the game waits for the wobble.
    /// </summary>
    public void OnPlayGameClick()
    {
        ClickCommonAction(m_btnPlay);

        Invoke("InvokeOnPlayGameClick", INVOKE_BUTTON_DELAY);

        StartCoroutine(AudioManagerMenu.Instance.FadeOutMusic());
    }

    /// <summary>
    /// Stores the choice in GameProgress statics for the game scene and saves the level as the one
    /// being played, so SetLevelPlaying's value places the marker on return.
    /// </summary>
    private void InvokeOnPlayGameClick()
    {
        GameProgress.m_currentLocation = m_locationSelected;
        GameProgress.m_currentLevel = m_levelSelected;
        GameProgress.m_currentObjective = m_objectiveSelected;

        m_gameProgressScript.SetLevelPlaying(m_levelSelected);

        // Timer and colored share a level file: level 17 with objective 3 gives "17_2", and
        // general gives "17_1".
        int objective = Mathf.Min(GameProgress.m_currentObjective,2);
        Game.m_strLevelToPlay = m_levelSelected.ToString() + "_" + objective.ToString();

        AudioManagerMenu.Instance.PlayCurtainSlide();
        m_animCurtain.SetTrigger("in");

        m_tipsTxt.text = m_tipsScript.GetTip(0);
        m_loadingTips.SetActive(true);

        // Timeline after the curtain: loading view at 0.3 s, sound at 1.5 s and scene load at 2.0
        // s.
        Invoke("InvokeLoadingAnim", 0.3f);
        Invoke("InvokeMementoSound", 1.5f);
        Invoke("InvokePlayGame", 2.0f);
    }

    private void InvokeMementoSound()
    {
        AudioManagerMenu.Instance.PlayMemento();
    }

    private void InvokePlayGame()
    {
        // Loads the scene named "game" through the legacy Application.LoadLevel call.
        Application.LoadLevel("game");
    }

    /// <summary>
    /// The charges move and the title changes at once; the page switch waits for the button delay.
    /// </summary>
    public void OnSettingsClick()
    {
        ClickCommonAction(m_btnSettingsMain_GO);
        
        Invoke("InvokeOnSettingsClick", INVOKE_BUTTON_DELAY);

        // Red and blue charges
        m_redChargeScript.MoveToLocationPosition();
        m_blueChargeScript.MoveToLocationPosition();

        m_txtTitleSettings.text = m_strTitleSettings_settings;
        ActivateSettingsTitle();
    }

    public void InvokeOnSettingsClick()
    {
        // Hides a success message left from an earlier reset.
        m_resetSuccess_GO.SetActive(false);

        m_pageType = PAGE_TYPE.SETTINGS;

        m_animBottomPan.SetTrigger("out");
        m_animLogo.SetTrigger("fade_out");

        m_animSettings.SetTrigger("in");
        m_animBackSettings.SetTrigger("in");   
        m_animBlackscreen.SetTrigger("in");

        m_bulbGUIFX_GO.SetActive(false);
    }

    public void OnStoreClick()
    {
        ClickCommonAction(m_btnStore_GO);

        Invoke("InvokeOnStoreClick", INVOKE_BUTTON_DELAY);
    }

    /// <summary>
    /// Opens the store on its start page and moves the charges to their store positions. The back
    /// button and black screen are reused from settings.
    /// </summary>
    public void InvokeOnStoreClick()
    {
        m_pageType = PAGE_TYPE.STORE;

        m_animBottomPan.SetTrigger("out");
        m_animLogo.SetTrigger("fade_out");

        m_store_GO.SetActive(true);
        m_storeScreenScript.SelectStartPage();
        
        m_animBackSettings.SetTrigger("in");
        
        // Red and blue charges
        m_redChargeScript.MoveToStorePosition();
        m_blueChargeScript.MoveToStorePosition();

        m_bulbGUIFX_GO.SetActive(false);
        m_animBlackscreen.SetTrigger("in");
    }

    /// <summary>
    /// Toggles between 0 and 1 by taking one minus the stored value. The red line is shown when the
    /// result is 0, and the value is then saved and passed to the player.
    /// </summary>
    public void OnAudioClick()
    {
        int sfxStatus = m_gameProgressScript.GetSfxStatus();
        sfxStatus = 1 - sfxStatus;

        if (sfxStatus == 0)
        {
            m_audioRedline.SetActive(true);
        }
        else
        {
            m_audioRedline.SetActive(false);
        }

        m_gameProgressScript.SetSfxStatus(sfxStatus);
        AudioManagerMenu.Instance.SetSfxPlayerStatus(sfxStatus);
    }

    /// <summary>
    /// Saves the new status and passes it to the player before PlayMusic is called, so music starts
    /// only after the player has been told it is on.
    /// </summary>
    public void OnMusicClick()
    {
        int musicStatus = m_gameProgressScript.GetMusicStatus();
        musicStatus = 1 - musicStatus;

        m_gameProgressScript.SetMusicStatus(musicStatus);
        AudioManagerMenu.Instance.SetMusicPlayerStatus(musicStatus);

        if (musicStatus == 0)
        {
            m_musicRedline.SetActive(true);
        }
        else
        {
            m_musicRedline.SetActive(false);
            AudioManagerMenu.Instance.PlayMusic();
        }
    }

    public void OnResetClick()
    {
        ClickCommonAction(m_btnReset_GO);

        Invoke("InvokeOnResetClick", INVOKE_BUTTON_DELAY);
    }

    /// <summary>
    /// Moves from SETTINGS to RESET; the back button then routes to OnResetClickCancel.
    /// </summary>
    private void InvokeOnResetClick()
    {
        m_txtTitleSettings.text = m_strTitleSettings_reset;
        ActivateSettingsTitle();

        m_animSettings.SetTrigger("reset_show");
        m_pageType = PAGE_TYPE.RESET;
    }

    public void OnResetClickCancel()
    {
        ClickCommonAction(m_btnResetNo_GO);

        Invoke("InvokeOnResetClickCancel", INVOKE_BUTTON_DELAY);
    }

    private void InvokeOnResetClickCancel()
    {
        m_animSettings.SetTrigger("reset_hide");
        m_pageType = PAGE_TYPE.SETTINGS;

        m_txtTitleSettings.text = m_strTitleSettings_settings;
        ActivateSettingsTitle();
    }

    public void OnResetClickYes()
    {
        Debug.Log("GAME RESETTED!");
        ClickCommonAction(m_btnResetYes_GO);

        Invoke("InvokeOnResetClickYes", INVOKE_BUTTON_DELAY);
    }

    /// <summary>
    /// Reads both audio settings before ResetGame and writes them back afterwards, so the reset
    /// keeps them. UnlockManager is found by name again rather than through the cached field.
    /// </summary>
    private void InvokeOnResetClickYes()
    {
        int sfxStatus = m_gameProgressScript.GetSfxStatus();
        int musicStatus = m_gameProgressScript.GetMusicStatus();

        m_gameProgressScript.ResetGame();

        m_gameProgressScript.SetSfxStatus(sfxStatus);
        m_gameProgressScript.SetMusicStatus(musicStatus);

        UnlockManager unlockManager = GameObject.Find("UnlockManager").GetComponent<UnlockManager>();
        unlockManager.ResetLevels();

        m_storeScreenScript.SetChargeImages();
        // Switched off and on so the success message restarts each time.
        m_resetSuccess_GO.SetActive(false);
        m_resetSuccess_GO.SetActive(true);
    }

    public void OnClickCredits()
    {
        ClickCommonAction(m_btnCredits_GO);

        Invoke("InvokeOnClickCredits", INVOKE_BUTTON_DELAY);
    }

    private void InvokeOnClickCredits()
    {
        m_animSettings.SetTrigger("credits_show");
        m_pageType = PAGE_TYPE.CREDITS;

        m_txtTitleSettings.text = m_strTitleSettings_credits;
        ActivateSettingsTitle();
    }

    /// <summary>
    /// Has no delay and no wobble of its own. OnBackSettingsClick calls it directly after its own
    /// click, and it switches off the raycaster again, restarting the wait.
    /// </summary>
    public void OnCreditsClickCancel()
    {
        EnableRaycasterAfter(RAYCASTER_DELAY);

        m_animSettings.SetTrigger("credits_hide");
        m_pageType = PAGE_TYPE.SETTINGS;

        m_txtTitleSettings.text = m_strTitleSettings_settings;
        ActivateSettingsTitle();
    }

    // Aux methods

    public void ClickCommonAction(GameObject btn)
    {
        // Shared start of most button handlers: sound, input blocked for RAYCASTER_DELAY, then the
        // wobble.
        AudioManagerMenu.Instance.PlayBtnClick();
        EnableRaycasterAfter(RAYCASTER_DELAY);
        StartCoroutine(WobbleButton(btn));
    }

    /// <summary>
    /// Called after each title text change.
    /// </summary>
    private void ActivateSettingsTitle()
    {
        // Deactivate and reactivate the gameobject so its text restarts the animation

        m_txtTitleSettings.gameObject.SetActive(false);
        m_txtTitleSettings.gameObject.SetActive(true);
    }

    /// <summary>
    /// Goes from the main page to the carousel. It does not recompute m_locFocus or the arrow
    /// states, so the carousel keeps its last focus.
    /// </summary>
    public void OnStartClick()
    {
        ClickCommonAction(m_btnPlayMain_GO);

        Invoke("InvokeOnStartClick", INVOKE_BUTTON_DELAY);

        // red and blue charges
        m_redChargeScript.MoveToLocationPosition();
        m_blueChargeScript.MoveToLocationPosition();

        InvokeLocUIFX_ON(0.2f);
    }

    private void InvokeOnStartClick()
    {
        m_pageType = PAGE_TYPE.LOCATION_SELECTION;

        m_animBottomPan.SetTrigger("out");
        m_animLogo.SetTrigger("fade_out");

        m_animLocBottomPan.SetTrigger("in");
        m_animLocSelect.SetTrigger("in");

        m_bulbGUIFX_GO.SetActive(false);
    }

    /// <summary>
    /// One back button serves two pages: on the carousel it returns to the main page, and on any
    /// other page it returns from the level grid to the carousel.
    /// </summary>
    public void OnBackClick()
    {
        ClickCommonAction(m_btnBackLocation_GO);

        if (m_pageType == PAGE_TYPE.LOCATION_SELECTION)
        {
            Invoke("OnBackLocationClick", INVOKE_BUTTON_DELAY);
        }
        else
        {
            Invoke("OnBackLevelSelectionClick", INVOKE_BUTTON_DELAY);
        }
    }

    /// <summary>
    /// ShowMenu sets MAIN as well and restarts the main-page animations; the carousel panels and
    /// effects are then hidden.
    /// </summary>
    private void OnBackLocationClick()
    {
        m_pageType = PAGE_TYPE.MAIN;
        ShowMenu();

        m_redChargeScript.SetAnim("fade_in");
        m_blueChargeScript.SetAnim("fade_in");

        m_animLocBottomPan.SetTrigger("out");
        m_animLocSelect.SetTrigger("out");

        SetLocUIFX_OFF();
        m_bulbGUIFX_GO.SetActive(true);
    }

    /// <summary>
    /// The background is restored at once, and the level panels are switched off 0.3 s later so
    /// their fade-out can play.
    /// </summary>
    private void OnBackLevelSelectionClick()
    {
        m_BG_GO.SetActive(true);

        m_pageType = PAGE_TYPE.LOCATION_SELECTION;

        m_animLevelSelection.SetTrigger("fade_out");
        m_animLocSelect.SetTrigger("in");
        SetLocContentPos(m_locationSelected);

        Invoke("DisableAllLevels", 0.3f);

        InvokeLocUIFX_ON(0.2f);

        SlideLocToFocusInstantly();
    }

    /// <summary>
    /// Settings and store close after the button delay. Credits and reset go straight to their
    /// cancel handlers, and reset cancel plays a second click and wobbles the No button too.
    /// </summary>
    public void OnBackSettingsClick()
    {
        ClickCommonAction(m_btnBackSettings_GO);

        if (m_pageType == PAGE_TYPE.SETTINGS)
        {
            Invoke("InvokeHideSettings", INVOKE_BUTTON_DELAY);
        }
        else if (m_pageType == PAGE_TYPE.CREDITS)
        {
            OnCreditsClickCancel();
        }
        else if (m_pageType == PAGE_TYPE.RESET)
        {
            OnResetClickCancel();
        }
        else if (m_pageType == PAGE_TYPE.STORE)
        {
            Invoke("InvokeHideStore", INVOKE_BUTTON_DELAY);
        }
    }

    private void InvokeHideSettings()
    {
        m_animSettings.SetTrigger("out");
        m_animBackSettings.SetTrigger("out");
        ShowMenu();
        
        m_redChargeScript.MoveToMainPosition();
        m_blueChargeScript.MoveToMainPosition();

        m_bulbGUIFX_GO.SetActive(true);
       
        m_animBlackscreen.SetTrigger("out");
    }
    
    private void InvokeHideStore()
    {
        m_animStore.SetTrigger("out");
        m_animBackSettings.SetTrigger("out");

        // The store object stays on for 0.3 s so its out animation can play.
        DisableStoreAfter(0.3f);
        m_bulbGUIFX_GO.SetActive(true);

        ShowMenu();

        m_animBlackscreen.SetTrigger("out");
    }

    private void DisableBG()
    {
        m_BG_GO.SetActive(false);
    }

    /// <summary>
    /// A location above the unlocked count shows popup 3 and stays on the carousel. Unlike
    /// ShowLevelSelection, this path does not check for a new-level unlock effect.
    /// </summary>
    public void OnLocationClick(int location)
    {
        int locationsUnlocked = m_gameProgressScript.GetLocationsUnlocked();

        if (location > locationsUnlocked)
        {
            StartCoroutine(PopupWindow.Instance.ShowPopup(3));
            return;
        }
        else
        {
            SetLocUIFX_OFF();
            EnableRaycasterAfter(RAYCASTER_DELAY);
            Invoke("DisableBG", 0.8f);

            AudioManagerMenu.Instance.PlayBtnClick();

            m_pageType = PAGE_TYPE.LEVEL_SELECTION;
            m_locationSelected = location;

            m_levelSelection.SetActive(true);
            DisableAllLevels();
            ActivateLevelsForLocation(location);

            m_animLevelSelection.SetTrigger("fade_in");
            m_animLocSelect.SetTrigger("out");

            // Place level marker, and level content y-position to determine the initial position of the panel at the beginning
            SetLevelMarkerAndContentPosition();
        }
    }

    /// <summary>
    /// Places the level marker on the tile of the level last played and restores the level panel's
    /// saved scroll position.
    /// </summary>
    private void SetLevelMarkerAndContentPosition()
    {
        GameObject levelParentGO = null;
        int locationSelected = 1;

        int currentLevel = m_gameProgressScript.GetLevelPlaying();

        // Levels 1–15 give location 1, 16–30 give 2, 31–45 give 3 and 46–60 give 4; anything
        // outside 1–60 falls back to location 1.
        if (currentLevel >= 16 && currentLevel <= 30)
        {
            locationSelected = 2;
        }
        else if (currentLevel >= 31 && currentLevel <= 45)
        {
            locationSelected = 3;
        }
        else if (currentLevel >= 46 && currentLevel <= 60)
        {
            locationSelected = 4;
        }

        // For example, level 37 gives location 3 and tile 37 % 15 = 7. Level -1 uses the A1
        // tutorial tile, and 0 or any other non-positive value uses B1.
        if (currentLevel > 0)
        {
            int level = currentLevel % LEVELS_PER_LOCATION;
            if (level == 0)
            {
                level = LEVELS_PER_LOCATION;
            }
            levelParentGO = m_levelSelection.transform.FindChild("levels_location_" + locationSelected.ToString() + "/content_location_" + locationSelected.ToString() + "/" + level.ToString()).gameObject;
        }
        else if (currentLevel == -1)
        {
            levelParentGO = m_level_A1_GO;
        }
        else
        {
            levelParentGO = m_level_B1_GO;
        }

        // The marker is reparented to the tile and set to (0, 220) in its local anchored space.
        m_levelMarker.transform.SetParent(levelParentGO.transform);
        RectTransform rt = m_levelMarker.GetComponent<RectTransform>();
        Vector3 pos = rt.anchoredPosition;
        pos.x = 0.0f;
        pos.y = 220.0f;
        rt.anchoredPosition = pos;

        // The panel chosen here follows the level last played, not m_locationSelected.
        rt = m_levelContent_GO[locationSelected-1].GetComponent<RectTransform>();
        rt.anchoredPosition = GameProgress.m_contentSliderLevelPos;
    }

    private void EnableRaycaster()
    {
        m_rayCaster.enabled = true;
    }

    /// <summary>
    /// Earlier pending calls are not cancelled, so the earliest one turns the raycaster back on.
    /// OnLevelClicked schedules 0.6 s and then 0.5 s, so input returns after 0.5 s.
    /// </summary>
    private void EnableRaycasterAfter(float enableDelay)
    {
        m_rayCaster.enabled = false;
        Invoke("EnableRaycaster", enableDelay);
    }

    private void DisableObjectiveSelection()
    {
        m_objectiveSelection.SetActive(false);
    }

    /// <summary>
    /// Delays the disable so the fade-out animation can finish first.
    /// </summary>
    private void DisableObjectiveSelectionAfter(float delay)
    {
        Invoke("DisableObjectiveSelection", delay);
    }

    private void DisableStore()
    {
        m_store_GO.SetActive(false);
    }

    private void DisableStoreAfter(float delay)
    {
        Invoke("DisableStore", delay);
    }

    private void DisableAllLevels()
    {
        m_location1.SetActive(false);
        m_location2.SetActive(false);
        m_location3.SetActive(false);
        m_location4.SetActive(false);
    }

    /// <summary>
    /// Numbers outside 1–4 switch on no panel.
    /// </summary>
    private void ActivateLevelsForLocation(int location)
    {
        switch (location)
        {
            case 1: m_location1.SetActive(true); break;
            case 2: m_location2.SetActive(true); break;
            case 3: m_location3.SetActive(true); break;
            case 4: m_location4.SetActive(true); break;
        }
    }

    public void OnObjectivesCancelled()
    {
        ClickCommonAction(m_btnObjBack_GO);

        Invoke("InvokeOnObjectivesCancelled", INVOKE_BUTTON_DELAY);

    }

    /// <summary>
    /// Back to the level page; the objective panel is disabled one second later, after its
    /// fade-out.
    /// </summary>
    private void InvokeOnObjectivesCancelled()
    {
        m_animObjectives.SetTrigger("fade_out");
        DisableObjectiveSelectionAfter(1.0f);
        m_starObjectives_fx.SetActive(false);
        m_pageType = PAGE_TYPE.LEVEL_SELECTION;  
    }

    /// <summary>
    /// Numbers below 1 are tutorial tiles and start at once. Others become a global level, e.g.
    /// tile 4 in location 3 gives 34, and open the objective picker with general selected.
    /// </summary>
    public void OnLevelClicked(int level)
    {
        AudioManagerMenu.Instance.PlayBtnClick();

        if (level < 1)
        {
            PlayTutorialLevel(level);
            return;
        }

        EnableRaycasterAfter(RAYCASTER_DELAY);

        m_levelSelected = (m_locationSelected - 1) * LEVELS_PER_LOCATION + level;

        m_txtLevelNum.text = "Level " + m_levelSelected.ToString();

        m_objectiveSelection.SetActive(true);

        // Activate first "general" objective by default
        DeactivateAllObjectives();
        m_objectiveGeneral.SetActive(true);
        m_catGeneral_GO.SetActive(true);
        m_objectiveSelected = 1;

        m_txtObjective.text = m_strObjGeneral;

        SetCurrentObjectiveProgress(m_levelSelected);

        // The colored tab unlocks at progress above 1 and the timer tab above 2, so progress 2
        // enables colored only.
        int levelProgress = m_gameProgressScript.GetLevelProgress(m_levelSelected);
        Button colButton = m_btnColored.GetComponent<Button>();
        Button timButton = m_btnTimer.GetComponent<Button>();
        colButton.interactable = false;
        timButton.interactable = false;

        if (levelProgress > 1)
        {
            colButton.interactable = true;
        }

        if (levelProgress > 2)
        {
            timButton.interactable = true;
        }

        m_animObjectives.SetTrigger("fade_in");

        m_starObjectives_fx.SetActive(true);


        // Save content slider pos, to restore it when coming back from next screen
        RectTransform rt = m_levelContent_GO[m_locationSelected-1].GetComponent<RectTransform>();
        GameProgress.m_contentSliderLevelPos = rt.anchoredPosition;

        EnableRaycasterAfter(0.5f);

        m_pageType = PAGE_TYPE.OBJECTIVE_SELECTION;
    }

    /// <summary>
    /// -1 loads "a_1" and every other value loads "b_1". The location is fixed at 1 and the
    /// objective at 0; the launch timeline matches a normal level.
    /// </summary>
    private void PlayTutorialLevel(int level)
    {
        m_txtLevelNum.gameObject.SetActive(false);
        StartCoroutine(AudioManagerMenu.Instance.FadeOutMusic());

        // Every call from OnLevelClicked passes a value below 1, so hints are switched on for the
        // tutorial.
        if (level < 1)
        {
            GameProgress.m_startWithHints = true;
        }

        GameProgress.m_currentLocation = 1;
        GameProgress.m_currentLevel = level;
        GameProgress.m_currentObjective = 0;

        Game.m_strLevelToPlay = (level == -1) ? "a_1" : "b_1";

        m_gameProgressScript.SetLevelPlaying(level);

        AudioManagerMenu.Instance.PlayCurtainSlide();
        m_animCurtain.SetTrigger("in");

        m_tipsTxt.text = m_tipsScript.GetTip(0);
        m_loadingTips.SetActive(true);

        Invoke("InvokeLoadingAnim", 0.3f);
        Invoke("InvokeMementoSound", 1.5f);
        Invoke("InvokePlayGame", 2.0f);
    }

    /// <summary>
    /// Run 0.3 s after a launch, once the curtain has started closing.
    /// </summary>
    private void InvokeLoadingAnim()
    {
        m_loading.SetActive(true);
        m_loadingTips.SetActive(true);
    }

    /// <summary>
    /// Clears all objective panels and category markers, so the click handlers can switch on
    /// exactly one.
    /// </summary>
    public void DeactivateAllObjectives()
    {
        m_objectiveGeneral.SetActive(false);
        m_objectiveColored.SetActive(false);
        m_objectiveTimer.SetActive(false);

        m_catGeneral_GO.SetActive(false);
        m_catColored_GO.SetActive(false);
        m_catTimer_GO.SetActive(false);
    }

    /// <summary>
    /// Each of the three tab handlers sets the objective number used by the launch: 1 here, 2 for
    /// colored and 3 for timer.
    /// </summary>
    public void OnObjectiveGeneralClick()
    {
        AudioManagerMenu.Instance.PlayBtnClick();

        DeactivateAllObjectives();
        m_objectiveGeneral.SetActive(true);
        m_objectiveSelected = 1;

        m_catGeneral_GO.SetActive(true);

        m_txtObjective.text = m_strObjGeneral;
    }

    public void OnObjectiveColoredClick()
    {
        AudioManagerMenu.Instance.PlayBtnClick();

        DeactivateAllObjectives();
        m_objectiveColored.SetActive(true);
        m_objectiveSelected = 2;

        m_catColored_GO.SetActive(true);

        m_txtObjective.text = m_strObjColored;
    }

    public void OnObjectiveTimerClick()
    {
        AudioManagerMenu.Instance.PlayBtnClick();

        DeactivateAllObjectives();
        m_objectiveTimer.SetActive(true);
        m_objectiveSelected = 3;

        m_catTimer_GO.SetActive(true);

        m_txtObjective.text = m_strObjTimer;
    }

    /// <summary>
    /// Squashes the button by +0.13 in x and -0.13 in y, then back; with the default delay each
    /// half lasts 0.125 s.
    /// </summary>
    private IEnumerator WobbleButton(GameObject btn)
    {
        RectTransform rect = btn.GetComponent<RectTransform>();
        Vector3 startScale = rect.localScale;
        Vector3 endScale = startScale + new Vector3(0.13f, -0.13f, 0.0f);

        float elapsedTime = 0.0f;
        float halfTime = INVOKE_BUTTON_DELAY * 0.5f;

        while (elapsedTime != halfTime)
        {
            elapsedTime += Time.deltaTime;
            // Clamping makes elapsedTime equal halfTime exactly, which is what ends the != loop.
            if (elapsedTime >= halfTime)
            {
                elapsedTime = halfTime;
            }
            float lerp = elapsedTime / halfTime;
            rect.localScale = Vector3.Lerp(startScale, endScale, lerp); 

            yield return null;
        }

        elapsedTime = 0.0f;

        while (elapsedTime != halfTime)
        {
            elapsedTime += Time.deltaTime;
            if (elapsedTime >= halfTime)
            {
                elapsedTime = halfTime;
            }
            float lerp = elapsedTime / halfTime;
            rect.localScale = Vector3.Lerp(endScale, startScale, lerp); 

            yield return null;
        }

        // Sets the scale exactly back to its starting value after the second half.
        rect.localScale = startScale;
    }

    /// <summary>
    /// Ignored at the last location or while sliding. The dot at index focus-1 goes off, the next
    /// one comes on, and the left arrow becomes usable again.
    /// </summary>
    public void OnClickBtnLocRight()
    {
        if (m_locFocus == 4 || m_locFocusSliding == true)
        {
            return;
        }

        m_loc_dot[m_locFocus - 1].SetActive(false);
        m_loc_dot[m_locFocus].SetActive(true);
        
        m_locFocus++;
        
        // Reaching location 4 disables the right arrow.
        if (m_locFocus == 4)
        {
            m_btnLocRight.interactable = false;
        }

        ClickCommonAction(m_btnLocRight_GO);
        m_btnLocLeft.interactable = true;

        SlideLocToFocus();
    }

    /// <summary>
    /// Mirrors the right arrow, moving toward location 1 and disabling the left arrow there.
    /// </summary>
    public void OnClickBtnLocLeft()
    {
        if (m_locFocus == 1 || m_locFocusSliding == true)
        {
            return;
        }

        m_loc_dot[m_locFocus - 1].SetActive(false);
        m_loc_dot[m_locFocus - 2].SetActive(true);

        m_locFocus--;

        if (m_locFocus == 1)
        {
            m_btnLocLeft.interactable = false;
        }

        ClickCommonAction(m_btnLocLeft_GO);
        m_btnLocRight.interactable = true;

        SlideLocToFocus();
    }

    private void SlideLocToFocus()
    {
        StartCoroutine(SlideLocToPos(new Vector2(m_locFocusX[m_locFocus], 0)));
    }

    /// <summary>
    /// Used when the carousel opens, so it appears already on its focus.
    /// </summary>
    private void SlideLocToFocusInstantly()
    {
        m_rectLocContent.anchoredPosition = new Vector2(m_locFocusX[m_locFocus], 0);
    }

    /// <summary>
    /// Eases over 0.5 s with smoothstep 3u²-2u³: 0.125 s gives u = 0.25 and a blend of 0.156, and
    /// 0.25 s gives 0.5. The sliding flag holds off the arrows until the end.
    /// </summary>
    private IEnumerator SlideLocToPos(Vector2 targetPos)
    {
        m_locFocusSliding = true;

        Vector2 startPos = m_rectLocContent.anchoredPosition;

        float elapsedTime = 0.0f;
        float totalTime = 0.50f;
        float lerpValue = 0.0f;

        while (elapsedTime < totalTime)
        {
            elapsedTime += Time.deltaTime;
            if (elapsedTime > totalTime)
            {
                elapsedTime = totalTime;
            } 

            // Smooth out lerp
            lerpValue = elapsedTime / totalTime;
            lerpValue = lerpValue * lerpValue * (3.0f - 2.0f*lerpValue);

            m_rectLocContent.anchoredPosition = Vector2.Lerp(startPos, targetPos, lerpValue);
            yield return null;
        }

        m_locFocusSliding = false;
    }

    /// <summary>
    /// Opens the same popup as Escape on the main page.
    /// </summary>
    public void OnClickQuit()
    {
        StartCoroutine(PopupWindow.Instance.ShowPopup(8));
    }
}
