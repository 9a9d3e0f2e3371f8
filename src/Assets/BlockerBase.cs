/*
 * Base of the blockers: finds the Game script, instantiates the given prefab at the origin for
 * subclasses to place, and blocks no cell unless overridden.
 */
using UnityEngine;

public class BlockerBase
{
    public GameObject m_GO;

    protected Game m_GameScript;

    public BlockerBase(string prefabPath)
    {
        m_GameScript = GameObject.Find("Game").GetComponent<Game>();

        m_GO = (GameObject)Object.Instantiate(Resources.Load(prefabPath), Vector3.zero, Quaternion.identity);
    }

    public virtual bool IsBlockingCharge(int row, int col)
    {
        return false;
    }
}
