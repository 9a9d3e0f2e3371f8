/*
 * A semiconductor on the grid: the constructor loads the prefab matching its type, puts it at its
 * cell through Game, and keeps the first Animator found on the object or its children. Animation
 * triggers are skipped when there is no Animator. DestroySemiconductor removes the scene object
 * and this entry from Game's semiconductor list.
 */
using UnityEngine;

public class SemiconductorBase
{
    public SemiconductorType m_type;
    public int m_row;
    public int m_col;

    public GameObject m_GO;

    Game m_GameScript;

    public Animator m_anim;

    public SemiconductorBase(SemiconductorType type, int row, int col)
    {
        m_GameScript = GameObject.Find("Game").GetComponent<Game>();

        m_type = type;
        m_row = row;
        m_col = col;

        CreateSpriteByType(type);
        SetPosition();

        // This also checks the object itself, so it is null only when neither the object nor its
        // children have an Animator.
        m_anim = m_GO.GetComponentInChildren<Animator>();
    }

    // "idle", "left", "right", "center", "top", "bottom" or "no_dir", as the charge passes through
    public void TryAnimateDirection(string animName)
    {
        if (null == m_anim)
        {
            return;
        }

        m_anim.SetTrigger(animName);
    }

    public void TriggerIntroAnim()
    {
        if (null == m_anim)
        {
            return;
        }

        m_anim.SetTrigger("intro");
    }

    void CreateSpriteByType(SemiconductorType type)
    {
        Object prefabToLoad = null;

        if (type == SemiconductorType.SINGLE)
        {
            prefabToLoad = Resources.Load("Prefabs/Semiconductor/semiconductor_single");
        }
        else if (type == SemiconductorType.TRANSLATOR)
        {
            prefabToLoad = Resources.Load("Prefabs/Semiconductor/semiconductor_translator");
        }
        else if (type == SemiconductorType.BLOCKER)
        {
            // BLOCKER is shown with the filler prefab.
            prefabToLoad = Resources.Load("Prefabs/Semiconductor/semiconductor_filler");
        }

        m_GO = (GameObject)Object.Instantiate(prefabToLoad, Vector3.zero, Quaternion.identity);
    }

    public void SetPosition()
    {
        // Call this again after changing m_row or m_col to move the object to the new cell.
        m_GO.transform.position = m_GameScript.GetPosFromRowCol(m_row, m_col);
    }

    public void DestroySemiconductor()
    {
        if (null != m_GO)
        {
            Object.Destroy(m_GO);
        }

        m_GameScript.m_listSemiconductors.Remove(this);
    }
}

public enum SemiconductorType
{
    SINGLE,
    TRANSLATOR,
    BLOCKER
}
