/*
 * An editor marker for a bender conductor whose three-point line runs from its own cell (0) to the
 * bender cell (1) to the target cell (2). Awake creates and registers two point markers for those
 * cells, and the setters move them. OnDestroy removes the markers with the editor object.
 */
using UnityEngine;

public class CondBendEditor : MonoBehaviour
{
    public int m_row;
    public int m_col;

    public int m_benderRow;
    public int m_benderCol;
    public int m_targetRow;
    public int m_targetCol;
    public int m_angle = 0;

    private LineRenderer m_lineRenderer;
    public GameObject m_point1_GO;
    public GameObject m_point2_GO;

    /// <summary>
    /// Needs m_lineRenderer, which Awake sets before this can run.
    /// </summary>
    public void SetPosition()
    {
        var editorTool = GameObject.Find("EditorTool").GetComponent<EditorTool>();
        transform.position = editorTool.GetPosFromRowCol(m_row, m_col);
        m_lineRenderer.SetPosition(0, transform.position);
    }

    /// <summary>
    /// Updates the middle vertex and moves the first point marker to the same cell.
    /// </summary>
    public void SetLineRendererBenderPosition()
    {
        var editorTool = GameObject.Find("EditorTool").GetComponent<EditorTool>();
        m_lineRenderer.SetPosition(1, editorTool.GetPosFromRowCol(m_benderRow, m_benderCol));

        SetPoint1Pos();
    }

    /// <summary>
    /// Updates the end vertex and moves the second point marker to the same cell.
    /// </summary>
    public void SetLineRendererTargetPosition()
    {
        var editorTool = GameObject.Find("EditorTool").GetComponent<EditorTool>();
        m_lineRenderer.SetPosition(2, editorTool.GetPosFromRowCol(m_targetRow, m_targetCol));

        SetPoint2Pos();
    }

    /// <summary>
    /// Steps the stored angle by 90 and wraps only when it reaches exactly 360, cycling 0, 90, 180,
    /// 270, 0 from a multiple of 90. The result is applied to the passed object's z rotation, not
    /// to this transform.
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

    /// <summary>
    /// Sets the angle without wrapping, so a later Rotate continues from this value.
    /// </summary>
    public void RotateTo(GameObject GO, int angle)
    {
        m_angle = angle;

        var tmpVec = GO.transform.eulerAngles;
        tmpVec.z = m_angle;
        GO.transform.eulerAngles = tmpVec;
    }

    /// <summary>
    /// Done in Awake so that the LineRenderer and both markers exist right after instantiation,
    /// before any setter is called.
    /// </summary>
    void Awake()
    {
        m_lineRenderer = GetComponent<LineRenderer>();

		Object prefabToLoad = Resources.Load("PrefabsEditor/point_1");
        m_point1_GO = (GameObject)GameObject.Instantiate(prefabToLoad, Vector3.zero, Quaternion.identity);

        prefabToLoad = Resources.Load("PrefabsEditor/point_2");
        m_point2_GO = (GameObject)GameObject.Instantiate(prefabToLoad, Vector3.zero, Quaternion.identity);

        var editorTool = GameObject.Find("EditorTool").GetComponent<EditorTool>();
        // Both markers are registered with the EditorTool's list.
        editorTool.AddCondBenderPointToList(m_point1_GO);
        editorTool.AddCondBenderPointToList(m_point2_GO);
    }

    public void SetPoint1Pos() {
        var editorTool = GameObject.Find("EditorTool").GetComponent<EditorTool>();
        m_point1_GO.transform.position = editorTool.GetPosFromRowCol(m_benderRow, m_benderCol);
    }

    public void SetPoint2Pos() {
        var editorTool = GameObject.Find("EditorTool").GetComponent<EditorTool>();
        m_point2_GO.transform.position = editorTool.GetPosFromRowCol(m_targetRow, m_targetCol);
    }

    void Start () {
	
	}

    void Update () {
	
	}

    /// <summary>
    /// DestroyImmediate removes the markers in the same call, so they do not remain after this
    /// object.
    /// </summary>
    void OnDestroy()
    {
        GameObject.DestroyImmediate(m_point1_GO);
        GameObject.DestroyImmediate(m_point2_GO);
    }
}
