using UnityEngine;

public class InsStaticEditor : MonoBehaviour
{
    public int m_row;                                               // Row position in the grid
    public int m_col;                                               // Column position in the grid

    // Gives the Static Insulator its position on the board as per its row and column values
    public void SetPosition()
    {
        // Looks up the EditorTool object by name on every call, so the scene must hold an object
        // named "EditorTool" with that component.
        EditorTool s_editorScript = GameObject.Find("EditorTool").GetComponent<EditorTool>();
        transform.position = s_editorScript.GetPosFromRowCol(m_row, m_col);
    }

	// Use this for initialization
    void Start()
    {

	}
	
	// Update is called once per frame
    void Update()
    {

	}
}
