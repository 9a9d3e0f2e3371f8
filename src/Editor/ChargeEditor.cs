/*
 * Draws a line in the editor from a charge to its anchor and colours it by length. A separate
 * method moves the charge to a grid cell.
 */
using UnityEngine;

public class ChargeEditor : MonoBehaviour {
    
    const float VIBRATION_BEGIN_LENGTH = 8f;
    const float VIBRATION_BREAK_LENGTH = 10f;

    LineRenderer m_lineRenderer;

    public GameObject m_anchorGO;

    public int m_row;
    public int m_col;
    public int m_color;

    public class RowColParams
    {
        public int row;
        public int col;

        public RowColParams(int row, int col)
        {
            this.row = row;
            this.col = col;
        }
    }

    /// <summary>
    /// Takes row and column as one object, stores both and moves the charge to that cell.
    /// </summary>
    void SetRowColParams(RowColParams param)
    {
        m_row = param.row;
        m_col = param.col;

        var editorTool = GameObject.Find("EditorTool").GetComponent<EditorTool>();
        transform.position = editorTool.GetPosFromRowCol(m_row, m_col);
    }

    /// <summary>
    /// Green up to 8 units, orange above 8 and below 10, red from 10. For example, a length of 9
    /// turns orange.
    /// </summary>
    void SetColorByLength()
    {
        var dist = Vector3.Distance(transform.position, m_anchorGO.transform.position);

        var clr = Color.green;

        if (dist >= VIBRATION_BREAK_LENGTH)
        {
            clr = Color.red;
        }
        else if (dist > VIBRATION_BEGIN_LENGTH)
        {
            clr = new Color(1f, 0.5f, 0f);
        }

        m_lineRenderer.SetColors(clr, clr);
    }

    void Start () {
        m_lineRenderer = GetComponent<LineRenderer>();
    }
	
    void Update()
    {
        // Update is skipped until Start has cached the LineRenderer and an anchor is assigned.
        if (null != m_lineRenderer && null != m_anchorGO)
        {
            m_lineRenderer.SetPosition(0, transform.position);
            m_lineRenderer.SetPosition(1, m_anchorGO.transform.position);

            SetColorByLength();
        }
    }
}
