/*
 * Moves a sprite along one randomly chosen node-to-anchor link of the Game's node list, then
 * schedules the next pulse. Each pulse picks a random node and direction and lerps between the two
 * positions over 0.8 s with a small jitter and a fading alpha. It then hides the sprite and calls
 * InvokeNextPulse again, so the chain keeps itself running. More nodes give shorter waits between
 * pulses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class Pulsar : MonoBehaviour {

	
	SpriteRenderer m_renderer;
	List<GameObject>m_listNodes;
	float m_delayMin=0.5f;
	float m_delayMax=4f;
	public Game m_gameScript;

	// Use this for initialization
	void Start () 
	{
		m_renderer = GetComponent<SpriteRenderer>();
		InvokeNextPulse();
	}

	/// <summary>
	/// A forceDelay of 0 means a random delay based on the node count. With 8 nodes it is
	/// Random.Range(0.8, 2.5). Any other value is used as-is, as the 0.3 s retry below.
	/// </summary>
	void InvokeNextPulse(float forceDelay=0)
	{
		float n;
		if(forceDelay==0)
		{
			m_listNodes = m_gameScript.m_listNode;
			int c =  m_listNodes.Count;
			if(c<=5)
			{
				m_delayMin=1f;
				m_delayMax=4f;
			}
			else if(c>5 && c<=10)
			{
				m_delayMin=0.8f;
				m_delayMax=2.5f;
			}
			else
			{
				m_delayMin=0.4f;
				m_delayMax=1.0f;
			}

			n = Random.Range(m_delayMin,m_delayMax);
			
		}
		else
		{
			n = forceDelay;
		}

		Invoke("InvokePulse",n);
	}

	void InvokePulse()
	{
		StartCoroutine(MovePulse());
	}
	
	IEnumerator MovePulse()
	{
		m_renderer.enabled = true;


		GameObject startGO = null;
		GameObject endGO = null;
		m_listNodes = m_gameScript.m_listNode;
		// The integer Random.Range excludes its upper bound, so any index in the list can be
		// picked. An empty list would throw here.
		GameObject randomNodeGO = m_listNodes[Random.Range(0,m_listNodes.Count)];
		Node nodeScript = randomNodeGO.GetComponent<Node>();
		// Range(0,100) yields 0 to 99, and only 49 of those values exceed 50, so node-to-anchor
		// runs a little less than half the time.
		if(Random.Range(0,100)>50)
		{
			startGO = randomNodeGO;
			endGO = nodeScript.m_anchorGO;

			if(endGO==null)
			{
				// A node without an anchor has no link to draw, so the pulse is retried with
				// another random pick 0.3 s later.
				InvokeNextPulse(0.3f);
				yield break;

				
			}
		}
		else
		{
			 startGO = nodeScript.m_anchorGO;
			 endGO = randomNodeGO;

			if(startGO==null)
			{
				InvokeNextPulse(0.3f);
				yield break;
				
			}
		}

		float elapsedTime = 0.0f;
		float totalTime = 0.8f;
		while(elapsedTime < totalTime)
		{
			float lerpValue = elapsedTime/totalTime;
			
			// random offset
			Vector3 v_offset = Random.insideUnitSphere*0.1f;
			v_offset.z = 0;
			transform.position = Vector3.Lerp(startGO.transform.position, endGO.transform.position, lerpValue) + v_offset;
			elapsedTime += Time.deltaTime;

			// change alpha
			Color color = m_renderer.color;
			// Alpha rises to 0.5 at the midpoint and falls back. Both lerp 0.25 and lerp 0.75 give
			// 0.25.
			if(lerpValue<=0.5f)
			{	
				color.a = lerpValue;
			}
			else
			{
				color.a = (1-lerpValue);
			}
			
			m_renderer.color = color;
			
			yield return null;
		}

		m_renderer.enabled = false;



		InvokeNextPulse();
		

		

	}
}
