/*
 * A conductor with no extra data; the base constructor loads and places its prefab.
 */
using UnityEngine;

public class ConductorSingle : ConductorBase
{
    public ConductorSingle(int row, int col) : base(ConductorType.SINGLE, row, col)
    {
    }
}
