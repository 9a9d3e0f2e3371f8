/*
 * Runs one puzzle level: a red and a blue charge joined by a chain of nodes are pushed across a
 * grid by tapping batteries until both sit on the bulb with only the bulb's node between them.
 * Start loads the level, links the chain through anchors, adds background parts, spawns batteries
 * and enters PLAYING 1.8 seconds later. Update then ticks the hazards and passes each tap to
 * OnClickBattery, which runs each charge's push through checks for blockers, lone charges, cages,
 * node disconnects, conductors and semiconductors before any plain move. CheckGameWon and GameLost
 * end the level, and progress, hints and chargers are read and stored through GameProgress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Game : MonoBehaviour
{
    /// <summary>
    /// Star totals that CheckUnlockSetWithStars compares with the stored star total plus this run's
    /// gain; each constant gates the level set with the same number.
    /// </summary>
    const int SET_1_UNLOCK_STARS = 32; // level 12 obj 2 (top right falling tombstones)
	const int SET_2_UNLOCK_STARS = 80; // level 24 obj 2 (evils eye)
    const int SET_3_UNLOCK_STARS = 135; // level 37 obj 2 (middle 3 shapes and mementos)
    const int SET_4_UNLOCK_STARS = 190; // level 47 obj 2 (middle bell + 1 memento)
    const int SET_5_UNLOCK_STARS = 275; // level 55 obj 1 (up-down fish + 1 memento)
    const int SET_6_UNLOCK_STARS = 325; // level 47 obj 2 (shape + 1 memento)
    const int SET_7_UNLOCK_STARS = 385; // level 59 obj 2 (gear cage + 1 memento)

    /// <summary>
    /// Update has per-frame work only for PLAYING, CHARGING and WON. INITIALIZING holds from Start
    /// until StartGame, and CHARGING lasts from OnChargerBtnClick until the pointer is released.
    /// </summary>
    public enum GameState
    {
        INITIALIZING,
        PLAYING,
        LOST,
        WON,
        CHARGING,
        TUTORIAL_POPUP
    }

    public TutorialManager m_tutorialManager = null;
    public MenuIngame m_menuIngameScript;
    public GameProgress m_gameProgressScript;

    /// <summary>
    /// A value of 1 selects the 6x6 layout in SetGridParams, CreateBatteries and CreateFillers; any
    /// other value gets the 6x9 layout.
    /// </summary>
    public int m_gridType;

    /// <summary>
    /// Filled in by SetGridParams. Rows and columns are 1-based, so OnClickBattery accepts targets
    /// from 1 up to these values.
    /// </summary>
    public int MAX_COLUMNS;
    public int MAX_ROWS;
    public float CELL_SPACING = 2f;
    /// <summary>
    /// World position of the centre of cell (1,1); columns grow to the right and rows grow downward
    /// from here, as GetPosFromRowCol shows.
    /// </summary>
    public float TOP_LEFT_X;
    public float TOP_LEFT_Y;

    public float INSULATOR_COLLISION_DIST = 1.96f;
    public float INSULATOR_ANGRY_DIST = 4f;

    public float COLLECTABLE_COLLISION_DIST = 0.8f;

    public GameState m_gameState = GameState.INITIALIZING;
    public int m_points = 0;
    /// <summary>
    /// Raised by UpdateStarsCollected, shown on the HUD and handed to the won scoreboard.
    /// </summary>
    private int m_starsCollected = 0;
    /// <summary>
    /// Number of entries in m_listNode. CreateNode and AppendEmptyNodes are the only places that
    /// raise it, and the node loops use it as their bound.
    /// </summary>
    private int m_totalNodes = 0;
    /// <summary>
    /// While true, Update skips CheckTap, so taps are not handled.
    /// </summary>
    public bool m_bLerping = false;

    /// <summary>
    /// Last push per charge from SetChargePushDirection: a step of +1 or -1 on one axis, x meaning
    /// a column step and y a row step. The conductor and semiconductor helpers read these to know
    /// where the charge is heading.
    /// </summary>
    public Vector2 m_blueChargeDir = Vector2.zero;
    public Vector2 m_redChargeDir = Vector2.zero;
    public List<GameObject> m_listBattery = new List<GameObject>();
    /// <summary>
    /// The code treats index 0 as the red charge and index 1 as the blue one, so the level has to
    /// create the red charge first through CreateCharge.
    /// </summary>
    public List<GameObject> m_listCharge = new List<GameObject>();
    /// <summary>
    /// Chain order from the red end toward the blue end; SetAnchors anchors each entry to the next
    /// one.
    /// </summary>
    public List<GameObject> m_listNode = new List<GameObject>();
    /// <summary>
    /// Nodes from CreateEmptyNode, held apart until AppendEmptyNodes adds them to m_listNode. Since
    /// that happens after SetAnchors, they are not linked into the chain.
    /// </summary>
    private List<GameObject> m_listEmptyNode = new List<GameObject>();
    public List<ConductorBase> m_listConductors = new List<ConductorBase>();
    public List<SemiconductorBase> m_listSemiconductors = new List<SemiconductorBase>();
    public List<InsulatorBase> m_listInsulators = new List<InsulatorBase>();
    public List<LoneChargeBase> m_listLoneCharges = new List<LoneChargeBase>();
    public List<CollectableBase> m_listCollectables = new List<CollectableBase>();
    public List<BlockerBase> m_listBlockers = new List<BlockerBase>();
    private List<GameObject> m_listSemiBody = new List<GameObject>();
    public List<CageOnly> m_listCageOnly = new List<CageOnly>();
    private List<GameObject> m_listCondFace = new List<GameObject>();
    /// <summary>
    /// Sprites tinted grey by SetBGPartsColor and brightened by MakeBGPartsBrighter on a win: the
    /// grid background, the fillers and each blocker object.
    /// </summary>
    private List<GameObject> m_listBGParts = new List<GameObject>();

    public GameObject m_bulbGO = null;
    Bulb m_bulbScript = null;
    /// <summary>
    /// Set by CreateNode for the node whose cell matches the bulb's. CheckGameWon needs red
    /// anchored to this node and this node anchored to blue.
    /// </summary>
    public GameObject m_bulbNodeGO = null;
    Node m_bulbNodeScript = null;
    /// <summary>
    /// Only one button cage exists; a second CreateButtonCage call replaces it. When null, the cage
    /// rules in IsChargeCageMoveAllowed and SetCageBorders are skipped.
    /// </summary>
    ButtonCage m_buttonCage = null;

    int m_timerTotalTime = 0;
    int m_timerTimeLeft = 0;

    public bool m_hintsMode = false;
    public Hints m_hintsScript = null;
    /// <summary>
    /// Set by the first battery tap that is not dropped. OnHintsBtnClick then restarts the level
    /// with hints instead of starting hints mid-run.
    /// </summary>
    private bool m_batteryClicked = false;
    public GameObject m_redDot_GO;

    private GameObject m_filamentGO;
    private SpriteRenderer m_filamentRenderer;

    public List<GameObject> m_listCells = new List<GameObject>();
    public List<SpriteRenderer> m_listCellsRenderer = new List<SpriteRenderer>();
    public GameObject m_cellsParent_GO = null;
    public GameObject m_tilesColorParent_GO = null;
    /// <summary>
    /// Three pairs of guide tiles; CheckTileColors turns on one, two or three pairs as the gap
    /// between the charges grows.
    /// </summary>
    public GameObject[] m_tilesColor_GO = new GameObject[6];
    /// <summary>
    /// Grey level on a 0 to 255 scale for the background sprites. SetBGPartsColor may lower it per
    /// location, and MakeBGPartsBrighter starts its ramp from it.
    /// </summary>
    float m_BGPartColor = 180f;

    public GameObject m_charger_GO = null;
    LineRenderer m_chargerLine;

    /// <summary>
    /// Cleared before each CheckDisconnectToNode call and set there when a node is detached, so
    /// OnClickBattery can tell a disconnect move from a plain one.
    /// </summary>
    bool m_nodeDisconnected = false;

    /// <summary>
    /// Loaded in Start before the level is loaded, because CreateNode and CreateGrid instantiate
    /// them.
    /// </summary>
    Object m_nodePrefab;
    Object m_cellPrefab;

    public Charge m_redChargeScript = null;
    public Charge m_blueChargeScript = null;
    public GameObject m_pulsarRed_GO;
    public GameObject m_pulsarBlue_GO;
    /// <summary>
    /// Most recently created collectable with a color from 6 to 15; TapAction removes it when a
    /// memento is tapped.
    /// </summary>
    private CollectableColored m_memento = null;

    /// <summary>
    /// Semiconductor the charge most recently entered; HandleSemiconductorChargeMovement animates
    /// this one on later pushes.
    /// </summary>
    private SemiconductorBase m_semiconductorEngaged = null;

    /// <summary>
    /// When true, the losing sequence explodes both charges instead of only the one in
    /// m_chargeDied.
    /// </summary>
    public bool m_bothChargesExplode;
    /// <summary>
    /// 1 for red, 2 for blue; the timer path passes -1, which explodes neither charge.
    /// </summary>
    private int m_chargeDied = 0;

    public enum ScoreBoard_Enemy
    {
        TIMER,
        STRING,
        INSULATOR,
        LONE_CHARGE
    }
    private ScoreBoard_Enemy m_scoreboardEnemy = ScoreBoard_Enemy.TIMER;

    /// <summary>
    /// Counts accepted hint taps in level 0 so the tutorial can move to the matching region.
    /// </summary>
    int m_batteryTapCount = 0;
    /// <summary>
    /// While true, Update does nothing in PLAYING and TimerCountdown waits.
    /// </summary>
    public bool m_videoContinueShown = false;
    public Node m_nodeScriptBreaking = null;
    public InsulatorBase m_insulatorKiller = null;

    public GameRecorder m_gameRecorder;
    /// <summary>
    /// Cleared at the start of each accepted battery tap and set the first time in that tap that a
    /// plain move or a node disconnect happens while no charge is in semiconduction.
    /// </summary>
    private bool m_gameJustRecorded = false;

	// just an extra safeguard against repeated taps, was used in level 7 (pic your eye)
	private bool m_batteryClickAllowed = false;
    /// <summary>
    /// World point where the charger drag began, used as the first point of the charger line.
    /// </summary>
    Vector3 m_chargerBtnPos;

    /// <summary>
    /// Screen height over width, from 1 / Camera.main.aspect; it stays at 1.6 if the aspect reads
    /// 0. Used for the camera size and the fridge prop.
    /// </summary>
    public float m_AR = 1.6f;
    public float m_chargerZ = -5f;

    /// <summary>
    /// Static so it survives RestartGame's scene reload; it is the key passed to LevelLoader and
    /// compared with the stored replaying level.
    /// </summary>
    public static string m_strLevelToPlay = "1_1";


    /// <summary>
    /// Runs before Start, so the camera size is set and the MenuIngame and GameProgress components
    /// are looked up by object name before the level is built; both objects must exist in the
    /// scene.
    /// </summary>
    void Awake()
    {
        SetGameScaleUnits();

        // An EditorTool instance means the level was opened from the editor; its object is hidden
        // during play and shown again by LoadEditorScene.
        if (null != EditorTool._instance)
        {
            EditorTool._instance.gameObject.SetActive( false );
            if (EditorTool._instance.m_hintsRecording)
            {
                m_redDot_GO.SetActive( true );
            }
        }

        m_menuIngameScript = GameObject.Find("MenuIngame").GetComponent<MenuIngame>();
        m_gameProgressScript = GameObject.Find("GameProgress").GetComponent<GameProgress>();
        m_chargerLine = m_charger_GO.GetComponent<LineRenderer>();
    }

    void Start()
    {
        // Keeps Update idle until StartGame runs.
        SetGameState(GameState.INITIALIZING);

        m_nodePrefab = Resources.Load("Prefabs/Node/node_new_1");
        m_cellPrefab = Resources.Load("Prefabs/Misc/grid_cell");

        // Reset to zero before the level is loaded so it counts only this level's collectables.
        CollectableBase.m_totalCount = 0;
        // Hands this component to the loader; the steps below read the lists and fields that the
        // public Create* methods fill.
        LevelLoader.GetInstance().LoadLevel(this,m_strLevelToPlay);

        // Anchors are linked first and empty nodes appended afterwards, so the empty nodes stay
        // outside the chain.
        SetAnchors();
        AppendEmptyNodes();
        CreateFillers();
        CreateProps();
        SetBGPartsColor();
        CheckTimerLevel();
        SetCageBorders();

        // Batteries appear one at a time in shuffled order.
        StartCoroutine(SpawnBatteries());
        // Set by OnHintsBtnClick before a restart and cleared here, so the flag starts hints only
        // once.
        if (GameProgress.m_startWithHints)
        {
            GameProgress.m_startWithHints = false;
            LaunchHints();
        }

        // Started by name so ActivateFilament can stop it by name.
        StartCoroutine("CheckLengthForFlicker");
        // Until this fires, the state stays INITIALIZING and Update does nothing.
        Invoke("StartGame", 1.8f);
        // Needs the anchors set by SetAnchors, since it walks the chain through them.
        SetStringColors();

        if (null != EditorTool._instance)
        {
            if (EditorTool._instance.m_simulation)
            {
                StartCoroutine("SimulateHints");
            }
        }
        else
        {
	        // Outside the editor, items already collected are removed, the tutorial is checked and
	        // the replay counter is updated.
	        RemoveAlreadyCollectedCollectable();
            m_tutorialManager.CheckTutorialLevel();
            CheckReplayCountForHintsPrompt();
        }
        
        // don't bother having these extra images, just about all levels after tutorial have at least 5 battery counts
        if (GameProgress.m_currentLevel > 5)
        {
            Destroy(m_tilesColorParent_GO);    
        }

        m_chargerLine.sortingLayerName = "UI_2";

        // Taps stay blocked for 3 seconds, 1.2 seconds past the switch to PLAYING, while the
        // batteries spawn.
        Invoke("InvokeAllowBatteryClick", 3f);
    }

    /// <summary>
    /// Counts back-to-back plays of the same level and pulses the hints button once the count
    /// reaches 2 in location 1 or 3 elsewhere. Example for location 1: the first play stores the
    /// level with count 0, the next play of it stores 1, and the one after stores 2 and shows the
    /// prompt. Playing any other level resets the count to 0.
    /// </summary>
    void CheckReplayCountForHintsPrompt()
    {
        // Levels 0 and below get no hints button at all.
        if (0 >= GameProgress.m_currentLevel)
        {
            m_menuIngameScript.DestroyHintsBtn();
            return;
        }

        if (m_strLevelToPlay == m_gameProgressScript.GetLevelReplaying())
        {
            int replayCount = m_gameProgressScript.GetLevelReplayCount() + 1;
            m_gameProgressScript.SetLevelReplayCount(replayCount);

            int promptThreshold = (GameProgress.m_currentLocation == 1)?2:3;
            if (promptThreshold <= replayCount)
            {
                m_menuIngameScript.AnimateHintsButton("prompt");
            }
        }
        else
        {
            m_gameProgressScript.SetLevelReplayCount(0);
        }
        m_gameProgressScript.SetLevelReplaying(m_strLevelToPlay);
    }

    /// <summary>
    /// Walks backwards, which keeps the walk correct even if a removal takes the entry out of the
    /// list. Every collectable is cast to CollectableColored, so all of them must be of that type.
    /// Colors 4 and 5 are looked up per level, objective and ID, while colors 6 to 15 are looked up
    /// per level and ID only, so one pickup counts for all objectives.
    /// </summary>
    void RemoveAlreadyCollectedCollectable()
    {
        int id = 0;
        for (int i = m_listCollectables.Count - 1; i >= 0 ; i--)
        {
            CollectableColored cc = (CollectableColored)m_listCollectables[i];
            id = cc.m_ID;
            if (cc.m_color == 4 &&
                1 == m_gameProgressScript.GetInvisibleCoinCollected(GameProgress.m_currentLevel, GameProgress.m_currentObjective, id ) )
            {
                cc.RemoveCollectable();
            }

            if (cc.m_color == 5 &&
                1 == m_gameProgressScript.GetVoltCollected( GameProgress.m_currentLevel, GameProgress.m_currentObjective, id ) )
            {
                cc.RemoveCollectable();
            }

            if (cc.m_color >= 6 &&
                cc.m_color <= 15 &&
                1 == m_gameProgressScript.GetMementoCollected(GameProgress.m_currentLevel, id ) )
            {
                cc.RemoveCollectable();
            }
        }
    }
    
    /// <summary>
    /// Editor simulation: opens hints after 2.5 seconds, then taps the battery the hints point at
    /// once per second until the state leaves PLAYING.
    /// </summary>
    IEnumerator SimulateHints()
    {
        yield return new WaitForSeconds(2.5f);
        OnHintsBtnClick();

        while (GameState.PLAYING == m_gameState)
        {
            OnClickBattery(m_hintsScript.m_currentBatteryGO);
            yield return new WaitForSeconds(1.0f);
        }

    }

    /// <summary>
    /// Runs only in WON. A mouse press on a collider whose name contains "balloon" plays the burst
    /// sound, spawns the burst effect at it and destroys the balloon.
    /// </summary>
    void CheckTapBalloon()
    {
        if(Input.GetMouseButtonDown(0))
        {
            Vector2 mousePos = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Collider2D hit = Physics2D.OverlapPoint(mousePos);
            if(null != hit)
            {
                GameObject collider_GO = hit.gameObject;
                string go_name = collider_GO.name;
                if( go_name.Contains("balloon") )
                {
                    AudioManagerIngame.Instance.PlayBalloonBurst();

                    GameObject balloonBurstGO = (GameObject)GameObject.Instantiate(Resources.Load("BalloonBurstFx"),
                                                                                   collider_GO.transform.position,
                                                                                   Quaternion.identity) ;
                    GameObject particleSystemGO = balloonBurstGO.transform.GetChild(0).gameObject;
                    int color = collider_GO.GetComponent<Balloon>().m_color;
                    // Colors 2, 3 and 4 tint both the effect and its first child's particles;
                    // other values keep the prefab colors.
                    switch (color)
                    {
                        case 2: // blue
                            balloonBurstGO.particleSystem.startColor = Color.blue;
                            particleSystemGO.particleSystem.startColor = Color.blue;
                            break;

                        case 3: // red
                            balloonBurstGO.particleSystem.startColor = Color.red;
                            particleSystemGO.particleSystem.startColor = Color.red;
                            break;

                        case 4: // green
                            balloonBurstGO.particleSystem.startColor = Color.green;
                            particleSystemGO.particleSystem.startColor = Color.green;
                            break;
                    }
                    // The effect removes itself after 2 seconds.
                    Destroy(balloonBurstGO, 2.0f);
                    Destroy(collider_GO);
                }
            }
        }
    }

    /// <summary>
    /// Only PLAYING, CHARGING and WON do work here; LOST and the remaining states leave the frame
    /// idle.
    /// </summary>
    void Update()
    {
        switch (m_gameState)
        {
            case GameState.PLAYING:
                // With the continue video shown, hazards, collectables and taps are all frozen.
                if (m_videoContinueShown)
                {
                    return;
                }

                if (null != m_listInsulators)
                {
                    UpdateInsulators();
                }

                if (null != m_listLoneCharges)
                {
                    UpdateLoneCharges();
                }

                if (null != m_listCollectables)
                {
                    UpdateCollectables();
                }

                // Taps are ignored while m_bLerping is set.
                if (false == m_bLerping)
                {
                    CheckTap();
                }

				// check the lower current level, don't expose this to player too early
				if (GameProgress.m_currentLevel <= 5 && Time.frameCount % 3 == 0)
				{
					CheckTileColors();
				}
                break;

            // Charging takes over input: a release goes to the charger instead of CheckTap.
            case GameState.CHARGING:
                HandleCharger();
                break;

            case GameState.LOST:
                break;

            case GameState.WON:
                CheckTapBalloon();
                break;
        }
    }

    /// <summary>
    /// Shows guide tiles centred on the bulb when the two charges sit on the bulb's row or column
    /// at equal distances from it and every node between them stays on that line. Example: red at
    /// row 3 col 1, blue at row 3 col 5 and the bulb at row 3 col 3 give alignment 1, equal
    /// distances of 4 units and a cell gap of 4, so the first pair of tiles is shown.
    /// </summary>
    void CheckTileColors()
	{
        if(null == m_tilesColorParent_GO)
        {
            return;
        }

	    // Hidden once the level has ended.
	    if (GameState.WON == m_gameState || GameState.LOST == m_gameState)
	    {
		    m_tilesColorParent_GO.SetActive( false );
            return;
	    }

	    // nothing to show when both charges share the same cell
	    if (m_redChargeScript.m_row == m_blueChargeScript.m_row && m_redChargeScript.m_col == m_blueChargeScript.m_col)
	    {
		    return;
	    }

	    // 0: nothing aligns
	    // 1: row aligns, col does not
	    // 2: col aligns, row does not
	    // 3: both align
	    int alignment = 0;

	    // A match also needs the bulb on the shared row, not only the two charges.
	    if (m_redChargeScript.m_row == m_blueChargeScript.m_row &&
	        m_bulbScript.m_row == m_redChargeScript.m_row)
	    {
		    alignment++;
	    }

	    if (m_redChargeScript.m_col == m_blueChargeScript.m_col &&
	        m_bulbScript.m_col == m_redChargeScript.m_col)
	    {
		    alignment += 2;
	    }

	    // With alignment 0 the checks below still run, but cellDelta stays -1 and the tiles end up
	    // hidden.
	    if (-1 == alignment || 3 == alignment)
	    {
            m_tilesColorParent_GO.SetActive( false );
		    return;
	    }

	    // uff, now we know at least they have one row/col aligned correctly, let's check the charges distance from the node
	    // if both charges distance is different from the node, no reason to color
	    float redDistance = Vector3.Distance( m_listCharge[0].transform.position, m_bulbNodeGO.transform.position );
	    float blueDistance = Vector3.Distance( m_listCharge[1].transform.position, m_bulbNodeGO.transform.position );
	    if (false == Mathf.Approximately( redDistance, blueDistance ))
	    {
            m_tilesColorParent_GO.SetActive( false );
		    return;
	    }

	    // now that we know at least one row/col is okay,  let's check the alignment along the string (Vector compare)
	    int loopCount = 0;
	    // Walks the chain from red's anchor toward blue, checking each node on the way against the
	    // shared row or column.
	    GameObject currGO = m_listCharge[0];
	    GameObject anchorGO = m_redChargeScript.m_anchorGO;

        Node currNodeScript = null;

	    while(true)
	    {
		    if (anchorGO != m_listCharge[1])
		    {
			    currNodeScript = anchorGO.GetComponent<Node>();
			    if (1 == alignment && currNodeScript.m_row != m_redChargeScript.m_row)
			    {
                    m_tilesColorParent_GO.SetActive( false );
				    return;
			    }

			    if (2 == alignment && currNodeScript.m_col != m_redChargeScript.m_col)
			    {
                    m_tilesColorParent_GO.SetActive( false );
				    return;
			    }
		    }

		    // avoid infinite loops
		    loopCount++;
		    // Each pass visits one node, so chains with more than four nodes between the charges
		    // never show the tiles.
		    if (loopCount > 4)
		    {
                m_tilesColorParent_GO.SetActive( false );
			    return;
		    }

		    currGO = anchorGO;
            anchorGO = currGO.GetComponent<Node>().m_anchorGO;
		    if (anchorGO == m_listCharge[1])
		    {
			    break;
		    }

	    }

	    // Cell gap between the charges along the shared line; rotation 0 lays the tiles out along
	    // a row, 90 along a column.
	    int cellDelta = -1;
	    if (1 == alignment )  // row aligns, col does not
	    {
		    cellDelta = Mathf.Abs(m_redChargeScript.m_col - m_blueChargeScript.m_col);
            m_tilesColorParent_GO.transform.eulerAngles = new Vector3(0f,0f,0f);
	    }

	    if (2 == alignment)  // col aligns, row does not
	    {
		    cellDelta = Mathf.Abs(m_redChargeScript.m_row - m_blueChargeScript.m_row);
            m_tilesColorParent_GO.transform.eulerAngles = new Vector3(0f,0f,90f);
	    }

	    // Only an even gap shows the tiles; the parent moves to the bulb node only when it is
	    // first turned on.
	    if (-1 != cellDelta && 0 == cellDelta % 2)
	    {
		    if (!m_tilesColorParent_GO.activeSelf)
		    {
			    m_tilesColorParent_GO.SetActive( true );
                m_tilesColorParent_GO.transform.position = m_bulbNodeGO.transform.position;
		    }
	    }
	    else
	    {
            m_tilesColorParent_GO.SetActive( false );
		    return;
	    }

	    // All six are hidden, then pairs are shown by gap: 4 shows pair 0, 6 adds pair 1, 8 or
	    // more adds pair 2, and a gap of 2 shows none.
	    for (int i = 0; i < 6; i++)
	    {
		    m_tilesColor_GO[i].SetActive( false );
	    }

	    if (cellDelta > 2)
	    {
            m_tilesColor_GO[0].SetActive( true );
            m_tilesColor_GO[1].SetActive( true );
	    }

	    if (cellDelta > 4)
	    {
            m_tilesColor_GO[2].SetActive( true );
            m_tilesColor_GO[3].SetActive( true );
	    }

	    if (cellDelta > 6)
	    {
            m_tilesColor_GO[4].SetActive( true );
            m_tilesColor_GO[5].SetActive( true );
	    }

	}

    /// <summary>
    /// Called through Invoke by name from Start.
    /// </summary>
    void StartGame()
    {
        SetGameState(GameState.PLAYING);
    }

    /// <summary>
    /// Walks from red toward blue and sets each node's line: nodes before the bulb node get the red
    /// line, and the bulb node and those after it get the blue line. The color flips when the walk
    /// reaches the bulb node, before that node's line is set, and the last node before blue is set
    /// just before leaving. With red anchored straight to blue, no node is set.
    /// </summary>
    public void SetStringColors()
    {
        GameObject currGO = m_listCharge[0];
        GameObject anchorGO = m_redChargeScript.m_anchorGO;
        Color currColor = Color.red;
        bool redColor = true;

        while(currGO != null)
        {
            if(anchorGO == m_listCharge[1]) // last node which is blue in color
            {
                break;
            }

            if (currGO != m_listCharge[0])
            {
                Node nodeScript = currGO.GetComponent<Node>();
                nodeScript.SetLine(redColor);
            }

            currGO = anchorGO;
            anchorGO = currGO.GetComponent<Node>().m_anchorGO;

            if (currGO == m_bulbNodeGO)
            {
                redColor = false;
            }

            if(anchorGO == m_listCharge[1])
            {
                Node nodeScript = currGO.GetComponent<Node>();
                nodeScript.SetLine(redColor);
                break;
            }

        }
    }

    /// <summary>
    /// Removes the wall between any two touching cages so neighbouring cages form one open area.
    /// Rows grow downward, so a cage one row below another loses its top wall. Each pair of cages
    /// is visited in both orders, so both sides of a shared wall go, while the button cage is
    /// checked against each cage once and both walls are removed together.
    /// </summary>
    void SetCageBorders()
    {
        // cage borders only happen in the last location
        if (GameProgress.m_currentLocation != 4)
        {
            return;
        }
        
        if (null == m_buttonCage)
        {
            return;
        }

        // loop through all borders,
        foreach (var cageBorder1 in m_listCageOnly)
        {
            foreach (var cageBorder2 in m_listCageOnly)
            {
                if (cageBorder1 == cageBorder2) // comparing the same element
                {
                    continue;
                }

                if (cageBorder1.m_col == cageBorder2.m_col) // column is the same
                {
                    if (cageBorder1.m_row - cageBorder2.m_row == 1)
                    {
                        Destroy(cageBorder1.m_topGO);
                    }

                    if (cageBorder1.m_row - cageBorder2.m_row == -1)
                    {
                        Destroy(cageBorder1.m_bottomGO);
                    }
                }

                if (cageBorder1.m_row == cageBorder2.m_row) // row is the same
                {
                    if (cageBorder1.m_col - cageBorder2.m_col == 1)
                    {
                        Destroy(cageBorder1.m_leftGO);
                    }

                    if (cageBorder1.m_col - cageBorder2.m_col == -1)
                    {
                        Destroy(cageBorder1.m_rightGO);
                    }
                }
            }

            // now check whether it has any common border with the locker cage
            if (cageBorder1.m_col == m_buttonCage.m_cageCol) // column is the same
            {
                if (cageBorder1.m_row - m_buttonCage.m_cageRow == 1)
                {
                    Destroy(cageBorder1.m_topGO);
                    Destroy(m_buttonCage.m_bottomGO);
                }

                if (cageBorder1.m_row - m_buttonCage.m_cageRow == -1)
                {
                    Destroy(cageBorder1.m_bottomGO);
                    Destroy(m_buttonCage.m_topGO);
                }
            }

            if (cageBorder1.m_row == m_buttonCage.m_cageRow) // row is the same
            {
                if (cageBorder1.m_col - m_buttonCage.m_cageCol == 1)
                {
                    Destroy(cageBorder1.m_leftGO);
                    Destroy(m_buttonCage.m_rightGO);
                }

                if (cageBorder1.m_col - m_buttonCage.m_cageCol == -1)
                {
                    Destroy(cageBorder1.m_rightGO);
                    Destroy(m_buttonCage.m_leftGO);
                }
            }

        }
    }


    /// <summary>
    /// Shuffles the battery indices with a Fisher-Yates pass, then spawns one battery every 0.1
    /// seconds in that order. Random.Range with ints excludes the upper bound, so each swap partner
    /// is drawn from i up to the last index.
    /// </summary>
    IEnumerator SpawnBatteries()
    {
        int batteryCount = m_listBattery.Count;

        List<int> indices = new List<int>();
        for (int i = 0; i < batteryCount; i++)
        {
            indices.Add(i);
        }

        for (int i = 0; i < batteryCount; i++)
        {
            int temp = indices[i];
            int randomIndex = Random.Range(i, batteryCount);
            indices[i] = indices[randomIndex];
            indices[randomIndex] = temp;
        }

        GameObject batteryGO = null;
        Battery batteryScript = null;

        for (int i = 0; i < batteryCount; i++)
        {
            batteryGO = m_listBattery[indices[i]];
            batteryScript = batteryGO.GetComponent<Battery>();
            batteryScript.SpawnBattery();
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Locations 2 and 3 use grey 160 and location 4 uses 180; any other location keeps the current
    /// field value. The same grey goes to all three color channels with full alpha, so 160 gives
    /// about 0.63.
    /// </summary>
    void SetBGPartsColor()
    {
        switch (GameProgress.m_currentLocation)
        {
            case 2:
                m_BGPartColor = 160f;
                break;

            case 3:
                m_BGPartColor = 160f;
                break;

            case 4:
                m_BGPartColor = 180f;
                break;
        }

        SpriteRenderer renderer;
        Color color;
        foreach (GameObject GO in m_listBGParts)
        {
            renderer = GO.GetComponent<SpriteRenderer>();
            color = new Color(m_BGPartColor / 255f, m_BGPartColor / 255f, m_BGPartColor / 255f, 1f);

            renderer.color = color;
        }
    }

    /// <summary>
    /// After 0.4 seconds, raises the grey by 100 per second up to 255 and applies it every frame;
    /// starting from 160 this takes about 0.95 seconds.
    /// </summary>
    IEnumerator MakeBGPartsBrighter()
    {
        yield return new WaitForSeconds(0.4f);
        float color = m_BGPartColor;

        while (color < 255f)
        {
            color += 100f * Time.deltaTime;
            if (color > 255f)
            {
                color = 255f;
            }

            SpriteRenderer renderer;
            foreach (GameObject GO in m_listBGParts)
            {
                renderer = GO.GetComponent<SpriteRenderer>();
                renderer.color = new Color(color / 255f, color / 255f, color / 255f, 1f);
            }

            yield return null;
        }
    }

    /// <summary>
    /// Hides the sprite of each single conductor that lies within 0.1 units of a conductor face.
    /// </summary>
    void CheckCondSingleFaceClash()
    {
        foreach (GameObject condFaceGO in m_listCondFace)
        {
            foreach (ConductorBase condBaseScript in m_listConductors)
            {
                if(ConductorType.SINGLE == condBaseScript.m_type)
                {
                    float dist = Vector3.Distance(condBaseScript.m_GO.transform.position,condFaceGO.transform.position);
                    if(dist < 0.1f)
                    {
                        SpriteRenderer r = condBaseScript.m_GO.GetComponent<SpriteRenderer>();
                        r.enabled = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Counts down from the level's time in TimerValues, one tick per second, updating the display
    /// and playing a tick sound. Pause and video are checked only before each one-second wait, so a
    /// pause that starts during a wait still lets that tick finish. At zero the state goes to LOST
    /// and, outside the editor, GameLost runs with charge -1.
    /// </summary>
    IEnumerator TimerCountdown()
    {
        int totalTime = TimerValues.timerForLevel[GameProgress.m_currentLevel];
        int timeLeft = totalTime;

        while (timeLeft > 0)
        {
            while (m_menuIngameScript.m_gamePaused)
            {
                yield return null;
            }

            while (m_videoContinueShown)
            {
                yield return null;
            }

            yield return new WaitForSeconds(1.0f);
            // A win or loss during the wait stops the countdown without a second loss.
            if (GameState.WON == m_gameState || GameState.LOST == m_gameState)
            {
                yield break;
            }
            timeLeft--;

            m_menuIngameScript.UpdateTimerDisplay(timeLeft,totalTime);
            AudioManagerIngame.Instance.PlayTimerTick();
        }

        SetGameState(GameState.LOST);
        if (!EditorTool._instance)
        {
            GameLost(-1,Game.ScoreBoard_Enemy.TIMER);
        }
    }

    void CheckTimerLevel()
    {
        // Objective == 3 means timer challenge
        if (GameProgress.m_currentObjective == 3)
        {
            StartCoroutine(TimerCountdown());
        }
    }


    /// <summary>
    /// Sets the orthographic size along a line through (1.6, 13.2) and (1.334, 10.7) in
    /// height-over-width ratio, a slope of about 9.4. A 16:9 portrait screen, ratio about 1.78,
    /// gives about 14.9; any ratio under 1.6 is held at 13.2.
    /// </summary>
    void SetGameScaleUnits()
    {
        // !!! eventually an AR of > 1.6 will be set for tablets, preserve ar_orig for buttons and etc. !!!
        float ar_orig = 1.6f;

        float origOrtho = 13.2f;

        float ar_max = 1.334f;
        float maxOrtho = 10.7f;
        if (Camera.main.aspect != 0f)
        {
            m_AR = 1f / Camera.main.aspect;
        }

        Camera.main.orthographicSize = (maxOrtho - origOrtho) / (ar_max - ar_orig) * (m_AR - ar_orig) + origOrtho;

        if (m_AR < 1.6f)
        {
            Camera.main.orthographicSize = origOrtho;
        }

    }

    /// <summary>
    /// Waits 2.2 seconds for the explosion before the lost scoreboard, or shows it at once with the
    /// time-up sound when the timer caused the loss.
    /// </summary>
    IEnumerator GameLostDelay(int charge, int enemy)
    {
        float delay = 2.2f;
        if ((int)ScoreBoard_Enemy.TIMER == enemy)
        {
            delay = 0f;
            AudioManagerIngame.Instance.PlayTimeUp();
        }
        yield return new WaitForSeconds(delay);
        m_menuIngameScript.ShowScoreboardLost(charge,enemy);
    }

    /// <summary>
    /// Stores which charge died and the cause, then runs the loss sequence right away.
    /// </summary>
    public void GameLost(int charge, Game.ScoreBoard_Enemy enemy)
    {
        m_chargeDied = charge;
        m_scoreboardEnemy = enemy;
        GameLostVideoNoContinue();
    }

    /// <summary>
    /// Puts the bulb sprite back to full alpha when a bulb and its renderer exist.
    /// </summary>
    public void RestoreBulbOpacity()
    {
        if (null != m_bulbGO)
        {
            SpriteRenderer sr = m_bulbGO.GetComponent<SpriteRenderer>();
            if (null != sr)
            {
                Color c = sr.color;
                c.a = 1f;
                sr.color = c;
            }
        }
    }

    /// <summary>
    /// Plays the loss from the stored charge and cause: stops looping audio, hides the HUD, sets
    /// LOST, runs the effect for the cause, explodes the losing charge and either its partner or a
    /// sad reaction, then schedules the scoreboard.
    /// </summary>
    public void GameLostVideoNoContinue()
    {
        AudioManagerIngame.Instance.StopLoopingAudioSources();
        m_videoContinueShown = false;
        int charge = m_chargeDied;
        Game.ScoreBoard_Enemy enemy = m_scoreboardEnemy;

        m_menuIngameScript.HideHUD();
        SetGameState(GameState.LOST);

        // timer is setting scoreboard_enemy to 0, which is by default charge
        if (ScoreBoard_Enemy.TIMER != enemy)
        {
            StartCoroutine(AudioManagerIngame.Instance.PlayChargeExplode(1.2f));
        }

        // For a string break, charge 1 breaks red's line; any other value breaks the line of
        // m_nodeScriptBreaking, which must be set beforehand.
        if (ScoreBoard_Enemy.STRING == enemy)
        {
            if (1 == charge)
            {
                StartCoroutine(m_redChargeScript.MoveLineBreakFX());
            }
            else
            {
                StartCoroutine(m_nodeScriptBreaking.MoveLineBreakFX());
            }
        }

        // m_insulatorKiller must be set by whoever reports an insulator loss.
        if (ScoreBoard_Enemy.INSULATOR == enemy)
        {
            m_insulatorKiller.KillPlayer(charge);
        }

        // Charge 1 or 2 picks which charge explodes first; other values such as the timer's -1
        // explode neither.
        if (1 == charge)
        {
            RedChargeExplode();

            if (ScoreBoard_Enemy.INSULATOR == enemy)
            {
                m_redChargeScript.DestroyLinesDelayed(1.2f);
            }

            if (m_bothChargesExplode)
            {
                BlueChargeExplode(enemy);
            }
            else
            {
                m_blueChargeScript.TriggerSad2();
            }
        }
        else if (2 == charge)
        {
            BlueChargeExplode(enemy);

            if (m_bothChargesExplode)
            {
                RedChargeExplode();
            } else
            {
                m_redChargeScript.TriggerSad2();
            }
        }

        StartCoroutine(GameLostDelay(charge,(int)enemy));
    }

    /// <summary>
    /// The death effect is parented to the red charge so it follows the charge.
    /// </summary>
    void RedChargeExplode()
    {
        GameObject deathFx_GO = (GameObject)GameObject.Instantiate(Resources.Load("ChargeRedDeathFx"),
                                                                    m_listCharge[0].transform.position,
                                                                    Quaternion.identity);
        deathFx_GO.transform.parent = m_listCharge[0].transform;

        m_redChargeScript.TriggerSad();
        m_redChargeScript.DestroyGlowFX();
    }

    /// <summary>
    /// Besides the explosion, an insulator loss also removes, after 1.2 seconds, the lines of the
    /// node anchored to blue. The search stops at that node, so nodeScript still refers to it after
    /// the loop.
    /// </summary>
    void BlueChargeExplode(Game.ScoreBoard_Enemy enemy)
    {
        GameObject deathFx_GO = (GameObject)GameObject.Instantiate(Resources.Load("ChargeBlueDeathFx"),
                                                                     m_listCharge[1].transform.position,
                                                                     Quaternion.identity);

        deathFx_GO.transform.parent = m_listCharge[1].transform;

        m_blueChargeScript.TriggerSad();
        m_blueChargeScript.DestroyGlowFX();

        if (Game.ScoreBoard_Enemy.INSULATOR == enemy)
        {
            GameObject nodeParent_GO = null;
            Node nodeScript = null;
            for (int i = 0; i < m_totalNodes; i++)
            {
                nodeScript = m_listNode[i].GetComponent<Node>();
                if (nodeScript.m_anchorGO == m_listCharge[1])
                {
                    nodeParent_GO = m_listNode[i];
                    break;
                }
            }

            if (null != nodeParent_GO)
            {
                nodeScript.DestroyLinesDelayed(1.2f);
            }
        }
    }

    /// <summary>
    /// Inside this class, every change of m_gameState after its initial value goes through here.
    /// </summary>
    public void SetGameState( GameState newState )
    {
        m_gameState = newState;
    }

    /// <summary>
    /// Links the chain red, node 0, node 1 and so on up to the last node, then blue, each element
    /// anchored to the next one toward blue. With no nodes, red anchors straight to blue.
    /// </summary>
    void SetAnchors()
    {
        if(0 != m_totalNodes)
        {
            m_redChargeScript.SetAnchor(m_listNode[0]);
        }
        else
        {
            m_redChargeScript.SetAnchor(m_listCharge[1]);
        }

        Node nodeScript;
        for(int i=0; i < m_totalNodes-1; i++)
        {
            nodeScript = m_listNode[i].GetComponent<Node>();
            nodeScript.SetAnchor(m_listNode[i+1]);
        }

        if(0 != m_totalNodes)
        {
            nodeScript = m_listNode[m_totalNodes-1].GetComponent<Node>();
            nodeScript.SetAnchor(m_listCharge[1]);
        }
    }

    /// <summary>
    /// The Create* methods of this kind only construct the object from its cell data and keep it in
    /// the matching list, which Update and the move checks read.
    /// </summary>
    public void CreateInsulatorStatic( int row, int col )
    {
        m_listInsulators.Add( new InsulatorStatic( row, col ));
    }

    public void CreateInsulatorTwoPoint( int row, int col, int targetRow, int targetCol, float speed, float waitTime )
    {
        m_listInsulators.Add( new InsulatorTwoPoint( row, col, targetRow, targetCol, speed, waitTime ));
    }

    /// <summary>
    /// Instantiates a chain node, gives it its cell, the red and blue disconnect cells and the
    /// current node count as a 0-based index. CreateBulb must come first, since the bulb's cell is
    /// read here to mark the bulb node.
    /// </summary>
    public void CreateNode(int row, int col, int redRow, int redCol, int blueRow, int blueCol)
    {
        GameObject node_GO = (GameObject)GameObject.Instantiate( m_nodePrefab,
                                                                 Vector3.zero,
                                                                 Quaternion.identity );
        Node nodeScript = node_GO.GetComponent<Node>();
        nodeScript.SetRowColParams( new Node.RowColParams( row, col ) );
        nodeScript.SetDisconnectParams( new Node.DisconnectParams( redRow, redCol, blueRow, blueCol ) );
        nodeScript.SetNodeIndex( m_totalNodes );

        m_listNode.Add( node_GO );

        m_totalNodes++;

        if ( row == m_bulbScript.m_row &&
                            col == m_bulbScript.m_col )
        {
            m_bulbNodeGO = node_GO;
            m_bulbNodeScript = nodeScript;
            m_bulbNodeScript.m_bulbNode = true;
        }
    }

    /// <summary>
    /// Builds a node from a different prefab and holds it in m_listEmptyNode. The count is not
    /// raised here; AppendEmptyNodes does that later, so the index given is the count of regular
    /// nodes at the time of the call.
    /// </summary>
    public void CreateEmptyNode( int row, int col, int redRow, int redCol, int blueRow, int blueCol )
    {
        Object node_prefab = Resources.Load( "Prefabs/Node/node" );
        GameObject node_GO = (GameObject)GameObject.Instantiate( node_prefab,
                                                                 Vector3.zero,
                                                                 Quaternion.identity );
        Node nodeScript = node_GO.GetComponent<Node>();
        nodeScript.SetRowColParams( new Node.RowColParams( row, col ) );
        nodeScript.SetDisconnectParams( new Node.DisconnectParams( redRow, redCol, blueRow, blueCol ) );
        nodeScript.SetNodeIndex( m_totalNodes );

        m_listEmptyNode.Add( node_GO );
    }

    /// <summary>
    /// Adds the held empty nodes to the end of m_listNode and to the count; Start runs this after
    /// SetAnchors.
    /// </summary>
    void AppendEmptyNodes()
    {
        foreach (GameObject emptyNode_GO in m_listEmptyNode)
        {
            m_listNode.Add( emptyNode_GO );
            m_totalNodes++;
        }
    }

    /// <summary>
    /// Must run before any CreateNode so the bulb node can be found.
    /// </summary>
    public void CreateBulb(int row, int col)
    {
        Object bulb_prefab = Resources.Load("Prefabs/Misc/bulb");
        m_bulbGO = (GameObject)GameObject.Instantiate( bulb_prefab,
                                                         Vector3.zero,
                                                         Quaternion.identity);

        m_bulbScript =  m_bulbGO.GetComponent<Bulb>();
        m_bulbScript.SetRowColParams(new Bulb.RowColParams(row,col));
    }

    /// <summary>
    /// Color 1 gives the red charge and any other value gives blue; the call order decides each
    /// charge's index in m_listCharge.
    /// </summary>
    public void CreateCharge(int color, int row, int col)
    {
        Object charge_prefab = null;
        if (1 == color)
        {
            charge_prefab = Resources.Load("Prefabs/Charge/charge_red_2");
        }
        else
        {
            charge_prefab = Resources.Load("Prefabs/Charge/charge_blue_2");
        }

        GameObject charge_GO = (GameObject)GameObject.Instantiate( charge_prefab,
                                                         Vector3.zero,
                                                         Quaternion.identity);

        m_listCharge.Add( charge_GO );
        Charge currChargeScript = charge_GO.GetComponent<Charge>();
        currChargeScript.SetRowColParams(new Charge.RowColParams(row,col,false));

        if (1 == color)
        {
            m_redChargeScript = currChargeScript;
        }
        else
        {
            m_blueChargeScript = currChargeScript;
        }
    }

    /// <summary>
    /// Grid type 1 is 6x6 with cell (1,1) at (-5, 5); anything else is 6x9 with it at (-5, 8). With
    /// a spacing of 2 the columns run from x -5 to 5.
    /// </summary>
    public void SetGridParams()
    {
        switch (m_gridType)
        {
            case 1: // 6x6
                MAX_COLUMNS = 6;
                MAX_ROWS = 6;

                TOP_LEFT_X = -5f;    
                TOP_LEFT_Y = 5f;
                break;

            default: // 6x9
            case 2:
                MAX_COLUMNS = 6;
                MAX_ROWS = 9;

                TOP_LEFT_X = -5f;
                TOP_LEFT_Y = 8f;
                break;
        }
    }

    /// <summary>
    /// Builds one hidden cell object per grid cell, row by row from the top left, stepping 2 units
    /// right per column and 2 down per row; on 6x9 the cells span x -5 to 5 and y 8 to -8. The
    /// location background is then added to the tinted parts.
    /// </summary>
    public void CreateGrid(int gridType)
    {
            m_gridType = gridType;
            SetGridParams();

            m_cellsParent_GO = new GameObject();
            m_cellsParent_GO.name = "Cells";

            GameObject cell_GO = null;
            int curr_cell = 0;
            
            Vector3 posVector = new Vector3(TOP_LEFT_X,TOP_LEFT_Y,0f);
            for(int i=1; i <= MAX_ROWS; i++)
            {
                for(int j=1; j <= MAX_COLUMNS; j++)
                {
                    cell_GO = (GameObject)GameObject.Instantiate(m_cellPrefab,
                                                                 posVector,
                                                                 Quaternion.identity);

                    m_listCells.Add(cell_GO);
                    m_listCellsRenderer.Add( cell_GO.GetComponent<SpriteRenderer>() );

                    posVector.x += CELL_SPACING;
                    curr_cell++;

                    cell_GO.transform.parent = m_cellsParent_GO.transform;
                }

                // Each new row starts back at the left edge, one spacing lower.
                posVector.x = TOP_LEFT_X;
                posVector.y -= CELL_SPACING;
            }

            m_cellsParent_GO.SetActive(false);

            // In the editor the background follows the grid type, location 1 for 6x6 and 2
            // otherwise; in play it follows the current location, capped at 4.
            int location_num = 1;
            if ( null != EditorTool._instance )
            {
                if(2 == m_gridType )
                {
                    location_num = 2;
                }
            }
            else
            {
                location_num = GameProgress.m_currentLocation;
                location_num = Mathf.Min(location_num,4);
            }

            string prefabStr = "Prefabs/Location_" + location_num.ToString() + "/grid_location_" + location_num.ToString();
            GameObject gridBG_GO = (GameObject)GameObject.Instantiate( Resources.Load(prefabStr),
                                                                       Vector3.zero,
                                                                       Quaternion.identity );
            m_listBGParts.Add( gridBG_GO );
    }

    /// <summary>
    /// Consumes the color and volt arrays in order: 8 entries for the 6x6 layout and 10 for 6x9.
    /// </summary>
    public void CreateBatteries(int[] colors, int[] volts)
    {
        if(1 == m_gridType)
        {
            CreateBatteriesLess(colors, volts);
        }
        else
        {
            CreateBatteriesMore(colors,volts);
        }
    }

    /// <summary>
    /// Color 1 is red, 2 blue and 3 the prop battery; the new battery is added to m_listBattery
    /// before its script is returned.
    /// </summary>
    private Battery GetBatteryByColor(int color, Vector3 pos)
    {
        Object battery_prefab = null;
        switch (color)
        {
            case 1:
                battery_prefab = Resources.Load("Prefabs/Battery/battery_red_2");
                break;

            case 2:
                battery_prefab = Resources.Load("Prefabs/Battery/battery_blue_2");
                break;

            case 3:
                battery_prefab = Resources.Load("Prefabs/Battery/battery_prop");
                break;
        }

        GameObject battery_GO = (GameObject)GameObject.Instantiate(battery_prefab,
                                                         pos,
                                                         Quaternion.identity);

        m_listBattery.Add(battery_GO);
        Battery batteryScript = battery_GO.GetComponent<Battery>();

        return batteryScript;
    }

    /// <summary>
    /// Places eight batteries just outside the 6x6 grid and reads the arrays in this order: two
    /// above at x -3 and 3 with y 7, two below at y -7, two on the left at x -7 with y 3 and -3,
    /// and two on the right at x 7.
    /// </summary>
    void CreateBatteriesLess(int[] colors, int[] volts)
    {

        // row1 of pos
        // pos_x1 = game.TOP_LEFT_X + game.CELL_SPACING
        Vector3 pos = new Vector3(TOP_LEFT_X+CELL_SPACING,TOP_LEFT_Y+CELL_SPACING,-1f);

            Battery tempBattery = null;
            int j = 0;

            tempBattery = GetBatteryByColor(colors[j],pos);
            tempBattery.SetParams(new Battery.BatteryParams(0f,1,3,1,6,2,volts[j++]));

            pos.x += 3*CELL_SPACING;
            tempBattery = GetBatteryByColor(colors[j],pos);
            tempBattery.SetParams(new Battery.BatteryParams(0f,4,6,1,6,2,volts[j++]));

        // row2 of pos
        // pos_x2 = game.TOP_LEFT_X + game.CELL_SPACING
            pos.x = TOP_LEFT_X+CELL_SPACING;
            pos.y = -(TOP_LEFT_Y+CELL_SPACING);

            tempBattery = GetBatteryByColor(colors[j],pos);
            tempBattery.SetParams(new Battery.BatteryParams(180f,1,3,1,6,2,volts[j++]));

            pos.x += 3*CELL_SPACING;
            tempBattery = GetBatteryByColor(colors[j],pos);
            tempBattery.SetParams(new Battery.BatteryParams(180f,4,6,1,6,2,volts[j++]));

        // col1 of pos
        // pos_y1 = 1.5f * game.CELL_SPACING
            pos.x = TOP_LEFT_X-CELL_SPACING;
            pos.y = 1.5f*CELL_SPACING;

            tempBattery = GetBatteryByColor(colors[j],pos);
            tempBattery.SetParams(new Battery.BatteryParams(90f,1,6,1,3,1,volts[j++]));

            pos.y = -1.5f*CELL_SPACING;
            tempBattery = GetBatteryByColor(colors[j],pos);
            tempBattery.SetParams(new Battery.BatteryParams(90f,1,6,4,6,1,volts[j++]));

        // col2 of pos
        // pos_y1 = 1.5f * game.CELL_SPACING
            pos.x = -(TOP_LEFT_X-CELL_SPACING);
            pos.y = 1.5f*CELL_SPACING;

            tempBattery = GetBatteryByColor(colors[j],pos);
            tempBattery.SetParams(new Battery.BatteryParams(270f,1,6,1,3,1,volts[j++]));

            pos.y = -1.5f*CELL_SPACING;
            tempBattery = GetBatteryByColor(colors[j],pos);
            tempBattery.SetParams(new Battery.BatteryParams(270f,1,6,4,6,1,volts[j++]));
    }

    /// <summary>
    /// Places ten batteries around the 6x9 grid: two above at y 10, two below at y -10, and three
    /// per side at x -7 and 7 with y 6, 0 and -6.
    /// </summary>
    void CreateBatteriesMore(int[] colors, int[] volts)
    {
        // row1 of pos
        // pos_x1 = game.TOP_LEFT_X + game.CELL_SPACING
        Vector3 pos = new Vector3(TOP_LEFT_X+CELL_SPACING,TOP_LEFT_Y+CELL_SPACING,-1f);

            Battery tempBattery = null;
            int j = 0;

            tempBattery = GetBatteryByColor(colors[j],pos);
            tempBattery.SetParams(new Battery.BatteryParams(0f,1,3,1,9,2,volts[j++]));

            pos.x += 3*CELL_SPACING;
            tempBattery = GetBatteryByColor(colors[j],pos);
            tempBattery.SetParams(new Battery.BatteryParams(0f,4,6,1,9,2,volts[j++]));

        // row2 of pos
        // pos_x2 = game.TOP_LEFT_X + game.CELL_SPACING
            pos.x = TOP_LEFT_X+CELL_SPACING;
            pos.y = -(TOP_LEFT_Y+CELL_SPACING);

            tempBattery = GetBatteryByColor(colors[j],pos);
            tempBattery.SetParams(new Battery.BatteryParams(180f,1,3,1,9,2,volts[j++]));

            pos.x += 3*CELL_SPACING;
            tempBattery = GetBatteryByColor(colors[j],pos);
            tempBattery.SetParams(new Battery.BatteryParams(180f,4,6,1,9,2,volts[j++]));

        // col1 of pos
        // pos_y1 = 3f * game.CELL_SPACING
            pos.x = TOP_LEFT_X-CELL_SPACING;
            pos.y = 3*CELL_SPACING;

            tempBattery = GetBatteryByColor(colors[j],pos);
            tempBattery.SetParams(new Battery.BatteryParams(90f,1,6,1,3,1,volts[j++]));

            pos.y -= 3*CELL_SPACING;
            tempBattery = GetBatteryByColor(colors[j],pos);
            tempBattery.SetParams(new Battery.BatteryParams(90f,1,6,4,6,1,volts[j++]));

            pos.y -= 3*CELL_SPACING;
            tempBattery = GetBatteryByColor(colors[j],pos);
            tempBattery.SetParams(new Battery.BatteryParams(90f,1,6,7,9,1,volts[j++]));

        // col2 of pos
        // pos_y1 = 3f * game.CELL_SPACING
            pos.x = -(TOP_LEFT_X-CELL_SPACING);
            pos.y = 3*CELL_SPACING;

            tempBattery = GetBatteryByColor(colors[j],pos);
            tempBattery.SetParams(new Battery.BatteryParams(270f,1,6,1,3,1,volts[j++]));

            pos.y -= 3*CELL_SPACING;
            tempBattery = GetBatteryByColor(colors[j],pos);
            tempBattery.SetParams(new Battery.BatteryParams(270f,1,6,4,6,1,volts[j++]));

            pos.y -= 3*CELL_SPACING;
            tempBattery = GetBatteryByColor(colors[j],pos);
            tempBattery.SetParams(new Battery.BatteryParams(270f,1,6,7,9,1,volts[j++]));
    }

    public void CreateLoneChargeStatic ( int row, int col, int color, float fieldStrength )
    {
        m_listLoneCharges.Add( new LoneChargeStatic( row, col, color, fieldStrength) );
    }

    public void CreateLoneChargeVaryField ( int row, int col, int color, float fieldStrengthStart, float fieldStrengthTarget )
    {
        m_listLoneCharges.Add( new LoneChargeVaryField( row, col, color, fieldStrengthStart, fieldStrengthTarget ) );
    }

    public void CreateButtonCage(int buttonRow, int buttonCol, int cageRow, int cageCol, int chargeColor)
    {
        m_buttonCage = new ButtonCage(buttonRow,buttonCol,cageRow,cageCol,chargeColor);
    }

    public void CreateCageOnly(int row, int col, int color)
    {
        m_listCageOnly.Add( new CageOnly( row, col, color ) );
    }

    /// <summary>
    /// Reloads the game scene; the static m_strLevelToPlay keeps the same level.
    /// </summary>
    public void RestartGame()
    {
        Application.LoadLevel("game");
    }

    /// <summary>
    /// Stops hint recording, clears simulation and shows the editor object again before loading the
    /// editor scene.
    /// </summary>
    void LoadEditorScene()
    {
        if(EditorTool._instance)
        {
            if(EditorTool._instance.m_hintsRecording)
            {
                EditorTool._instance.HintsRecordingStop();
            }

            if(EditorTool._instance.m_simulation)
            {
                EditorTool._instance.m_simulation = false;
            }

            EditorTool._instance.gameObject.SetActive(true);
        }

        Application.LoadLevel("editor");
    }

    /// <summary>
    /// Adds one decoration for locations 1 to 3; locations outside 1 to 4 return before anything is
    /// loaded.
    /// </summary>
    void CreateProps()
    {
        int location = GameProgress.m_currentLocation;
        if (location < 1 || location > 4)
        {
            return;
        }

        string strProp = "Prefabs/Location_"+location.ToString()+"/";
        GameObject prop_GO = null;
        switch (location)
        {
            case 1: // Enchanted-Tavern
                prop_GO = (GameObject)GameObject.Instantiate(Resources.Load(strProp+"WindowLight"));
                break;

            case 2: // HOME
                prop_GO = (GameObject)GameObject.Instantiate(Resources.Load(strProp+"fridge"));

                // On screens with a ratio of 1.5 or more, the fridgeAtDark child is removed.
                if (m_AR >= 1.5f)
                {
                    GameObject fridgeAtDark = prop_GO.transform.FindChild("fridgeAtDark").gameObject;
                    Destroy(fridgeAtDark);
                }

                break;

            case 3: // BATHROOM
                GameObject.Instantiate(Resources.Load("BathroomLightFx"));
                break;

            case 4: // Skeleton-room
                break;
        }

    }

    /// <summary>
    /// Adds filler sprites above, below, left and right of the grid from the location's prefabs,
    /// each one joining the tinted background parts.
    /// </summary>
    void CreateFillers()
    {
        // This measure is set at start, it will not be updated if player chanegs orientation.
        float game_aspect_ratio = 1.78f;
        if (Camera.main.aspect != 0f)
        {
            game_aspect_ratio = 1f / Camera.main.aspect;
        }

        // determine how many filler parts we need
        int total_parts_x = 4;
        Vector3 top_start = Vector3.zero;
        Vector3 bottom_start = Vector3.zero;

        // The top and bottom fillers start 6 units from the centre on 6x6 and 9 on 6x9; each
        // further filler in the loops below sits 2 units further out.
        if(1 == m_gridType)
        {
            top_start.y = 6;
            bottom_start.y = -6;

            if (game_aspect_ratio < 1.5f)                           // 1.33      // kindle fire 10
            {
                total_parts_x = 4;
            }

            if (game_aspect_ratio >= 1.5f && game_aspect_ratio <= 1.73f)    // 3:2
            {
                total_parts_x = 4;
            }

            if (1.73f < game_aspect_ratio) // 16:9, 16:10
            {
                total_parts_x = 5;
            }
        }
        else 
        {
            top_start.y = 9;
            bottom_start.y = -9;

            if (game_aspect_ratio < 1.37f) // 4:3
            {
                total_parts_x = 2;
            }

            if (game_aspect_ratio >= 1.37f && game_aspect_ratio <= 1.62f)    // 3:2
            {
                total_parts_x = 3;
            }

            if (1.62f < game_aspect_ratio) // 16:9, 16:10
            {
                total_parts_x = 3;
            }
        }

        // Same location choice as CreateGrid, so the fillers match the grid background.
        int location_num = 1;
        if (null != EditorTool._instance)
        {
            if(2 == m_gridType)
            {
                location_num = 2;
            }
        }
        else
        {
            location_num = GameProgress.m_currentLocation;
            location_num = Mathf.Min(location_num,4);
        }

        total_parts_x = 1;
        // now we have the total, lets create the parts
        Object filler_prefab_top = Resources.Load("Prefabs/Location_"+location_num.ToString()+"/filler_top_location_"+location_num.ToString());
        GameObject filler_prefab_gameobject_top = null;

        for (int i = 0; i < total_parts_x; i++)
        {
            filler_prefab_gameobject_top = (GameObject)GameObject.Instantiate(filler_prefab_top,
                                                                             top_start,
                                                                             Quaternion.identity);
            m_listBGParts.Add( filler_prefab_gameobject_top );
            top_start.y += 2f;
        }

        Object filler_prefab_bottom = Resources.Load("Prefabs/Location_"+location_num.ToString()+"/filler_bottom_location_"+location_num.ToString());
        for (int i = 0; i < total_parts_x; i++)
        {
            filler_prefab_gameobject_top = (GameObject)GameObject.Instantiate(filler_prefab_bottom,
                                                                             bottom_start,
                                                                             Quaternion.identity);
            m_listBGParts.Add( filler_prefab_gameobject_top );
            bottom_start.y -= 2f;
        }

        Vector3 left_start = new Vector3(6 * -1, 0, 0);
        Object filler_prefab_left = Resources.Load("Prefabs/Location_" + location_num.ToString() + "/filler_left_location_" + location_num.ToString());
        filler_prefab_gameobject_top = (GameObject)GameObject.Instantiate(filler_prefab_left,
                                                                             left_start,
                                                                             Quaternion.identity);
        m_listBGParts.Add( filler_prefab_gameobject_top );

        Vector3 right_start = new Vector3(6, 0, 0);
        Object filler_prefab_right = Resources.Load("Prefabs/Location_" + location_num.ToString() + "/filler_right_location_" + location_num.ToString());
        filler_prefab_gameobject_top = (GameObject)GameObject.Instantiate(filler_prefab_right,
                                                                             right_start,
                                                                             Quaternion.identity);
        m_listBGParts.Add( filler_prefab_gameobject_top );
    }


    public void CreateSemiconductorSingle(int row, int col)
    {
        m_listSemiconductors.Add(new SemiconductorSingle(row,col));
    }

    public void CreateSemiconductorBlocker(int row, int col)
    {
        m_listSemiconductors.Add(new SemiconductorBlocker(row,col));
    }

    public void CreateSemiconductorTranslator(int row, int col, int targetRow, int targetCol, int dir)
    {
        m_listSemiconductors.Add(new SemiconductorTranslator(row,col,targetRow,targetCol,dir));
    }

    /// <summary>
    /// Type 0, 1 or 2 picks the body prefab; the body is placed at the given world point and
    /// rotated about z.
    /// </summary>
    public void CreateSemiconductorBody(float x, float y, float angle, int type)
    {
        Object semiBody_prefab = null;
        if (0 == type)
        {
            semiBody_prefab = Resources.Load("Prefabs/semi_body_2");
        }

        if (1 == type)
        {
            semiBody_prefab = Resources.Load("Prefabs/semi_body_3");
        }

        if (2 == type)
        {
            semiBody_prefab = Resources.Load("Prefabs/semi_body_4");
        }

        GameObject semiBody_GO = (GameObject)GameObject.Instantiate(semiBody_prefab,
                                                         Vector3.zero,
                                                         Quaternion.identity);
        semiBody_GO.transform.position = new Vector3(x,y,0f);
        semiBody_GO.transform.eulerAngles = new Vector3(0f,0f,angle);

        SemiconductorBody semiBodyScript = semiBody_GO.GetComponent<SemiconductorBody>();
        semiBodyScript.m_type = type;

        m_listSemiBody.Add(semiBody_GO);
    }

    public void CreateConductorSingle(int row, int col)
    {
        m_listConductors.Add(new ConductorSingle(row,col));
    }

    public void CreateConductorTranslator(int row, int col, int targetRow, int targetCol, int angle)
    {
        m_listConductors.Add(new ConductorTranslator(row,col,targetRow,targetCol,angle));
    }

    public void CreateConductorBlocker(int row, int col, int angle, int type)
    {
        m_listConductors.Add(new ConductorBlocker(row,col,angle,type));
    }

    public void CreateConductorBender(int row, int col, int benderRow, int benderCol, int targetRow, int targetCol, int angle)
    {
        m_listConductors.Add(new ConductorBender(row,col,benderRow,benderCol,targetRow,targetCol,angle));
    }

    public void CreateConductorFace(float x, float y, float angle)
    {
        Object condFace_prefab = Resources.Load("Prefabs/conductor_face");
        GameObject condFace_GO = (GameObject)GameObject.Instantiate(condFace_prefab,
                                                         Vector3.zero,
                                                         Quaternion.identity);
        condFace_GO.transform.position = new Vector3(x,y,0f);
        condFace_GO.transform.eulerAngles = new Vector3(0f,0f,angle);
        m_listCondFace.Add(condFace_GO);
    }

    /// <summary>
    /// Colors 6 to 15 are mementos; the last one created is the one TapAction removes.
    /// </summary>
    public void CreateCollectableColored(int row, int col, int color, int points)
    {
        CollectableColored collObj = new CollectableColored(row, col, color, points);
        m_listCollectables.Add( collObj );

        if (color >= 6 && color <= 15 )
        {
            m_memento = collObj;
        }
    }

    /// <summary>
    /// Blocker objects also join the background parts so they take the location tint.
    /// </summary>
    public void CreateBlocker2(int row, int col, int row2, int col2)
    {
        Blocker2 blocker = new Blocker2(row,col,row2,col2);
        m_listBlockers.Add(blocker);
        m_listBGParts.Add(blocker.m_GO);
    }

    public void CreateBlocker4(int row, int col)
    {
        Blocker4 blocker = new Blocker4(row,col);
        m_listBlockers.Add(blocker);
        m_listBGParts.Add(blocker.m_GO);
    }

    void UpdateCollectables()
    {
        for (int i = 0; i < m_listCollectables.Count; i++)
        {
            m_listCollectables[i].Update();
        }
    }

    void UpdateInsulators()
    {
        foreach (InsulatorBase ins_obj in m_listInsulators)
        {
            ins_obj.Update();
        }
    }

    void UpdateLoneCharges()
    {
        foreach (LoneChargeBase lc_obj in m_listLoneCharges)
        {
            lc_obj.Update();
        }
    }

    public void UpdateStarsCollected()
    {
        m_starsCollected++;
        m_menuIngameScript.UpdateStarsHUD(m_starsCollected);
    }

    /// <summary>
    /// In the editor, draws a button that returns to the editor scene.
    /// </summary>
    void OnGUI()
    {
        if (null != EditorTool._instance && GUI.Button(new Rect(20, 10, 80, 40), "Editor"))
        {
            LoadEditorScene();
        }
    }

    /// <summary>
    /// A collider whose name contains "memento" or "tut_btn_ok" is handled here; any other hit is
    /// treated as a battery tap.
    /// </summary>
    void TapAction(GameObject collider_GO)
    {
        string colliderName = collider_GO.name;

        if (colliderName.Contains("memento"))
        {
            AudioManagerIngame.Instance.PlayBtnClick();
            m_memento.RemoveMemento();
            return;
        }

        if (colliderName.Contains("tut_btn_ok"))
        {
            AudioManagerIngame.Instance.PlayBtnClick();
            m_tutorialManager.DestroyTutorial();
            return;
        }

        OnClickBattery(collider_GO);
    }

    /// <summary>
    /// Acts on mouse release over a collider, and not while the menu has paused the game.
    /// </summary>
    void CheckTap()
    {
        if (m_menuIngameScript.m_gamePaused)
        {
            return;
        }

        if (Input.GetMouseButtonUp(0))
        {
            Vector2 mousePos = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Collider2D hit = Physics2D.OverlapPoint(mousePos);
            if (null != hit)
            {
                TapAction(hit.gameObject);
            }
        }
    }

    /// <summary>
    /// dir 1 sets a column step of push and any other dir a row step; the other axis is zeroed.
    /// </summary>
    void SetChargePushDirection(int color, int dir, int push)
    {
        if (1 == color)
        {
            m_redChargeDir = Vector2.zero;
            if (1 == dir)
            {
                m_redChargeDir.x = push;
                m_redChargeDir.y = 0;
            }
            else
            {
                m_redChargeDir.x = 0;
                m_redChargeDir.y = push;
            }
        }
        // assume blue
        else
        {
            m_blueChargeDir = Vector2.zero;
            if (1 == dir)
            {
                m_blueChargeDir.x = push;
                m_blueChargeDir.y = 0;
            }
            else
            {
                m_blueChargeDir.x = 0;
                m_blueChargeDir.y = push;
            }
        }
    }

    /// <summary>
    /// Returns the cell one push step past the given one as (column, row) in x and y. Example: red
    /// pushed right, x = 1, into row 4 column 3 gives (4, 4), that is column 4, row 4.
    /// </summary>
    Vector2 GetAdjacentCellFromPush(int chargeColor, int row, int col )
    {
        Vector2 cell = Vector2.zero;
        if (1 == chargeColor)
        {
            cell.x = col + m_redChargeDir.x;
            cell.y = row + m_redChargeDir.y;
        }
        else
        {
            cell.x = col + m_blueChargeDir.x;
            cell.y = row + m_blueChargeDir.y;
        }
        return cell;
    }

    /// <summary>
    /// A lone charge blocks only a charge of its own color.
    /// </summary>
    bool IsLoneChargePresent(Charge chargeScript, int row, int col)
    {
        foreach (LoneChargeBase lcb in m_listLoneCharges)
        {
            if (lcb.m_row == row && lcb.m_col == col && lcb.m_color == chargeScript.m_color)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// With a locked cage, the charge of the cage's color may move only into the button cage or a
    /// CageOnly cell, and the other charge may move anywhere except those cells. No cage, or an
    /// unlocked cage, allows every move.
    /// </summary>
    bool IsChargeCageMoveAllowed(Charge chargeScript, int row, int col)
    {
        if (null == m_buttonCage)
        {
            return true;
        }

        if (m_buttonCage.m_cageUnlocked)
        {
            return true;
        }

        if (m_buttonCage.m_chargeColor == chargeScript.m_color)
        {
            if (m_buttonCage.m_cageRow == row && m_buttonCage.m_cageCol == col)
            {
                return true;
            }

            foreach (CageOnly cage in m_listCageOnly)
            {
                if (cage.m_row == row && cage.m_col == col)
                {
                    return true;
                }
            }

            return false;
        }
        else
        {
            if (m_buttonCage.m_cageRow == row && m_buttonCage.m_cageCol == col)
            {
                return false;
            }

            foreach (CageOnly cage in m_listCageOnly)
            {
                if (cage.m_row == row && cage.m_col == col)
                {
                    return false;
                }
            }

            return true;
        }
    }

    bool IsChargeBlocked(int targetRow, int targetCol)
    {
        foreach (BlockerBase blockerObj in m_listBlockers)
        {
            if (blockerObj.IsBlockingCharge(targetRow, targetCol))
            {
                return true;
            }
        }

        return false;
    }

    bool IsAnyChargeSemiConducting()
    {
        if (m_redChargeScript.m_bInSemiconduction || m_blueChargeScript.m_bInSemiconduction)
        {
            return true;
        }
        return false;
    }

	/// <summary>
	/// Invoked 3 seconds after Start.
	/// </summary>
	void InvokeAllowBatteryClick()
	{
		m_batteryClickAllowed = true;
    }

    /// <summary>
    /// Turns one battery tap into a push for each charge it covers: like colors repel and unlike
    /// colors attract, one cell along the battery's axis. A move is tried in this order: off-grid
    /// bump, blocker, lone charge, cage, then node disconnect, conductor, semiconductor and finally
    /// a plain move to the next cell.
    /// </summary>
    void OnClickBattery(GameObject batteryGO)
    {
		if (!m_batteryClickAllowed)
		{
			return;
		}

        // cancel battery click if tutorial is on, so that player does not push far charge unexpectedly
        if (m_tutorialManager.m_tutShown)
        {
            return;
        }

        // Taps during a charge animation transition are dropped.
        if (m_redChargeScript.IsAnimationTransition() || m_blueChargeScript.IsAnimationTransition())
        {
            return;
        }

        // In hints mode only the battery the hints expect is accepted, and the hint pointer then
        // moves on.
        if (m_hintsMode)
        {
            bool ret = m_hintsScript.CheckTapExpectedBattery(batteryGO);
            if (!ret)
            {
                return;
            }

            if (0 == GameProgress.m_currentLevel && null == EditorTool._instance)
            {
                m_batteryTapCount++;
                m_tutorialManager.ManageRegions(m_batteryTapCount);
            }

            m_hintsScript.MoveHintsCharToNextPosition();
        }

        // While recording hints in the editor, the tapped battery's index is logged.
        if (null != EditorTool._instance)
        {
            if (EditorTool._instance.m_hintsRecording)
            {
                int index = m_listBattery.IndexOf(batteryGO);
                EditorTool._instance.HintUpdateTapCount(index);
            }
        }
        

        Battery batteryScript = batteryGO.GetComponent<Battery>();
        int color = batteryScript.m_color;
        int left = batteryScript.m_left;
        int right = batteryScript.m_right;
        int top = batteryScript.m_top;
        int bottom = batteryScript.m_bottom;
        int dir = batteryScript.m_dir;
        Vector3 batteryPos = batteryGO.transform.position;
        int batteryVolts = batteryScript.m_volts;


		// flash this battery
		if (0 != batteryVolts)
		{
			// 0 volts means empty and the tap is dropped; -1 is never decremented, so such a
			// battery never runs out; other values lose one per tap.
			batteryScript.FlashBatteryMain();
			if (-1 != batteryVolts)
			{
				batteryScript.UpdateVolts( -1 );
			}
		}
		else
		{
			return;
		}

        m_batteryClicked = true;

        AudioManagerIngame.Instance.PlayBatteryTap();
        
        m_gameJustRecorded = false;

        // Each charge is handled on its own, red first as listed in m_listCharge.
        foreach (var charge_GO in m_listCharge)
        {
            Charge chargeScript = charge_GO.GetComponent<Charge>();

            // A charge inside a semiconductor only reacts to batteries along its semiconduction
            // axis.
            if (chargeScript.m_bInSemiconduction)
            {
                if (chargeScript.m_semiconductionDir != dir)
                {
                    continue;
                }
            }

            int row = chargeScript.m_row;
            int col = chargeScript.m_col;
            int colorCharge = chargeScript.m_color;
            Vector3 pos = charge_GO.transform.position;
            

            // check if it is within the range of the battery
            if (row >= top && row <= bottom && col >= left && col <= right)
            {
                int push = 0;

                // Example: a red battery left of the red charge pushes +1, one column right and
                // away; a blue battery in the same place pushes -1, toward it.
                if (1 == dir) // HORIZONTAL
                {
                    if (batteryPos.x < pos.x)
                    {
                        if (color != colorCharge)
                        {
                            push = -1;
                        }
                        else
                        {
                            push = 1;
                        }
                    }
                    else // batteryPos is to the right of charge
                    {
                        if (color != colorCharge)
                        {
                            push = 1;
                        }
                        else
                        {
                            push = -1;
                        }
                    }

                    // Stored first, since the conductor and semiconductor helpers read the push
                    // from these fields.
                    SetChargePushDirection(colorCharge,dir,push);

                    // When conduction occurs, push direction is reversed for simplicity for Semiconductor
                    if (chargeScript.m_bInSemiconduction)
                    {
                        HandleSemiconductorChargeMovement(chargeScript,push);
                        continue;
                    }


                    // determine if its within range or not
                    int newCol = col + push;
                    // Pushing past the edge only plays the bump animation.
                    if (newCol < 1 || newCol > MAX_COLUMNS)
                    {
                        StartCoroutine( chargeScript.AttemptMoveToPosition() );
                    }
                    else
                    {
                        // we know that the charge can be moved, lets make a better check:
                        // 1) in its way towards the end tile, an object can obstruct charge movement
                        //    * check line
                        //    * check lonely charges

                        // so we need the target cell, charge color and lonely charges, instead of asking for info outside
                        // the cleaner solution would be to make an array by columns, sounds good, indeed
                        if(null != m_listBlockers && IsChargeBlocked(row,newCol))
                        {
                            StartCoroutine( chargeScript.AttemptMoveToPosition() );
                            continue;
                        }

                        if(null != m_listLoneCharges && IsLoneChargePresent(chargeScript,row, newCol))
                        {
                            StartCoroutine( chargeScript.AttemptMoveToPosition() );
                            continue;
                        }

                        if(false == IsChargeCageMoveAllowed(chargeScript,row,newCol))
                        {
                            StartCoroutine( chargeScript.AttemptMoveToPosition() );
                            continue;
                        }

                        // we check if disconnect to node is happening or not to avoid automatic hints from
                        // being generated at break nodes over and over, we only want to generate after the player
                        // has clicked a battery and the charge is setting this cell. also, to just generate the
                        // hint once
                        m_nodeDisconnected = false;
                        // Compares the charge's current cell with the target to see whether this
                        // move detaches its node.
                        CheckDisconnectToNode(chargeScript,row,newCol);

                        // Move the Charge to destination
                        bool conductorMove = CheckMoveToConductor(chargeScript,row,newCol);

                        // A plain move happens only when no conductor or semiconductor took the
                        // charge and it is not in semiconduction.
                        if(false == conductorMove)
                        {
                            bool semicondMove = CheckMoveToSemiconductor(chargeScript,row,newCol,dir);
                            if(false == semicondMove && false == chargeScript.m_bInSemiconduction)
                            {
                                if(false == m_nodeDisconnected && false == m_gameJustRecorded && false == IsAnyChargeSemiConducting())
                                {
                                    m_gameJustRecorded = true;
                                }

                                chargeScript.SetRowColParams(new Charge.RowColParams(row,newCol,true));
                            }
                        }
                    }
                }
                else // VERTICAL
                {
                    // Rows grow downward, so with the battery above and the same color the push is
                    // +1, moving the charge one row down.
                    if (batteryPos.y > pos.y)
                    {
                        if (color != colorCharge)
                        {
                            push = -1;
                        }
                        else
                        {
                            push = 1;
                        }
                    }
                    else // batteryPos is below the charge
                    {
                        if (color != colorCharge)
                        {
                            push = 1;
                        }
                        else
                        {
                            push = -1;
                        }
                    }

                    SetChargePushDirection(colorCharge,dir,push);

                    // When conduction occurs, push direction is reversed for simplicity for Semiconductor
                    if(chargeScript.m_bInSemiconduction)
                    {
                        HandleSemiconductorChargeMovement(chargeScript,push);
                        continue;
                    }

                    // determine if its within range or not
                    int newRow = row + push;
                    if (newRow < 1 || newRow > MAX_ROWS)
                    {
                        StartCoroutine( chargeScript.AttemptMoveToPosition() );
                    }
                    else
                    {
                        // we know that the charge can be moved, lets make a better check:
                        // 1) in its way towards the end tile, an object can obstruct charge movement
                        //    * check line
                        //    * check lonely charges
                        // so we need the target cell, charge color and lonely charges, instead of asking for info outside
                        // the cleaner solution would be to make an array by columns, sounds good, indeed

                        if(null != m_listBlockers && IsChargeBlocked(newRow,col))
                        {
                            StartCoroutine( chargeScript.AttemptMoveToPosition() );
                            continue;
                        }

                        if(null != m_listLoneCharges && IsLoneChargePresent(chargeScript,newRow, col))
                        {
                            StartCoroutine( chargeScript.AttemptMoveToPosition() );
                            continue;
                        }

                        if(false == IsChargeCageMoveAllowed(chargeScript,newRow,col))
                        {
                            StartCoroutine( chargeScript.AttemptMoveToPosition() );
                            continue;
                        }

                        // we check if disconnect to node is happening or not to avoid automatic hints from
                        // being generated at break nodes over and over, we only want to generate after the player
                        // has clicked a battery and the charge is setting this cell. also, to just generate the
                        // hint once
                        m_nodeDisconnected = false;
                        CheckDisconnectToNode(chargeScript,newRow,col);

                        // Move the Charge to destination
                        bool conductorMove = CheckMoveToConductor(chargeScript,newRow,col);

                        if(false == conductorMove)
                        {
                            bool semicondMove = CheckMoveToSemiconductor(chargeScript,newRow,col,dir);
                            if(false == semicondMove && false == chargeScript.m_bInSemiconduction)
                            {
                                if(false == m_nodeDisconnected && false == m_gameJustRecorded && false == IsAnyChargeSemiConducting())
                                {
                                    m_gameJustRecorded = true;
                                }
                                chargeScript.SetRowColParams(new Charge.RowColParams(newRow,col,true));
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows the red line on a node just inserted after red and stores the cell red must move into
    /// to detach it: the neighbour of the node on the side of its anchor, which must be a node.
    /// Example: a node at row 3 col 4 anchored to a node at row 3 col 6 gives deltaCol -2, so the
    /// red cell is row 3 col 5. A diagonal link stores two such cells.
    /// </summary>
    void SetRedDisconnectCell(Node nodeScript )
    {
        nodeScript.SetLine(true);
        Node prevNodeScript = nodeScript.m_anchorGO.GetComponent<Node>();
        int deltaRow = nodeScript.m_row - prevNodeScript.m_row;
        int deltaCol = nodeScript.m_col - prevNodeScript.m_col;
        if (0 != deltaRow && 0 != deltaCol)
        {
            nodeScript.m_isDiagonalNode = true;
            nodeScript.m_redRow = nodeScript.m_row;
            nodeScript.m_redCol = nodeScript.m_col - GetSign( deltaCol );
            nodeScript.m_redRow_2 = nodeScript.m_row - GetSign( deltaRow );
            nodeScript.m_redCol_2 = nodeScript.m_col;
        }
        else if ( 0 != deltaCol )
        {
            nodeScript.m_redRow = nodeScript.m_row;
            nodeScript.m_redCol = nodeScript.m_col - GetSign( deltaCol );
        }
        else if ( 0 != deltaRow)
        {
            nodeScript.m_redCol = nodeScript.m_col;
            nodeScript.m_redRow = nodeScript.m_row - GetSign( deltaRow );
        }
    }

    /// <summary>
    /// Same rule for blue, measured from the node on red's side; with no such node nothing is set,
    /// the line color included.
    /// </summary>
    void SetBlueDisconnectCell(Node nodeScript, Node previousNodeScript )
    {
        if(null == previousNodeScript)
        {
            return;
        }

        nodeScript.SetLine(false);
        int deltaRow = nodeScript.m_row - previousNodeScript.m_row;
        int deltaCol = nodeScript.m_col - previousNodeScript.m_col;
        if (0 != deltaRow && 0 != deltaCol)
        {
            nodeScript.m_isDiagonalNode = true;
            nodeScript.m_blueRow = nodeScript.m_row;
            nodeScript.m_blueCol = nodeScript.m_col - GetSign( deltaCol );
            nodeScript.m_blueRow_2 = nodeScript.m_row - GetSign( deltaRow );
            nodeScript.m_blueCol_2 = nodeScript.m_col;
        }
        else if ( 0 != deltaCol )
        {
            nodeScript.m_blueRow = nodeScript.m_row;
            nodeScript.m_blueCol = nodeScript.m_col - GetSign( deltaCol );
        }
        else if ( 0 != deltaRow)
        {
            nodeScript.m_blueCol = nodeScript.m_col;
            nodeScript.m_blueRow = nodeScript.m_row - GetSign( deltaRow );
        }
    }

    int GetSign(int number)
    {
        return (number < 0)?-1:(number > 0)?1:0;
    }

    /// <summary>
    /// Finds a node at the target cell that has no anchor and splices it into the chain at the
    /// moving charge's end. Red: the node takes red's old anchor and red anchors to it. Blue:
    /// whatever pointed at blue, the last node or red if no node did, now points at the node, which
    /// anchors to blue. Example: red, A, blue with blue reaching free node N gives red, A, N, blue.
    /// </summary>
    public void CheckReconnectToNode(Charge chargeScript, int targetRow, int targetCol)
    {
        int row = chargeScript.m_row;
        int col = chargeScript.m_col;
        int chargeColor = chargeScript.m_color;
        GameObject nodeGO = null;
        Node nodeScript = null;
        foreach(var node_GO in m_listNode)
        {
            nodeScript = node_GO.GetComponent<Node>();
            if(nodeScript.m_row == targetRow && nodeScript.m_col == targetCol && null == nodeScript.m_anchorGO)
            {
                nodeGO = node_GO;
                break;
            }
        }

        // Nothing to do when no free node sits on the target cell.
        if (null == nodeGO)
        {
            return;
        }

        if (1 == chargeColor)
        {
            nodeScript.m_anchorGO = chargeScript.m_anchorGO;    // node sets its new pair chargeScript, uses red's old anchor, it's as if a new node connects
            chargeScript.m_anchorGO = nodeGO;                   // red chargeScript sets new anchor
            SetRedDisconnectCell(nodeScript);
        }
        else
        {
            GameObject redNode_GO = null;
            Node redNodeScript = null;
            for(int i=0; i < m_totalNodes; i++)
            {
                redNodeScript = m_listNode[i].GetComponent<Node>();
                if (redNodeScript.m_anchorGO == chargeScript.gameObject)
                {
                    redNode_GO = m_listNode[i];
                    break;
                }
            }

            if (null == redNode_GO)
            {
                m_redChargeScript.m_anchorGO = nodeScript.gameObject;
            }
            else
            {
                redNodeScript.m_anchorGO = nodeScript.gameObject;
            }

            nodeScript.m_anchorGO = chargeScript.gameObject;
            SetBlueDisconnectCell(nodeScript,redNodeScript);
        }
    }

    // check if it's a conductor is one of its way and teleport the charge
    // if we have more cases would be better to turn this into an array of classes with different properties
    // for easier management
    bool CheckMoveToConductor(Charge chargeScript, int targetRow, int targetCol)
    {
        // Only the first conductor on the target cell is used; returning true tells OnClickBattery
        // the move is handled.
        foreach(var condBase in m_listConductors)
        {
            if(targetRow == condBase.m_row && targetCol == condBase.m_col)
            {
                switch(condBase.m_type)
                {
                    // A single conductor lets the charge pass one cell further in the push
                    // direction: red pushed right into a conductor at row 2 col 3 lands on row 2
                    // col 4.
                    case ConductorType.SINGLE:
                        Vector2 vTo = GetAdjacentCellFromPush(chargeScript.m_color,targetRow,targetCol);
                        chargeScript.m_inConduction = true;
                        chargeScript.TriggerShrink();
                        chargeScript.SetRowColParams(new Charge.RowColParams((int)vTo.y,(int)vTo.x,true));
                        condBase.TryAnimPass();
                        AudioManagerIngame.Instance.PlayConductorTeleport();
                        return true;

                    // The path runs from the conductor's position to its target cell.
                    case ConductorType.TRANSLATOR:
                        ConductorTranslator condTranslator = (ConductorTranslator)condBase;
                        List<Vector3> posListTranslator = new List<Vector3>();
                        posListTranslator.Add(condBase.m_GO.transform.position);
                        posListTranslator.Add(GetPosFromRowCol(condTranslator.m_targetRow,condTranslator.m_targetCol));

                        chargeScript.m_inConduction = true;
                        chargeScript.TriggerShrink();
                        chargeScript.SetMultiRowColParamsTranslator(new Charge.MultiRowColParams(condTranslator.m_row,condTranslator.m_col,condTranslator.m_targetRow,condTranslator.m_targetCol,posListTranslator));
                        AudioManagerIngame.Instance.PlayConductorTeleport();
                        return true;

                    case ConductorType.BLOCKER: // animation only
                        // Returns true after the bump, so the charge keeps its cell.
                        StartCoroutine( chargeScript.AttemptMoveToPosition() );
                        return true;

                    // The path has three points: the conductor, the bend cell and the target cell.
                    case ConductorType.BENDER:
                        ConductorBender condBender = (ConductorBender)condBase;
                        List<Vector3> posListBender = new List<Vector3>();
                        posListBender.Add(condBase.m_GO.transform.position);
                        posListBender.Add(GetPosFromRowCol(condBender.m_benderRow,condBender.m_benderCol));
                        posListBender.Add(GetPosFromRowCol(condBender.m_targetRow,condBender.m_targetCol));

                        chargeScript.m_inConduction = true;
                        chargeScript.TriggerShrink();
                        chargeScript.SetMultiRowColParamsBender(new Charge.MultiRowColParams(condBender.m_benderRow,condBender.m_benderCol,condBender.m_targetRow,condBender.m_targetCol,posListBender));
                        AudioManagerIngame.Instance.PlayConductorTeleport();
                        return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Plays the pass animation on the nearest conductor that has an animator; the given conductor
    /// itself is included at distance 0.
    /// </summary>
    void AnimateClosestConductor(ConductorBase conductor)
    {
        ConductorBase closests = null;
        float distance = 10000;
        foreach (ConductorBase cond in m_listConductors)
        {
            float newDistance = Vector3.Distance(conductor.m_GO.transform.position, cond.m_GO.transform.position);
            if ( newDistance < distance && null != cond.m_anim)
            {
                closests = cond;
                distance = newDistance;
            }
        }

        if ( null != closests )
        {
            closests.TryAnimPass();
        }
    }

    /// <summary>
    /// Plays the pass animation on every conductor within 1 unit of the charge.
    /// </summary>
    public void TryAnimateCloseConductors(GameObject charge_GO )
    {
        foreach (ConductorBase cond in m_listConductors)
        {
            float newDistance = Vector3.Distance(charge_GO.transform.position, cond.m_GO.transform.position);
            if ( newDistance < 1f )
            {
                cond.TryAnimPass();
            }
        }
    }


    /// <summary>
    /// Prepares a semiconductor crossing to a target cell stored as row in x and column in y, made
    /// in half-cell steps. The signed step count is twice the cell difference on the push axis, and
    /// each step's world offset is the gap to the target divided by that count. Example: a charge
    /// at column 2 pushed right with target column 4 gets 4 steps of 1 unit each.
    /// </summary>
    void SetDeltasToCover(Charge chargeScript, Vector2 targetCell)
    {
        chargeScript.m_deltasCovered = 0;
        if (1 == chargeScript.m_color)
        {
            if (m_redChargeDir.x != 0)
            {
                chargeScript.m_semiconductionDir = 1;

                // column closest to edge
                chargeScript.m_deltasToCover = ((int)targetCell.y - chargeScript.m_col )* 2;
            }
            else if (m_redChargeDir.y != 0)
            {
                chargeScript.m_semiconductionDir = 2;

                // row closest to edge
                chargeScript.m_deltasToCover = ((int)targetCell.x - chargeScript.m_row )* 2;
            }

        }
        else // blue charge
        {
            if (m_blueChargeDir.x != 0)
            {
                chargeScript.m_semiconductionDir = 1;

                // column closest to edge
                chargeScript.m_deltasToCover = ((int)targetCell.y - chargeScript.m_col )* 2;
            }
            else if (m_blueChargeDir.y != 0)
            {
                chargeScript.m_semiconductionDir = 2;

                // row closest to edge
                chargeScript.m_deltasToCover = ((int)targetCell.x - chargeScript.m_row )* 2;
            }
        }

        Vector2 v = GetPosFromRowCol((int)targetCell.x, (int)targetCell.y);
        Vector3 pos =  chargeScript.gameObject.transform.position;
        Vector2 delta = v - new Vector2(pos.x, pos.y);
        chargeScript.m_deltaDistance = delta/Mathf.Abs(chargeScript.m_deltasToCover);
    }

    /// <summary>
    /// Adds the push sign to the steps taken. The crossing ends when the count comes back to 0, the
    /// charge having backed out and kept its cell, or reaches the total, where the cell becomes the
    /// target. Example with a total of 4: +1 four times finishes at the target; +1 then -1 ends at
    /// 0 back at the start.
    /// </summary>
    void UpdateDeltasCovered(Charge chargeScript)
    {
        if (1 == chargeScript.m_color)
        {
            if (m_redChargeDir.x != 0)
            {
                chargeScript.m_deltasCovered += (int)m_redChargeDir.x;
            }
            else if (m_redChargeDir.y != 0)
            {
                chargeScript.m_deltasCovered += (int)m_redChargeDir.y;
            }

        }
        else
        {
            if (m_blueChargeDir.x != 0)
            {
                chargeScript.m_deltasCovered += (int)m_blueChargeDir.x;
            }
            else if (m_blueChargeDir.y != 0)
            {
                chargeScript.m_deltasCovered += (int)m_blueChargeDir.y;
            }
        }

        if (chargeScript.m_deltasCovered == 0 || chargeScript.m_deltasToCover == chargeScript.m_deltasCovered)
        {
            chargeScript.m_bInSemiconduction = false;

            if (chargeScript.m_deltasToCover == chargeScript.m_deltasCovered)
            {
                chargeScript.m_row = (int)chargeScript.m_targetCell.x;
                chargeScript.m_col = (int)chargeScript.m_targetCell.y;
            }
        }

    }

    /// <summary>
    /// Moves a charge already inside a semiconductor by one half-cell step. The step is re-signed
    /// from the push, with y negated because rows grow downward while world y falls. A step that
    /// would leave x -5 to 5 or y -8 to 8 is dropped.
    /// </summary>
    void HandleSemiconductorChargeMovement(Charge chargeScript, int push)
    {
        //move within the semiconductor and handle different ways of going:
        chargeScript.m_deltaDistance = new Vector2(push*Mathf.Abs(chargeScript.m_deltaDistance.x), -push*Mathf.Abs(chargeScript.m_deltaDistance.y));
        Vector3 goPos = chargeScript.gameObject.transform.position;

        float newDistX = goPos.x + chargeScript.m_deltaDistance.x;
        if (newDistX > 5f || newDistX < -5f)
        {
            return;
        }

        float newDistY = goPos.y + chargeScript.m_deltaDistance.y;
        if (newDistY > 8f || newDistY < -8f)
        {
            return;
        }

        UpdateDeltasCovered(chargeScript);
        chargeScript.MoveBy(chargeScript.m_deltaDistance);

        AnimateSemiconductorSingle(chargeScript,m_semiconductorEngaged);
    }

    /// <summary>
    /// Starts the wobble on the semiconductor body nearest the charge.
    /// </summary>
    void WobbleClosestSemiBody(Charge chargeScript)
    {
        float distance = 10000f;
        GameObject semiBodyGO = null;

        foreach(var semiBody in m_listSemiBody)
        {
            float newDist = Vector3.Distance(chargeScript.gameObject.transform.position, semiBody.transform.position);
            if(newDist < distance)
            {
                semiBodyGO = semiBody;
                distance = newDist;
            }
        }

        if (null != semiBodyGO)
        {
            SemiconductorBody semiBodyScript = semiBodyGO.GetComponent<SemiconductorBody>();
            StartCoroutine(semiBodyScript.WobbleBody());
        }
    }

    /// <summary>
    /// Picks the semiconductor animation from how many half-steps have been taken: 0 and 4 are
    /// idle, 2 is center, and 1 and 3 are a side chosen by the sign. Horizontal example: +1 plays
    /// "left", -1 "right", +3 "right". Any larger count keeps "no_dir", and idle also scales the
    /// charge back up.
    /// </summary>
    void AnimateSemiconductorSingle(Charge chargeScript, SemiconductorBase semiconductor)
    {
        Vector2 charge_dir;
        if (1 == chargeScript.m_color)
        {
            charge_dir = m_redChargeDir;
        }
        else
        {
            charge_dir = m_blueChargeDir;
        }

        string animName = "no_dir";

        if (1 == chargeScript.m_semiconductionDir)
        {
            switch (Mathf.Abs(chargeScript.m_deltasCovered))
            {
                case 0:
                    animName = "idle";
                    break;

                case 1:
                    animName = (chargeScript.m_deltasCovered > 0) ? "left" : "right";
                    break;

                case 2:
                    animName = "center";
                    break;

                case 3:
                    animName = (chargeScript.m_deltasCovered > 0) ? "right" : "left";
                    break;

                case 4:
                    animName = "idle";
                    break;
            }
        }
        else
        {
            switch (Mathf.Abs(chargeScript.m_deltasCovered))
            {
                case 0:
                    animName = "idle";
                    break;

                case 1:
                    animName = (chargeScript.m_deltasCovered > 0) ? "top" : "bottom";
                    break;

                case 2:
                    animName = "center";
                    break;

                case 3:
                    animName = (chargeScript.m_deltasCovered > 0) ? "bottom" : "top";
                    break;

                case 4:
                    animName = "idle";
                    break;
            }
        }

        if ("idle" == animName )
        {
            StartCoroutine( chargeScript.ScaleUpCharge() );
        }

        semiconductor.TryAnimateDirection(animName);
    }

   /// <summary>
   /// Handles a step onto a semiconductor cell; returning true means OnClickBattery makes no plain
   /// move. A single semiconductor targets the cell just past it in the push direction, starts the
   /// crossing, takes the first half-step at once and shrinks the charge. A translator starts only
   /// when the tap axis matches its own, with its target cell as the goal. A blocker, or a
   /// translator tapped on the other axis, leaves the charge where it is.
   /// </summary>
   bool CheckMoveToSemiconductor(Charge chargeScript, int targetRow, int targetCol, int dir)
    {
        foreach(var semiBase in m_listSemiconductors)
        {
            if(targetRow == semiBase.m_row && targetCol == semiBase.m_col)
            {
                switch(semiBase.m_type)
                {
                    case SemiconductorType.SINGLE:
                        Vector2 vTo = GetAdjacentCellFromPush(chargeScript.m_color,targetRow,targetCol);
                        // m_targetCell stores row in x and column in y, the reverse of the
                        // adjacent-cell vector.
                        chargeScript.m_targetCell.x = vTo.y;
                        chargeScript.m_targetCell.y = vTo.x;
                        SetDeltasToCover(chargeScript,chargeScript.m_targetCell);

                        chargeScript.m_bInSemiconduction = true;

                        UpdateDeltasCovered(chargeScript);
                        chargeScript.MoveBy(chargeScript.m_deltaDistance);

                        // not that robust for other cases, so a bit cheaty, but will work out just fine for now, it's because
                        // only one single semic is allowed per level
                        m_semiconductorEngaged = semiBase;
                        AnimateSemiconductorSingle(chargeScript,m_semiconductorEngaged);
                        StartCoroutine( chargeScript.ScaleDownCharge() );

                        SetBulbOpaque();

                        return true;

                    case SemiconductorType.TRANSLATOR:
                        SemiconductorTranslator translator = (SemiconductorTranslator)semiBase;
                        if (dir != translator.m_dir)
                        {
                            return true;
                        }

                        chargeScript.m_targetCell.x = translator.m_targetRow;
                        chargeScript.m_targetCell.y = translator.m_targetCol;
                        SetDeltasToCover(chargeScript,chargeScript.m_targetCell);

                        chargeScript.m_bInSemiconduction = true;

                        UpdateDeltasCovered(chargeScript);
                        chargeScript.MoveBy(chargeScript.m_deltaDistance);
                        m_semiconductorEngaged = semiBase;

                        SetBulbOpaque();

                        return true;

                    case SemiconductorType.BLOCKER:
                        return true;
                }
            }
        }

        return false;
    }

    // get sprite world coordinates from grid coordinates
    public Vector3 GetPosFromRowCol(int row, int col)
    {
        // Example on 6x9: row 1 col 1 is (-5, 8) and row 9 col 6 is (5, -8).
        Vector3 pos = new Vector3(TOP_LEFT_X, TOP_LEFT_Y, 0f);

        pos.x += (((float)col) - 1) * CELL_SPACING;
        pos.y -= (((float)row) - 1) * CELL_SPACING;

        return pos;
    }

    public Vector3 GetTopLeftGrid()
    {
        return new Vector3(TOP_LEFT_X, TOP_LEFT_Y, 0f);
    }

    public float GetCellSpacing()
    {
        return CELL_SPACING;
    }

    public float GetMaxRows()
    {
        return MAX_ROWS;
    }

    public float GetMaxColumns()
    {
        return MAX_COLUMNS;
    }

    /// <summary>
    /// Does nothing while either charge is moving. The level is won when both charges are within
    /// 0.5 units of the bulb, red's anchor is the bulb node, that node anchors straight to blue and
    /// no charge is in semiconduction. Otherwise the bulb is drawn half transparent when at least
    /// one charge is on it and opaque when none is.
    /// </summary>
    public void CheckGameWon()
    {
        if (m_redChargeScript.m_moving || m_blueChargeScript.m_moving)
        {
            return;
        }

        int count = 0;
        if (Vector3.Distance(m_listCharge[0].transform.position, m_bulbGO.transform.position) < 0.5f)
        {
            count++;
        }

        if (Vector3.Distance(m_listCharge[1].transform.position, m_bulbGO.transform.position) < 0.5f)
        {
            count++;
        }

        SpriteRenderer sp = m_bulbGO.GetComponent<SpriteRenderer>();
        Color c = sp.color;

        if (2 == count
            && m_redChargeScript.m_anchorGO == m_bulbNodeGO
            && m_bulbNodeScript.m_anchorGO == m_listCharge[1]
            && false == IsAnyChargeSemiConducting())
        {
            AudioManagerIngame.Instance.StopLoopingAudioSources();
            AudioManagerIngame.Instance.PlayGameWon();

            m_menuIngameScript.HideHUD();

            m_redChargeScript.GameEndTrigger();
            m_blueChargeScript.GameEndTrigger();
            ActivateFilament();
            StartCoroutine(MakeBGPartsBrighter());

            SetGameState(GameState.WON);
            // Unity's object-to-bool conversion makes this true when no EditorTool exists.
            if(false == EditorTool._instance)
            {
                // some cases, like tutorial
                if (0 < GameProgress.m_currentLevel )
                {
                    m_menuIngameScript.ShowScoreboardWon(m_starsCollected);
                    CheckUnlockAfterGameWon(m_starsCollected);
                }
                else
                {
                    CheckUnlockTutorialAfterGameWon();
                    StartCoroutine(m_menuIngameScript.OnClickNextLeveDelayed());
                }
            }

            // Half alpha for now; ShowBulbFinal makes the bulb opaque again 0.4 seconds later.
            c.a = 0.5f;

            DestroyPulsars();

            // Invoked by name so cleanup starts 0.4 seconds into the win; the tutorial canvas goes
            // 0.2 seconds after the rest.
            Invoke("ShowBulbFinal",0.4f);
            Invoke("DestroyBatteries",0.4f);
            Invoke("DestroyNodes",0.4f);
            Invoke("DestroyCollectables",0.4f);
            Invoke("DestroyInsulators",0.4f);
            Invoke("DestroyConductors",0.4f);
            Invoke("DestroySemiconductors",0.4f);
            Invoke("DestroyTutWorldCanvas",0.6f);
            Invoke("DestroyLoneCharges",0.4f);
            Invoke("DestroyCage",0.4f);

            // tilescolorparent could already have been destroyed at start() for later levels
            if(null != m_tilesColorParent_GO)
            {
                Destroy( m_tilesColorParent_GO );
            }
        }
        else if(0 < count)
        {
            c.a = 0.5f;
        }
        else
        {
            c.a = 1;
        }

        sp.color = c;
    }

    void DestroyTutWorldCanvas()
    {
        m_tutorialManager.DestroyWorldCanvas();
    }

    void DestroyCage()
    {
        if (null != m_buttonCage )
        {
            m_buttonCage.DestroyCage();
        }
    }

    void DestroyBatteries()
    {
        Battery batScript;
        foreach(var bat_GO in m_listBattery)
        {
            batScript = bat_GO.GetComponent<Battery>();
            batScript.DestroyBattery();
        }
    }

    void DestroyNodes()
    {
        Node nodeScript;
        foreach(var node_GO in m_listNode)
        {
            nodeScript = node_GO.GetComponent<Node>();
            nodeScript.DestroyNode();
        }
    }

    void DestroyPulsars()
    {
        Destroy(m_pulsarRed_GO);
        Destroy(m_pulsarBlue_GO);
    }

    /// <summary>
    /// Color 4 collectables are left in place.
    /// </summary>
    void DestroyCollectables()
    {
        for (int i = m_listCollectables.Count-1; i >=0 ; i--)
        {
            CollectableColored cc_obj = (CollectableColored)m_listCollectables[i];
            if (4 != cc_obj.m_color)
            {
                cc_obj.DestroyCollectable();
            }
        }
    }

    void DestroyInsulators()
    {
        for (int i = m_listInsulators.Count-1; i >=0 ; i--)
        {
            m_listInsulators[i].DestroyInsulator();
        }
    }

    void DestroyConductors()
    {
        for (int i = m_listConductors.Count-1; i >=0 ; i--)
        {
            m_listConductors[i].DestroyConductor();
        }
    }

    void DestroySemiconductors()
    {
        for (int i = m_listSemiconductors.Count-1; i >=0 ; i--)
        {
            m_listSemiconductors[i].DestroySemiconductor();
        }
    }

    void DestroyLoneCharges()
    {
        for (int i = m_listLoneCharges.Count-1; i >=0 ; i--)
        {
            m_listLoneCharges[i].DestroyLoneCharge();
        }
    }

    void ShowBulbFinal()
    {
        SetBulbOpaque();
        m_bulbScript.GameEndGlow();
    }

    void SetBulbOpaque()
    {
        SpriteRenderer sp = m_bulbGO.GetComponent<SpriteRenderer>();
        Color c = sp.color;
        c.a = 1f;
        sp.color = c;
    }

    /// <summary>
    /// For objective 1, unlocks the next level when this level is the highest unlocked one and is
    /// not 60, and raises a level progress of 1 to 3. Winning objective 1 of every 15th level
    /// except 60 unlocks the next location: level 15 gives 16 / 15 + 1 = 2, level 30 gives 3 and
    /// level 45 gives 4.
    /// </summary>
    void CheckUnlockAfterGameWon(int starsCollected)
    {
        int currLevel = GameProgress.m_currentLevel;
        int currProgress = m_gameProgressScript.GetLevelProgress(currLevel);
        int currObjective = GameProgress.m_currentObjective;
        int currObjProgress = m_gameProgressScript.GetLevelProgressObjective(currLevel,currObjective);
        if (1 == currObjective)
        {
            // unlock next level
            if ( m_gameProgressScript.GetLevelsUnlocked() == currLevel && 60 != currLevel)
            {
                m_gameProgressScript.SetLevelsUnlocked(currLevel+1);
                m_gameProgressScript.SetNewLevelUnlocked(1);
            }

            if (1 == currProgress)
            {
                m_gameProgressScript.SetLevelProgress( currLevel, 3 );

                // only set justUnlokedObj = 1 if progress is 1, if it is not, it means this objective is being replayed.
                GameProgress.m_justUnlockedObjectives = true;
            }
        }

        if (60 != currLevel && 0 == currLevel % 15 )
        {
            if (1 == currObjective)
            {
                int locationToUnlock = ((currLevel+1) / 15);
                m_gameProgressScript.SetLocationsUnlocked( locationToUnlock + 1 );
                m_gameProgressScript.SetNewLocationUnlocked(1);
            }
        }
    }

    /// <summary>
    /// Adds the stars gained on this run, this run's count minus the stored count for the objective
    /// and never negative, to the stored total. When the unlocked level count sits at a set
    /// boundary (7, 15, 22, 30, 38, 45 or 53) and that set is locked, it returns false and unlocks
    /// the set and its first level if the sum reaches the threshold. Example: boundary 7, a total
    /// of 30 and a gain of 2 give 32, which unlocks set 1 and level 8.
    /// </summary>
    bool CheckUnlockSetWithStars(int starsCollected)
    {
        bool success = true;
        int currLevel = GameProgress.m_currentLevel;
        int levelProgress = m_gameProgressScript.GetLevelProgressObjective( currLevel, GameProgress.m_currentObjective );
        int unlockedLevelsLimit = m_gameProgressScript.GetLevelsUnlocked();

        int total_stars = m_gameProgressScript.GetTotalStarsCollected();
        int increment_stars = starsCollected - levelProgress;
        if (increment_stars < 0)
        {
            increment_stars = 0;
        }

        // -------------------------------------------------------------------------
        // ------------------- unlock sets support   -------------------------------
        // -------------------------------------------------------------------------
        // !!! Sets start UNLOCKED and each levelObjective reached in a LOCKED set adds to the total_stars necessary !!!
        // levels unlocked limit up to 7 means levelSet1 unlocked, etc
        // set 1 unlocked, we have already won lvl7 objective1 ( design decision, required objective )
        if (unlockedLevelsLimit == 7 && 0 == m_gameProgressScript.GetLevelSetUnlocked(1))
        {
            success = false;
            if(total_stars+increment_stars >= SET_1_UNLOCK_STARS)
            {
                m_gameProgressScript.SetLevelSetUnlocked(1);
                m_gameProgressScript.SetLevelsUnlocked(8);
            }
        }

        // set 2 unlocked, we have already won lvl 16 objective 1 ( design decision, required objective )
        if (unlockedLevelsLimit == 15 && 0 == m_gameProgressScript.GetLevelSetUnlocked(2))
        {
            success = false;
            if(total_stars+increment_stars >= SET_2_UNLOCK_STARS)
            {
                m_gameProgressScript.SetLevelSetUnlocked(2);
                m_gameProgressScript.SetLevelsUnlocked(16);
            }
        }

        // set 3 unlocked, we have already won lvl 23 objective 1 ( design decision, required objective )
        if (unlockedLevelsLimit == 22 && 0 == m_gameProgressScript.GetLevelSetUnlocked(3))
        {
            success = false;
            if(total_stars+increment_stars >= SET_3_UNLOCK_STARS)
            {
                m_gameProgressScript.SetLevelSetUnlocked(3);
                m_gameProgressScript.SetLevelsUnlocked(23);
            }
        }

        // set 4 unlocked, we have already won lvl 31 objective 1 ( design decision, required objective )
        if (unlockedLevelsLimit == 30 && 0 == m_gameProgressScript.GetLevelSetUnlocked(4))
        {
            success = false;
            if(total_stars+increment_stars >= SET_4_UNLOCK_STARS)
            {
                m_gameProgressScript.SetLevelSetUnlocked(4);
                m_gameProgressScript.SetLevelsUnlocked(31);
            }
        }

        // set 5 unlocked, we have already won lvl 39 objective 1 ( design decision, required objective )
        if (unlockedLevelsLimit == 38 && 0 == m_gameProgressScript.GetLevelSetUnlocked(5))
        {
            success = false;
            if(total_stars+increment_stars >= SET_5_UNLOCK_STARS)
            {
                m_gameProgressScript.SetLevelSetUnlocked(5);
                m_gameProgressScript.SetLevelsUnlocked(39);
            }
        }

        // set 6 unlocked, we have already won lvl 46 objective 1 ( design decision, required objective )
        if (unlockedLevelsLimit == 45 && 0 == m_gameProgressScript.GetLevelSetUnlocked(6))
        {
            success = false;
            if(total_stars+increment_stars >= SET_6_UNLOCK_STARS)
            {
                m_gameProgressScript.SetLevelSetUnlocked(6);
                m_gameProgressScript.SetLevelsUnlocked(46);
            }
        }

        // set 7 unlocked, we have already won lvl 54 objective 1 ( design decision, required objective )
        if (unlockedLevelsLimit == 53 && 0 == m_gameProgressScript.GetLevelSetUnlocked(7))
        {
            success = false;
            if(total_stars+increment_stars >= SET_7_UNLOCK_STARS)
            {
                m_gameProgressScript.SetLevelSetUnlocked(7);
                m_gameProgressScript.SetLevelsUnlocked(54);
            }
        }

        return success;
    }

    

    /// <summary>
    /// For tutorial levels: when this is the highest unlocked level, unlocks the next one; if the
    /// stored count then reads 1, the tutorial stage is set to 1.
    /// </summary>
    void CheckUnlockTutorialAfterGameWon()
    {
        int currLevel = GameProgress.m_currentLevel;
        if ( m_gameProgressScript.GetLevelsUnlocked() == currLevel )
        {
            // start tutorial earlier, while the game is fading out.
            m_gameProgressScript.SetNewLevelUnlocked(1);
            m_gameProgressScript.SetLevelsUnlocked(currLevel+1);
            if (1 == m_gameProgressScript.GetLevelsUnlocked())
            {
                m_gameProgressScript.SetTutorialStage(1);
            }
        }
    }

    /// <summary>
    /// Unlocks a still-locked cage when the charge's own row and column are the button cell, then
    /// spins both charges 0.3 seconds later.
    /// </summary>
    public void CheckButtonCagePress(Charge chargeScript, int row, int col)
    {
        if (null == m_buttonCage)
        {
            return;
        }

        if (m_buttonCage.m_cageUnlocked)
        {
            return;
        }

        if (chargeScript.m_row == m_buttonCage.m_buttonRow && chargeScript.m_col == m_buttonCage.m_buttonCol)
        {
            m_buttonCage.UnlockCage();
            Invoke("InvokeChargeSpinCageOpen",0.3f);
        }
    }

    /// <summary>
    /// Random.Range(0, 100) gives 0 to 99, so voice 1 plays for 51 to 99, 49 values, and voice 2
    /// for 0 to 50.
    /// </summary>
    void InvokeChargeSpinCageOpen()
    {
        m_redChargeScript.TriggerSpin();
        m_blueChargeScript.TriggerSpin();

        if (Random.Range(0,100) > 50)
        {
            AudioManagerIngame.Instance.PlayChargeVoice(1);
        }
        else
        {
            AudioManagerIngame.Instance.PlayChargeVoice(2);
        }
    }

    /// <summary>
    /// Finds the node, other than the bulb node, at the charge's current cell that this charge is
    /// attached to: red counts when it sits within 0.1 units of its anchor, blue when the node
    /// anchors to it. If the target is that node's disconnect cell for the charge's color, the node
    /// leaves the chain without an anchor. Example: red, N1, N2, blue with red on N1 moving to N1's
    /// red cell gives red, N2, blue.
    /// </summary>
    public void CheckDisconnectToNode(Charge chargeScript, int targetRow, int targetCol)
    {
        int row = chargeScript.m_row;
        int col = chargeScript.m_col;
        int chargeColor = chargeScript.m_color;
        GameObject nodeGO = null;
        Node nodeScript = null;

        // find out which node had a connection, or a disconnection
        foreach(var node_GO in m_listNode)
        {
            nodeScript = node_GO.GetComponent<Node>();
            if(nodeScript.m_bulbNode)
            {
                continue;
            }

            if(nodeScript.m_row == row && nodeScript.m_col == col )
            {
                if (1 == chargeColor)
                {
                    if (Vector3.Distance(chargeScript.gameObject.transform.position, chargeScript.m_anchorGO.transform.position) <= 0.1f )
                    {
                        nodeGO = node_GO;
                        break;
                    }
                }
                else
                {
                    if (chargeScript.gameObject == nodeScript.m_anchorGO)
                    {
                        nodeGO = node_GO;
                        break;
                    }
                }
            }
        }

        // ONLY ON DISCONNECT
        // Check if the charge will move away, and create such actions
        if (null == nodeGO)
        {
            return;
        }

        if (1 == chargeColor)
        {
            if (   (targetRow == nodeScript.m_redRow && targetCol == nodeScript.m_redCol)
                || (nodeScript.m_isDiagonalNode && targetRow == nodeScript.m_redRow_2 && targetCol == nodeScript.m_redCol_2) )
            {
                m_nodeDisconnected = true;
                if(false == m_gameJustRecorded && false == IsAnyChargeSemiConducting())
                {
                    m_gameJustRecorded = true;
                }
                // Red takes over the node's anchor, so the chain skips the node.
                chargeScript.m_anchorGO = nodeScript.m_anchorGO;
                nodeScript.m_anchorGO = null;
                nodeScript.m_isDiagonalNode = false;
                nodeScript.HideLines();

                GameObject nodeFx_GO = (GameObject)GameObject.Instantiate( Resources.Load("NodeDisconnectFx"),
                                                                           nodeScript.gameObject.transform.position,
                                                                           Quaternion.identity);
                Destroy(nodeFx_GO,1.5f);

                // Levels 0 and below also show a tick effect at the node.
                if (0 >= GameProgress.m_currentLevel)
                {
                    GameObject tickFx_GO = (GameObject)GameObject.Instantiate( Resources.Load("TickSpriteFx"),
                                                                               nodeScript.gameObject.transform.position,
                                                                               Quaternion.identity);
                    Destroy(tickFx_GO,1.5f);
                }

                AudioManagerIngame.Instance.PlayNodeDisconnect();
            }
        }
        else
        {
            if (   (targetRow == nodeScript.m_blueRow && targetCol == nodeScript.m_blueCol)
                || (nodeScript.m_isDiagonalNode && targetRow == nodeScript.m_blueRow_2 && targetCol == nodeScript.m_blueCol_2) )
            {
                // need to take care of what red charge is attached too
                if(m_redChargeScript.m_anchorGO == nodeScript.gameObject)
                {
                    m_redChargeScript.m_anchorGO = chargeScript.gameObject;
                }
                else
                {
                    // if node is findable, it means that red is not connected to disconnecting node
                    GameObject redNode_GO = null;
                    Node redNodeScript = null;
                    // Finds the node anchored to the one being detached.
                    for(int i=0; i < m_totalNodes; i++)
                    {
                        redNodeScript = m_listNode[i].GetComponent<Node>();
                        if(redNodeScript.m_anchorGO == nodeScript.gameObject)
                        {
                            redNode_GO = m_listNode[i];
                            break;
                        }
                    }

                    redNodeScript.m_anchorGO = chargeScript.gameObject;
                }

                m_nodeDisconnected = true;
                if(false == m_gameJustRecorded && false == IsAnyChargeSemiConducting())
                {
                    m_gameJustRecorded = true;
                }
                nodeScript.m_anchorGO = null;
                nodeScript.m_isDiagonalNode = false;
                nodeScript.HideLines();

                GameObject nodeFx_GO = (GameObject)GameObject.Instantiate( Resources.Load("NodeDisconnectFx"),
                                                                           nodeScript.gameObject.transform.position,
                                                                           Quaternion.identity);
                Destroy(nodeFx_GO,1.5f);

                if (0 >= GameProgress.m_currentLevel)
                {
                    GameObject tickFx_GO = (GameObject)GameObject.Instantiate( Resources.Load("TickSpriteFx"),
                                                                               nodeScript.gameObject.transform.position,
                                                                               Quaternion.identity);
                    Destroy(tickFx_GO,1.5f);
                }

                AudioManagerIngame.Instance.PlayNodeDisconnect();
            }
        }
    }

    /// <summary>
    /// Once PLAYING, measures the string from red to blue each cycle by walking up to five
    /// segments. Five or more segments, or 8.5 units or more, means no flicker and another check in
    /// 2 seconds. Shorter strings flicker the filament harder and more often: up to 4 units at
    /// alpha 0.8 every 0.15 to 0.35 s, up to 6 units at 0.6 every 0.2 to 0.5 s, else 0.4 every 0.3
    /// to 1.3 s.
    /// </summary>
    IEnumerator CheckLengthForFlicker()
    {
        while(GameState.PLAYING != m_gameState)
        {
            yield return null;
        }

        m_filamentGO = m_bulbGO.transform.Find("filament").gameObject;
        m_filamentRenderer = m_filamentGO.GetComponent<SpriteRenderer>();

        float delay = 2f; // every 2 seconds, check for filament length
        float max_alpha = 1f;
        while(GameState.PLAYING == m_gameState || GameState.CHARGING == m_gameState)
        {
            yield return new WaitForSeconds(delay);

            if (GameState.WON == m_gameState || GameState.LOST == m_gameState)
            {
                yield break;
            }

            float length = 0f;
            int count = 0;

            GameObject currGO = m_listCharge[0];
            GameObject anchorGO = m_redChargeScript.m_anchorGO;

            while(count < 5)
            {
                length += Vector3.Distance(currGO.transform.position,anchorGO.transform.position);
                count++;
                currGO = anchorGO;
                anchorGO = currGO.GetComponent<Node>().m_anchorGO;

                if(anchorGO == m_listCharge[1])
                {
                    length += Vector3.Distance(currGO.transform.position,anchorGO.transform.position);
                    count++;
                    break;
                }
            }


            if (count >= 5 || length >= 8.5f)
            {
                delay = 2f;
                continue;
            }
            else
            {
                if (length <= 4f)
                {
                    max_alpha = 0.8f;
                    delay = 0.15f + Random.Range(0f, 0.2f);
                }
                else if (length <= 6f)
                {
                    max_alpha = 0.6f;
                    delay = 0.2f + Random.Range(0f, 0.3f);
                }
                else
                {
                    max_alpha = 0.4f;
                    delay = 0.3f + Random.Range(0f, 1f);
                }

                // Stopped and restarted by name so only one fade runs at a time.
                StopCoroutine("FilamentAnimate");
                StartCoroutine("FilamentAnimate", max_alpha);

                if (GameState.WON == m_gameState || GameState.LOST == m_gameState)
                {
                    yield break;
                }

                continue;
            }
        }
    }

    /// <summary>
    /// Flashes the filament white for 0.05 s, then fades from max_alpha at 4.5 per second, so 0.8
    /// takes about 0.18 s, and hides it unless the level ended meanwhile.
    /// </summary>
    IEnumerator FilamentAnimate(float max_alpha)
    {
        m_redChargeScript.TriggerExcited();
        m_blueChargeScript.TriggerExcited();
        
        m_filamentGO.SetActive(true);
        m_filamentRenderer.color = Color.white;
        
        yield return new WaitForSeconds(0.05f);
        
        Color color = m_filamentRenderer.color;
        float alpha = max_alpha;
        while(alpha > 0f)
        {
            yield return null;
            alpha -= 4.5f * Time.deltaTime;
            alpha = Mathf.Max(0f,alpha);

            color.a = alpha;
            m_filamentRenderer.color = color;
        }

        if (GameState.WON == m_gameState || GameState.LOST == m_gameState)
        {
            yield break;
        }

        m_filamentGO.SetActive(false);
    }

    /// <summary>
    /// Stops the flicker by name and leaves the filament fully lit for the win.
    /// </summary>
    void ActivateFilament()
    {
        StopCoroutine("CheckLengthForFlicker");
        StopCoroutine("FilamentAnimate");
        
        m_filamentGO.SetActive(true);
        m_filamentRenderer.color = new Color(1f,1f,1f,1f);
    }

    /// <summary>
    /// Spends one hint, except on tutorial levels where the count is stored unchanged, and saves
    /// it. If a battery was already tapped this run, the level restarts with m_startWithHints set
    /// so Start launches hints from the initial layout; otherwise hints start now.
    /// </summary>
    public void OnHintsBtnClick()
    {
        if(m_menuIngameScript.m_gamePaused)
        {
            return;
        }

        if (m_hintsMode)
        {
            return;
        }

        int hints = m_gameProgressScript.GetHintsLeft();
        if (0 >= hints)
        {
            return;
        }

        AudioManagerIngame.Instance.PlayBtnClick();
        int decrementedHints = hints;
        if(0 < GameProgress.m_currentLevel)
        {
            decrementedHints -= 1;
        }
        m_gameProgressScript.SetHintsLeft(decrementedHints);

        PlayerPrefs.Save();
        m_menuIngameScript.UpdateHintsDisplay(decrementedHints);

        if (m_batteryClicked)
        {
            GameProgress.m_startWithHints = true;
            m_menuIngameScript.RestartGame();
            return;
        }

        LaunchHints();
    }

    /// <summary>
    /// Finds the Hints object on first use.
    /// </summary>
    void LaunchHints()
    {
        m_menuIngameScript.DisableHintsBtn();
        m_menuIngameScript.AnimateHintsButton("idle");
        
        m_hintsMode = true;
        if (null == m_hintsScript)
        {
            m_hintsScript = GameObject.Find("Hints").GetComponent<Hints>();
        }
        m_hintsScript.StartHintMode();
    }



    /// <summary>
    /// Enters charging only when not paused, not in hints mode, not already charging and with at
    /// least one charger owned; the line starts at the pointer, at m_chargerZ depth.
    /// </summary>
    public void OnChargerBtnClick()
    {
        if (m_menuIngameScript.m_gamePaused)
        {
            return;
        }

        if(GameState.CHARGING == m_gameState || m_hintsMode)
        {
            return;
        }

        if (1 > m_gameProgressScript.GetBatteryCharger())
        {
            return;
        }

        SetGameState(GameState.CHARGING);
        m_charger_GO.SetActive(true);
        m_chargerBtnPos = GetWorldPos();
        m_chargerBtnPos.z = m_chargerZ;
        m_chargerLine.SetPosition(0,m_chargerBtnPos);

        AudioManagerIngame.Instance.PlayChargerLooping();
    }

    Vector3 GetWorldPos()
    {
        return Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }

    void StopCharger()
    {
        SetGameState(GameState.PLAYING);
        m_charger_GO.SetActive(false);
        AudioManagerIngame.Instance.StopChargerLooping();
    }

    /// <summary>
    /// On release, tries to charge a battery under the pointer and always leaves charging. While
    /// held, moves the charger to the pointer and redraws the line with jittered inner points: 3 up
    /// to 6 units, 9 between 6 and 12, 15 from 12 on, plus the two end points. Example at 8 units:
    /// 11 points, the inner ones at 1/11 to 9/11 of the way, each offset by up to 0.25 units.
    /// </summary>
    void HandleCharger()
    {
        if(Input.GetMouseButtonUp(0))
        {
            Vector2 mousePos = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Collider2D hit = Physics2D.OverlapPoint(mousePos);
            if( null != hit )
            {
                CheckChargeBattery(hit.gameObject);
            }

            StopCharger();
            return;
        }

        Vector3 goPos = GetWorldPos();
        goPos.z = m_chargerZ;
        m_charger_GO.transform.position = goPos;

        int vertexCount = 3;
        float dist = Vector3.Distance(m_chargerBtnPos,goPos);
        if(6 < dist && 12 > dist)
        {
            vertexCount = 9;
        }
        else if(12 <= dist)
        {
            vertexCount = 15;
        }

        m_chargerLine.SetVertexCount( vertexCount+2);
        Vector3 pos;
        float delta = 1f/(vertexCount+2);
        float lerp = delta;
        for(int i=1; i != vertexCount+1; i++ )
        {
            pos = Vector3.Lerp( m_chargerBtnPos, goPos, lerp ) + Random.insideUnitSphere*0.25f;
            pos.z = m_chargerZ;
            m_chargerLine.SetPosition(i,pos);

            lerp += delta;
        }

        m_chargerLine.SetPosition(vertexCount+1, goPos);
    }

    /// <summary>
    /// A charger is spent and saved only when the tapped object's name contains "battery" and the
    /// battery accepts the charge.
    /// </summary>
    void CheckChargeBattery(GameObject batteryGO)
    {
        if(batteryGO.name.Contains("battery"))
        {
            Battery batteryScript = batteryGO.GetComponent<Battery>();
            bool ret = batteryScript.TryChargingBattery();
            if(ret)
            {
                int currCharger = m_gameProgressScript.GetBatteryCharger() - 1;
                m_gameProgressScript.SetBatteryCharger( currCharger );
                PlayerPrefs.Save();
                m_menuIngameScript.UpdateChargerDisplay( currCharger );
            }
        }
    }
}
