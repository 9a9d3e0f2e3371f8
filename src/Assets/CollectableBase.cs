/*
 * Holds the grid cell, spawned object and Game reference of one collectable, and tests its
 * distance to the game's charges. Static fields count the instances created and alternate their
 * frequency.
 */
using UnityEngine;

public class CollectableBase
{
	public static int m_totalCount = 0;

	public CollectableType m_type;
    public int m_row;
    public int m_col;

	public GameObject m_GO;

    public Game m_GameScript;

    public static bool m_frequencyAlternator = false;
    public int m_frequency;

	public CollectableBase(CollectableType type, int row, int col)
    {
		// Static counter, incremented once for each construction.
		m_totalCount++;

		m_GameScript = GameObject.Find("Game").GetComponent<Game>();

        m_type = type;
        m_row = row;
        m_col = col;

        // The static flag flips on every construction, so successive collectables get 4, 3, 4, 3
        // and so on, starting with 4.
        m_frequency = m_frequencyAlternator ? 3 : 4;
        m_frequencyAlternator = !m_frequencyAlternator;

    }

    public void SetPosition() {
        m_GO.transform.position = m_GameScript.GetPosFromRowCol(m_row, m_col);
    }

    /// <summary>
    /// Returns true as soon as any charge is strictly closer than COLLECTABLE_COLLISION_DIST, and
    /// false when there are no charges.
    /// </summary>
    public bool CheckCollisionWithCharges()
    {
        foreach (var charge in m_GameScript.m_listCharge)
        {
            var distance = Vector3.Distance(m_GO.transform.position, charge.transform.position);

            if (distance < m_GameScript.COLLECTABLE_COLLISION_DIST)
            {
                return true;
            }

        }

        return false;
    }

    public virtual void Update() {

    }
}

public enum CollectableType
{
    COLLECTABLE_COLORED
}
