/*
 * An editor marker for a translator conductor, drawn as a two-point line from its own cell (0) to
 * its target cell (1). The LineRenderer is cached in Awake so the position setters work right
 * after instantiation. Rotation uses the same 90-degree cycle as the other conductor editors and
 * is applied to an object the caller passes in.
 */
using UnityEngine;

public class CondTransEditor : MonoBehaviour
{
    public int m_row;
    public int m_col;

    public int m_targetRow;
    public int m_targetCol;
    public int m_angle = 0;

    LineRenderer m_lineRenderer;

    /// <summary>
    /// Moves the marker to its cell and pins the line start there; the target end is updated
    /// separately by SetLineRendererPosition.
    /// </summary>
    public void SetPosition()
    {
        var editorTool = GameObject.Find("EditorTool").GetComponent<EditorTool>();
        transform.position = editorTool.GetPosFromRowCol(m_row, m_col);
        m_lineRenderer.SetPosition(0, transform.position);
    }

    public void SetLineRendererPosition()
    {
        var editorTool = GameObject.Find("EditorTool").GetComponent<EditorTool>();
        m_lineRenderer.SetPosition(1, editorTool.GetPosFromRowCol(m_targetRow, m_targetCol));
    }

    /// <summary>
    /// Cycles 0, 90, 180, 270, 0, wrapping only when the sum equals 360.
    /// </summary>
    public void Rotate(GameObject GO)
    {
        m_angle += 90;

        if (m_angle == 360)
        {
            m_angle = 0;
        }

        var tmpVec = GO.transform.eulerAngles;
        tmpVec.z = m_angle;
        GO.transform.eulerAngles = tmpVec;
    }

    public void RotateTo(GameObject GO, int angle)
    {
        m_angle = angle;

        var tmpVec = GO.transform.eulerAngles;
        tmpVec.z = m_angle;
        GO.transform.eulerAngles = tmpVec;
    }

    void Awake()
    {
        m_lineRenderer = GetComponent<LineRenderer>();
    }

    void Start () {
	
	}
	
	void Update () {
	
	}
}
