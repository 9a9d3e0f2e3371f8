/*
 * Plays the conductors' intro animations one after another and then destroys itself. If the Game
 * has no conductor list, it is destroyed at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ConductorCreator : MonoBehaviour {

	public Game m_gameScript;

	List<ConductorBase> m_listConductors;
	
	void Start () {
		m_listConductors = m_gameScript.m_listConductors;
		
		if (null != m_listConductors)
		{
			StartCoroutine("CreateConductorsWithDelay");
		} else {
			Object.Destroy(gameObject);
		}
	}

	/// <summary>
	/// Waits 0.8 s, then waits 0.1 to 0.2 s after each trigger. With 5 conductors the last intro
	/// starts between 1.2 and 1.6 s. The list is shared with Game and Count is read on every pass.
	/// </summary>
	IEnumerator CreateConductorsWithDelay() {
		yield return new WaitForSeconds(0.8f);

		for (var i = 0; i < m_listConductors.Count; ++i) {
			m_listConductors[i].TriggerIntroAnim();
			yield return new WaitForSeconds(0.1f + Random.Range(0f, 0.1f));
		}

		Object.Destroy(gameObject);
	}
}
