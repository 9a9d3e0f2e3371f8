/*
 * A SINGLE semiconductor; all its behaviour comes from SemiconductorBase.
 */
using UnityEngine;

public class SemiconductorSingle : SemiconductorBase
{
    public SemiconductorSingle(int row, int col) : base(SemiconductorType.SINGLE, row, col)
    {
    }
}
