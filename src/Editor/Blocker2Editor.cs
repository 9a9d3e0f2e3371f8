/*
 * An editor marker placed between two grid cells, turned to vertical when the cells lie in
 * different rows.
 */
using UnityEngine;

public class Blocker2Editor : MonoBehaviour {

    public int m_row;
    public int m_col;
    
    public int m_row2;
    public int m_col2;

	public bool m_isVertical;

    public void SetPosition() {
        var editorTool = GameObject.Find("EditorTool").GetComponent<EditorTool>();
        var pos1 = editorTool.GetPosFromRowCol(m_row, m_col);
        var pos2 = editorTool.GetPosFromRowCol(m_row2, m_col2);

        // Sits at the midpoint of the two cells. For example, cells (2,3) and (3,3) differ in row,
        // so the marker is rotated -90 degrees and flagged vertical.
        transform.position = Vector3.Lerp(pos1, pos2, 0.5f);
        // Resets the rotation first so that a horizontal pair undoes an earlier vertical turn.
        transform.eulerAngles = new Vector3(0f, 0f, 0f);

		m_isVertical = false;

        if (m_row != m_row2) {
            transform.eulerAngles = new Vector3(0f, 0f, -90f);
			m_isVertical = true;
        }
    }

    void Start () {
	
	}
	
	void Update () {
	
	}
}
