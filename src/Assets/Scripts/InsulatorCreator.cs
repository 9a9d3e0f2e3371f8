using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InsulatorCreator : MonoBehaviour
{
    public Game m_gameScript;                                       // Game script reference
    private List<InsulatorBase> m_listInsulators;                   // List storing all the Insulator (Static + Varying) instances

	// Use this for initialization
	void Start ()
    {
        m_listInsulators = m_gameScript.m_listInsulators;

        if (null != m_listInsulators)
        {
            StartCoroutine("CreateInsulatorsWithDelay");
        }
        else
        {
            Destroy(gameObject);
        }
	}

    // 1 second after the Game Scene is initalized, this thread triggers an intro animation for all the insulators where they fall one by one from above
    IEnumerator CreateInsulatorsWithDelay()
    {
        yield return new WaitForSeconds(1.0f);

        for (int i = 0; i < m_listInsulators.Count; ++i)
        {
            m_listInsulators[i].TriggerIntroAnim();

            yield return new WaitForSeconds(0.16f + Random.Range(0.0f, 0.2f));
        }

        Destroy(gameObject);
    }
}
