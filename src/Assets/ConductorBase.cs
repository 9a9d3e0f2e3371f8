/*
 * Models one conductor on the game grid. The constructor loads and places a prefab by type, except
 * for BLOCKER, whose subclass builds its own object. Animation triggers run through the cached
 * Animator, and DestroyConductor removes the object and deletes the entry from the game's list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConductorBase
{
    public ConductorType m_type;
    public int m_row;
    public int m_col;

    public GameObject m_GO;

    Game m_GameScript;

    public Animator m_anim;

	float m_lastPassTimestamp;

	public ConductorBase(ConductorType type, int row, int col)
    {
        m_GameScript = GameObject.Find("Game").GetComponent<Game>();

        m_type = type;
        m_row = row;
        m_col = col;

        // Blockers skip this step because ConductorBlocker creates its own filler prefab,
        // positions it and fetches the Animator itself.
        if (type != ConductorType.BLOCKER)
        {
            CreateSpriteByType(type);
            SetPosition();
            
            m_anim = m_GO.GetComponentInChildren<Animator>();
        }

		// Starting the timestamp at construction means no pass animation plays during a
		// conductor's first 2 seconds.
		m_lastPassTimestamp = Time.time;
    }

    /// <summary>
    /// Fires "pass" at most once every 2 s; calls within that window, or with no Animator, are
    /// dropped without updating the timestamp.
    /// </summary>
    public void TryAnimPass() {

		if (Time.time - m_lastPassTimestamp < 2f) {
			return;
		}
        
		if (null == m_anim) {
			return;
		}

        m_anim.SetTrigger("pass");

		m_lastPassTimestamp = Time.time;
    }

	public void TriggerIntroAnim() {
		if (null == m_anim) {
			return;
		}

		m_anim.SetTrigger("intro");
	}

    void CreateSpriteByType(ConductorType type)
    {
        Object prefabToLoad = null;

        if (type == ConductorType.SINGLE)
        {
            prefabToLoad = Resources.Load("Prefabs/Conductor/conductor_single");
        }
        else if (type == ConductorType.TRANSLATOR)
        {
            prefabToLoad = Resources.Load("Prefabs/Conductor/conductor_translator_1");
        }
        else if (type == ConductorType.BENDER)
        {
            prefabToLoad = Resources.Load("Prefabs/Conductor/conductor_bender_1");
        }

        m_GO = (GameObject)Object.Instantiate(prefabToLoad, Vector3.zero, Quaternion.identity);
    }

    public void SetPosition()
    {
        m_GO.transform.position = m_GameScript.GetPosFromRowCol(m_row, m_col);
    }

    /// <summary>
    /// Replaces only the z Euler angle and keeps x and y, so the conductor turns within the 2D
    /// plane.
    /// </summary>
    public void RotateTo(int angle)
    {
        var tmpVec = m_GO.transform.eulerAngles;
        tmpVec.z = angle;
        m_GO.transform.eulerAngles = tmpVec;
    }

    /// <summary>
    /// The game object is destroyed only if one exists, but the conductor is always removed from
    /// the Game's conductor list.
    /// </summary>
    public void DestroyConductor()
    {
        if (null != m_GO)
        {
            Object.Destroy(m_GO);
        }

        m_GameScript.m_listConductors.Remove(this);
    }
}

public enum ConductorType
{
    SINGLE,
    TRANSLATOR,
    BLOCKER,
    BENDER
}
