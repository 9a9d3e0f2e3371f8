/*
 * An editor marker centred on a 2x2 block of grid cells.
 */
using UnityEngine;

public class Blocker4Editor : MonoBehaviour {

    public int m_row;
    public int m_col;

    public void SetPosition() {
        var editorTool = GameObject.Find("EditorTool").GetComponent<EditorTool>();
        var pos1 = editorTool.GetPosFromRowCol(m_row, m_col);
        // The midpoint between the cell and its diagonal neighbour (row+1, col+1) is the centre of
        // the four cells.
        var pos2 = editorTool.GetPosFromRowCol(m_row + 1, m_col + 1);

        transform.position = Vector3.Lerp(pos1, pos2, 0.5f);
    }

    void Start () {
	
	}
	
	void Update () {
	
	}
}
