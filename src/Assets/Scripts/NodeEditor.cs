using UnityEngine;

public class NodeEditor : MonoBehaviour
{
    /// <summary>
    /// Distances to the anchor in world units: up to 8 green, above 8 and below 10 orange, 10 or
    /// more red.
    /// </summary>
    private const float VIBRATION_BEGIN_LENGTH = 8.0f;
    private const float VIBRATION_BREAK_LENGTH = 10.0f;
    private LineRenderer m_lineRenderer;
    public GameObject m_anchorGO;                   // Anchor of the Node
    public int m_row;                               // Row position in the grid
    public int m_col;                               // Column position in the grid
    public int m_redRow;                            // Red Charge Target Row position in the grid
    public int m_redCol;                            // Red Charge Target Column position in the grid
    public int m_blueRow;                           // Blue Charge Target Row position in the grid
    public int m_blueCol;                           // Blue Charge Target Column position in the grid
    public GameObject m_redMarkerGO;                // Red Direction Marker
    public GameObject m_blueMarkerGO;               // Blue Direction Marker
    public int m_nodeIndex = -1;                    // Node Index in the List

    // Which direction marker, as the color that UpdateParamsByAngle takes
    public static class MARKER_ID
    {
        /// <summary>
        /// UpdateParamsByAngle treats any color other than RED as blue.
        /// </summary>
        public const int RED = 1;
        public const int BLUE = 2;
    }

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

    public class DisconnectParams
    {
        public int redRow;
        public int redCol;
        public int blueRow;
        public int blueCol;

        public DisconnectParams(int redRow, int redCol, int blueRow, int blueCol)
        {
            this.redRow = redRow;
            this.redCol = redCol;
            this.blueRow = blueRow;
            this.blueCol = blueCol;
        }
    }

    // Give the node its row and column and sets its position accordingly
    private void SetRowColParams(RowColParams param)
    {
        m_row = param.row;
        m_col = param.col;
        EditorTool s_editorScript = GameObject.Find("EditorTool").GetComponent<EditorTool>();
        transform.position = s_editorScript.GetPosFromRowCol(m_row, m_col);
    }

    // Sets the target points towards which the charges will move on the grid when the game starts
    private void SetDisconnectParams(DisconnectParams param)
    {
        m_redRow = param.redRow;
        m_redCol = param.redCol;
        m_blueRow = param.blueRow;
        m_blueCol = param.blueCol;
    }

    // Sets the index of the Node in the list
    private void SetNodeIndex(int index)
    {
        m_nodeIndex = index;
    }

    // When a direction marker is dragged, this sets the target positions of charges according to the dragged angle of the direction marker
    public void UpdateParamsByAngle(int color, float angle)
    {
        // Angle is rounded to ensure that there are four unique angle values (0, 90, 180, 270)
        angle = Mathf.Round(angle);

        // Converted to radians from degrees
        float doubleRadian = angle * Mathf.Deg2Rad;

        // Target direction vector according to the angle of dragging
        Vector3 bv3Marker = new Vector3(0.4f * Mathf.Cos(doubleRadian), 0.4f * Mathf.Sin(doubleRadian), 0.0f);

        // Target Row/Col for Red Charge
        if (angle == 0.0f)
        {
            // Only 0, 90, 180 and 270 after rounding change a target. Any other angle, for example
            // 45 or -90, moves the marker but keeps the previous target.
            if (color == MARKER_ID.RED)
            {
                m_redRow = m_row;
                m_redCol = m_col + 1;
            }
            else
            {
                m_blueRow = m_row;
                m_blueCol = m_col + 1;
            }
        }

        if (angle == 90.0f)
        {
            if (color == MARKER_ID.RED)
            {
                // At 90 degrees the marker moves up (sin is +0.4) while the row decreases, so rows
                // count downward. 270 gives row + 1 for the same reason.
                m_redRow = m_row - 1;
                m_redCol = m_col;
            }
            else
            {
                m_blueRow = m_row - 1;
                m_blueCol = m_col;
            }
        }

        if (angle == 180.0f)
        {
            if (color == MARKER_ID.RED)
            {
                m_redCol = m_col - 1;
                m_redRow = m_row;
            }
            else
            {
                m_blueCol = m_col - 1;
                m_blueRow = m_row;
            }
        }

        if (angle == 270.0f)
        {
            if (color == MARKER_ID.RED)
            {
                m_redRow = m_row + 1;
                m_redCol = m_col;
            }
            else
            {
                m_blueRow = m_row + 1;
                m_blueCol = m_col;
            }
        }

        // set the direction vectors on the red and blue markers
        if (color == MARKER_ID.RED)
        {
            // Only the local position changes, 0.4 units from the node centre. For example 90
            // degrees gives (0, 0.4, 0). The marker's rotation is left as it is.
            m_redMarkerGO.transform.localPosition = bv3Marker;
        }
        else
        {
            m_blueMarkerGO.transform.localPosition = bv3Marker;
        }
    }

    // On GameScene, generates the red and blue direction markers as well as points them towards the required direction
    private void CreateDirectionMarkers()
    {
        EditorTool s_editorScript = GameObject.Find("EditorTool").GetComponent<EditorTool>();

        // Red Direction Marker
        Vector3 bv3MarkerRed = s_editorScript.GetPosFromRowCol(m_redRow, m_redCol);
        // The marker sits 20% of the way from the node to its target cell.
        Vector3 bv3NodeRed = Vector3.Lerp(transform.position, bv3MarkerRed, 0.2f);

        m_redMarkerGO = (GameObject)Instantiate(Resources.Load("Prefabs/Node/node_dir_red"), bv3NodeRed, Quaternion.identity);
        Vector3 bv3diffRed = bv3MarkerRed - transform.position;
        // Atan2 returns -180 to 180 degrees, so a target straight to the right gives 0. The
        // marker's X axis is turned toward the target.
        float rotateZRed = Mathf.Atan2(bv3diffRed.y, bv3diffRed.x) * Mathf.Rad2Deg;
        m_redMarkerGO.transform.Rotate(0, 0, rotateZRed);

        // Blue Direction Marker
        Vector3 bv3MarkerBlue = s_editorScript.GetPosFromRowCol(m_blueRow, m_blueCol);
        Vector3 bv3NodeBlue = Vector3.Lerp(transform.position, bv3MarkerBlue, 0.2f);

        m_blueMarkerGO = (GameObject)Instantiate(Resources.Load("Prefabs/Node/node_dir_blue"), bv3NodeBlue, Quaternion.identity);
        Vector3 bv3diffBlue = bv3MarkerBlue - transform.position;
        float rotateZBlue = Mathf.Atan2(bv3diffBlue.y, bv3diffBlue.x) * Mathf.Rad2Deg;
        m_blueMarkerGO.transform.Rotate(0, 0, rotateZBlue);

        // Set both markers Active
        m_redMarkerGO.SetActive(true);
        m_blueMarkerGO.SetActive(true);

        // Make them as Children of the Node
        m_redMarkerGO.transform.parent = gameObject.transform;
        m_blueMarkerGO.transform.parent = gameObject.transform;
    }

    // On GameScene, sets the color of the connectors as per their distance from the anchor
    private void SetColorByLength()
    {
        float fDist = Vector3.Distance(transform.position, m_anchorGO.transform.position);

        Color col = Color.green;

		if(fDist >= VIBRATION_BREAK_LENGTH)
        {
            col = Color.red;
        }
		else if(fDist > VIBRATION_BEGIN_LENGTH)
        {
            col = new Color(1.0f, 0.5f, 0.0f);
        }

        m_lineRenderer.SetColors(col, col);
    }

	// Use this for initialization
	void Start ()
    {
        // The red and blue targets must already be set before Start, because the markers are aimed
        // from them here.
        CreateDirectionMarkers();
        m_lineRenderer = GetComponent<LineRenderer>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Nothing is drawn until Start has fetched the LineRenderer and an anchor has been
        // assigned.
        if ((null != m_lineRenderer) && (null != m_anchorGO))
        {
            m_lineRenderer.SetPosition(0, transform.position);
            m_lineRenderer.SetPosition(1, m_anchorGO.transform.position);
            SetColorByLength();
        }
    }
}
