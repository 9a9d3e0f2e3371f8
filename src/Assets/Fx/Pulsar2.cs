/*
 * Sends a pulse from one of the two charges along the anchor chain to the bulb node, one segment
 * at a time, turning the sprite to face each segment. Start keeps the arrow variant only up to
 * level 5 and the non-arrow variant only above it, destroying the other. The survivor fires every
 * 8 s after a 3 s start. m_color 1 starts at charge 0 and follows anchors forward; any other value
 * starts at charge 1 and walks backward by finding the node anchored to the current object. The
 * object destroys itself once the game is won or lost.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Pulsar2 : MonoBehaviour {

	SpriteRenderer m_renderer;
	List<GameObject>m_listNodes;
	public Game m_gameScript;
	public int m_color;
	bool m_pulseMoving = false;
	float m_pulseDelay = 8f;
	public bool m_bArrow = true;

	// Use this for initialization
	void Start () 
	{
		// At level 3 a non-arrow pulsar is destroyed; at level 6 an arrow pulsar is destroyed.
		if(GameProgress.m_currentLevel<=5 && !m_bArrow)
		{
			Destroy(gameObject);
			return;
		}
		if(GameProgress.m_currentLevel>5 && m_bArrow)
		{
			Destroy(gameObject);
			return;
		}

		m_renderer = GetComponent<SpriteRenderer>();
		m_listNodes = m_gameScript.m_listNode;
		// The interval is read only here, so later changes to m_pulseDelay have no effect.
		InvokeRepeating("InvokePulse",3,m_pulseDelay);
	}
	
	void InvokePulse()
	{
		StartCoroutine(MovePulse());
	}

	/// <summary>
	/// Returns null when no next object exists: for the backward walk, when no node is anchored to
	/// currentGO. The backward search takes the first matching node in list order.
	/// </summary>
	GameObject GetNextGO(GameObject currentGO)
	{
		// if game over, destroy both pulsars
		if(m_gameScript.m_gameState == Game.GameState.WON ||
		   m_gameScript.m_gameState == Game.GameState.LOST)
		{
			Destroy(gameObject);
			return null;
		}

		GameObject nextGO = null;

		if(m_color == 1)
		{
			// Only the first charge holds its anchor on a Charge component. Every later step reads
			// Node, so each object along the forward path needs a Node.
			if(currentGO == m_gameScript.m_listCharge[0])
			{
				nextGO = currentGO.GetComponent<Charge>().m_anchorGO;
			}
			else
			{
				nextGO = currentGO.GetComponent<Node>().m_anchorGO;
			}
		}
		else
		{
			for(int i=0;i<m_listNodes.Count;i++)
			{

				Node node = m_listNodes[i].GetComponent<Node>();
				if(node.m_anchorGO == currentGO)
				{
					
					nextGO = m_listNodes[i];
					break;
				}
			}
		}

		return nextGO;
	}

	IEnumerator MovePulse()
	{
		// InvokeRepeating keeps firing, so a tick that arrives while a pulse is still travelling
		// is skipped.
		if(m_pulseMoving)
			yield break;

		m_renderer.enabled = true;


		GameObject startGO = null;
		if(m_color == 1)
		{
			startGO = m_gameScript.m_listCharge[0];
		}
		else
		{
			startGO = m_gameScript.m_listCharge[1];
		}

		GameObject endGO = m_gameScript.m_bulbNodeGO;

		GameObject currentGO = startGO;
		GameObject nextGO = GetNextGO(currentGO);

		float elapsedTime = 0.0f;
		float totalTime = 0.8f;
		int  segmentNumber = 1;
		Vector3 v_offset = Vector3.zero;
		m_pulseMoving = true;

		if(currentGO!=null && nextGO!=null)
		{
			Vector3 vDiff = nextGO.transform.position - currentGO.transform.position;
			float angle = Mathf.Atan2(vDiff.y,vDiff.x) * Mathf.Rad2Deg;
			// Points the sprite along the first segment. Later segments are re-aimed inside the
			// loop.
			transform.eulerAngles = new Vector3(0f,0f,angle);
		}

		while(currentGO != endGO)
		{
			// first segment of pulse
			if(segmentNumber == 1 && null!=currentGO && null!=nextGO)
			{
				// The first segment is hidden when the charge and its next object are closer than
				// 0.1 units.
				if(Vector3.Distance(currentGO.transform.position,nextGO.transform.position)<0.1f)
				{
					m_renderer.enabled = false;
					
				}
				else
				{
					m_renderer.enabled = true;
				}
			}

			elapsedTime = 0.0f;
			while(elapsedTime < totalTime)
			{
				// wont happen but as a safety
				if(m_gameScript.m_gameState == Game.GameState.WON ||
				m_gameScript.m_gameState == Game.GameState.LOST)
				{
					Destroy(gameObject);
					yield break;
				}

				float lerpValue = elapsedTime/totalTime;
				
				// random offset
				if(!m_bArrow)
				{
					// Only the non-arrow variant jitters. The arrow stays on the line so its
					// rotation matches the segment.
					v_offset = Random.insideUnitSphere*0.05f;
					v_offset.z = 0;
				}
				
				transform.position = Vector3.Lerp(currentGO.transform.position, nextGO.transform.position, lerpValue) + v_offset;
				
				elapsedTime += Time.deltaTime;
				
				yield return null;
			}

			currentGO = nextGO;
			if(currentGO==endGO)
			{
				// Reaching the bulb ends the pulse without aiming at a further segment.
				break;
			}
			// next segment
			segmentNumber++;
			m_renderer.enabled = true;
			nextGO = GetNextGO(currentGO);

			if(null==currentGO || null==nextGO)
			{
				// A broken chain ends this pulse. m_pulseMoving is reset below, so the next tick
				// tries again.
				break;
			}

			// face to next GO
			Vector3 vDiff = nextGO.transform.position - currentGO.transform.position;
			float angle = Mathf.Atan2(vDiff.y,vDiff.x) * Mathf.Rad2Deg;
			transform.eulerAngles = new Vector3(0f,0f,angle);
		}
		

		m_renderer.enabled = false;
		m_pulseMoving = false;
		

		

	}
}
