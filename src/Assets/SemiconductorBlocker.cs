/*
 * A BLOCKER semiconductor, shown with the filler prefab; it adds nothing else.
 */
using UnityEngine;

public class SemiconductorBlocker : SemiconductorBase
{
    public SemiconductorBlocker(int row, int col) : base(SemiconductorType.BLOCKER, row, col)
    {
    }
}
