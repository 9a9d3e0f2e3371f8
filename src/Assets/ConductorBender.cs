/*
 * A conductor that stores a bender cell and a target cell alongside its own cell, and turns its
 * object to the given angle after the base class has created it.
 */
using UnityEngine;

public class ConductorBender : ConductorBase
{
    public int m_benderRow;
    public int m_benderCol;

    public int m_targetRow;
    public int m_targetCol;

    public ConductorBender(int row, int col, int benderRow, int benderCol, int targetRow, int targetCol, int angle) : base(ConductorType.BENDER, row, col)
    {
        m_benderRow = benderRow;
        m_benderCol = benderCol;
        m_targetRow = targetRow;
        m_targetCol = targetCol;

        RotateTo(angle);
    }

}
