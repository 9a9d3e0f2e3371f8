/*
 * A blocker over two cells: its object sits midway between them, and it blocks a charge at exactly
 * those two cells.
 */
using UnityEngine;

public class Blocker2 : BlockerBase
{
    int m_row;
    int m_col;
    int m_row2;
    int m_col2;

    public Blocker2(int row, int col, int row2, int col2) : base("Prefabs/Blocker/blocker_2")
    {
        m_row = row;
        m_col = col;
        m_row2 = row2;
        m_col2 = col2;

        // between its two cells, turned when they are one above the other
        m_GO.transform.position = Vector3.Lerp(m_GameScript.GetPosFromRowCol(row, col), m_GameScript.GetPosFromRowCol(row2, col2), 0.5f);
        // For example, cells (2,3) and (3,3) differ in row, so the sprite is turned, while (2,3)
        // and (2,4) leave it flat.
        if (row != row2)
        {
            m_GO.transform.eulerAngles = new Vector3(0f, 0f, -90f);
        }
    }

    public override bool IsBlockingCharge(int row, int col)
    {
        return (row == m_row && col == m_col) || (row == m_row2 && col == m_col2);
    }
}
