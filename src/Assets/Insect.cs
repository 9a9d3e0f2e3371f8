/// <summary>
/// Spawns a sprite that flies in from off-screen, hovers, then flies back out, forever, while
/// `Start` reads the grid type to decide how far in it comes. `MoveInsect` hides the sprite for
/// 8–23 s and picks the top or bottom edge. It moves in a straight line to a stop point, facing
/// along its path. After a 4–9 s pause it heads back out past the same edge over the same duration,
/// turning toward the new heading as it goes. `m_baseTargetY` is the only state shared with
/// `Start`, so `Start` must set it before the coroutine runs.
/// </summary>
public class Insect : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Absolute Y where an inward flight ends: 9.0, or 11.5 when the grid type is 2, plus up to 1
	/// more.
	/// </summary>
	private float m_baseTargetY;
	
	// Use this for initialization
	private void Start()
	{
		int gridType = UnityEngine.GameObject.Find("Game").GetComponent<Game>().m_gridType;
		m_baseTargetY = 9.0f;
		if( 2 == gridType )
		{
			m_baseTargetY = 11.5f;
		}
		StartCoroutine( MoveInsect() );
	}
	
	private System.Collections.IEnumerator MoveInsect()
	{
		UnityEngine.SpriteRenderer renderer = GetComponent<UnityEngine.SpriteRenderer>();
		while( true )
		{
			renderer.enabled = false;
			// The renderer stays off for this whole wait, so the insect is invisible between
			// appearances.
			yield return new UnityEngine.WaitForSeconds( 8.0f + UnityEngine.Random.Range(0.0f, 15.0f ));
			renderer.enabled = true;
			
			// Range(0,100) yields integers 0–99, so 0–50 (51 of 100 values) picks the top edge at
			// Y 13–15, and 51–99 picks the bottom edge at Y -13 to -15.
			bool up = ( 50 < UnityEngine.Random.Range(0,100) ) ? false : true;
			UnityEngine.Vector3 startPos = UnityEngine.Vector3.zero;
			UnityEngine.Vector3 endPos = UnityEngine.Vector3.zero;
			if( up )
			{
				startPos = new UnityEngine.Vector3 ( UnityEngine.Random.Range(-10.0f,10.0f),
				                                     13.0f + UnityEngine.Random.Range(0.0f, 2.0f),
				                                     0.0f );
				// The stop X is narrower than the start X (±7 against ±10), so paths slant inward.
				endPos = new UnityEngine.Vector3( UnityEngine.Random.Range(-7.0f,7.0f),
				                                  m_baseTargetY + UnityEngine.Random.Range(0.0f, 1.0f),
				                                  0.0f );
			}
			else
			{
				startPos = new UnityEngine.Vector3 ( UnityEngine.Random.Range(-10.0f,10.0f),
				                                     -13.0f - UnityEngine.Random.Range(0.0f, 2.0f),
				                                    0.0f );
				endPos = new UnityEngine.Vector3( UnityEngine.Random.Range(-7.0f,7.0f),
				                                  -m_baseTargetY - UnityEngine.Random.Range(0.0f, 1.0f),
				                                  0.0f );
				
			}
			
			transform.position = startPos;
			
			UnityEngine.Vector3 dir = endPos - startPos;
			// The sprite's nose points along +X, so the angle of the flight vector is used as the
			// Z rotation; for example, dir (0,-4) gives -90°, facing straight down.
			float angle = UnityEngine.Mathf.Atan2( dir.y, dir.x ) * UnityEngine.Mathf.Rad2Deg;
			transform.rotation = transform.rotation = UnityEngine.Quaternion.Euler(0.0f,0.0f, angle );
			
			float elapsedTime = 0.0f;
			// The same duration, 4–9 s, is reused for the exit leg below.
			float totalTime = 4.0f + UnityEngine.Random.Range(0.0f, 5.0f );
			float lerpValue = 0.0f;
			while( elapsedTime < totalTime )
			{
				elapsedTime += UnityEngine.Time.deltaTime;
				// Clamping makes the last frame use lerp value exactly 1, so the insect lands on
				// endPos instead of stopping one frame short.
				if( elapsedTime > totalTime )
				{
					elapsedTime = totalTime;
				}
				lerpValue = elapsedTime/totalTime;
				
				transform.position = UnityEngine.Vector3.Lerp( startPos,
				                                               endPos,
				                                               lerpValue );
				yield return null;
			}

			yield return new UnityEngine.WaitForSeconds( 4.0f + UnityEngine.Random.Range(0.0f, 5.0f ));

			// The exit starts from wherever the inward flight ended and goes back past the edge it
			// entered from.
			startPos = transform.position;
			if( up )
			{
				endPos = new UnityEngine.Vector3( UnityEngine.Random.Range(-10.0f,10.0f), 13.0f + UnityEngine.Random.Range(0.0f, 2.0f), 0.0f );
			}
			else
			{
				endPos = new UnityEngine.Vector3( UnityEngine.Random.Range(-10.0f,10.0f), -13.0f - UnityEngine.Random.Range(0.0f, 2.0f), 0.0f );
			}

			dir = endPos - startPos;
			angle = UnityEngine.Mathf.Atan2( dir.y, dir.x ) * UnityEngine.Mathf.Rad2Deg;
			UnityEngine.Quaternion targetRotation = UnityEngine.Quaternion.Euler( new UnityEngine.Vector3(0.0f,0.0f, angle ));

			elapsedTime = 0.0f;
			lerpValue = 0.0f;
			while( elapsedTime < totalTime )
			{
				elapsedTime += UnityEngine.Time.deltaTime;
				if( elapsedTime > totalTime )
				{
					elapsedTime = totalTime;
				}
				lerpValue = elapsedTime/totalTime;
				
				transform.position = UnityEngine.Vector3.Lerp( startPos,
				                                               endPos,
				                                               lerpValue );
				// Turning is capped at 300° per second, so a large heading change shows as a
				// visible turn while the insect already moves.
				transform.rotation = UnityEngine.Quaternion.RotateTowards(transform.rotation, targetRotation, 300.0f * UnityEngine.Time.deltaTime );
				yield return null;
			}
		}
	}
}
