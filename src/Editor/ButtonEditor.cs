/*
 * An editor marker snapped to the world position of its grid cell.
 */
using UnityEngine;

public class ButtonEditor : MonoBehaviour {

    public int m_row;
    public int m_col;

    public void SetPosition() {
        var editorTool = GameObject.Find("EditorTool").GetComponent<EditorTool>();
        transform.position = editorTool.GetPosFromRowCol(m_row, m_col);
    }

    void Start () {
	
	}

	void Update () {
	
	}
}
