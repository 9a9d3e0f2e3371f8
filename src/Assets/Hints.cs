/// <summary>
/// Guides the player through a level's solution by moving a hint character to the battery that
/// should be tapped next and pulsing it. The hint list from SetHints is read two numbers at a time:
/// first a battery index into the Game's battery list, then a tap count. GetNextPos steps through
/// these pairs, and CheckTapExpectedBattery compares each tap with the battery chosen most
/// recently. StartHintMode needs SetHints to have run and the Game's battery list to be filled,
/// because the indices point into that list.
/// </summary>
public class Hints : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Degrees per second that AnimateHintsChar takes off its 360-degree sweep, so one pulse lasts
	/// about 360 / 500 = 0.72 seconds.
	/// </summary>
	private const float HINTS_CHAR_BLINK_SPEED = 500.0f;
	private int m_gridType;
	private UnityEngine.GameObject m_charHintGO = null;
	private Game m_gameScript = null;
	private int m_currentBatteryIndex = 0;
	/// <summary>
	/// Battery from the current pair. CheckTapExpectedBattery treats a tap as correct only when it
	/// lands on this object.
	/// </summary>
	public UnityEngine.GameObject m_currentBatteryGO = null;
	private int m_currentTapsTotal = 0;
	/// <summary>
	/// Taps still owed to the current battery. When this reaches zero, GetNextPos moves on to the
	/// next pair.
	/// </summary>
	private int m_currentTapsRemaining = 0;
	/// <summary>
	/// Index into m_listHints of the next pair to read. It grows by two for each pair.
	/// </summary>
	private int m_listPosition = 0;
	/// <summary>
	/// Spawn point of the character and of its appear effect, and so the start of the first move.
	/// </summary>
	private UnityEngine.Vector3 m_charHintCreatePos = new UnityEngine.Vector3 ( -12.0f, 9.0f, 0.0f );
	private System.Collections.Generic.List<int> m_listHints = new System.Collections.Generic.List<int>();
	
	private void Awake()
	{
		// Needs a scene object named Game with a Game component, since hint indices refer to that
		// component's battery list.
		m_gameScript = UnityEngine.GameObject.Find("Game").GetComponent<Game>();
	}
	
	public void SetHints( int gridType, System.Collections.Generic.List<int> listHInts )
	{
		// The list reference is kept as given and holds flat pairs. For example, [3, 2, 5, 1]
		// means tap battery 3 twice, then battery 5 once.
		m_listHints = listHInts;
		m_gridType = gridType;
	}

	private void CreateHintsChar()
	{
		UnityEngine.Object prefab = null;
		// Levels below 1 get a hand pointer that BlinkHand pulses every three seconds. Other
		// levels get the psycho character, plus an appear effect that is destroyed after two
		// seconds.
		if( GameProgress.m_currentLevel < 1 )
		{
			prefab = UnityEngine.Resources.Load( "Prefabs/Tutorial/Prequel/tut_hand_pointer" ) as UnityEngine.GameObject;
			StartCoroutine( BlinkHand() );
		}
		else
		{
			prefab = UnityEngine.Resources.Load( "Prefabs/Misc/psycho" ) as UnityEngine.GameObject;

			UnityEngine.GameObject FX = UnityEngine.Object.Instantiate( UnityEngine.Resources.Load("PsychoAppearFx"),
			                                                   m_charHintCreatePos,
			                                                   UnityEngine.Quaternion.identity ) as UnityEngine.GameObject;
			UnityEngine.Object.Destroy( FX, 2.0f );
		}

		m_charHintGO = UnityEngine.Object.Instantiate( prefab,
		                                       m_charHintCreatePos,
		                                       UnityEngine.Quaternion.identity ) as UnityEngine.GameObject;
	}

	public void ShowTutHandPointer()
	{
		// Does nothing until StartHintMode has created the character.
		if( null == m_charHintGO )
		{
			return;
		}

		m_charHintGO.GetComponent<UnityEngine.SpriteRenderer >().enabled = true;
	}
	
	private UnityEngine.Vector3 GetNextPos()
	{
		// Trace with [3, 2, 5, 1]: after the first pair is loaded, the first two calls return
		// battery 3 and leave 1 and then 0. The third call finds 0, loads battery 5 with 1 tap and
		// returns it.
		if( m_currentTapsRemaining == 0 )
		{
			SetNextBatteryParameters();
		}

		UnityEngine.Vector3 targetPos = m_gameScript.m_listBattery[ m_currentBatteryIndex ].transform.position;
		m_currentTapsRemaining--;

		return targetPos;
	}

	public void StartHintMode()
	{
		if( null == m_charHintGO )
		{
			CreateHintsChar();
		}

		StartCoroutine( AnimateHintsChar() );
		// Loads the first pair here. When its tap count is above zero, GetNextPos then targets
		// that battery without reading another pair.
		SetNextBatteryParameters();
		MoveHintsCharToNextPosition();
	}
	
	public void MoveHintsCharToNextPosition()
	{
		UnityEngine.Vector3 targetPos = GetNextPos();
		StartCoroutine( MoveHintsChar( targetPos ) );
	}
	
	private System.Collections.IEnumerator MoveHintsChar( UnityEngine.Vector3 targetPos )
	{
		float elapsedTime = 0.0f;
		float totalTime = 0.35f;
		UnityEngine.Vector3 startPos = m_charHintGO.transform.position;

		// The half-second pause holds the character still before each move begins.
		yield return new UnityEngine.WaitForSeconds(0.5f);

		// Control point of a quadratic Bezier curve. The sum of both ends is scaled by 0.4 to 0.6,
		// which gives 0.8 to 1.2 times the midpoint, then pushed by a random offset of at most 2
		// to 6 units, so each path bends differently.
		UnityEngine.Vector3 v_control = ( startPos + targetPos ) *
                                             UnityEngine.Random.Range( 0.4f, 0.6f ) +
		                               UnityEngine.Random.insideUnitSphere *
                                             UnityEngine.Random.Range( 2.0f, 6.0f );
		
		float lerp = 0.0f;

		if( GameProgress.m_currentLevel > 0 )
		{
			AudioManagerIngame.Instance.PlayPsychoMovement();
		}

		while( elapsedTime < totalTime )
		{
			elapsedTime += UnityEngine.Time.deltaTime;
			// Clamping makes the last frame evaluate the curve at lerp 1, which is exactly the
			// target.
			if( elapsedTime > totalTime )
			{
				elapsedTime = totalTime;
			}
			lerp = elapsedTime/totalTime;
			// Smoothstep easing makes the move start and end slowly. An input of 0.5 stays 0.5,
			// while 0.25 becomes 0.0625 * 2.5 = 0.15625.
			lerp = lerp * lerp * ( 3.0f - 2.0f * lerp );
			
			UnityEngine.Vector3 pos =
               ( 1.0f - lerp ) * ( 1.0f - lerp ) * startPos +
               2.0f * ( 1.0f - lerp ) * lerp * v_control +
               lerp * lerp * targetPos;
			
			m_charHintGO.transform.position =  pos;

			yield return null;
		}
		
		m_charHintGO.transform.position = targetPos;
	}

	private void SetNextBatteryParameters()
	{
		// Once every pair is used, the character is hidden, and the current battery and tap counts
		// keep their last values.
		if( m_listHints.Count == m_listPosition )
		{
			if( null != m_charHintGO )
			{
				m_charHintGO.SetActive( false );
			}
			return;
		}

		m_currentBatteryIndex = m_listHints[ m_listPosition + 0 ];
		m_currentTapsTotal = m_listHints[ m_listPosition + 1 ];
		m_currentTapsRemaining = m_currentTapsTotal;

		m_currentBatteryGO = m_gameScript.m_listBattery[ m_currentBatteryIndex ];

		m_listPosition += 2;
	}

	public bool CheckTapExpectedBattery( UnityEngine.GameObject batteryTappedGO )
	{
		if( batteryTappedGO == m_currentBatteryGO )
		{
			// On level -1, a correct tap still returns true but starts no pulse.
			if( GameProgress.m_currentLevel != -1 )
			{
				StartCoroutine( AnimateHintsChar() );
			}
			return true;
		}

		return false;

	}

	private System.Collections.IEnumerator BlinkHand()
	{
		yield return new UnityEngine.WaitForEndOfFrame();

		// Pulses every three seconds until the game state is WON. Each pulse runs as its own
		// coroutine.
		while( m_gameScript.m_gameState != Game.GameState.WON )
		{
			yield return new UnityEngine.WaitForSeconds(3.0f);
			StartCoroutine( AnimateHintsChar() );
		}
	}

	private System.Collections.IEnumerator AnimateHintsChar()
	{
		if( null == m_charHintGO )
		{
			yield break;
		}
		float theta = 360.0f;
		float scale = 1.0f;
		
		// As the angle falls from 360, the scale dips to 0.7 at 270 degrees, returns to 1 at 180,
		// peaks at 1.3 at 90 and heads back toward 1. The lines after the loop set it to exactly
		// 1.
		while( theta > 0.0f )
		{
			scale = 1.0f + 0.3f * UnityEngine.Mathf.Sin( theta*UnityEngine.Mathf.Deg2Rad );
			theta -= HINTS_CHAR_BLINK_SPEED * UnityEngine.Time.deltaTime;

			m_charHintGO.transform.localScale = new UnityEngine.Vector3(scale, scale, 1.0f );

			yield return null;
		}

		scale = 1.0f;
		m_charHintGO.transform.localScale = new UnityEngine.Vector3(scale, scale, 1.0f );
	}
}
