/*
 * A Unity level editor for a grid puzzle game. It builds a board of batteries, two charges and a
 * bulb. The user clicks palette buttons to add pieces, then selects pieces, moves them with the
 * keyboard and adjusts them with function keys. Levels are saved to and loaded from
 * comma-separated text files. Each kind of piece is tracked in its own list of GameObjects, and
 * those lists drive saving, deleting, reparenting and battery hint indices. Awake creates the
 * lists, OnGUI handles the buttons and file-name entry, and Update drives camera sizing, input and
 * the selection pulse. Play moves every piece under this persistent singleton before loading the
 * game scene, so the pieces carry over.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Globalization;

public class EditorTool : MonoBehaviour {

	/// <summary>
	/// One run of consecutive taps on the same battery: the battery's position in m_listBatteries
	/// and how many taps in a row it received. SaveGameToFile writes these runs as flat index,count
	/// pairs after the HINTS tag.
	/// </summary>
	public struct Hints
	{
		public int batteryIndex;
		public int tapCount;

		public Hints(int batteryIndex, int tapCount)
		{
			this.batteryIndex = batteryIndex;
			this.tapCount = tapCount;
		}
	}

	/// <summary>
	/// SaveGameToFile creates this folder if it is missing and builds its file path from the same
	/// literal. LoadGameFromFile checks Application.dataPath plus "/Resources/Levels/" and then
	/// reads through Resources.Load with "Levels/". All three must name the same folder for a saved
	/// level to load back.
	/// </summary>
	private const string m_strDirLevels = "Assets/Resources/Levels";

	/// <summary>
	/// Grid kind. A value of 1 selects the 6x6 layout; SetGridParams, CreateGrid and
	/// CreateBatteries treat any other value as the 9x6 layout.
	/// </summary>
	private int m_gridType;
	
	/// <summary>
	/// Inclusive 1-based bounds used by IsValidCell, set by SetGridParams. Both are 0 until a grid
	/// has been created, so before then IsValidCell rejects every cell.
	/// </summary>
	private int MAX_COLUMNS;
	private int MAX_ROWS;
	/// <summary>
	/// World position of the centre of cell (1,1). The board is symmetric about the origin, so
	/// negated values serve as the opposite edges in clamps and battery placement, e.g. x runs from
	/// -5 to 5.
	/// </summary>
	private float TOP_LEFT_X ;
	private float TOP_LEFT_Y;
	/// <summary>
	/// Points given to collectables and coins created from the palette. Being public, the value can
	/// be changed in the inspector.
	/// </summary>
	public int COLLECTABLE_COLORED_POINTS = 5;

	/// <summary>
	/// Name of the current level file, without folder or extension. It starts as "?", is edited in
	/// a four-character text field while saving, is replaced by the loaded name after a successful
	/// load, and is handed to the game scene by PlayLevel.
	/// </summary>
	private string m_strLevelFile = "?";
	/// <summary>
	/// Name typed into the load field. LoadGameFromFile reads it and, on success, copies it into
	/// m_strLevelFile.
	/// </summary>
	private string m_strLevelFileToLoad = "?";

	/// <summary>
	/// World distance between neighbouring cell centres. GetPosFromRowCol uses it for grid
	/// positions, the battery builders use it for edge offsets, and free-placed faces and bodies
	/// move in half-steps of it.
	/// </summary>
	private float CELL_SPACING = 2f;

	#region Public Sprites
	/// <summary>
	/// Sprites assigned in the inspector. Handle_F1_Key swaps the three battery sprites in step
	/// with the battery color: 1 red, 2 blue, 3 prop.
	/// </summary>
	public Sprite m_batteryRed;
	public Sprite m_batteryBlue;
	public Sprite m_batteryProp;
	public Sprite m_collectableBlue;
	public Sprite m_collectableRed;
	public Sprite m_collectableGeneral;
	public Sprite m_collectableCoin;
	public Sprite m_collectableVolt;
	/// <summary>
	/// Indexed by collectable color minus 6, so colors 6 to 15 map to slots 0 to 9 in
	/// SetCollectableSprite.
	/// </summary>
	public Sprite [] m_collectableMemento = new Sprite[10];
	public Sprite m_loneStaticRed;
	public Sprite m_loneStaticBlue;
	public Sprite m_loneVaryRed;
	public Sprite m_loneVaryBlue;
	public Sprite m_conductorAngle;
	public Sprite m_conductorLine;
	public Sprite m_semiBody_2;
	public Sprite m_semiBody_3;
	public Sprite m_semiBody_4;
	#endregion

	#region Singleton Instance
	// singleton instance
	public static EditorTool _instance = null;
	#endregion
	
	#region Game Objects
	// Game objects
	GameObject m_gridGO = null;
	List<GameObject> m_listCells = null;

	/// <summary>
	/// Batteries in creation order, which CreateBatteries_6x6 and CreateBatteries_9x6 fix. Position
	/// k matches the k-th value of the BATTERY_COLORS and BATTERY_VOLTS lines and the battery index
	/// recorded in hints, so the order must not change.
	/// </summary>
	List<GameObject> m_listBatteries = null;

	/// <summary>
	/// Charges in creation order. CreateCharges puts red at index 0 and blue at index 1. SetAnchors
	/// and the node palette buttons read exactly these two positions. A loaded level keeps the
	/// order of its CHARGE lines, which saving writes in list order.
	/// </summary>
	List<GameObject> m_listCharge = null;

	/// <summary>
	/// The single bulb. CreateBulb replaces the reference, and DeleteBulb destroys it when the
	/// board is reset.
	/// </summary>
	GameObject m_bulbGO;

	/// <summary>
	/// Ordered chain of nodes between the red and blue charges. SetAnchors links them in list
	/// order. CreateNodeRed inserts at the front and CreateNodeBlue appends at the end.
	/// </summary>
	List<GameObject> m_listNode = null;

	/// <summary>
	/// Two-cell and four-cell blockers, kept apart because they save under different tags and move
	/// with different edge checks.
	/// </summary>
	List<GameObject> m_listBlockers2 = null;
	List<GameObject> m_listBlockers4 = null;

	List<GameObject> m_listCollectable = null;

	/// <summary>
	/// At most one button-and-cage pair is tracked through these two fields. Further cages go to
	/// m_listCageOnly. Saving and reparenting test m_cageGO and assume the button exists with it.
	/// </summary>
	GameObject m_cageGO = null;
	GameObject m_buttonGO = null;

	/// <summary>
	/// Cages created without a button, saved as CAGE_ONLY lines.
	/// </summary>
	List<GameObject> m_listCageOnly = null;

	#endregion

	#region Logic Objects
	// Logic Objects

	List<GameObject> m_listEmptyNode = null;
	List<GameObject> m_listLoneStatic = null;
	List<GameObject> m_listLoneVary = null;
	List<GameObject> m_listInsStatic = null;
	List<GameObject> m_listInsVary = null;
	List<GameObject> m_listCondSingle = null;
	List<GameObject> m_listCondFiller = null;
	List<GameObject> m_listCondTrans = null;
	List<GameObject> m_listCondBend = null;
	/// <summary>
	/// Point objects owned by conductor benders. They are added through AddCondBenderPointToList
	/// and removed with their bender in Handle_Delete_Key and DeleteCondBender.
	/// </summary>
	List<GameObject> m_listCondBendPoint = null;
	/// <summary>
	/// Conductor faces and semiconductor bodies, unlike the grid pieces, are stored by world
	/// position and z angle rather than by row and column.
	/// </summary>
	List<GameObject> m_listCondFace = null;
	List<GameObject> m_listSemiSingle = null;
	List<GameObject> m_listSemiFiller = null;
	List<GameObject> m_listSemiTrans = null;
	List<GameObject> m_listSemiBody = null;

	#endregion

	/// <summary>
	/// The piece keyboard commands act on; it pulses in scale while selected. Null means no
	/// selection, and CheckInput tests for that before handling keys.
	/// </summary>
	private GameObject m_selectedGO = null;

	/// <summary>
	/// Set by the New buttons and by a successful load; cleared when a load finds no file. It gates
	/// Save, Play and mouse selection.
	/// </summary>
	private bool m_levelLoaded;

	/// <summary>
	/// While either flag is set, OnGUI hides the main buttons and shows a name field. Enter commits
	/// the save or load and Escape cancels; both clear the flag.
	/// </summary>
	private bool m_acceptingLevelNameForSave;
	private bool m_acceptingLevelNameForLoad;

	/// <summary>
	/// Most recent object made by a Create method. CheckInput selects it right after a palette
	/// button so the new piece can be moved at once.
	/// </summary>
	private GameObject m_newlyCreated_GO = null;

	/// <summary>
	/// Total battery taps in the current recording, shown on screen while recording.
	/// </summary>
	private int m_hintsTotalTapCount;
	/// <summary>
	/// Taps in the run that is still open, i.e. since the tapped battery last changed.
	/// </summary>
	private int m_hintsCurrentTapCount;
	/// <summary>
	/// Battery index of the open run. -1 means no tap yet, so the first tap starts a run without
	/// writing an entry.
	/// </summary>
	private int m_hintsLastBatteryTappedIndex = -1;
	
	/// <summary>
	/// Completed runs for the current recording. SaveGameToFile prefers these over a HINTS line
	/// read from file, and DeleteAll clears them.
	/// </summary>
	private List<Hints> m_listHints = new List<Hints>();
	/// <summary>
	/// While true, OnGUI shows the tap counter and hides the Record button.
	/// </summary>
	public bool m_hintsRecording;

	/// <summary>
	/// Set by the Simulate button just before the game scene loads.
	/// </summary>
	public bool m_simulation;

	#region Hints
	/// <summary>
	/// Resets the counters and the run list. The last index is set to -1 so the first tap opens a
	/// run without flushing anything.
	/// </summary>
	private void HIntsRecordingStart()
	{
		m_hintsLastBatteryTappedIndex = -1;
		m_hintsRecording = true;
		m_hintsTotalTapCount = 0;
		m_hintsCurrentTapCount = 0;
		m_listHints.Clear();
	}

	/// <summary>
	/// Closes the open run by appending it to the list. If no battery was tapped, the appended
	/// entry is (-1, 0).
	/// </summary>
	public void HintsRecordingStop()
	{
		HintAddToList(m_hintsLastBatteryTappedIndex, m_hintsCurrentTapCount);
		m_hintsRecording = false;
	}

	private void HintAddToList(int batteryIndex, int tapCount)
	{
		Hints hint = new Hints(batteryIndex, tapCount);
		m_listHints.Add(hint);
	}

	/// <summary>
	/// Run-length counting of taps. For taps on batteries 2, 2, 5: the first tap opens run (2,1),
	/// the second makes it (2,2), and the third flushes (2,2) to the list and opens (5,1). Stopping
	/// then appends (5,1), and the total reads 3.
	/// </summary>
	public void HintUpdateTapCount(int batteryIndex)
	{
		m_hintsTotalTapCount ++;

		// A change of battery closes the previous run, unless this is the first tap of the
		// recording.
		if (batteryIndex != m_hintsLastBatteryTappedIndex)
		{
			// new battery was tapped
			if (m_hintsLastBatteryTappedIndex != -1)
			{
				HintAddToList(m_hintsLastBatteryTappedIndex, m_hintsCurrentTapCount);
			}

			m_hintsLastBatteryTappedIndex = batteryIndex;
			m_hintsCurrentTapCount = 1;
		}
		else
		{
			// same battery was tapped
			m_hintsCurrentTapCount ++;
		}
	}

	/// <summary>
	/// Turns a clicked battery into its list index for HintUpdateTapCount. The name test filters
	/// out other pieces. IndexOf returns -1 for an object not in m_listBatteries.
	/// </summary>
	private void HIntsBatteryTapCheck(GameObject selectedGO)
	{
		if (selectedGO.name.Contains("battery_"))
		{
			int batteryIndex = m_listBatteries.IndexOf(selectedGO);
			HintUpdateTapCount(batteryIndex);
		}
	}

	/// <summary>
	/// The HINTS line exactly as read from the level file. It is kept so that saving without a new
	/// recording writes it back unchanged.
	/// </summary>
	string m_strHIntsInFIle = string.Empty;
	#endregion

	/// <summary>
	/// Singleton setup. The first instance survives scene loads and creates the lists used by
	/// everything else. A later copy, e.g. from loading the editor scene again, destroys its own
	/// GameObject so the existing instance and its pieces stay in charge.
	/// </summary>
	void Awake()
	{
		// Unity's bool conversion on the stored instance is false while it is unassigned or has
		// been destroyed.
		if (!_instance)
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);

			m_listCells = new List<GameObject>();
			m_listBatteries = new List<GameObject>();
			m_listCharge = new List<GameObject>();
			m_listNode = new List<GameObject>();
			m_listBlockers2 = new List<GameObject>();
			m_listBlockers4 = new List<GameObject>();
			m_listCollectable = new List<GameObject>();
			
			m_listEmptyNode = new List<GameObject>();
			m_listLoneStatic = new List<GameObject>();
			m_listLoneVary = new List<GameObject>();
			m_listInsStatic = new List<GameObject>();
			m_listInsVary = new List<GameObject>();
			m_listCondSingle = new List<GameObject>();
			m_listCondFiller = new List<GameObject>();
			m_listCondTrans = new List<GameObject>();
			m_listCondBend = new List<GameObject>();
			m_listCondFace = new List<GameObject>();
			m_listSemiSingle = new List<GameObject>();
			m_listSemiFiller = new List<GameObject>();
			m_listSemiTrans = new List<GameObject>();
			m_listSemiBody = new List<GameObject>();
			m_listCondBendPoint = new List<GameObject>();
			m_listCageOnly = new List<GameObject>();
			

		}
		else
		{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Makes every tracked piece a child of this object. Because Awake marked it DontDestroyOnLoad,
	/// the children survive Application.LoadLevel into the game scene. The bulb and grid are used
	/// without null checks, so a board must already exist.
	/// </summary>
	void ParentAllGOs()
	{
		m_bulbGO.transform.parent = this.gameObject.transform;

		foreach(GameObject cellGO in m_listCells)
			cellGO.transform.parent = this.gameObject.transform;

		foreach(GameObject batteryGO in m_listBatteries)
			batteryGO.transform.parent = this.gameObject.transform;

		foreach(GameObject chargeGO in m_listCharge)
			chargeGO.transform.parent = this.gameObject.transform;

		m_bulbGO.transform.parent = this.gameObject.transform;

		foreach(GameObject nodeGO in m_listNode)
			nodeGO.transform.parent = this.gameObject.transform;

		foreach(GameObject blocker2GO in m_listBlockers2)
			blocker2GO.transform.parent = this.gameObject.transform;

		foreach(GameObject blocker4GO in m_listBlockers4)
			blocker4GO.transform.parent = this.gameObject.transform;

		foreach(GameObject collectableGO in m_listCollectable)
			collectableGO.transform.parent = this.gameObject.transform;

		// The button is reparented with the cage because CreateButtonCage always creates them as a
		// pair.
		if (null != m_cageGO)
		{
			m_cageGO.transform.parent = this.gameObject.transform;
			m_buttonGO.transform.parent = this.gameObject.transform;
		}

		foreach(GameObject emptyNodeGO in m_listEmptyNode)
			emptyNodeGO.transform.parent = this.gameObject.transform;

		foreach(GameObject loneStaticGO in m_listLoneStatic)
			loneStaticGO.transform.parent = this.gameObject.transform;

		foreach(GameObject loneVaryGO in m_listLoneVary)
			loneVaryGO.transform.parent = this.gameObject.transform;

		foreach(GameObject insStaticGO in m_listInsStatic)
			insStaticGO.transform.parent = this.gameObject.transform;

		foreach(GameObject insVaryGO in m_listInsVary)
			insVaryGO.transform.parent = this.gameObject.transform;

		foreach(GameObject condSingleGO in m_listCondSingle)
			condSingleGO.transform.parent = this.gameObject.transform;

		foreach(GameObject condFillerGO in m_listCondFiller)
			condFillerGO.transform.parent = this.gameObject.transform;

		foreach(GameObject condTransGO in m_listCondTrans)
			condTransGO.transform.parent = this.gameObject.transform;

		foreach(GameObject condBendGO in m_listCondBend)
			condBendGO.transform.parent = this.gameObject.transform;

		foreach(GameObject condBendPointGO in m_listCondBendPoint)
			condBendPointGO.transform.parent = this.gameObject.transform;

		foreach(GameObject condFaceGO in m_listCondFace)
			condFaceGO.transform.parent = this.gameObject.transform;	

		foreach(GameObject semiSingleGO in m_listSemiSingle)
			semiSingleGO.transform.parent = this.gameObject.transform;

		foreach(GameObject semiFillerGO in m_listSemiFiller)
			semiFillerGO.transform.parent = this.gameObject.transform;

		foreach(GameObject semiTransGO in m_listSemiTrans)
			semiTransGO.transform.parent = this.gameObject.transform;	

		foreach(GameObject semiBodyGO in m_listSemiBody)
			semiBodyGO.transform.parent = this.gameObject.transform;	

		foreach(GameObject cageGO in m_listCageOnly)
			cageGO.transform.parent = this.gameObject.transform;

		m_gridGO.transform.parent = this.gameObject.transform;
	}

	/// <summary>
	/// Immediate-mode GUI for the editor scene. It draws the main buttons, battery voltage labels,
	/// the level name and the file-name field. OnGUI can run several times per frame, once per GUI
	/// event, so the key tests see the event being processed.
	/// </summary>
	void OnGUI()
	{
		// The object persists into the game scene, where the editor GUI must not appear.
		if (Application.loadedLevelName != "editor")
			return;

		// Hit Enter Key
		Event e = Event.current;
		// Enter commits whichever name entry is open. For a load, the board is cleared first so
		// loaded pieces do not pile onto old ones. If the file is missing, the cleared board
		// remains and m_levelLoaded becomes false.
		if (e.keyCode == KeyCode.Return)
		{
			if (m_acceptingLevelNameForSave)
			{
				m_acceptingLevelNameForSave = false;
				SaveGameToFile();
			}

			if (m_acceptingLevelNameForLoad)
			{
				m_acceptingLevelNameForLoad = false;
				DeleteAll();
				LoadGameFromFile();
			}
		}

		// Hit escape
		if (e.keyCode == KeyCode.Escape)
		{
			if (m_acceptingLevelNameForSave)
			{
				m_acceptingLevelNameForSave = false;
			}

			if (m_acceptingLevelNameForLoad)
			{
				m_acceptingLevelNameForLoad = false;
			}
		}

		

		// Hit buttons
		if (!m_acceptingLevelNameForSave && !m_acceptingLevelNameForLoad)
		{
			// Each New button replaces the whole board through DeleteAll, builds the default
			// layout for that grid and marks the level as loaded.
			if (GUI.Button(new Rect(20, 10, 80, 40), "New 6x6"))
			{
				CreateLevel_6x6();
			}

			if (GUI.Button(new Rect(110, 10, 80, 40), "New 9x6"))
			{
				CreateLevel_9x6();
			}

			if (GUI.Button(new Rect(200, 10, 80, 40), "Load Level"))
			{
				m_acceptingLevelNameForLoad = true;
			}

			if (GUI.Button(new Rect(290, 10, 80, 40), "Save Level"))
			{
				// Save is only offered once a board exists, because SaveGameToFile reads the bulb,
				// charges and batteries.
				if (m_levelLoaded)
					m_acceptingLevelNameForSave = true;
			}

			if (GUI.Button(new Rect(380, 10, 80, 40), "Play"))
			{
				if (m_levelLoaded)
					PlayLevel();
			}

			// Record starts a new hint recording and goes straight to the game scene. The return
			// skips the rest of this GUI pass while the scene changes.
			if (!m_hintsRecording)
			{
				if (GUI.Button(new Rect(20, 60, 80, 30), "Record"))
				{
					HIntsRecordingStart();
					PlayLevel();
					return;
				}
			}

			// Simulate sets the public flag before PlayLevel, so the flag is already set when the
			// game scene starts.
			if (GUI.Button(new Rect(120, 60, 80, 30), "Simulate"))
			{
				m_simulation = true;
				PlayLevel();
				return;
			}

		}

		// Battery Volts
		for (int i = 0; i < m_listBatteries.Count; i++)
		{
			// Batteries are checked for null because destroyed Unity objects compare equal to
			// null.
			if (null != m_listBatteries[i])
			{
				Battery batteryScript = m_listBatteries[i].GetComponent<Battery>();

				// Battery voltage labels are drawn at each battery's screen position.
				// WorldToScreenPoint measures y upward from the bottom, while GUI rectangles
				// measure from the top, hence Screen.height - v.y.
				Vector3 v = Camera.main.WorldToScreenPoint(m_listBatteries[i].transform.position);
				GUI.Label(new Rect(v.x, Screen.height - v.y, 80, 80), batteryScript.m_volts.ToString());
			}

		}

		GUI.Label(new Rect(385, 50, 80, 80), "Level : " + m_strLevelFile);

		if (m_hintsRecording)
		{
			GUI.Label(new Rect(110, 70, 120, 40), "Battery Taps  : " + m_hintsTotalTapCount.ToString());
		}

		if (m_acceptingLevelNameForSave)
		{
			// TextField is capped at four characters and returns the edited text on every pass.
			// The value is used once Enter is pressed.
			m_strLevelFile = GUI.TextField(new Rect(290, 30, 35, 20), m_strLevelFile, 4);
		}

		if (m_acceptingLevelNameForLoad)
		{
			m_strLevelFileToLoad = GUI.TextField(new Rect(200, 30, 35, 20), m_strLevelFileToLoad, 4);
		}
	}

	/// <summary>
	/// Reparenting must happen before the scene load so the pieces are kept. The static
	/// m_strLevelToPlay tells the game scene which level file name to use.
	/// </summary>
	private void PlayLevel()
	{
		ParentAllGOs();
		Game.m_strLevelToPlay = m_strLevelFile;
		Application.LoadLevel("game");
	}

	/// <summary>
	/// Rebuilds a board from a level file. Each line is split on commas, and the first field picks
	/// the piece type; unknown tags are ignored. Saved lines end with ",\r\n", so after splitting
	/// on '\n' the trailing '\r' sits in an extra last field that no branch reads. Numbers are
	/// parsed with int.Parse, and floats with the invariant culture to match how they were written.
	/// </summary>
	private void LoadGameFromFile()
	{
		// The existence check uses the on-disk path, while the text itself is read through
		// Resources.Load below.
		string filePath =Application.dataPath + "/Resources/Levels/" + m_strLevelFileToLoad + ".txt";

		if (!File.Exists(filePath)) 
		{ 
			Debug.Log("SHANK EDITOR :  Could not load file !");
			m_levelLoaded = false;
			return;
		}

		// Cleared so that a HINTS line from a previously loaded level is not written into this
		// one.
		m_strHIntsInFIle = string.Empty;

		TextAsset textAsset = Resources.Load("Levels/" + m_strLevelFileToLoad) as TextAsset;
		// An empty last line after the final "\r\n" splits into one empty field and matches no
		// tag.
		string [] arrayLines = textAsset.text.Split('\n');
		
		int [] arrayColors = null;
		int [] arrayVolts = null;
		
		// Battery count follows the grid type: 8 for type 1, otherwise 10. GRID_TYPE must come
		// before the battery lines, as SaveGameToFile writes it, or the arrays below are sized
		// zero.
		int numBatteries = 0;
		
		foreach(string strLine in arrayLines)
		{
			string[] arrayValues = strLine.Split(',');
			
			if (arrayValues[0] == "GRID_TYPE" )
			{
				int gridType = int.Parse(arrayValues[1]);
				// CreateGrid sets m_gridType and the grid bounds, which every later Create call
				// uses for positions.
				CreateGrid(gridType);

				if (gridType == 1)
					numBatteries = 8;
				else
					numBatteries = 10;
			}
			
			if (arrayValues[0] == "CHARGE" )
			{
				int color = int.Parse(arrayValues[1]);
				int row = int.Parse(arrayValues[2]);
				int col = int.Parse(arrayValues[3]);
				CreateCharge(color, row, col);
			}
			
			if (arrayValues[0] == "BULB" )
			{			
				int row = int.Parse(arrayValues[1]);
				int col = int.Parse(arrayValues[2]);
				CreateBulb(row, col);
			}
			
			if (arrayValues[0] == "BATTERY_COLORS" )
			{
				// Fields 1 to numBatteries hold one color per battery, in the same order as
				// m_listBatteries at save time.
				arrayColors = new int[numBatteries];
				
				for (int i = 0; i < numBatteries; i++)
				{
					arrayColors[i] = int.Parse(arrayValues[i+1]);
				}
			}
			
			if (arrayValues[0] == "BATTERY_VOLTS" )
			{
				arrayVolts = new int[numBatteries];
				
				for (int i = 0; i < numBatteries; i++)
				{
					arrayVolts[i] = int.Parse(arrayValues[i+1]);
				}
			}
			
			if (arrayValues[0] == "NODE" )
			{			
				int row = int.Parse(arrayValues[1]);
				int col = int.Parse(arrayValues[2]);
				int redRow = int.Parse(arrayValues[3]);
				int redCol = int.Parse(arrayValues[4]);
				int blueRow = int.Parse(arrayValues[5]);
				int blueCol = int.Parse(arrayValues[6]);
				// Every NODE line goes through CreateNodeBlue, which appends, so the order of NODE
				// lines in the file becomes the anchor chain order.
				CreateNodeBlue(row, col, redRow, redCol, blueRow, blueCol);
			}
			
			if (arrayValues[0] == "BLOCKER_2" )
			{
				int row = int.Parse(arrayValues[1]);
				int col = int.Parse(arrayValues[2]);
				int row2 = int.Parse(arrayValues[3]);
				int col2 = int.Parse(arrayValues[4]);
				CreateBlocker2(row, col, row2, col2);
			}
			
			if (arrayValues[0] == "BLOCKER_4" )
			{
				int row = int.Parse(arrayValues[1]);
				int col = int.Parse(arrayValues[2]);
				CreateBlocker4(row, col);
			}
			
			if (arrayValues[0] == "COLLECTABLE_COLORED")
			{
				int row = int.Parse(arrayValues[1]);
				int col = int.Parse(arrayValues[2]);
				int color = int.Parse(arrayValues[3]);
				int points = int.Parse(arrayValues[4]);
				CreateCollectableColored(row, col, color, points);
			}
			
			if (arrayValues[0] == "BUTTON_CAGE")
			{
				int btnRow = int.Parse(arrayValues[1]);
				int btnCol = int.Parse(arrayValues[2]);
				int cageRow = int.Parse(arrayValues[3]);
				int cageCol = int.Parse(arrayValues[4]);
				int color = int.Parse(arrayValues[5]);
				// Only one button-cage pair is tracked. A second BUTTON_CAGE line would replace
				// the stored references.
				CreateButtonCage(btnRow, btnCol, cageRow, cageCol, color);
			}

			if (arrayValues[0] == "CAGE_ONLY")
			{
				int cageRow = int.Parse(arrayValues[1]);
				int cageCol = int.Parse(arrayValues[2]);
				int color = int.Parse(arrayValues[3]);
				CreateCageOnly(cageRow, cageCol, color);
			}

			if (arrayValues[0] == "EMPTY_NODE" )
			{			
				int row = int.Parse(arrayValues[1]);
				int col = int.Parse(arrayValues[2]);
				int redRow = int.Parse(arrayValues[3]);
				int redCol = int.Parse(arrayValues[4]);
				int blueRow = int.Parse(arrayValues[5]);
				int blueCol = int.Parse(arrayValues[6]);
				CreateEmptyNode(row, col, redRow, redCol, blueRow, blueCol);
			}

			if (arrayValues[0] == "LONE_CHARGE_STATIC" )
			{			
				int row = int.Parse(arrayValues[1]);
				int col = int.Parse(arrayValues[2]);
				int color = int.Parse(arrayValues[3]);
				// Invariant-culture parsing matches the invariant-culture formatting used when
				// saving, so "0.5" reads the same in every locale.
				float fieldStrength = float.Parse(arrayValues[4], CultureInfo.InvariantCulture);
				CreateLoneStatic(row, col, color, fieldStrength);
			}

			if (arrayValues[0] == "LONE_CHARGE_VARY_FIELD" )
			{			
				int row = int.Parse(arrayValues[1]);
				int col = int.Parse(arrayValues[2]);
				int color = int.Parse(arrayValues[3]);
				float fieldStrengthStart = float.Parse(arrayValues[4], CultureInfo.InvariantCulture);
				float fieldStrengthEnd = float.Parse(arrayValues[5], CultureInfo.InvariantCulture);
				CreateLoneVary(row, col, color, fieldStrengthStart, fieldStrengthEnd);
			}

			if (arrayValues[0] == "INSULATOR_STATIC" )
			{			
				int row = int.Parse(arrayValues[1]);
				int col = int.Parse(arrayValues[2]);
				CreateInsulatorStatic(row, col);
			}

			if (arrayValues[0] == "INSULATOR_TWO_POINT" )
			{			
				int row = int.Parse(arrayValues[1]);
				int col = int.Parse(arrayValues[2]);
				int targetRow = int.Parse(arrayValues[3]);
				int targetCol = int.Parse(arrayValues[4]);
				float speed = float.Parse(arrayValues[5], CultureInfo.InvariantCulture);
				float waitTime = float.Parse(arrayValues[6], CultureInfo.InvariantCulture);
				CreateInsulatorVary(row, col, targetRow, targetCol, speed, waitTime);
			}

			if (arrayValues[0] == "CONDUCTOR_SINGLE" )
			{			
				int row = int.Parse(arrayValues[1]);
				int col = int.Parse(arrayValues[2]);
				CreateConductorSingle(row, col);
			}

			if (arrayValues[0] == "CONDUCTOR_BLOCKER" )
			{			
				int row = int.Parse(arrayValues[1]);
				int col = int.Parse(arrayValues[2]);
				int angle = int.Parse(arrayValues[3]);
				int type = int.Parse(arrayValues[4]);
				CreateConductorFiller(row, col, angle, type);
			}

			if (arrayValues[0] == "CONDUCTOR_TRANSLATOR" )
			{			
				int row = int.Parse(arrayValues[1]);
				int col = int.Parse(arrayValues[2]);
				int targetRow = int.Parse(arrayValues[3]);
				int targetCol = int.Parse(arrayValues[4]);
				int angle = int.Parse(arrayValues[5]);
				CreateConductorTranslator(row, col, targetRow, targetCol, angle);
			}

			if (arrayValues[0] == "CONDUCTOR_BENDER" )
			{			
				int row = int.Parse(arrayValues[1]);
				int col = int.Parse(arrayValues[2]);
				int benderRow = int.Parse(arrayValues[3]);
				int benderCol = int.Parse(arrayValues[4]);
				int targetRow = int.Parse(arrayValues[5]);
				int targetCol = int.Parse(arrayValues[6]);
				int angle = int.Parse(arrayValues[7]);
				CreateConductorBender(row, col, benderRow, benderCol, targetRow, targetCol, angle);
			}

			if (arrayValues[0] == "CONDUCTOR_FACE" )
			{			
				// Faces are stored as world x, world y and z rotation in degrees, not as row and
				// column.
				float x = float.Parse(arrayValues[1], CultureInfo.InvariantCulture);
				float y = float.Parse(arrayValues[2], CultureInfo.InvariantCulture);
				float angle = float.Parse(arrayValues[3], CultureInfo.InvariantCulture);
				CreateConductorFace(x, y, angle);
			}

			if (arrayValues[0] == "SEMICONDUCTOR_SINGLE" )
			{			
				int row = int.Parse(arrayValues[1]);
				int col = int.Parse(arrayValues[2]);
				CreateSemiconductorSingle(row, col);
			}

			if (arrayValues[0] == "SEMICONDUCTOR_BLOCKER" )
			{			
				int row = int.Parse(arrayValues[1]);
				int col = int.Parse(arrayValues[2]);
				CreateSemiconductorFiller(row, col);
			}

			if (arrayValues[0] == "SEMICONDUCTOR_TRANSLATOR" )
			{			
				int row = int.Parse(arrayValues[1]);
				int col = int.Parse(arrayValues[2]);
				int targetRow = int.Parse(arrayValues[3]);
				int targetCol = int.Parse(arrayValues[4]);
				int dir = int.Parse(arrayValues[5]);
				CreateSemiconductorTranslator(row, col, targetRow, targetCol, dir);
			}

			if (arrayValues[0] == "SEMICONDUCTOR_BODY" )
			{			
				float x = float.Parse(arrayValues[1], CultureInfo.InvariantCulture);
				float y = float.Parse(arrayValues[2], CultureInfo.InvariantCulture);
				float angle = float.Parse(arrayValues[3], CultureInfo.InvariantCulture);
				int type = int.Parse(arrayValues[4]);
				CreateSemiconductorBody(x, y, angle, type);
			}

			if (arrayValues[0] == "HINTS")
			{
				// The HINTS line is kept as raw text and not parsed into m_listHints.
				m_strHIntsInFIle = strLine;
			}
		}
		
		// Batteries are built only after every line has been read, because their colors and volts
		// come from two separate lines. CreateBatteries picks the 6x6 or 9x6 builder from
		// m_gridType.
		CreateBatteries(arrayColors, arrayVolts);
		
		m_strLevelFile = m_strLevelFileToLoad;

		m_levelLoaded = true;

		// Links the charges and nodes into the anchor chain. This needs at least two entries in
		// m_listCharge.
		SetAnchors();
	}
	
	/// <summary>
	/// Serialises the board to a text file, one line per piece in a fixed section order. Each
	/// record ends with a trailing comma before "\r\n", which keeps the loader's field indices
	/// aligned. File.WriteAllText replaces any existing file with the same name.
	/// </summary>
	private void SaveGameToFile()
	{
		// Directory.CreateDirectory is only reached when the folder is missing.
		if(!Directory.Exists(m_strDirLevels))
		{
			Directory.CreateDirectory(m_strDirLevels);
		}

		string filePath = "Assets/Resources/Levels/" + m_strLevelFile + ".txt";
		
		string strSaveGame = "";
		// For example, a 6x6 board starts the file with "GRID_TYPE,1,".
		strSaveGame += "GRID_TYPE," + m_gridType.ToString() + ",\r\n";
		
		ChargeEditor chargeScript;
		foreach (GameObject chargeEditorGO in m_listCharge)
		{
			chargeScript = chargeEditorGO.GetComponent<ChargeEditor>();
			
			strSaveGame += "CHARGE,"
				+ chargeScript.m_color + ","
					+ chargeScript.m_row + ","
					+ chargeScript.m_col + ",\r\n";
		}

		// Colors and volts are written on two lines in list order. The loader reads them back by
		// position and rebuilds the batteries in the same order.
		strSaveGame += "BATTERY_COLORS,";
		Battery batteryScript;
		foreach (GameObject batteryGO in m_listBatteries)
		{
			 batteryScript = batteryGO.GetComponent<Battery>();
			strSaveGame += batteryScript.m_color + ",";
		}

		strSaveGame += "\r\n";
		strSaveGame += "BATTERY_VOLTS,";
		foreach (GameObject batteryGO in m_listBatteries)
		{
			Battery batteryBehaviour = batteryGO.GetComponent<Battery>();
			strSaveGame += batteryBehaviour.m_volts + ",";
		}
		
		strSaveGame += "\r\n";
		strSaveGame += "BULB,";
		Bulb bulbScript = m_bulbGO.GetComponent<Bulb>();
		strSaveGame += bulbScript.m_row
			+ "," + bulbScript.m_col
				+ ",\r\n";
		
		NodeEditor nodeScript;
		foreach (GameObject nodeEditorGO in m_listNode)
		{
			strSaveGame += "NODE,";
			nodeScript = nodeEditorGO.GetComponent<NodeEditor>();
			strSaveGame += nodeScript.m_row + ","
								+ nodeScript.m_col + ","
									+ nodeScript.m_redRow + ","
									+ nodeScript.m_redCol + ","
									+ nodeScript.m_blueRow + ","
									+ nodeScript.m_blueCol + ",\r\n";
			
		}
		
		Blocker2Editor blocker2Script;
		foreach (GameObject blocker2EditorGO in m_listBlockers2)
		{
			strSaveGame += "BLOCKER_2,";
			blocker2Script = blocker2EditorGO.GetComponent<Blocker2Editor>();
			strSaveGame += blocker2Script.m_row + ","
									+ blocker2Script.m_col + ","
									+ blocker2Script.m_row2 + ","
									+ blocker2Script.m_col2 + ",\r\n";
			
		}
		
		Blocker4Editor blocker4Script;
		foreach (GameObject blocker4EditorGO in m_listBlockers4)
		{
			strSaveGame += "BLOCKER_4,";
			blocker4Script = blocker4EditorGO.GetComponent<Blocker4Editor>();
			strSaveGame += blocker4Script.m_row + ","
			+ blocker4Script.m_col + ",\r\n";
			
		}
		
		CollectableEditor collectableEditorScript;
		foreach (GameObject collectableEditorGO in m_listCollectable)
		{
			collectableEditorScript = collectableEditorGO.GetComponent<CollectableEditor>();
			
			strSaveGame += "COLLECTABLE_COLORED,"
				+ collectableEditorScript.m_row + ","
					+ collectableEditorScript.m_col + ","
						+ collectableEditorScript.m_color + ","
							+ collectableEditorScript.m_points + ",\r\n";
		}
		
		// Only the single tracked pair is written: button row and column first, then cage row,
		// column and color.
		if (null != m_cageGO)
		{
			strSaveGame += "BUTTON_CAGE,";
			
			CageEditor cageScript = m_cageGO.GetComponent<CageEditor>();
			ButtonEditor buttonScript = m_buttonGO.GetComponent<ButtonEditor>();
			
			strSaveGame += buttonScript.m_row + "," 
				+ buttonScript.m_col + "," 
					+ cageScript.m_row + "," 
						+ cageScript.m_col + ","
							+ cageScript.m_color + ",\r\n";
		}
		
		CageEditor cageScript2;
		foreach (GameObject cageGO in m_listCageOnly)
		{
			cageScript2 = cageGO.GetComponent<CageEditor>();
			strSaveGame += "CAGE_ONLY,"
							+ cageScript2.m_row + ","
							+ cageScript2.m_col + ","
							+ cageScript2.m_color + ",\r\n";
		}
		
		
		
		foreach (GameObject emptyNodeEditorGO in m_listEmptyNode)
		{
			strSaveGame += "EMPTY_NODE,";
			NodeEditor emptyNodeScript = emptyNodeEditorGO.GetComponent<NodeEditor>();
			
			strSaveGame += emptyNodeScript.m_row + ","
									+ emptyNodeScript.m_col + ","
										+ emptyNodeScript.m_redRow + ","
											+ emptyNodeScript.m_redCol + ","
												+ emptyNodeScript.m_blueRow + ","
													+ emptyNodeScript.m_blueCol + ",\r\n";
			
		}

		foreach (GameObject loneStaticEditorGO in m_listLoneStatic)
		{
			strSaveGame += "LONE_CHARGE_STATIC,";
			LoneStaticEditor loneStaticScript = loneStaticEditorGO.GetComponent<LoneStaticEditor>();
			strSaveGame += loneStaticScript.m_row + "," 
				+ loneStaticScript.m_col + "," 
					+ loneStaticScript.m_color + "," 
						+ loneStaticScript.m_fieldStrength.ToString(CultureInfo.InvariantCulture) + ",\r\n";

		}

		foreach (GameObject loneVaryEditorGO in m_listLoneVary)
		{
			strSaveGame += "LONE_CHARGE_VARY_FIELD,";
			LoneVaryEditor loneVaryScript = loneVaryEditorGO.GetComponent<LoneVaryEditor>();
			// The " ," after the start strength leaves a trailing space in that field.
			// float.Parse's default number style allows trailing white space, so it still reads
			// back.
			strSaveGame += loneVaryScript.m_row + "," 
				+ loneVaryScript.m_col + "," 
					+ loneVaryScript.m_color + "," 
						+ loneVaryScript.m_fieldStrengthStart.ToString(CultureInfo.InvariantCulture)+ " ," 
							+ loneVaryScript.m_fieldStrengthEnd.ToString(CultureInfo.InvariantCulture) + ",\r\n";
			
		}

		foreach (GameObject condSingleGO in m_listCondSingle)
		{
			strSaveGame += "CONDUCTOR_SINGLE,";
			CondSingleEditor condSingleScript = condSingleGO.GetComponent<CondSingleEditor>();
			strSaveGame += condSingleScript.m_row + ","
								+ condSingleScript.m_col + ",\r\n";
			
		}
		foreach (GameObject condFillerGO in m_listCondFiller)
		{
			strSaveGame += "CONDUCTOR_BLOCKER,";
			CondFillerEditor condFillerScript = condFillerGO.GetComponent<CondFillerEditor>();
			strSaveGame += condFillerScript.m_row + ","
								+ condFillerScript.m_col + ","
									+ condFillerScript.m_angle + ","
										+ condFillerScript.m_type + ",\r\n";
			
		}
		foreach (GameObject condTransGO in m_listCondTrans)
		{
			strSaveGame += "CONDUCTOR_TRANSLATOR,";
			CondTransEditor condTransScript = condTransGO.GetComponent<CondTransEditor>();
			strSaveGame += condTransScript.m_row + ","
								+ condTransScript.m_col + ","
									+ condTransScript.m_targetRow + ","
										+ condTransScript.m_targetCol + ","
											+ condTransScript.m_angle + ",\r\n";
			
		}

		foreach (GameObject condBendGO in m_listCondBend)
		{
			strSaveGame += "CONDUCTOR_BENDER,";
			CondBendEditor condBendScript= condBendGO.GetComponent<CondBendEditor>();
			strSaveGame += condBendScript.m_row + ","
								+ condBendScript.m_col + ","
									+ condBendScript.m_benderRow + ","
										+ condBendScript.m_benderCol + ","
											+ condBendScript.m_targetRow + ","
												+ condBendScript.m_targetCol + ","
													+ condBendScript.m_angle + ",\r\n";

		}

		foreach (GameObject condFaceGO in m_listCondFace)
		{
			strSaveGame += "CONDUCTOR_FACE,";

			// Free-placed pieces save their transform directly. eulerAngles.z is reported in the 0
			// to 360 range.
			Vector3 pos = condFaceGO.transform.position;
			Vector3 rot = condFaceGO.transform.eulerAngles;
			
			strSaveGame += pos.x.ToString(CultureInfo.InvariantCulture) + ","
								+ pos.y.ToString(CultureInfo.InvariantCulture) + ","
									+ rot.z.ToString(CultureInfo.InvariantCulture) + ",\r\n";

		}

		foreach (GameObject semiSingleGO in m_listSemiSingle)
		{
			strSaveGame += "SEMICONDUCTOR_SINGLE,";
			SemiSingleEditor semiSingleScript= semiSingleGO.GetComponent<SemiSingleEditor>();
			strSaveGame += semiSingleScript.m_row + ","
								+ semiSingleScript.m_col + ",\r\n";
			
		}
		foreach (GameObject semiFillerGO in m_listSemiFiller)
		{
			strSaveGame += "SEMICONDUCTOR_BLOCKER,";
			SemiFillerEditor semiFillerScript = semiFillerGO.GetComponent<SemiFillerEditor>();
			strSaveGame += semiFillerScript.m_row + ","
								+ semiFillerScript.m_col + ",\r\n";
			
		}
		foreach (GameObject semiTransGO in m_listSemiTrans)
		{
			strSaveGame += "SEMICONDUCTOR_TRANSLATOR,";
			SemiTransEditor semiTransScript = semiTransGO.GetComponent<SemiTransEditor>();
			strSaveGame += semiTransScript.m_row + ","
								+ semiTransScript.m_col + ","
									+ semiTransScript.m_targetRow + ","
										+ semiTransScript.m_targetCol + ","
											+ semiTransScript.m_dir + ",\r\n";
			
		}

		foreach (GameObject semiBodyGO in m_listSemiBody)
		{
			strSaveGame += "SEMICONDUCTOR_BODY,";
			SemiBodyEditor semiBodyScript= semiBodyGO.GetComponent<SemiBodyEditor>();
			
			Vector3 pos = semiBodyGO.transform.position;
			Vector3 rot = semiBodyGO.transform.eulerAngles;
			
			strSaveGame += pos.x.ToString(CultureInfo.InvariantCulture) + ","
								+ pos.y.ToString(CultureInfo.InvariantCulture) + ","
									+ rot.z.ToString(CultureInfo.InvariantCulture) + ","
										+ semiBodyScript.m_type + ",\r\n";
						
		}



		foreach (GameObject insStaticGO in m_listInsStatic)
		{
			strSaveGame += "INSULATOR_STATIC,";
			InsStaticEditor insStaticScript= insStaticGO.GetComponent<InsStaticEditor>();
			strSaveGame += insStaticScript.m_row + ","
				+ insStaticScript.m_col + ",\r\n";
			
		}
		foreach (GameObject insVaryGO in m_listInsVary)
		{
			strSaveGame += "INSULATOR_TWO_POINT,";
			InsVaryEditor insVaryScript = insVaryGO.GetComponent<InsVaryEditor>();
			strSaveGame += insVaryScript.m_row + ","
				+ insVaryScript.m_col + ","
					+ insVaryScript.m_targetRow + ","
						+ insVaryScript.m_targetCol + ","
							+ insVaryScript.m_speed.ToString(CultureInfo.InvariantCulture) + ","
								+ insVaryScript.m_waitTime.ToString(CultureInfo.InvariantCulture) + ",\r\n";
			
		}

		// A fresh recording takes priority over the HINTS line read from file, which is written
		// back only when nothing was recorded. For runs (2,2) and (5,1) the line is
		// "HINTS,2,2,5,1". It is written last and without a line ending.
		if (m_listHints.Count > 0)
		{
			strSaveGame += "HINTS";
			foreach(Hints hint in m_listHints)
			{
				strSaveGame += "," + hint.batteryIndex + "," + hint.tapCount;
			}
		}
		else if (m_strHIntsInFIle != string.Empty)
		{
			strSaveGame += m_strHIntsInFIle + "\r\n";
		}

		// Creates or overwrites the file with the whole text at once.
		File.WriteAllText(filePath, strSaveGame);
	}

	/// <summary>
	/// Shared pattern of the Create methods: load a prefab from Resources/PrefabsEditor,
	/// instantiate it at the origin, copy the cell values into its editor component, and let that
	/// component place itself. The object is then added to its list and stored as the newly created
	/// piece for selection.
	/// </summary>
	private void CreateSemiconductorTranslator(int row, int col, int targetRow, int targetCol, int dir)
	{
		Object prefab = Resources.Load("PrefabsEditor/semi_translator");
		GameObject semiTransGO = (GameObject) Instantiate(prefab, Vector3.zero, Quaternion.identity);
		SemiTransEditor semiTransScript = semiTransGO.GetComponent<SemiTransEditor>();
		semiTransScript.m_row = row;
		semiTransScript.m_col = col;
		semiTransScript.m_targetRow = targetRow;
		semiTransScript.m_targetCol = targetCol;
		
		semiTransScript.SetPosition();
		semiTransScript.SetLineRendererPosition();
		
		m_listSemiTrans.Add(semiTransGO);
		
		// Store for later selection
		m_newlyCreated_GO = semiTransGO;
	}

	private void CreateSemiconductorFiller(int row, int col)
	{
		Object prefab = Resources.Load("PrefabsEditor/semi_filler");
		GameObject semiFillerGO = (GameObject) Instantiate(prefab, Vector3.zero, Quaternion.identity);
		SemiFillerEditor semiFillerScript = semiFillerGO.GetComponent<SemiFillerEditor>();
		semiFillerScript.m_row = row;
		semiFillerScript.m_col = col;
		
		semiFillerScript.SetPosition();
		
		m_listSemiFiller.Add(semiFillerGO);
		
		// Store for later selection
		m_newlyCreated_GO = semiFillerGO;
	}

	private void CreateSemiconductorSingle(int row, int col)
	{
		Object prefab = Resources.Load("PrefabsEditor/semi_single");
		GameObject semiSingleGO = (GameObject) Instantiate(prefab, Vector3.zero, Quaternion.identity);
		SemiSingleEditor semiSingleScript = semiSingleGO.GetComponent<SemiSingleEditor>();
		semiSingleScript.m_row = row;
		semiSingleScript.m_col = col;
		
		semiSingleScript.SetPosition();
		
		m_listSemiSingle.Add(semiSingleGO);
		
		// Store for later selection
		m_newlyCreated_GO = semiSingleGO;
	}


	/// <summary>
	/// Placed at world coordinates with a z rotation rather than a cell. The type value 0, 1 or 2
	/// picks the sprite through SetSemiBodySprite.
	/// </summary>
	private void CreateSemiconductorBody(float x, float y, float angle, int type)
	{
		Object prefab = Resources.Load("PrefabsEditor/semi_body");
		GameObject semiBodyGO = (GameObject) Instantiate(prefab, Vector3.zero, Quaternion.identity);
		semiBodyGO.transform.position = new Vector3(x, y, 0);
		semiBodyGO.transform.eulerAngles = new Vector3(0, 0, angle);

		SemiBodyEditor semiBodyScript = semiBodyGO.GetComponent<SemiBodyEditor>();
		semiBodyScript.m_type = type;
		SetSemiBodySprite(semiBodyGO, type);

		m_listSemiBody.Add(semiBodyGO);
		
		// Store for later selection
		m_newlyCreated_GO = semiBodyGO;
	}

	private void CreateConductorFace(float x, float y, float angle)
	{
		Object prefab = Resources.Load("PrefabsEditor/conductor_face");
		GameObject condFaceGO = (GameObject) Instantiate(prefab, Vector3.zero, Quaternion.identity);
		condFaceGO.transform.position = new Vector3(x, y, 0);
		condFaceGO.transform.eulerAngles = new Vector3(0, 0, angle);
		
		m_listCondFace.Add(condFaceGO);
		
		// Store for later selection
		m_newlyCreated_GO = condFaceGO;
	}

	/// <summary>
	/// Public so that bender point objects can register themselves. They are removed again when
	/// their bender is deleted.
	/// </summary>
	public void AddCondBenderPointToList(GameObject pointGO)
	{
		m_listCondBendPoint.Add(pointGO);
	}

	/// <summary>
	/// Position is set before rotation, and both before the two line renderers, so each line is
	/// drawn from the final placement.
	/// </summary>
	private void CreateConductorBender(int row, int col, int benderRow, int benderCol, int targetRow, int targetCol, int angle)
	{
		Object prefab = Resources.Load("PrefabsEditor/conductor_bender");
		GameObject condBendGO = (GameObject) Instantiate(prefab, Vector3.zero, Quaternion.identity);
		CondBendEditor condBendScript = condBendGO.GetComponent<CondBendEditor>();
		condBendScript.m_row = row;
		condBendScript.m_col = col;
		condBendScript.m_benderRow = benderRow;
		condBendScript.m_benderCol = benderCol;
		condBendScript.m_targetRow = targetRow;
		condBendScript.m_targetCol = targetCol;
		
		condBendScript.SetPosition();
		// RotateTo on CondBendEditor receives the angle read from the file or the palette default.
		condBendScript.RotateTo(condBendGO, angle);
		condBendScript.SetLineRendererBenderPosition();
		condBendScript.SetLineRendererTargetPosition();
		
		m_listCondBend.Add(condBendGO);
		
		// Store for later selection
		m_newlyCreated_GO = condBendGO;
	}

	private void CreateConductorTranslator(int row, int col, int targetRow, int targetCol, int angle)
	{
		Object prefab = Resources.Load("PrefabsEditor/conductor_translator");
		GameObject condTranslatorGO = (GameObject) Instantiate(prefab, Vector3.zero, Quaternion.identity);
		CondTransEditor condTranslatorScript = condTranslatorGO.GetComponent<CondTransEditor>();
		condTranslatorScript.m_row = row;
		condTranslatorScript.m_col = col;
		condTranslatorScript.m_targetRow = targetRow;
		condTranslatorScript.m_targetCol = targetCol;
		
		condTranslatorScript.SetPosition();
		condTranslatorScript.RotateTo(condTranslatorGO, angle);
		condTranslatorScript.SetLineRendererPosition();
		
		m_listCondTrans.Add(condTranslatorGO);
		
		// Store for later selection
		m_newlyCreated_GO = condTranslatorGO;
	}

	private void CreateConductorFiller(int row, int col, int angle, int type)
	{
		Object prefab = Resources.Load("PrefabsEditor/conductor_filler");
		GameObject condFillerGO = (GameObject) Instantiate(prefab, Vector3.zero, Quaternion.identity);
		CondFillerEditor condFillerScript = condFillerGO.GetComponent<CondFillerEditor>();
		condFillerScript.m_row = row;
		condFillerScript.m_col = col;
		condFillerScript.m_type = type;

		condFillerScript.SetPosition();
		condFillerScript.RotateTo(condFillerGO, angle);

		// Renamed so the name matches the tag that the Contains checks in the key and move
		// handlers look for.
		condFillerGO.name = "conductor_filler";
		SetCondFillerSprite(condFillerGO, type);

		m_listCondFiller.Add(condFillerGO);
		
		// Store for later selection
		m_newlyCreated_GO = condFillerGO;
	}

	private void CreateConductorSingle(int row, int col)
	{
		Object prefab = Resources.Load("PrefabsEditor/conductor_single");
		GameObject condSingleGO = (GameObject) Instantiate(prefab, Vector3.zero, Quaternion.identity);
		CondSingleEditor condSingleScript = condSingleGO.GetComponent<CondSingleEditor>();
		condSingleScript.m_row = row;
		condSingleScript.m_col = col;
		
		condSingleScript.SetPosition();

		condSingleGO.name = "conductor_single";

		m_listCondSingle.Add(condSingleGO);
		
		// Store for later selection
		m_newlyCreated_GO = condSingleGO;
	}

	private void CreateBlocker2(int row, int col, int row2, int col2)
	{
		Object prefab = Resources.Load("PrefabsEditor/blocker2");
		GameObject blocker2GO = (GameObject) Instantiate(prefab, Vector3.zero, Quaternion.identity);
		Blocker2Editor blocker2Script = blocker2GO.GetComponent<Blocker2Editor>();
		blocker2Script.m_row = row;
		blocker2Script.m_col = col;
		blocker2Script.m_row2 = row2;
		blocker2Script.m_col2 = col2;
		
		blocker2Script.SetPosition();
		
		m_listBlockers2.Add(blocker2GO);
		
		// Store for later selection
		m_newlyCreated_GO = blocker2GO;
	}

	private void CreateBlocker4(int row, int col)
	{
		Object prefab = Resources.Load("PrefabsEditor/blocker4");
		GameObject blocker4GO = (GameObject) Instantiate(prefab, Vector3.zero, Quaternion.identity);
		Blocker4Editor blocker4Script = blocker4GO.GetComponent<Blocker4Editor>();
		blocker4Script.m_row = row;
		blocker4Script.m_col = col;
		
		blocker4Script.SetPosition();
		
		m_listBlockers4.Add(blocker4GO);
		
		// Store for later selection
		m_newlyCreated_GO = blocker4GO;
	}

	/// <summary>
	/// Color selects the sprite. Collectables, coins and memento items all share this prefab and
	/// the COLLECTABLE_COLORED tag.
	/// </summary>
	private void CreateCollectableColored(int row, int col, int color, int points)
	{
		Object prefab = Resources.Load("PrefabsEditor/collectable");
		GameObject collectableGO = (GameObject) Instantiate(prefab, Vector3.zero, Quaternion.identity);
		CollectableEditor collectableScript = collectableGO.GetComponent<CollectableEditor>();
		collectableScript.m_row = row;
		collectableScript.m_col = col;
		collectableScript.m_color = color;
		collectableScript.m_points = points;
		collectableScript.SetPosition();
		
		SetCollectableSprite(collectableGO, color);
		
		m_listCollectable.Add(collectableGO);
		
		// Store for later selection
		m_newlyCreated_GO = collectableGO;
	}

	private void CreateCageOnly(int cageRow, int cageCol, int color)
	{
		Object prefab = Resources.Load("PrefabsEditor/cage_only");
		GameObject cageGO = (GameObject) Instantiate(prefab, Vector3.zero, Quaternion.identity);
		CageEditor cageScript = cageGO.GetComponent<CageEditor>();
		cageScript.m_row = cageRow;
		cageScript.m_col = cageCol;
		cageScript.m_color = color;
		cageScript.SetPosition();
		
		m_listCageOnly.Add(cageGO);
		
		// Store for later selection
		m_newlyCreated_GO = cageGO;
	}

	/// <summary>
	/// Creates the button and its cage together and stores them in the single pair fields,
	/// replacing any earlier references. The palette calls it only while no button exists.
	/// </summary>
	private void CreateButtonCage(int btnRow, int btnCol, int cageRow, int cageCol, int color)
	{
		// Button
		Object prefab = Resources.Load("PrefabsEditor/button");
		m_buttonGO = (GameObject) Instantiate(prefab, Vector3.zero, Quaternion.identity);
		ButtonEditor buttonScript = m_buttonGO.GetComponent<ButtonEditor>();
		buttonScript.m_row = btnRow;
		buttonScript.m_col = btnCol;
		buttonScript.SetPosition();
		
		// Cage
		prefab = Resources.Load("PrefabsEditor/cage");
		m_cageGO = (GameObject) Instantiate(prefab, Vector3.zero, Quaternion.identity);
		CageEditor cageScript = m_cageGO.GetComponent<CageEditor>();
		cageScript.m_row = cageRow;
		cageScript.m_col = cageCol;
		cageScript.m_color = color;
		cageScript.SetPosition();
		
		// Tints the cage to match its color value.
		SetCageColor(m_cageGO, color);
		
		// Store for later selection
		m_newlyCreated_GO = m_cageGO;
	}

	private void CreateInsulatorStatic(int row, int col)
	{
		Object prefab = Resources.Load("PrefabsEditor/insulator_static");
		GameObject insStaticGO = (GameObject) Instantiate(prefab, Vector3.zero, Quaternion.identity);
		InsStaticEditor insStaticScript = insStaticGO.GetComponent<InsStaticEditor>();
		insStaticScript.m_row = row;
		insStaticScript.m_col = col;
		
		insStaticScript.SetPosition();
		
		m_listInsStatic.Add(insStaticGO);
		
		// Store for later selection
		m_newlyCreated_GO = insStaticGO;
	}

	private void CreateInsulatorVary(int row, int col, int targetRow, int targetCol, float speed, float waitTime)
	{
		Object prefab = Resources.Load("PrefabsEditor/insulator_vary");
		GameObject insVaryGO = (GameObject) Instantiate(prefab, Vector3.zero, Quaternion.identity);
		InsVaryEditor insVaryScript = insVaryGO.GetComponent<InsVaryEditor>();
		insVaryScript.m_row = row;
		insVaryScript.m_col = col;
		insVaryScript.m_targetRow = targetRow;
		insVaryScript.m_targetCol = targetCol;
		insVaryScript.m_speed = speed;
		insVaryScript.m_waitTime = waitTime;
		
		insVaryScript.SetPosition();
		insVaryScript.SetLineRendererPosition();
		
		m_listInsVary.Add(insVaryGO);
		
		// Store for later selection
		m_newlyCreated_GO = insVaryGO;
	}

	/// <summary>
	/// Color 1 gives red and any other value blue, both at half alpha.
	/// </summary>
	private void SetCageColor(GameObject cageGO, int color)
	{
		Color cageColor;
		
		SpriteRenderer spRenderer = cageGO.GetComponent<SpriteRenderer>();
		
		if (color == 1)
		{
			cageColor = Color.red;
			cageColor.a = 0.5f;
		}
		else
		{
			cageColor = Color.blue;
			cageColor.a = 0.5f;
		}
		
		spRenderer.color = cageColor;
	}

	/// <summary>
	/// Color table: 1 red, 2 blue, 3 general, 4 coin, 5 volt, 6 to 15 memento slots 0 to 9. Any
	/// other value leaves the sprite unchanged. Handle_F1_Key cycles colors through 1 to 15.
	/// </summary>
	private void SetCollectableSprite(GameObject collectableGO, int color)
	{
		SpriteRenderer spRenderer = collectableGO.GetComponent<SpriteRenderer>();

		if (color == 1)
			spRenderer.sprite = m_collectableRed;
		if (color == 2)
			spRenderer.sprite = m_collectableBlue;
		if (color == 3)
			spRenderer.sprite = m_collectableGeneral;
		if (color == 4)
			spRenderer.sprite = m_collectableCoin;
		if (color == 5)
			spRenderer.sprite = m_collectableVolt;
		// For example, color 6 uses slot 0 and color 15 uses slot 9 of the ten-element array.
		if (color >= 6 && color <= 15)
			spRenderer.sprite = m_collectableMemento[color - 6];
	}

	/// <summary>
	/// Color 1 gives the red sprite and any other value the blue one. The same rule applies in
	/// SetLoneVarySprite.
	/// </summary>
	private void SetLoneStaticSprite(GameObject loneGO, int color)
	{
		SpriteRenderer spRenderer = loneGO.GetComponent<SpriteRenderer>();
		
		if (color == 1)
			spRenderer.sprite = m_loneStaticRed;
		else
			spRenderer.sprite = m_loneStaticBlue;
	}

	private void SetLoneVarySprite(GameObject loneGO, int color)
	{
		SpriteRenderer spRenderer = loneGO.GetComponent<SpriteRenderer>();
		
		if (color == 1)
			spRenderer.sprite = m_loneVaryRed;
		else
			spRenderer.sprite = m_loneVaryBlue;
	}

	/// <summary>
	/// Type 0 is the angle piece and type 1 the straight line. Handle_F11_Key toggles between them.
	/// </summary>
	private void SetCondFillerSprite(GameObject condGO, int type)
	{
		SpriteRenderer spRenderer = condGO.GetComponent<SpriteRenderer>();
		
		if (type == 0)
			spRenderer.sprite = m_conductorAngle;
		if (type == 1)
			spRenderer.sprite = m_conductorLine;
	}

	/// <summary>
	/// Types 0, 1 and 2 map to the three body sprites. Handle_F11_Key cycles them in that order.
	/// </summary>
	private void SetSemiBodySprite(GameObject semiGO, int type)
	{
		SpriteRenderer spRenderer = semiGO.GetComponent<SpriteRenderer>();
		
		if (type == 0)
			spRenderer.sprite = m_semiBody_2;
		if (type == 1)
			spRenderer.sprite = m_semiBody_3;
		if (type == 2)
			spRenderer.sprite = m_semiBody_4;
	}

	/// <summary>
	/// Builds the anchor chain charge[0] → node[0] → node[1] → … → last node → charge[1]. With
	/// nodes A and B this gives charge[0]→A, A→B, B→charge[1]. With no nodes, charge[0] anchors
	/// straight to charge[1]. Indexing m_listCharge[0] and [1] requires both charges to exist. It
	/// is called after any change to the node list.
	/// </summary>
	private void SetAnchors()
	{
		ChargeEditor chargeScript;
		chargeScript = m_listCharge[0].GetComponent<ChargeEditor>();

		if (m_listNode.Count != 0)
			chargeScript.m_anchorGO = m_listNode[0];
		else
			chargeScript.m_anchorGO = m_listCharge[1];

		NodeEditor nodeScript;
		for (int i = 0; i < m_listNode.Count - 1; i++)
		{
			nodeScript = m_listNode[i].GetComponent<NodeEditor>();
			nodeScript.m_anchorGO = m_listNode[i + 1];
		}

		if (m_listNode.Count != 0)
		{
			nodeScript = m_listNode[m_listNode.Count - 1].GetComponent<NodeEditor>();
			nodeScript.m_anchorGO = m_listCharge[1];
		}
	}

	/// <summary>
	/// Appends the node at the blue end of the chain. Values reach NodeEditor through SendMessage
	/// by method name, so renaming SetRowColParams or SetDisconnectParams would only fail at
	/// runtime.
	/// </summary>
	private void CreateNodeBlue(int row, int col, int redRow, int redCol, int blueRow, int blueCol)
	{
		Object prefab = Resources.Load("PrefabsEditor/node");
		GameObject nodeGO = (GameObject) Instantiate(prefab, Vector3.zero, Quaternion.identity);
		NodeEditor nodeScript = nodeGO.GetComponent<NodeEditor>();

		// The node's own cell is set first, then its red and blue marker cells.
		nodeScript.SendMessage("SetRowColParams", new NodeEditor.RowColParams(row, col));
		nodeScript.SendMessage("SetDisconnectParams", new NodeEditor.DisconnectParams(redRow, redCol, blueRow, blueCol));

		m_listNode.Add(nodeGO);
		
		// Store for later selection
		m_newlyCreated_GO = nodeGO;
	}

	/// <summary>
	/// Same as CreateNodeBlue, except that the node goes to the front of the list, the red end of
	/// the chain.
	/// </summary>
	private void CreateNodeRed(int row, int col, int redRow, int redCol, int blueRow, int blueCol)
	{
		Object prefab = Resources.Load("PrefabsEditor/node");
		GameObject nodeGO = (GameObject) Instantiate(prefab, Vector3.zero, Quaternion.identity);
		
		NodeEditor nodeScript = nodeGO.GetComponent<NodeEditor>();
		nodeScript.SendMessage("SetRowColParams", new NodeEditor.RowColParams(row, col));
		nodeScript.SendMessage("SetDisconnectParams", new NodeEditor.DisconnectParams(redRow, redCol, blueRow, blueCol));

		// Inserting at index 0 makes it the node that charge[0] anchors to after SetAnchors.
		m_listNode.Insert(0, nodeGO);
		
		// Store for later selection
		m_newlyCreated_GO = nodeGO;
	}

	/// <summary>
	/// Empty nodes use a separate prefab and list and are not part of the anchor chain.
	/// </summary>
	private void CreateEmptyNode(int row, int col, int redRow, int redCol, int blueRow, int blueCol)
	{
		Object prefab = Resources.Load("PrefabsEditor/node_empty");
		GameObject emptyNodeGO = (GameObject) Instantiate(prefab, Vector3.zero, Quaternion.identity);
		NodeEditor emptyNodeScript = emptyNodeGO.GetComponent<NodeEditor>();
		
		emptyNodeScript.SendMessage("SetRowColParams", new NodeEditor.RowColParams(row, col));
		emptyNodeScript.SendMessage("SetDisconnectParams", new NodeEditor.DisconnectParams(redRow, redCol, blueRow, blueCol));
		
		m_listEmptyNode.Add(emptyNodeGO);
		
		// Store for later selection
		m_newlyCreated_GO = emptyNodeGO;
	}

	/// <summary>
	/// The bulb's position is computed here directly rather than by a component method. It is not
	/// stored as the newly created piece.
	/// </summary>
	private void CreateBulb(int row, int col)
	{
		Object prefab = Resources.Load("PrefabsEditor/bulb");
		m_bulbGO = (GameObject) Instantiate(prefab, Vector3.zero, Quaternion.identity);
		Bulb bulbScript = m_bulbGO.GetComponent<Bulb>();
		bulbScript.m_row = row;
		bulbScript.m_col = col;
		
		m_bulbGO.transform.position = GetPosFromRowCol(row, col);
	}

	/// <summary>
	/// The strength is stored on the component and also passed to SetFieldScale, so the shown field
	/// matches the saved value.
	/// </summary>
	private void CreateLoneStatic(int row, int col, int color, float fieldStrength)
	{
		Object prefab = Resources.Load("PrefabsEditor/lone_static");
		GameObject loneStaticGO = (GameObject) Instantiate(prefab, Vector3.zero, Quaternion.identity);
		LoneStaticEditor loneStaticScript = loneStaticGO.GetComponent<LoneStaticEditor>();
		loneStaticScript.m_row = row;
		loneStaticScript.m_col = col;
		loneStaticScript.m_color = color;
		loneStaticScript.m_fieldStrength = fieldStrength;
		loneStaticScript.SetPosition();
		loneStaticScript.SetFieldScale(fieldStrength);
		SetLoneStaticSprite(loneStaticGO, color);
		
		m_listLoneStatic.Add(loneStaticGO);
		
		// Store for later selection
		m_newlyCreated_GO = loneStaticGO;
	}

	/// <summary>
	/// Both field strengths are stored. The field scale shown in the editor is taken from the end
	/// strength, which F2 and F3 adjust.
	/// </summary>
	private void CreateLoneVary(int row, int col, int color, float fieldStrengthStart, float fieldStrengthEnd)
	{
		Object prefab = Resources.Load("PrefabsEditor/lone_vary");
		GameObject loneVaryGO = (GameObject) Instantiate(prefab, Vector3.zero, Quaternion.identity);
		LoneVaryEditor loneVaryScript = loneVaryGO.GetComponent<LoneVaryEditor>();
		loneVaryScript.m_row = row;
		loneVaryScript.m_col = col;
		loneVaryScript.m_color = color;
		loneVaryScript.m_fieldStrengthStart = fieldStrengthStart;
		loneVaryScript.m_fieldStrengthEnd = fieldStrengthEnd;
		loneVaryScript.SetPosition();
		loneVaryScript.SetFieldScale(fieldStrengthEnd);
		SetLoneVarySprite(loneVaryGO, color);
		m_listLoneVary.Add(loneVaryGO);
		
		// Store for later selection
		m_newlyCreated_GO = loneVaryGO;
	}


	/// <summary>
	/// Builds the default 6x6 board: a clean scene, grid type 1, eight batteries, the red and blue
	/// charges, and the bulb at cell (3,3). The level is then marked as loaded and the charges
	/// anchored.
	/// </summary>
	private void CreateLevel_6x6()
	{
		DeleteAll();
		
		CreateGrid(1);
		
		int [] arrayColors = new int[] { 2, 1, 2, 1, 1, 2, 1, 2	};
		// Volts start at -1, the low end of the cycle that Handle_F2_Key steps through.
		int [] arrayVolts = new int [] { -1, -1, -1, -1, -1, -1, -1, -1 };
		
		CreateBatteries_6x6(arrayColors, arrayVolts);
		CreateCharges();
		CreateBulb(3, 3);

		m_levelLoaded = true;

		SetAnchors();
	}
	
	/// <summary>
	/// As CreateLevel_6x6, but with grid type 2 and ten batteries.
	/// </summary>
	private void CreateLevel_9x6()
	{
		DeleteAll();
		
		CreateGrid(2);
		
		int [] arrayColors = new int[] { 2, 1, 2, 1, 1, 2, 1, 1, 2, 1	};
		int [] arrayVolts = new int [] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
		
		CreateBatteries_9x6(arrayColors, arrayVolts);
		CreateCharges();
		CreateBulb(3, 3);
		
		m_levelLoaded = true;

		SetAnchors();
	}

	/// <summary>
	/// Picks the prefab by color: 1, 2 or 3. Any other value leaves the prefab null. The battery is
	/// appended to m_listBatteries, so the call order decides its index.
	/// </summary>
	private Battery GetBatteryByColor(int color, Vector3 pos)
	{
		Object prefab = null;
		switch(color)
		{
		case 1: 
			prefab = Resources.Load("PrefabsEditor/battery_red"); 
			break;
		case 2: 
			prefab = Resources.Load("PrefabsEditor/battery_blue"); 
			break;
		case 3: 
			prefab = Resources.Load("PrefabsEditor/battery_prop"); 
			break;
		}
		
		// Unlike the other pieces, batteries are spawned straight at their world position.
		GameObject batteryGO = (GameObject) Instantiate(prefab, pos, Quaternion.identity);
		m_listBatteries.Add(batteryGO);

		Battery behaviour = batteryGO.GetComponent<Battery>();
		return behaviour;
	}

	
	/// <summary>
	/// Places eight batteries around the 6x6 board. colorIndex rises by one per battery, so
	/// colors[k] and volts[k] belong to the k-th battery created. With corner (-5,5) and spacing 2:
	/// top pair at (-3,7) and (3,7), bottom pair at (-3,-7) and (3,-7), left pair at (-7,3) and
	/// (-7,-3), right pair at (7,3) and (7,-3).
	/// </summary>
	private void CreateBatteries_6x6(int [] colors, int [] volts)
	{
		Vector3 pos = new Vector3(TOP_LEFT_X + CELL_SPACING, TOP_LEFT_Y + CELL_SPACING, 0);
		Battery behaviour;

		int colorIndex = 0;

		behaviour = GetBatteryByColor(colors[colorIndex], pos);
		// The BatteryParams values go to Battery.SetParams through SendMessage unchanged. Their
		// layout is defined by Battery, not here.
		behaviour.SendMessage("SetParams", new Battery.BatteryParams(0, 1, 3, 1, 6, 2, volts[colorIndex++]));
		
		pos.x += 3 * CELL_SPACING;
		behaviour = GetBatteryByColor(colors[colorIndex], pos);
		behaviour.SendMessage("SetParams", new Battery.BatteryParams(0, 4, 6, 1, 6, 2, volts[colorIndex++]));
		
		
		pos.x = TOP_LEFT_X + 1 * CELL_SPACING;
		pos.y = -(TOP_LEFT_Y + 1 * CELL_SPACING);
		behaviour = GetBatteryByColor(colors[colorIndex], pos);
		behaviour.SendMessage("SetParams", new Battery.BatteryParams(0, 1, 3, 1, 6, 2, volts[colorIndex++]));

		pos.x += 3 * CELL_SPACING;
		behaviour = GetBatteryByColor(colors[colorIndex], pos);
		behaviour.SendMessage("SetParams", new Battery.BatteryParams(0, 4, 6, 1, 6, 2, volts[colorIndex++]));
		
		
		// The side batteries sit one cell spacing outside the left edge, at x = -7, and 1.5
		// spacings above and below the centre.
		pos.x = TOP_LEFT_X - 1 * CELL_SPACING;
		pos.y = 1.5f * CELL_SPACING;
		behaviour = GetBatteryByColor(colors[colorIndex], pos);
		behaviour.SendMessage("SetParams", new Battery.BatteryParams(90, 1, 6, 1, 3, 1, volts[colorIndex++]));
		
		pos.y = -(1.5f * CELL_SPACING);
		behaviour = GetBatteryByColor(colors[colorIndex], pos);
		behaviour.SendMessage("SetParams", new Battery.BatteryParams(90, 1, 6, 4, 6, 1, volts[colorIndex++]));
		
		
		pos.x = -(TOP_LEFT_X - 1 * CELL_SPACING);
		pos.y = 1.5f * CELL_SPACING;
		behaviour = GetBatteryByColor(colors[colorIndex], pos);
		behaviour.SendMessage("SetParams", new Battery.BatteryParams(90, 1, 6, 1, 3, 1, volts[colorIndex++]));
		
		pos.y = -(1.5f * CELL_SPACING);
		behaviour = GetBatteryByColor(colors[colorIndex], pos);
		behaviour.SendMessage("SetParams", new Battery.BatteryParams(90, 1, 6, 4, 6, 1, volts[colorIndex++]));
	}

	/// <summary>
	/// Places ten batteries around the 9x6 board. With corner (-5,8): top pair at (-3,10) and
	/// (3,10), bottom pair at (-3,-10) and (3,-10). Each side has three at y = 6, 0 and -6, with x
	/// = -7 on the left and 7 on the right. Indices run top, bottom, left, right, as in the 6x6
	/// layout.
	/// </summary>
	private void CreateBatteries_9x6(int [] colors, int [] volts)
	{
		Vector3 pos = new Vector3(TOP_LEFT_X + CELL_SPACING, TOP_LEFT_Y + CELL_SPACING, 0);
		Battery behaviour;
		
		int colorIndex = 0;
		
		behaviour = GetBatteryByColor(colors[colorIndex], pos);
		behaviour.SendMessage("SetParams", new Battery.BatteryParams(0, 1, 3, 1, 9, 2, volts[colorIndex++]));
		
		pos.x += 3 * CELL_SPACING;
		behaviour = GetBatteryByColor(colors[colorIndex], pos);
		behaviour.SendMessage("SetParams", new Battery.BatteryParams(0, 4, 6, 1, 9, 2, volts[colorIndex++]));
		
		
		pos.x = TOP_LEFT_X + 1 * CELL_SPACING;
		pos.y = -(TOP_LEFT_Y + 1 * CELL_SPACING);
		behaviour = GetBatteryByColor(colors[colorIndex], pos);
		behaviour.SendMessage("SetParams", new Battery.BatteryParams(0, 1, 3, 1, 9, 2, volts[colorIndex++]));

		pos.x += 3 * CELL_SPACING;
		behaviour = GetBatteryByColor(colors[colorIndex], pos);
		behaviour.SendMessage("SetParams", new Battery.BatteryParams(0, 4, 6, 1, 9, 2, volts[colorIndex++]));

		pos.x = TOP_LEFT_X - 1 * CELL_SPACING;
		// The first side battery starts at 3 spacings above the centre. Each next one is 3
		// spacings lower.
		pos.y = 3f * CELL_SPACING;
		behaviour = GetBatteryByColor(colors[colorIndex], pos);
		behaviour.SendMessage("SetParams", new Battery.BatteryParams(90, 1, 6, 1, 3, 1, volts[colorIndex++]));
		
		pos.y -= 3f * CELL_SPACING;
		behaviour = GetBatteryByColor(colors[colorIndex], pos);
		behaviour.SendMessage("SetParams", new Battery.BatteryParams(90, 1, 6, 4, 6, 1, volts[colorIndex++]));
		
		pos.y -= 3f * CELL_SPACING;
		behaviour = GetBatteryByColor(colors[colorIndex], pos);
		behaviour.SendMessage("SetParams", new Battery.BatteryParams(90, 1, 6, 7, 9, 1, volts[colorIndex++]));
		
		
		pos.x = -(TOP_LEFT_X - 1 * CELL_SPACING);
		pos.y = 3f * CELL_SPACING;
		behaviour = GetBatteryByColor(colors[colorIndex], pos);
		behaviour.SendMessage("SetParams", new Battery.BatteryParams(90, 1, 6, 1, 3, 1, volts[colorIndex++]));

		pos.y -= 3f * CELL_SPACING;
		behaviour = GetBatteryByColor(colors[colorIndex], pos);
		behaviour.SendMessage("SetParams", new Battery.BatteryParams(90, 1, 6, 4, 6, 1, volts[colorIndex++]));

		pos.y -= 3f * CELL_SPACING;
		behaviour = GetBatteryByColor(colors[colorIndex], pos);
		behaviour.SendMessage("SetParams", new Battery.BatteryParams(90, 1, 6, 7, 9, 1, volts[colorIndex++]));
	}

	/// <summary>
	/// Chooses the builder from m_gridType, which must already be set by CreateGrid. The arrays
	/// need at least 8 or 10 entries.
	/// </summary>
	private void CreateBatteries(int [] colors, int [] volts)
	{
		if (m_gridType == 1)
		{
			CreateBatteries_6x6(colors, volts);
		}
		else
		{
			CreateBatteries_9x6(colors, volts);
		}
	}

	/// <summary>
	/// Grid bounds per type. For type 1, columns 1 to 6 span x from -5 to 5 and rows 1 to 6 span y
	/// from 5 to -5. Otherwise rows 1 to 9 span y from 8 to -8 with the same columns.
	/// </summary>
	public void SetGridParams()
	{
		if (m_gridType == 1)
		{
			MAX_COLUMNS = 6;
			MAX_ROWS = 6;
			TOP_LEFT_X = -5;
			TOP_LEFT_Y = 5;
		}
		else
		{
			MAX_COLUMNS = 6;
			MAX_ROWS = 9;
			TOP_LEFT_X = -5;
			TOP_LEFT_Y = 8f;
		}
	}
	
	/// <summary>
	/// Stores the type, sets the bounds and spawns the matching grid prefab. It does not remove an
	/// existing grid; both callers clear the board with DeleteAll first.
	/// </summary>
	public void CreateGrid(int gridType)
	{		
		m_gridType = gridType;

		SetGridParams();

		if (m_gridType == 1)
		{
			m_gridGO =  (GameObject) Instantiate(Resources.Load("Prefabs/Location_1/grid_location_1"), Vector3.zero, Quaternion.identity);
		}
		else
		{
			m_gridGO =  (GameObject) Instantiate(Resources.Load("Prefabs/Location_2/grid_location_2"), Vector3.zero, Quaternion.identity);
		}		
	}
	
	/// <summary>
	/// Red is created first so it lands at index 0 and blue at index 1, the positions SetAnchors
	/// and the node buttons depend on.
	/// </summary>
	private void CreateCharges()
	{
		CreateCharge(1, 2, 3); // red
		
		CreateCharge(2, 4, 3); // blue
	}
	
	/// <summary>
	/// Color 1 spawns the red prefab and any other value the blue one. The cell is passed through
	/// SendMessage to ChargeEditor.SetRowColParams.
	/// </summary>
	private void CreateCharge(int color, int row, int col)
	{
		Object prefab;
		if (color == 1)
		{
			prefab = Resources.Load("PrefabsEditor/charge_red");
		}
		else
		{
			prefab = Resources.Load("PrefabsEditor/charge_blue");
		}
		GameObject chargeGO = (GameObject) Instantiate(prefab, Vector3.zero, Quaternion.identity);
		
		m_listCharge.Add(chargeGO);
		
		ChargeEditor chargeScript = chargeGO.GetComponent<ChargeEditor>();
		chargeScript.SendMessage("SetRowColParams", new ChargeEditor.RowColParams(row, col));
	}
				
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
								
		// Update does nothing outside the editor scene, because this object also lives on in the
		// game scene.
		if (Application.loadedLevelName != "editor")
			return;

		// The camera size is recomputed every frame, so it follows window resizes.
		SetGameScaleUnits();

		CheckInput();

		if (null != m_selectedGO)
		{
			ScaleSelectedGO();
		}
	}

	/// <summary>
	/// Pulses the selection between scale 0.8 and 1.2 using sin(4·time). Lone charges are skipped;
	/// CheckInput shows their selection as a grey tint instead.
	/// </summary>
	private void ScaleSelectedGO()
	{
		if (m_selectedGO.name.Contains("lone_"))
			return;
		
		// For example, at Time.time = 0.39, sin(1.57) ≈ 1 gives a scale of 1.2.
		float targetScale = (1.0f + 0.2f * Mathf.Sin(Time.time * 4));
		m_selectedGO.transform.localScale = new Vector3(targetScale, targetScale, 1);
	}

	/// <summary>
	/// Undoes whichever selection marker was applied, scale or tint, then clears the selection.
	/// </summary>
	private void DeselectSelectedGO()
	{
		if (null != m_selectedGO)
		{
			if (m_selectedGO.name.Contains("lone_"))
			{
				SpriteRenderer spRenderer = m_selectedGO.GetComponent<SpriteRenderer>();
				spRenderer.color = Color.white;
			}
			else
			{
				m_selectedGO.transform.localScale = new Vector3(1, 1);
			}
		}
		
		m_selectedGO = null;
	}

	// Returns TRUE if we hit a valid button
	private bool CheckTapButtons(Collider2D colliderObj)
	{
		// Handles palette buttons, matched by the exact collider name. Each branch creates a piece
		// with default values through a Create method, which also sets m_newlyCreated_GO. A false
		// result tells CheckInput that an ordinary piece was clicked.
		GameObject colliderGO = colliderObj.gameObject;

		// New nodes start on the charge's cell, with the red marker one column right and the blue
		// marker one row down. For a blue charge at (4,3): node (4,3), red (4,4), blue (5,3).
		// SetAnchors then rebuilds the chain.
		if (colliderGO.name == "btn_node_blue")
		{
			ChargeEditor editorChargeBlue = m_listCharge[1].GetComponent<ChargeEditor>();
			int row = editorChargeBlue.m_row;
			int col = editorChargeBlue.m_col;
			CreateNodeBlue(row, col, row, col + 1, row + 1, col);
			SetAnchors();

			return true;
		}
		else if (colliderGO.name == "btn_node_red")
		{
			ChargeEditor editorChargeRed = m_listCharge[0].GetComponent<ChargeEditor>();
			int row = editorChargeRed.m_row;
			int col = editorChargeRed.m_col;
			CreateNodeRed(row, col, row, col + 1, row + 1, col);
			SetAnchors();
			
			return true;
		}
		else if (colliderGO.name == "btn_blocker2")
		{
			CreateBlocker2(1, 1, 2, 1);

			return true;
		}
		else if (colliderGO.name == "btn_blocker4")
		{
			CreateBlocker4(1, 1);

			return true;
		}
		else if (colliderGO.name == "btn_collectable")
		{
			CreateCollectableColored(1, 1, 1, COLLECTABLE_COLORED_POINTS);
			return true;
		}
		else if (colliderGO.name == "btn_cage")
		{
			// The first press creates the button-cage pair. Later presses add standalone cages
			// while a button exists.
			if (null == m_buttonGO)
			{
				CreateButtonCage(1, 1, 1, 2, 1);
			}
			else
			{
				CreateCageOnly(1, 1, 1);
			}

			return true;
		}
		else if (colliderGO.name == "btn_empty_node")
		{
			CreateEmptyNode(1, 1, 1, 2, 2, 1);
			return true;
		}
		else if (colliderGO.name == "btn_lone_static")
		{
			CreateLoneStatic(3, 3, 1, 0.5f);
			return true;
		}
		else if (colliderGO.name == "btn_lone_vary")
		{
			CreateLoneVary(3, 3, 1, 0.5f, 1f);
			return true;
		}
		else if (colliderGO.name == "btn_insulator_static")
		{
			CreateInsulatorStatic(1, 1);
			return true;
		}
		else if (colliderGO.name == "btn_insulator_vary")
		{
			CreateInsulatorVary(1, 1, 1, 3, 0.5f, 1f);
			return true;
		}
		else if (colliderGO.name == "btn_conductor_single")
		{
			CreateConductorSingle(1, 1);
			return true;
		}
		else if (colliderGO.name == "btn_conductor_filler")
		{
			CreateConductorFiller(1, 1, 0, 0);
			return true;
		}
		else if (colliderGO.name == "btn_conductor_translator")
		{
			CreateConductorTranslator(1,1,1,3, 0);
			return true;
		}
		else if (colliderGO.name == "btn_conductor_bender")
		{
			CreateConductorBender(1,1,1,3,3,3,0);
			return true;
		}
		else if (colliderGO.name == "btn_conductor_face")
		{
			// Free-placed pieces start at the board's top-left cell centre in world coordinates.
			CreateConductorFace(TOP_LEFT_X, TOP_LEFT_Y, 0);
			return true;
		}
		else if (colliderGO.name == "btn_semiconductor_single")
		{
			CreateSemiconductorSingle(1, 1);
			return true;
		}
		else if (colliderGO.name == "btn_semiconductor_filler")
		{
			CreateSemiconductorFiller(1, 1);
			return true;
		}
		else if (colliderGO.name == "btn_semiconductor_translator")
		{
			CreateSemiconductorTranslator(1, 1, 1, 3, 1);
			return true;
		}
		else if (colliderGO.name == "btn_semi_body")
		{
			CreateSemiconductorBody(TOP_LEFT_X, TOP_LEFT_Y, 0, 0);
			return true;
		}
		else if (colliderGO.name == "btn_coin")
		{
			CreateCollectableColored(1, 1, 4, COLLECTABLE_COLORED_POINTS);
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Per-frame input. A left click picks the collider under the mouse, but only while a board is
	/// loaded; a palette hit selects the new piece, any other hit selects that object, and empty
	/// space deselects. Keys then act on the selection. Row numbers grow downward, so up gives
	/// pushY = -1. The else-if chain allows one direction per frame.
	/// </summary>
	private void CheckInput()
	{
		if (Input.GetMouseButtonDown(0))
		{
			// ScreenToWorldPoint returns a Vector3, and the Vector2 assignment drops its z.
			Vector2 touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition); 
			Collider2D hitObj = Physics2D.OverlapPoint(touchPos);

			if (m_levelLoaded)
			{
				if (null != hitObj)
				{
					// New item selected or Level button pressed
					DeselectSelectedGO();

					// The old selection is reset first, so its scale or tint does not stay on
					// after the selection changes.
					bool button = CheckTapButtons(hitObj);
					if (button)
					{
						m_selectedGO = m_newlyCreated_GO;
					}
					else
					{
						m_selectedGO = hitObj.gameObject;

						// Lone charges are marked with a grey tint instead of the scale pulse.
						// DeselectSelectedGO restores white.
						if (m_selectedGO.name.Contains("lone_"))
						{
							SpriteRenderer spRenderer = m_selectedGO.GetComponent<SpriteRenderer>();
							spRenderer.color = Color.grey;
						}
					}
				}
				else
				{
					DeselectSelectedGO();
				}
			}
		}

		// Arrow and WASD keys move the selected piece by one cell; MoveSelectedObject chooses the
		// mover by name.
		if (null != m_selectedGO)
		{
			// We select a different item to move (non-UI button)
			int pushX = 0;
			int pushY = 0;
			
			// GetKeyDown fires once per press, so holding a key moves one step only.
			if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
				pushY = -1;
			else if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow))
				pushY = 1;
			else if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow))
				pushX = -1;
			else if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow))
				pushX = 1;
			
			if (pushX != 0 || pushY != 0)
				MoveSelectedObject(pushX, pushY);
		}

		if (null != m_selectedGO)
		{
			if (Input.GetKeyDown(KeyCode.F1))
			{
				Handle_F1_Key();
			}
			if (Input.GetKeyDown(KeyCode.F2))
			{
				Handle_F2_Key();
			}
			if (Input.GetKeyDown(KeyCode.F3))
			{
				Handle_F3_Key();
			}
			if (Input.GetKeyDown(KeyCode.F4))
			{
				Handle_F4_Key();
			}
			if (Input.GetKeyDown(KeyCode.F5))
			{
				Handle_F5_Key();
			}
			if (Input.GetKeyDown(KeyCode.F6))
			{
				Handle_F6_Key();
			}
			if (Input.GetKeyDown(KeyCode.F7))
			{
				Handle_F7_Key();
			}
			if (Input.GetKeyDown(KeyCode.F8))
			{
				Handle_F8_Key();
			}
			if (Input.GetKeyDown(KeyCode.F11))
			{
				Handle_F11_Key();
			}
			if (Input.GetKeyDown(KeyCode.F12))
			{
				Handle_F12_Key();
			}
		}

		// A piece may have been deleted earlier in this call, hence the fresh null check.
		if (null != m_selectedGO && Input.GetKeyDown(KeyCode.Delete))
		{
			Handle_Delete_Key();
		}
	}
	
	/// <summary>
	/// Deletes the selected piece, chosen by substrings of its name in a fixed order. "node_empty"
	/// comes before "node" and "cage_only" before "cage", because the longer names also contain the
	/// shorter tags. No branch matches charges, the bulb or batteries, so those stay. Removing a
	/// chain node recomputes the anchors.
	/// </summary>
	private void Handle_Delete_Key()
	{
		string goName = m_selectedGO.name;
		
		if (goName.Contains("node_empty"))
		{
			m_listEmptyNode.Remove(m_selectedGO);
			DestroyImmediate(m_selectedGO);
			m_selectedGO = null;
		}
		else if (goName.Contains("node"))
		{
			m_listNode.Remove(m_selectedGO);
			DestroyImmediate(m_selectedGO);
			m_selectedGO = null;
			SetAnchors();
		}
		else if (goName.Contains("blocker2"))
		{
			m_listBlockers2.Remove(m_selectedGO);
			DestroyImmediate(m_selectedGO);
			m_selectedGO = null;
		}
		else if (goName.Contains("blocker4"))
		{
			m_listBlockers4.Remove(m_selectedGO);
			DestroyImmediate(m_selectedGO);
			m_selectedGO = null;
		}
		else if (goName.Contains("collectable"))
		{
			m_listCollectable.Remove(m_selectedGO);
			DestroyImmediate(m_selectedGO);
			m_selectedGO = null;
		}
		else if (goName.Contains("cage_only"))
		{
			m_listCageOnly.Remove(m_selectedGO);
			DestroyImmediate(m_selectedGO);
			m_selectedGO = null;
		}
		else if (goName.Contains("cage") || goName.Contains("button"))
		{
			// Deleting either the button or the cage destroys both. The stored references then
			// compare equal to null under Unity's object comparison, so saving and the palette
			// treat the pair as gone.
			DestroyImmediate(m_cageGO);
			DestroyImmediate(m_buttonGO);
			m_selectedGO = null;
		}
		else if (goName.Contains("lone_static"))
		{
			m_listLoneStatic.Remove(m_selectedGO);
			DestroyImmediate(m_selectedGO);
			m_selectedGO = null;
		}
		else if (goName.Contains("lone_vary"))
		{
			m_listLoneVary.Remove(m_selectedGO);
			DestroyImmediate(m_selectedGO);
			m_selectedGO = null;
		}
		else if (goName.Contains("insulator_static"))
		{
			m_listInsStatic.Remove(m_selectedGO);
			DestroyImmediate(m_selectedGO);
			m_selectedGO = null;
		}
		else if (goName.Contains("insulator_vary"))
		{
			m_listInsVary.Remove(m_selectedGO);
			DestroyImmediate(m_selectedGO);
			m_selectedGO = null;
		}
		else if (goName.Contains("conductor_single"))
		{
			m_listCondSingle.Remove(m_selectedGO);
			DestroyImmediate(m_selectedGO);
			m_selectedGO = null;
		}
		else if (goName.Contains("conductor_filler"))
		{
			m_listCondFiller.Remove(m_selectedGO);
			DestroyImmediate(m_selectedGO);
			m_selectedGO = null;
		}
		else if (goName.Contains("conductor_translator"))
		{
			m_listCondTrans.Remove(m_selectedGO);
			DestroyImmediate(m_selectedGO);
			m_selectedGO = null;
		}
		else if (goName.Contains("conductor_bender"))
		{
			// The bender's two point objects leave m_listCondBendPoint before the bender is
			// destroyed.
			CondBendEditor condBendScript = m_selectedGO.GetComponent<CondBendEditor>();
			m_listCondBendPoint.Remove(condBendScript.m_point1_GO);
			m_listCondBendPoint.Remove(condBendScript.m_point2_GO);

			m_listCondBend.Remove(m_selectedGO);
			DestroyImmediate(m_selectedGO);
			m_selectedGO = null;
		}
		else if (goName.Contains("conductor_face"))
		{
			m_listCondFace.Remove(m_selectedGO);
			DestroyImmediate(m_selectedGO);
			m_selectedGO = null;
		}
		else if (goName.Contains("semi_single"))
		{
			m_listSemiSingle.Remove(m_selectedGO);
			DestroyImmediate(m_selectedGO);
			m_selectedGO = null;
		}
		else if (goName.Contains("semi_filler"))
		{
			m_listSemiFiller.Remove(m_selectedGO);
			DestroyImmediate(m_selectedGO);
			m_selectedGO = null;
		}
		else if (goName.Contains("semi_translator"))
		{
			m_listSemiTrans.Remove(m_selectedGO);
			DestroyImmediate(m_selectedGO);
			m_selectedGO = null;
		}
		else if (goName.Contains("semi_body"))
		{
			m_listSemiBody.Remove(m_selectedGO);
			DestroyImmediate(m_selectedGO);
			m_selectedGO = null;
		}


	}
	
	/// <summary>
	/// First per-type adjustment key. The checks are independent ifs, so a name matching several
	/// tags gets every matching action; for example, "cage_only" matches the cage branch. Battery
	/// colors cycle 1→2→3→1 with their sprite. Collectables cycle 1 to 15, lone charges and cages 1
	/// to 2. Node red markers turn 90°. Movable targets shift one column right.
	/// </summary>
	private void Handle_F1_Key()
	{
		string goName = m_selectedGO.name;
		
		if (goName.Contains("battery_"))
		{
			Battery batteryScript = m_selectedGO.GetComponent<Battery>();
			int color = batteryScript.m_color;
			
			color++;
			if (color > 3)
				color = 1;
			
			batteryScript.m_color = color;
			SpriteRenderer spRenderer = m_selectedGO.GetComponent<SpriteRenderer>();
			
			if (color == 1)
				spRenderer.sprite = m_batteryRed;
			if (color == 2)
				spRenderer.sprite = m_batteryBlue;
			if (color == 3)
				spRenderer.sprite = m_batteryProp;
		}
		if ((goName.Contains("node")))
		{
			NodeEditor nodeScript = m_selectedGO.GetComponent<NodeEditor>();
			nodeScript.m_redMarkerGO.transform.Rotate(new Vector3(0,0,90));
			// The red marker turns 90° about z, and NodeEditor derives the red disconnect cell
			// from the new angle.
			nodeScript.UpdateParamsByAngle(NodeEditor.MARKER_ID.RED, nodeScript.m_redMarkerGO.transform.eulerAngles.z);
		}
		if ((goName.Contains("blocker2")))
		{
			Blocker2Editor blocker2Script = m_selectedGO.GetComponent<Blocker2Editor>();
			
			// A vertical blocker in the last column, or a horizontal one in the last row, is left
			// alone. Otherwise the second cell becomes the one below (if not vertical) or to the
			// right (if vertical).
			if (blocker2Script.m_isVertical && MAX_COLUMNS == blocker2Script.m_col)
				return;
			
			if (!blocker2Script.m_isVertical && MAX_ROWS == blocker2Script.m_row)
				return;
			
			if (!blocker2Script.m_isVertical)
			{
				blocker2Script.m_row2 = blocker2Script.m_row + 1;
				blocker2Script.m_col2 = blocker2Script.m_col;
			}
			else
			{
				blocker2Script.m_row2 = blocker2Script.m_row;
				blocker2Script.m_col2 = blocker2Script.m_col + 1;
			}
			
			blocker2Script.SetPosition();
		}
		if ((goName.Contains("collectable")))
		{
			CollectableEditor collectableScript = m_selectedGO.GetComponent<CollectableEditor>();
			int newColor = collectableScript.m_color + 1;
			if (newColor > 15)
				newColor = 1;
			
			collectableScript.m_color = newColor;

			SetCollectableSprite(m_selectedGO, newColor);
		}
		if ((goName.Contains("lone_static")))
		{
			LoneStaticEditor loneStaticEditorScript = m_selectedGO.GetComponent<LoneStaticEditor>();
			int newColor = loneStaticEditorScript.m_color + 1;
			if (newColor > 2)
				newColor = 1;

			loneStaticEditorScript.m_color = newColor;

			SetLoneStaticSprite(m_selectedGO, newColor);
		}
		if ((goName.Contains("lone_vary")))
		{
			LoneVaryEditor loneVaryEditorScript = m_selectedGO.GetComponent<LoneVaryEditor>();
			int newColor = loneVaryEditorScript.m_color + 1;
			if (newColor > 2)
				newColor = 1;
			
			loneVaryEditorScript.m_color = newColor;

			SetLoneVarySprite(m_selectedGO, newColor);
		}
		if ((goName.Contains("insulator_vary")))
		{
			MoveInsTarget(1, 0);
		}
		if ((goName.Contains("conductor_translator")))
		{
			MoveCondTransTarget(1, 0);
		}
		if ((goName.Contains("conductor_bender")))
		{
			MoveCondBendBender(1, 0);
		}
		if ((goName.Contains("semi_translator")))
		{
			MoveSemiTransTarget(1, 0);
		}
		// The "cage" check also matches standalone cages, so both kinds cycle between colors 1 and
		// 2.
		if ((goName.Contains("cage")))
		{
			CageEditor cageEditorScript = m_selectedGO.GetComponent<CageEditor>();
			int newColor = cageEditorScript.m_color + 1;
			if (newColor > 2)
				newColor = 1;
			
			cageEditorScript.m_color = newColor;
			
			SetCageColor(m_selectedGO, newColor);
		}
	}
	
	/// <summary>
	/// Second adjustment key. Battery volts rise by one and wrap from 6 to -1, e.g. 5 → 6 → -1 → 0.
	/// Lone strengths rise by 0.1 up to 3. Node blue markers turn 90°. Movable targets shift one
	/// column left.
	/// </summary>
	private void Handle_F2_Key()
	{
		string goName = m_selectedGO.name;
		
		if (goName.Contains("battery_"))
		{
			Battery batteryScript = m_selectedGO.GetComponent<Battery>();
			int batteryVolts = batteryScript.m_volts;
			
			batteryVolts++;
			
			// A value above 6 wraps to -1, the same starting value that the New buttons use.
			if (batteryVolts > 6)
				batteryVolts = -1;
			
			batteryScript.m_volts = batteryVolts;
		}
		if ((goName.Contains("node")))
		{
			NodeEditor nodeScript = m_selectedGO.GetComponent<NodeEditor>();
			nodeScript.m_blueMarkerGO.transform.Rotate(new Vector3(0,0,90));

			nodeScript.UpdateParamsByAngle(NodeEditor.MARKER_ID.BLUE, nodeScript.m_blueMarkerGO.transform.eulerAngles.z);
		}
		if ((goName.Contains("lone_static")))
		{
			LoneStaticEditor loneEditorScript = m_selectedGO.GetComponent<LoneStaticEditor>();
			float fieldStrength = loneEditorScript.m_fieldStrength;
			
			fieldStrength += 0.1f;
			
			// The cap keeps the strength at or below 3, e.g. 2.95 + 0.1 becomes 3.
			fieldStrength = Mathf.Min(3f, fieldStrength);
			
			loneEditorScript.m_fieldStrength = fieldStrength;

			loneEditorScript.SetFieldScale(fieldStrength);
		}
		if ((goName.Contains("lone_vary")))
		{
			LoneVaryEditor loneEditorScript = m_selectedGO.GetComponent<LoneVaryEditor>();
			float fieldStrengthEnd = loneEditorScript.m_fieldStrengthEnd;
			
			fieldStrengthEnd += 0.1f;
			
			fieldStrengthEnd = Mathf.Min(3f, fieldStrengthEnd);
			
			loneEditorScript.m_fieldStrengthEnd = fieldStrengthEnd;

			loneEditorScript.SetFieldScale(fieldStrengthEnd);
		}
		if ((goName.Contains("insulator_vary")))
		{
			MoveInsTarget(-1, 0);
		}
		if ((goName.Contains("conductor_translator")))
		{
			MoveCondTransTarget(-1, 0);
		}
		if ((goName.Contains("conductor_bender")))
		{
			MoveCondBendBender(-1, 0);
		}
		if ((goName.Contains("semi_translator")))
		{
			MoveSemiTransTarget(-1, 0);
		}
	}
	
	/// <summary>
	/// Third adjustment key. Lone strengths fall by 0.1 down to 0.5, and movable targets shift one
	/// row down, since rows grow downward.
	/// </summary>
	private void Handle_F3_Key()
	{
		string goName = m_selectedGO.name;
		
		if ((goName.Contains("lone_static")))
		{
			LoneStaticEditor loneEditorScript = m_selectedGO.GetComponent<LoneStaticEditor>();
			float fieldStrength = loneEditorScript.m_fieldStrength;
			
			fieldStrength -= 0.1f;
			
			// The floor keeps the strength at or above 0.5, e.g. 0.55 - 0.1 becomes 0.5.
			fieldStrength = Mathf.Max(0.5f, fieldStrength);
			
			loneEditorScript.m_fieldStrength = fieldStrength;

			loneEditorScript.SetFieldScale(fieldStrength);
		}
		if ((goName.Contains("lone_vary")))
		{
			LoneVaryEditor loneEditorScript = m_selectedGO.GetComponent<LoneVaryEditor>();
			float fieldStrengthEnd = loneEditorScript.m_fieldStrengthEnd;
			
			fieldStrengthEnd -= 0.1f;
			
			fieldStrengthEnd = Mathf.Max(0.5f, fieldStrengthEnd);
			
			loneEditorScript.m_fieldStrengthEnd = fieldStrengthEnd;

			loneEditorScript.SetFieldScale(fieldStrengthEnd);
		}
		if ((goName.Contains("insulator_vary")))
		{
			MoveInsTarget(0, 1);
		}
		if ((goName.Contains("conductor_translator")))
		{
			MoveCondTransTarget(0, 1);
		}
		if ((goName.Contains("conductor_bender")))
		{
			MoveCondBendBender(0, 1);
		}
		if ((goName.Contains("semi_translator")))
		{
			MoveSemiTransTarget(0, 1);
		}
	}
	
	/// <summary>
	/// Moves the translator, insulator and semiconductor targets, or the bender's bend cell, one
	/// row up.
	/// </summary>
	private void Handle_F4_Key()
	{
		string goName = m_selectedGO.name;
		
		if ((goName.Contains("insulator_vary")))
		{
			MoveInsTarget(0, -1);
		}
		if ((goName.Contains("conductor_translator")))
		{
			MoveCondTransTarget(0, -1);
		}
		if ((goName.Contains("conductor_bender")))
		{
			MoveCondBendBender(0, -1);
		}
		if ((goName.Contains("semi_translator")))
		{
			MoveSemiTransTarget(0, -1);
		}
	}

	/// <summary>
	/// F5 to F8 move only the conductor bender's target: right, left, down and up respectively.
	/// </summary>
	private void Handle_F5_Key()
	{
		string goName = m_selectedGO.name;
		
		if ((goName.Contains("conductor_bender")))
		{
			MoveCondBendTarget(1, 0);
		}
	}

	private void Handle_F6_Key()
	{
		string goName = m_selectedGO.name;
		
		if ((goName.Contains("conductor_bender")))
		{
			MoveCondBendTarget(-1, 0);
		}
	}

	private void Handle_F7_Key()
	{
		string goName = m_selectedGO.name;
		
		if ((goName.Contains("conductor_bender")))
		{
			MoveCondBendTarget(0, 1);
		}
	}

	private void Handle_F8_Key()
	{
		string goName = m_selectedGO.name;
		
		if ((goName.Contains("conductor_bender")))
		{
			MoveCondBendTarget(0, -1);
		}
	}

	/// <summary>
	/// Cycles the look of fillers (types 0 and 1) and semiconductor bodies (types 0, 1 and 2),
	/// storing the new type so it is saved.
	/// </summary>
	private void Handle_F11_Key()
	{
		string goName = m_selectedGO.name;
		
		if ((goName.Contains("conductor_filler")))
		{
			CondFillerEditor condFillerScript = m_selectedGO.GetComponent<CondFillerEditor>();

			int newType = condFillerScript.m_type + 1;
			if (newType > 1)
				newType = 0;

			condFillerScript.m_type = newType;

			SetCondFillerSprite(m_selectedGO, newType);
		}

		if ((goName.Contains("semi_body")))
		{
			SemiBodyEditor semiBodyScript = m_selectedGO.GetComponent<SemiBodyEditor>();
			
			int newType = semiBodyScript.m_type + 1;
			if (newType > 2)
				newType = 0;
			
			semiBodyScript.m_type = newType;

			SetSemiBodySprite(m_selectedGO, newType);
		}
	}

	/// <summary>
	/// Rotation key. Translators, benders and fillers rotate through their editor components; faces
	/// and bodies turn 90° here.
	/// </summary>
	private void Handle_F12_Key()
	{
		string goName = m_selectedGO.name;
		
		if ((goName.Contains("conductor_translator")))
		{
			RotateCondTrans();
		}
		if ((goName.Contains("conductor_bender")))
		{
			RotateCondBender();
		}
		if ((goName.Contains("conductor_filler")))
		{
			RotateCondFiller();
		}
		if ((goName.Contains("conductor_face")))
		{
			RotateCondFace();
		}
		if ((goName.Contains("semi_body")))
		{
			RotateSemiBody();
		}
	}
	
	/// <summary>
	/// Routes a one-cell move by name substring: pushX changes the column and pushY the row. The
	/// checks are independent ifs, so any name containing several tags runs each matching mover.
	/// </summary>
	private void MoveSelectedObject(int pushX, int pushY)
	{
		string goName = m_selectedGO.name;
		
		if (goName.Contains("charge_"))
		{
			MoveCharge(pushX, pushY);
		}

		if (goName.Contains("bulb"))
		{
			MoveBulb(pushX, pushY);
		}
		
		if (goName.Contains("node"))
		{
			MoveNode(pushX, pushY);
		}
		
		if (goName.Contains("blocker2"))
		{
			MoveBlocker2(pushX, pushY);
		}
		
		if (goName.Contains("blocker4"))
		{
			MoveBlocker4(pushX, pushY);
		}
		
		if (goName.Contains("collectable"))
		{
			MoveCollectable(pushX, pushY);
		}

		// "cage" matches both the paired cage and standalone cages, which share CageEditor.
		if (goName.Contains("cage"))
		{
			MoveCage(pushX, pushY);
		}
		if (goName.Contains("button"))
		{
			MoveButton(pushX, pushY);
		}
		if (goName.Contains("lone_static"))
		{
			MoveLoneStatic(pushX, pushY);
		}
		if (goName.Contains("lone_vary"))
		{
			MoveLoneVary(pushX, pushY);
		}
		if (goName.Contains("insulator_static"))
		{
			MoveInsStatic(pushX, pushY);
		}
		if (goName.Contains("insulator_vary"))
		{
			MoveInsVary(pushX, pushY);
		}
		if (goName.Contains("conductor_single"))
		{
			MoveCondSingle(pushX, pushY);
		}
		if (goName.Contains("conductor_filler"))
		{
			MoveCondFiller(pushX, pushY);
		}
		if (goName.Contains("conductor_translator"))
		{
			MoveCondTrans(pushX, pushY);
		}
		if (goName.Contains("conductor_bender"))
		{
			MoveCondBender(pushX, pushY);
		}
		if (goName.Contains("conductor_face"))
		{
			MoveCondFace(pushX, pushY);
		}
		if (goName.Contains("semi_single"))
		{
			MoveSemiSingle(pushX, pushY);
		}
		if (goName.Contains("semi_filler"))
		{
			MoveSemiFiller(pushX, pushY);
		}
		if (goName.Contains("semi_translator"))
		{
			MoveSemiTrans(pushX, pushY);
		}
		if (goName.Contains("semi_body"))
		{
			MoveSemiBody(pushX, pushY);
		}
	}

	/// <summary>
	/// Moves only the target cell, which must stay on the grid. The translator's own cell does not
	/// change; the line renderer is redrawn to the new target.
	/// </summary>
	private void MoveSemiTransTarget(int pushX, int pushY)
	{
		SemiTransEditor semiTransScript = m_selectedGO.GetComponent<SemiTransEditor>();

		int targetRow = semiTransScript.m_targetRow + pushY;
		int targetCol = semiTransScript.m_targetCol + pushX;
		
		if (IsValidCell(targetRow, targetCol))
		{
			semiTransScript.m_targetRow = targetRow;
			semiTransScript.m_targetCol = targetCol;
			semiTransScript.SetLineRendererPosition();
		}
	}

	private void MoveSemiTrans(int pushX, int pushY)
	{
		SemiTransEditor semiTransScript = m_selectedGO.GetComponent<SemiTransEditor>();

		int row = semiTransScript.m_row + pushY;
		int col = semiTransScript.m_col + pushX;
		
		if (IsValidCell(row, col))
		{
			semiTransScript.m_row = row;
			semiTransScript.m_col = col;
			semiTransScript.SetPosition();
		}
	}

	/// <summary>
	/// Moves a free-placed body by half a cell in world units, e.g. 1 unit with spacing 2. It is
	/// then clamped to the board's edge cells: x from -5 to 5, y from -TOP_LEFT_Y to TOP_LEFT_Y. A
	/// positive pushY moves it down.
	/// </summary>
	private void MoveSemiBody(int pushX, int pushY)
	{
		Vector3 pos = m_selectedGO.transform.position;
		pos.x += CELL_SPACING * 0.5f  * pushX;
		pos.x = Mathf.Clamp(pos.x, TOP_LEFT_X, -TOP_LEFT_X);
		pos.y -= CELL_SPACING * 0.5f  * pushY;
		pos.y = Mathf.Clamp(pos.y, -TOP_LEFT_Y, TOP_LEFT_Y);

		m_selectedGO.transform.position = pos;
	}

	private void MoveSemiFiller(int pushX, int pushY)
	{
		SemiFillerEditor semiFillerScript = m_selectedGO.GetComponent<SemiFillerEditor>();

		int row = semiFillerScript.m_row + pushY;
		int col = semiFillerScript.m_col + pushX;
		
		if (IsValidCell(row, col))
		{
			semiFillerScript.m_row = row;
			semiFillerScript.m_col = col;
		
			m_selectedGO.transform.position = GetPosFromRowCol(row, col);
		}
	}
	
	private void MoveSemiSingle(int pushX, int pushY)
	{
		SemiSingleEditor semiSingleScript = m_selectedGO.GetComponent<SemiSingleEditor>();

		int row = semiSingleScript.m_row + pushY;
		int col = semiSingleScript.m_col + pushX;
		
		if (IsValidCell(row, col))
		{
			semiSingleScript.m_row = row;
			semiSingleScript.m_col = col;
			
			m_selectedGO.transform.position = GetPosFromRowCol(row, col);
		}
	}

	/// <summary>
	/// Adds 90° to the z angle. eulerAngles reads back in 0 to 360, so the angle cycles 0, 90, 180,
	/// 270, and 360 is stored as 0.
	/// </summary>
	private void RotateSemiBody()
	{
		Vector3 angle = m_selectedGO.transform.eulerAngles;
		angle.z += 90;

		// This keeps the saved angle within 0 to 270.
		if (angle.z == 360)
			angle.z = 0;

		m_selectedGO.transform.eulerAngles = angle;
	}

	/// <summary>
	/// Rotation is left entirely to CondBendEditor.Rotate.
	/// </summary>
	private void RotateCondBender()
	{
		CondBendEditor condBendScript = m_selectedGO.GetComponent<CondBendEditor>();
		condBendScript.Rotate(m_selectedGO);
	}

	/// <summary>
	/// Moves the bender's own cell. Its bend and target cells stay where they are.
	/// </summary>
	private void MoveCondBender(int pushX, int pushY)
	{
		CondBendEditor condBendScript = m_selectedGO.GetComponent<CondBendEditor>();
			
		int row = condBendScript.m_row + pushY;
		int col = condBendScript.m_col + pushX;
		
		if (IsValidCell(row, col))
		{
			condBendScript.m_row = row;
			condBendScript.m_col = col;
			condBendScript.SetPosition();
		}
	}

	private void MoveCondBendBender(int pushX, int pushY)
	{
		CondBendEditor condBendScript = m_selectedGO.GetComponent<CondBendEditor>();
		
		int row = condBendScript.m_benderRow + pushY;
		int col = condBendScript.m_benderCol + pushX;
		
		if (IsValidCell(row, col))
		{
			condBendScript.m_benderRow = row;
			condBendScript.m_benderCol = col;
			condBendScript.SetLineRendererBenderPosition();
		}
	}

	private void MoveCondBendTarget(int pushX, int pushY)
	{
		CondBendEditor condBendScript = m_selectedGO.GetComponent<CondBendEditor>();
		
		int row = condBendScript.m_targetRow + pushY;
		int col = condBendScript.m_targetCol + pushX;
		
		if (IsValidCell(row, col))
		{
			condBendScript.m_targetRow = row;
			condBendScript.m_targetCol = col;
			condBendScript.SetLineRendererTargetPosition();
		}
	}

	private void RotateCondTrans()
	{
		CondTransEditor condTransScript = m_selectedGO.GetComponent<CondTransEditor>();
		condTransScript.Rotate(m_selectedGO);
	}

	private void MoveCondTransTarget(int pushX, int pushY)
	{
		CondTransEditor condTransScript = m_selectedGO.GetComponent<CondTransEditor>();
			
		int targetRow = condTransScript.m_targetRow + pushY;
		int targetCol = condTransScript.m_targetCol + pushX;
		
		if (IsValidCell(targetRow, targetCol))
		{
			condTransScript.m_targetRow = targetRow;
			condTransScript.m_targetCol = targetCol;
			condTransScript.SetLineRendererPosition();
		}
	}

	private void MoveCondTrans(int pushX, int pushY)
	{
		CondTransEditor condTransScript = m_selectedGO.GetComponent<CondTransEditor>();
		
		int row = condTransScript.m_row + pushY;
		int col = condTransScript.m_col + pushX;
		
		if (IsValidCell(row, col))
		{
			condTransScript.m_row = row;
			condTransScript.m_col = col;
			condTransScript.SetPosition();
		}
	}

	private void RotateCondFiller()
	{
		CondFillerEditor condFillerScript = m_selectedGO.GetComponent<CondFillerEditor>();
		condFillerScript.Rotate(m_selectedGO);
	}

	private void MoveCondFiller(int pushX, int pushY)
	{
		CondFillerEditor condFillerScript = m_selectedGO.GetComponent<CondFillerEditor>();
		
		int row = condFillerScript.m_row + pushY;
		int col = condFillerScript.m_col + pushX;
		
		if (IsValidCell(row, col))
		{
			condFillerScript.m_row = row;
			condFillerScript.m_col = col;
			
			m_selectedGO.transform.position = GetPosFromRowCol(row, col);
		}
	}

	private void MoveCondSingle(int pushX, int pushY)
	{
		CondSingleEditor condSingleScript = m_selectedGO.GetComponent<CondSingleEditor>();
		
		int row = condSingleScript.m_row + pushY;
		int col = condSingleScript.m_col + pushX;
		
		if (IsValidCell(row, col))
		{
			condSingleScript.m_row = row;
			condSingleScript.m_col = col;
			
			m_selectedGO.transform.position = GetPosFromRowCol(row, col);
		}
	}

	/// <summary>
	/// The same half-cell stepping and clamping as MoveSemiBody, applied to a conductor face.
	/// </summary>
	private void MoveCondFace(int pushX, int pushY)
	{
		Vector3 pos = m_selectedGO.transform.position;
		pos.x += CELL_SPACING * 0.5f  * pushX;
		pos.x = Mathf.Clamp(pos.x, TOP_LEFT_X, -TOP_LEFT_X);
		pos.y -= CELL_SPACING * 0.5f  * pushY;
		pos.y = Mathf.Clamp(pos.y, -TOP_LEFT_Y, TOP_LEFT_Y);

		m_selectedGO.transform.position = pos;
	}

	private void RotateCondFace()
	{
		Vector3 angle = m_selectedGO.transform.eulerAngles;
		angle.z += 90;
		
		if (angle.z == 360)
			angle.z = 0;
		
		m_selectedGO.transform.eulerAngles = angle;
	}

	private void MoveInsStatic(int pushX, int pushY)
	{
		InsStaticEditor insStaticScript = m_selectedGO.GetComponent<InsStaticEditor>();
		
		int row = insStaticScript.m_row + pushY;
		int col = insStaticScript.m_col + pushX;
		
		if (IsValidCell(row, col))
		{
			insStaticScript.m_row = row;
			insStaticScript.m_col = col;
			
			m_selectedGO.transform.position = GetPosFromRowCol(row, col);
		}
	}
	
	private void MoveInsVary(int pushX, int pushY)
	{
		InsVaryEditor insVaryScript = m_selectedGO.GetComponent<InsVaryEditor>();
		
		int row = insVaryScript.m_row + pushY;
		int col = insVaryScript.m_col + pushX;
		
		if (IsValidCell(row, col))
		{
			insVaryScript.m_row = row;
			insVaryScript.m_col = col;
			
			insVaryScript.SetPosition();
		}
	}

	private void MoveInsTarget(int pushX, int pushY)
	{
		InsVaryEditor insVaryScript = m_selectedGO.GetComponent<InsVaryEditor>();
		
		int row = insVaryScript.m_targetRow + pushY;
		int col = insVaryScript.m_targetCol + pushX;
		
		if (IsValidCell(row, col))
		{
			insVaryScript.m_targetRow = row;
			insVaryScript.m_targetCol = col;
			
			insVaryScript.SetLineRendererPosition();
		}
	}
	
	private void MoveLoneVary(int pushX, int pushY)
	{
		LoneVaryEditor loneVaryScript = m_selectedGO.GetComponent<LoneVaryEditor>();
		
		int row = loneVaryScript.m_row + pushY;
		int col = loneVaryScript.m_col + pushX;
		
		if (IsValidCell(row, col))
		{
			loneVaryScript.m_row = row;
			loneVaryScript.m_col = col;
			
			m_selectedGO.transform.position = GetPosFromRowCol(row, col);
		}
	}

	private void MoveLoneStatic(int pushX, int pushY)
	{
		LoneStaticEditor loneStaticScript = m_selectedGO.GetComponent<LoneStaticEditor>();
		
		int row = loneStaticScript.m_row + pushY;
		int col = loneStaticScript.m_col + pushX;
		
		if (IsValidCell(row, col))
		{
			loneStaticScript.m_row = row;
			loneStaticScript.m_col = col;
			
			m_selectedGO.transform.position = GetPosFromRowCol(row, col);
		}	
	}

	/// <summary>
	/// Moves a node by one cell. The red and blue marker cells shift by the same delta without
	/// their own grid check, so they keep their offsets from the node.
	/// </summary>
	private void MoveNode(int pushX, int pushY)
	{
		NodeEditor nodeScript = m_selectedGO.GetComponent<NodeEditor>();
		
		int row = nodeScript.m_row + pushY;
		int col = nodeScript.m_col + pushX;
		
		if (IsValidCell(row, col))
		{
						
			nodeScript.m_row = row;
			nodeScript.m_col = col;
			
			m_selectedGO.transform.position = GetPosFromRowCol(row, col);
			
			// Update red & blue markers too
			if (pushX != 0)
			{
				// For a node at (3,3) with its red marker at (3,4), a push right gives node (3,4)
				// and marker (3,5).
				nodeScript.m_redCol += pushX;
				nodeScript.m_blueCol += pushX;
			}
			if (pushY != 0)
			{
				nodeScript.m_redRow += pushY;
				nodeScript.m_blueRow += pushY;
			}
		}
	}
	
	private void MoveBulb(int pushX, int pushY)
	{
		Bulb bulbScript = m_selectedGO.GetComponent<Bulb>();

		int row = bulbScript.m_row + pushY;
		int col = bulbScript.m_col + pushX;
		
		if (IsValidCell(row, col))
		{
			bulbScript.m_row = row;
			bulbScript.m_col = col;
			
			m_selectedGO.transform.position = GetPosFromRowCol(row, col);
		}
	}
	
	private void MoveCharge(int pushX, int pushY)
	{
		ChargeEditor chargeScript = m_selectedGO.GetComponent<ChargeEditor>();
		
		int row = chargeScript.m_row + pushY;
		int col = chargeScript.m_col + pushX;
		
		if (IsValidCell(row, col))
		{
			chargeScript.m_row = row;
			chargeScript.m_col = col;
			
			m_selectedGO.transform.position = GetPosFromRowCol(row, col);
		}
	}
	
	/// <summary>
	/// Moves a two-cell blocker while keeping both cells on the grid. Moving right or down tests
	/// the cell two steps ahead along the blocker's long axis; other moves test one step. For
	/// example, a horizontal blocker at column 5 covers columns 5 and 6: pushing right tests column
	/// 7, which is rejected. From column 4 the test passes and it moves to column 5.
	/// </summary>
	private void MoveBlocker2(int pushX, int pushY)
	{
		Blocker2Editor blockerScript =  m_selectedGO.GetComponent<Blocker2Editor>();
		
		int mulX = 2;
		int mulY = 1;
		
		if (blockerScript.m_isVertical)
		{
			mulX = 1;
			mulY = 2;
		}
		
		// Moving left or up only needs the first cell to stay on the grid, so the step checked is
		// a single cell.
		if (pushX == -1)
			mulX = 1;
		
		if (pushY == -1)
			mulY = 1;
		
		int row = blockerScript.m_row + pushY * mulY;
		int col = blockerScript.m_col + pushX * mulX;
		
		if (IsValidCell(row, col))
		{
			// The blocker moves one step even though the check may look two ahead. Its second cell
			// is then rebuilt from its orientation.
			blockerScript.m_row += pushY;
			blockerScript.m_col += pushX;
			
			if (blockerScript.m_isVertical)
			{
				blockerScript.m_row2 = blockerScript.m_row + 1;
				blockerScript.m_col2 = blockerScript.m_col;
			}
			else
			{
				blockerScript.m_row2 = blockerScript.m_row;
				blockerScript.m_col2 = blockerScript.m_col + 1;
			}
			
			blockerScript.SetPosition();
		}
	}
	
	/// <summary>
	/// A four-cell blocker covers 2x2 cells, so moving right or down checks two steps ahead on both
	/// axes. For example, at column 5, pushing right tests column 7 and is rejected on a six-column
	/// board.
	/// </summary>
	private void MoveBlocker4(int pushX, int pushY)
	{
		Blocker4Editor blockerScript =  m_selectedGO.GetComponent<Blocker4Editor>();
		
		int mulX = 2;
		int mulY = 2;
		
		if (pushX == -1)
			mulX = 1;
		
		if (pushY == -1)
			mulY = 1;
		
		int row = blockerScript.m_row + pushY * mulY;
		int col = blockerScript.m_col + pushX * mulX;
		
		if (IsValidCell(row, col))
		{
			blockerScript.m_row += pushY;
			blockerScript.m_col += pushX;
			
			blockerScript.SetPosition();
		}
	}
	
	private void MoveCollectable(int pushX, int pushY)
	{
		CollectableEditor collectableScript = m_selectedGO.GetComponent<CollectableEditor>();
		
		int row = collectableScript.m_row + pushY;
		int col = collectableScript.m_col + pushX;
		
		if (IsValidCell(row, col))
		{
			collectableScript.m_row = row;
			collectableScript.m_col = col;
			
			m_selectedGO.transform.position = GetPosFromRowCol(row, col);
		}
	}
	
	private void MoveCage(int pushX, int pushY)
	{
		CageEditor cageScript = m_selectedGO.GetComponent<CageEditor>();
		
		int row = cageScript.m_row + pushY;
		int col = cageScript.m_col + pushX;
		
		if (IsValidCell(row, col))
		{
			cageScript.m_row = row;
			cageScript.m_col = col;
			
			m_selectedGO.transform.position = GetPosFromRowCol(row, col);
		}
	}
	
	private void MoveButton(int pushX, int pushY)
	{
		ButtonEditor buttonScript = m_selectedGO.GetComponent<ButtonEditor>();
		
		int row = buttonScript.m_row + pushY;
		int col = buttonScript.m_col + pushX;
		
		if (IsValidCell(row, col))
		{
			buttonScript.m_row = row;
			buttonScript.m_col = col;
			
			m_selectedGO.transform.position = GetPosFromRowCol(row, col);
		}
	}
	
	/// <summary>
	/// Returns whether a cell lies inside the 1-based, inclusive grid bounds. On 6x6, (6,6) is
	/// valid while (0,3) and (7,1) are not.
	/// </summary>
	private bool IsValidCell(int targetRow, int targetCol)
	{
		bool bRowOK = true;
		bool bColOK = true;
		
		if (targetRow < 1 || targetRow > MAX_ROWS)
		{
			bRowOK = false;
		}
		
		if (targetCol < 1 || targetCol > MAX_COLUMNS)
		{
			bColOK = false;
		}
		
		if (!bRowOK || !bColOK)
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Turns a cell into world coordinates. Columns grow along +x and rows along -y from the
	/// top-left corner. On 6x6, (3,3) gives x = -5 + 2·2 = -1 and y = 5 - 2·2 = 1.
	/// </summary>
	public Vector3 GetPosFromRowCol(int row, int col)
	{
		Vector3 pos = new Vector3(TOP_LEFT_X, TOP_LEFT_Y, 0);
		
		pos.x += (col - 1) * CELL_SPACING;
		pos.y -= (row - 1) * CELL_SPACING;
		
		return pos;
	}
	
	/// <summary>
	/// Sets the orthographic size from the screen's height-to-width ratio with a linear formula. A
	/// ratio of 1.6 gives 12.8, and a ratio of 1.7 gives about 12.8 + 0.79 = 13.59.
	/// </summary>
	private void SetGameScaleUnits()
	{
		// Viewport ratio. 16:10 for Ipad. 1.6
		float currentRatio = 1.6f;
		// A zero aspect keeps the 1.6 default, which avoids dividing by zero.
		if (Camera.main.aspect != 0)
			currentRatio = 1.0f / Camera.main.aspect;

		// Y = mX+B
		Camera.main.orthographicSize = 7.8947372f * (currentRatio - 1.6f) + 12.8f; // 1.6:12.8, 1.333:10.54
	}

	/// <summary>
	/// Destroys the grid object if present. DeleteAll runs this along with the other delete
	/// helpers.
	/// </summary>
	private void DeleteGrid()
	{
		if (null != m_gridGO)
		{
			DestroyImmediate(m_gridGO);
		}
	}

	/// <summary>
	/// Objects are destroyed inside the loop and the list is cleared afterwards, so the indices
	/// stay valid while the loop runs.
	/// </summary>
	private void DeleteBatteries()
	{
		for (int i = 0; i < m_listBatteries.Count; i++)
		{
			DestroyImmediate(m_listBatteries[i]);
		}

		m_listBatteries.Clear();
	}

	private void DeleteCharges()
	{
		for (int i = 0; i < m_listCharge.Count; i++)
		{
			DestroyImmediate(m_listCharge[i]);
		}

		m_listCharge.Clear();
	}

	private void DeleteBulb()
	{
		if (null != m_bulbGO)
		{
			DestroyImmediate(m_bulbGO);
		}
	}

	private void DeleteNodes()
	{
		for (int i = 0; i < m_listNode.Count; i++)
		{
			DestroyImmediate(m_listNode[i]);
		}
		
		m_listNode.Clear();
	}
	
	private void DeleteBlockers()
	{
		for (int i = 0; i < m_listBlockers2.Count; i++)
		{
			DestroyImmediate(m_listBlockers2[i]);
		}
		
		m_listBlockers2.Clear();
		
		for (int i = 0; i < m_listBlockers4.Count; i++)
		{
			DestroyImmediate(m_listBlockers4[i]);
		}
		
		m_listBlockers4.Clear();
	}
	
	/// <summary>
	/// Destroys the pair. The fields keep references to destroyed objects, which Unity compares
	/// equal to null.
	/// </summary>
	private void DeleteButtonCage()
	{
		DestroyImmediate(m_cageGO);
		DestroyImmediate(m_buttonGO);
	}

	private void DeleteCageOnly()
	{
		for (int i = 0; i < m_listCageOnly.Count; i++)
		{
			DestroyImmediate(m_listCageOnly[i]);
		}
		
		m_listCageOnly.Clear();
	}

	private void DeleteEmptyNodes()
	{
		for (int i = 0; i < m_listEmptyNode.Count; i++)
		{
			DestroyImmediate(m_listEmptyNode[i]);
		}
		
		m_listEmptyNode.Clear();
	}

	private void DeleteLoneStatic()
	{
		for (int i = 0; i < m_listLoneStatic.Count; i++)
		{
			DestroyImmediate(m_listLoneStatic[i]);
		}
		
		m_listLoneStatic.Clear();
	}

	private void DeleteLoneVary()
	{
		for (int i = 0; i < m_listLoneVary.Count; i++)
		{
			DestroyImmediate(m_listLoneVary[i]);
		}
		
		m_listLoneVary.Clear();
	}
	
	private void DeleteInsStatic()
	{
		for (int i = 0; i < m_listInsStatic.Count; i++)
		{
			DestroyImmediate(m_listInsStatic[i]);
		}
		
		m_listInsStatic.Clear();
	}

	private void DeleteInsVary()
	{
		for (int i = 0; i < m_listInsVary.Count; i++)
		{
			DestroyImmediate(m_listInsVary[i]);
		}
		
		m_listInsVary.Clear();
	}
	
	private void DeleteCollectable()
	{
		for (int i = 0; i < m_listCollectable.Count; i++)
		{
			DestroyImmediate(m_listCollectable[i]);
		}
		
		m_listCollectable.Clear();
	}
	
	
	private void DeleteCondSingle()
	{
		for (int i = 0; i < m_listCondSingle.Count; i++)
		{
			DestroyImmediate(m_listCondSingle[i]);
		}
		
		m_listCondSingle.Clear();
	}

	private void DeleteCondFiller()
	{
		for (int i = 0; i < m_listCondFiller.Count; i++)
		{
			DestroyImmediate(m_listCondFiller[i]);
		}
		
		m_listCondFiller.Clear();
	}

	private void DeleteCondTrans()
	{
		for (int i = 0; i < m_listCondTrans.Count; i++)
		{
			DestroyImmediate(m_listCondTrans[i]);
		}
		
		m_listCondTrans.Clear();
	}

	/// <summary>
	/// For each bender, its two points are removed from the point list before the bender is
	/// destroyed. The point list is then cleared as a whole as well.
	/// </summary>
	private void DeleteCondBender()
	{
		for (int i = 0; i < m_listCondBend.Count; i++)
		{
			CondBendEditor condBendScript = m_listCondBend[i].GetComponent<CondBendEditor>();
			m_listCondBendPoint.Remove(condBendScript.m_point1_GO);
			m_listCondBendPoint.Remove(condBendScript.m_point2_GO);
			DestroyImmediate(m_listCondBend[i]);
		}
		
		m_listCondBend.Clear();
		m_listCondBendPoint.Clear();
	}

	private void DeleteCondFace()
	{
		for (int i = 0; i < m_listCondFace.Count; i++)
		{
			DestroyImmediate(m_listCondFace[i]);
		}
		
		m_listCondFace.Clear();
	}

	private void DeleteSemiSingle()
	{
		for (int i = 0; i < m_listSemiSingle.Count; i++)
		{
			DestroyImmediate(m_listSemiSingle[i]);
		}
		
		m_listSemiSingle.Clear();
	}
	
	private void DeleteSemiFiller()
	{
		for (int i = 0; i < m_listSemiFiller.Count; i++)
		{
			DestroyImmediate(m_listSemiFiller[i]);
		}
		
		m_listSemiFiller.Clear();
	}

	private void DeleteSemiTrans()
	{
		for (int i = 0; i < m_listSemiTrans.Count; i++)
		{
			DestroyImmediate(m_listSemiTrans[i]);
		}
		
		m_listSemiTrans.Clear();
	}

	private void DeleteSemiBody()
	{
		for (int i = 0; i < m_listSemiBody.Count; i++)
		{
			DestroyImmediate(m_listSemiBody[i]);
		}
		
		m_listSemiBody.Clear();
	}
	
	/// <summary>
	/// Clears the board before a new level or a load. It destroys the pieces, empties the lists,
	/// drops the hint data and clears the selection. m_levelLoaded and m_gridType are left as they
	/// were.
	/// </summary>
	private void DeleteAll()
	{
		DeleteGrid();
		DeleteBatteries();
		DeleteCharges();
		DeleteBulb();
		DeleteNodes();
		DeleteBlockers();
		DeleteCollectable();
		DeleteButtonCage();
		DeleteCageOnly();

		DeleteEmptyNodes();
		DeleteLoneStatic();
		DeleteLoneVary();
		DeleteInsStatic();
		DeleteInsVary();
		DeleteCondSingle();
		DeleteCondFiller();
		DeleteCondTrans();
		DeleteCondBender();
		DeleteCondFace();
		DeleteSemiFiller();
		DeleteSemiSingle();
		DeleteSemiTrans();
		DeleteSemiBody();

		// Hint data is cleared so that a new or loaded level does not inherit the previous level's
		// HINTS.
		m_listHints.Clear();
		m_strHIntsInFIle = string.Empty;

		// The selection may point at a destroyed piece, so it is dropped.
		m_selectedGO = null;
	}

}
