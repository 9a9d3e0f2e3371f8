/*
 * A TRANSLATOR semiconductor that also keeps a target cell and a direction number, set once by the
 * constructor.
 */
using UnityEngine;

public class SemiconductorTranslator : SemiconductorBase
{
    public int m_targetRow;
    public int m_targetCol;
    public int m_dir;

    public SemiconductorTranslator(int row, int col, int targetRow, int targetCol, int dir) : base(SemiconductorType.TRANSLATOR, row, col)
    {
        m_targetRow = targetRow;
        m_targetCol = targetCol;
        m_dir = dir;
    }
}
