using UnityEngine;

public class InsVaryEditor : MonoBehaviour
{
    public int m_row;                                               // Row position in the grid
    public int m_col;                                               // Column position in the grid
    public int m_targetRow;                                         // Target Row on the grid
    public int m_targetCol;                                         // Target Column on the grid
    public float m_speed = 0.5f;                                    // Moving speed of the Varying Insulator
    public float m_waitTime = 1.0f;                                 // Time taken during waiting
    private LineRenderer m_lineRenderer;

    // Gives the Varying Insulator its position on the board as per its row and column values
    public void SetPosition()
    {
        EditorTool s_editorScript = GameObject.Find("EditorTool").GetComponent<EditorTool>();
        transform.position = s_editorScript.GetPosFromRowCol(m_row, m_col);
        m_lineRenderer.SetPosition(0, transform.position);
    }

    // Sets the end point of the Line Renderer that extends towards the Target
    public void SetLineRendererPosition()
    {
        EditorTool s_editorScript = GameObject.Find("EditorTool").GetComponent<EditorTool>();
        m_lineRenderer.SetPosition(1, s_editorScript.GetPosFromRowCol(m_targetRow, m_targetCol));
    }

    void Awake()
    {
        m_lineRenderer = GetComponent<LineRenderer>();
    }

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
    }
}
