/*
 * A blocker over the 2x2 square that runs from its row and column to row+1, col+1, with its object
 * centred between those two corner cells.
 */
using UnityEngine;

public class Blocker4 : BlockerBase
{
    int m_row;
    int m_col;

    public Blocker4(int row, int col) : base("Prefabs/Blocker/blocker_4")
    {
        m_row = row;
        m_col = col;

        m_GO.transform.position = Vector3.Lerp(m_GameScript.GetPosFromRowCol(row, col), m_GameScript.GetPosFromRowCol(row + 1, col + 1), 0.5f);
    }

    // the 2x2 cells from its row and column
    public override bool IsBlockingCharge(int row, int col)
    {
        // For example, a blocker at (4,6) blocks (4,6), (4,7), (5,6) and (5,7).
        return row >= m_row && row <= m_row + 1 && col >= m_col && col <= m_col + 1;
    }
}
