using UnityEngine;

public class SemiTransEditor : MonoBehaviour
{
    public int m_row;                                                       // Row position in the grid
    public int m_col;                                                       // Column position in the grid
    public int m_targetRow;                                                 // Target Row on the grid
    public int m_targetCol;                                                 // Target Column on the grid
    public int m_dir;                                                       // Direction of the connection

    private LineRenderer m_lineRenderer;

    // Sets the direction based on where the transparent insulator has been placed in the grid
    private void SetDir()
    {
        m_dir = 1;

        if (m_col == m_targetCol)
        {
            m_dir = 2;
        }
    }

    // Gives the Insulator its position on the board as per its row and column values
    public void SetPosition()
    {
        EditorTool s_editorScript = GameObject.Find("EditorTool").GetComponent<EditorTool>();
        transform.position = s_editorScript.GetPosFromRowCol(m_row, m_col);

        m_lineRenderer.SetPosition(0, transform.position);

        SetDir();
    }

    // Sets the position of the Line Renderer to be extended towards the given link
    public void SetLineRendererPosition()
    {
        EditorTool s_editorScript = GameObject.Find("EditorTool").GetComponent<EditorTool>();
        m_lineRenderer.SetPosition(1, s_editorScript.GetPosFromRowCol(m_targetRow, m_targetCol));

        SetDir();
    }

    void Awake()
    {
        m_lineRenderer = GetComponent<LineRenderer>();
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
