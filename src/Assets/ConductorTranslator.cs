/*
 * A conductor that stores a target cell and turns to the given angle after the base class has
 * placed it.
 */
using UnityEngine;

public class ConductorTranslator : ConductorBase
{
    public int m_targetRow;
    public int m_targetCol;

    public ConductorTranslator(int row, int col, int targetRow, int targetCol, int angle) : base(ConductorType.TRANSLATOR, row, col)
    {
        m_targetRow = targetRow;
        m_targetCol = targetCol;

        RotateTo(angle);
    }
}
