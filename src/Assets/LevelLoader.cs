/// <summary>
/// Builds a level from a text resource that has one comma-separated line per object, passing each
/// line's parsed fields to the matching Create method on the Game script. The first field names the
/// kind of object, and the remaining fields are its integer or float arguments. Lines with an
/// unknown or empty tag match no case and are skipped. GRID_TYPE must come before the battery and
/// hint lines, because it sets the battery count and grid type that those lines use. Batteries are
/// created once, after the whole file has been read. Other scripts reach the loader through
/// GetInstance once Awake has run.
/// </summary>
public class LevelLoader : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Game script from the latest LoadLevel call. Every Create call in LoadLevel goes to it.
	/// </summary>
	private Game m_GameScript = null;
	private const string m_strDirLevels = "Assets\\Resources\\Levels";

	/// <summary>
	/// Set in Awake. GetInstance returns null before that, and a loader that wakes later replaces
	/// an earlier one.
	/// </summary>
	private static LevelLoader instance = null;
	public static LevelLoader GetInstance()
	{
		return instance;
	}
	
	/// <summary>
	/// gameScript receives every Create call. strLevelFilename is a path under a Resources Levels
	/// folder, given without extension as Resources.Load expects.
	/// </summary>
	public void LoadLevel( Game gameScript, string strLevelFilename )
	{
		m_GameScript = gameScript;

		UnityEngine.TextAsset textAsset = UnityEngine.Resources.Load( "Levels/" + strLevelFilename ) as UnityEngine.TextAsset;
		// Each element becomes one line of the form TAG,arg1,arg2; for example, BULB,3,4 calls
		// CreateBulb with cell (3, 4).
		string[] lines = textAsset.text.Split( '\n' );

		int[] battery_colors = null;
		int[] battery_volts = null;
		// gridType stays -1 and numOfBatteries stays 0 until a GRID_TYPE line is read.
		int numOfBatteries = 0, gridType = -1;

		foreach( string line in lines )
		{
			string[] words = line.Split(',');
			// Split always returns at least one element, so an empty line yields an empty tag that
			// matches no case.
			string magic_word = words[0];

			switch( magic_word )
			{
			case "GRID_TYPE":
			{
				gridType = int.Parse( words[1] );

				// The grid is built as soon as this line is read, before any later line is
				// handled.
				m_GameScript.CreateGrid( gridType );

				// Grid type 1 has eight batteries, and every other value gives ten.
				if( 1 == gridType )
				{
					numOfBatteries = 8;
				}
				else
				{
					numOfBatteries = 10;
				}
				
			}break;
			case "BULB":
			{
				int xCell = int.Parse(words[1]);
				int zCell = int.Parse(words[2]);
				
				m_GameScript.CreateBulb( xCell, zCell );
				
			}break;
			case "CHARGE":
			{
				int charge = int.Parse( words[1] );
				int xCell= int.Parse( words[2] );
				int zCell= int.Parse( words[3] );

				m_GameScript.CreateCharge( charge, xCell, zCell );

			}break;
			case "NODE":
			{
				int xCell = int.Parse( words[1] );
				int zCell = int.Parse( words[2] );
				int widthInCells = int.Parse( words[3] );
				int heightInCells = int.Parse( words[4] );
				// isLocked and type are read as plain integers and passed on unchanged to
				// CreateNode.
				int isLocked = int.Parse( words[5] );
				int type = int.Parse( words[6] );
				
				m_GameScript.CreateNode( xCell, zCell, widthInCells, heightInCells, isLocked, type );

			}break;
			case "EMPTY_NODE":
			{
				int xCell = int.Parse( words[1] );
				int zCell = int.Parse( words[2] );
				int widthInCells = int.Parse( words[3] );
				int heightInCells = int.Parse( words[4] );
				int isLocked = int.Parse( words[5] );
				int type = int.Parse( words[6] );

				m_GameScript.CreateEmptyNode( xCell, zCell, widthInCells, heightInCells, isLocked, type );

			}break;
            case "CONDUCTOR_SINGLE":
            {
                int xCell = int.Parse(words[1]);
                int zCell = int.Parse(words[2]);

				m_GameScript.CreateConductorSingle( xCell, zCell );

			}break;

			case "CONDUCTOR_TRANSLATOR":
			{
				int xCell = int.Parse( words[1] );
				int zCell = int.Parse( words[2] );
				int xDirection = int.Parse( words[3] ); //int the file its = +1 or -1
				int zDirection = int.Parse( words[4] );
				int linkIndex = int.Parse( words[5] );
				
				m_GameScript.CreateConductorTranslator( xCell, zCell, xDirection, zDirection, linkIndex );

			}break;

			case "CONDUCTOR_BLOCKER":
			{
				int xCell = int.Parse( words[1] );
				int zCell = int.Parse( words[2] );
				int linkIndex = int.Parse( words[3] );
				int lockNum = int.Parse( words[4] );
				m_GameScript.CreateConductorBlocker( xCell, zCell, linkIndex, lockNum );
			}break;

			case "CONDUCTOR_BENDER":
			{
				int xCell = int.Parse( words[1] );
				int zCell = int.Parse( words[2] );
				int connAxisX = int.Parse( words[3] );
				int connAxisZ = int.Parse( words[4] );
				int bendX = int.Parse( words[5] );
				int bendZ = int.Parse( words[6] );
				int linkIndex = int.Parse( words[7] );
				m_GameScript.CreateConductorBender( xCell, zCell, connAxisX, connAxisZ, bendX, bendZ, linkIndex );
			}break;

			case "CONDUCTOR_FACE":
			{
				// Float fields use the invariant culture, so a decimal point parses the same way
				// whatever the device locale is.
				float centerX = float.Parse( words[1], System.Globalization.CultureInfo.InvariantCulture );
				float centerZ = float.Parse( words[2], System.Globalization.CultureInfo.InvariantCulture );
				float rotY = float.Parse( words[3], System.Globalization.CultureInfo.InvariantCulture );

				m_GameScript.CreateConductorFace( centerX, centerZ, rotY );
			}break;

            case "SEMICONDUCTOR_SINGLE":
            {
                int xCell = int.Parse( words[1] );
                int zCell = int.Parse( words[2] );
                
               
                m_GameScript.CreateSemiconductorSingle( xCell, zCell );
                
            }break;

            case "SEMICONDUCTOR_BLOCKER" :
            {
                int xCell = int.Parse( words[1] );
                int zCell = int.Parse( words[2] );
                
                m_GameScript.CreateSemiconductorBlocker(  xCell, zCell );
            }break;

            case "SEMICONDUCTOR_TRANSLATOR":
            {
                int xCell = int.Parse( words[1] );
                int zCell = int.Parse( words[2] );
                int xDirection = int.Parse( words[3] ); //int the file its = +1 or -1
                int zDirection = int.Parse( words[4] );
                int lockSetIndex = int.Parse( words[5] );

                m_GameScript.CreateSemiconductorTranslator( xCell, zCell, xDirection, zDirection, lockSetIndex );
            }break;

            case "SEMICONDUCTOR_BODY":
            {
                float centerX = float.Parse( words[1], System.Globalization.CultureInfo.InvariantCulture );
                float centerZ = float.Parse( words[2], System.Globalization.CultureInfo.InvariantCulture );
                float rotY = float.Parse( words[3], System.Globalization.CultureInfo.InvariantCulture );
                int lockSetIndex = int.Parse( words[4] );

                m_GameScript.CreateSemiconductorBody( centerX, centerZ, rotY, lockSetIndex );
            }break;

            case "INSULATOR_STATIC":
            {
                int xCell = int.Parse( words[1] );
                int zCell = int.Parse( words[2] );

                m_GameScript.CreateInsulatorStatic( xCell, zCell );
            }break;

            case "INSULATOR_TWO_POINT":
            {
                int xCell = int.Parse( words[1] );
                int zCell = int.Parse( words[2] );
                int xDirection = int.Parse( words[3] ); //int the file its = +1 or -1
                int zDirection = int.Parse( words[4] );
                // Field order here is two cells, two directions, then the float distance and float
                // speed.
                float targetDist = float.Parse( words[5], System.Globalization.CultureInfo.InvariantCulture );
                float speedMovement = float.Parse( words[6], System.Globalization.CultureInfo.InvariantCulture );

                m_GameScript.CreateInsulatorTwoPoint( xCell, zCell, xDirection, zDirection, targetDist, speedMovement );
            }break;

            case "LONE_CHARGE_STATIC":
            {
                int xCell = int.Parse( words[1] );
                int zCell = int.Parse( words[2] );
                int charge = int.Parse( words[3] );
                // Orientation is a float and, like every float field in this loader, is written
                // with a decimal point.
                float orientation = float.Parse( words[4], System.Globalization.CultureInfo.InvariantCulture );

                m_GameScript.CreateLoneChargeStatic( xCell, zCell, charge, orientation );
            }break;

            case "LONE_CHARGE_VARY_FIELD":
            {
                int xCell = int.Parse( words[1] );
                int zCell = int.Parse( words[2] );
                int charge = int.Parse( words[3] );
                float period = float.Parse( words[4], System.Globalization.CultureInfo.InvariantCulture );
                float orientation = float.Parse( words[5], System.Globalization.CultureInfo.InvariantCulture );

                m_GameScript.CreateLoneChargeVaryField( xCell, zCell, charge, period, orientation );
            }break;

            // This entry holds two positions, the button cell and then the cage cell, followed by
            // linkIndex.
            case "BUTTON_CAGE":
            {
                int xButton = int.Parse( words[1] );
                int zButton = int.Parse( words[2] );
                int xCage = int.Parse( words[3] );
                int zCage = int.Parse( words[4] );
                int linkIndex = int.Parse( words[5] );

                m_GameScript.CreateButtonCage( xButton, zButton, xCage, zCage, linkIndex );
            }break;

			case "CAGE_ONLY": 
			{
				int xCell = int.Parse( words[1] );
				int zCell = int.Parse( words[2] );
				int linkIndex = int.Parse( words[3] );
				m_GameScript.CreateCageOnly( xCell, zCell, linkIndex );
			} break;

			case "COLLECTABLE_COLORED":
			{
				int xCell = int.Parse( words[1] );
				int zCell = int.Parse( words[2] );
				int colorIndex = int.Parse( words[3] );
				int linkIndex = int.Parse( words[4] );
				m_GameScript.CreateCollectableColored( xCell, zCell, colorIndex, linkIndex );
			} break;

			case "BATTERY_COLORS":
			{
				// Reads exactly numOfBatteries values after the tag, so grid type 1 reads words[1]
				// to words[8]. Extra values are ignored, and fewer values throw
				// IndexOutOfRangeException. If no GRID_TYPE line came first, the array is empty.
				battery_colors = new int[ numOfBatteries ];
				for( int j = 0 ; j < numOfBatteries ; j++ )
				{
					battery_colors[j] = int.Parse( words[j+1] );
				}
			}break;

			case "BATTERY_VOLTS":
			{
				// Same layout and length rule as BATTERY_COLORS. A later line of either kind
				// replaces the earlier array.
				battery_volts = new int[ numOfBatteries ];
				for( int j = 0 ; j < numOfBatteries ; j++ )
				{
					battery_volts[j] = int.Parse( words[j+1] );
				}
			}break;

            case "BLOCKER_2":
            {
                int xCell = int.Parse( words[1] );
                int zCell = int.Parse( words[2] );
                int xDir = int.Parse( words[3] );
                int zDir = int.Parse( words[4] );

                m_GameScript.CreateBlocker2( xCell, zCell, xDir, zDir );
            }break;

            case "BLOCKER_4":
            {
                int xCell = int.Parse( words[1] );
                int zCell = int.Parse( words[2] );

                m_GameScript.CreateBlocker4(  xCell, zCell );
            }break;

			case "HINTS":
			{
				System.Collections.Generic.List<int> listHints = new System.Collections.Generic.List<int>();
				// Collects every number after the tag into one flat list of battery index and tap
				// count pairs, which Hints reads two at a time.
				foreach( string word in words )
				{
					// Skips entries by value, so any field equal to the tag text is dropped.
					// Numeric fields can never equal HINTS.
					if( word == words[0] )
					{
						continue;
					}

					listHints.Add( int.Parse( word ) );
				}

				// Needs a scene object named Hints with a Hints component. gridType is -1 here if
				// no GRID_TYPE line came before.
				UnityEngine.GameObject.Find( "Hints" ).GetComponent<Hints>().SetHints( gridType, listHints );

			}break;
			}
		}
		
		// Runs once after every line is read. Either array is null if the file has no line of that
		// kind.
		m_GameScript.CreateBatteries( battery_colors, battery_volts );
		
	}

	private void Awake()
	{
		// Makes this component the one GetInstance returns.
		instance = this;
	}
}
