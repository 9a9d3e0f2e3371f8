/*
 * An editor marker for a cage. It snaps to its grid cell and holds a colour code and four side
 * objects.
 */
using UnityEngine;

public class CageEditor : MonoBehaviour {

    public int m_row;
    public int m_col;

    public int m_color; // 1 red - 2 blue

    public GameObject m_topGO;
    public GameObject m_bottomGO;
    public GameObject m_leftGO;
    public GameObject m_rightGO;

    public void SetPosition() {
        var editorTool = GameObject.Find("EditorTool").GetComponent<EditorTool>();
        transform.position = editorTool.GetPosFromRowCol(m_row, m_col);
    }

    void Start () {
	
	}
	
	void Update () {
	
	}
}
