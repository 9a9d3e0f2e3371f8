using UnityEngine;
using System.Collections;

public class Node : MonoBehaviour
{
    /// <summary>
    /// In world units: a string longer than 8 shakes, and one longer than 10 breaks and loses the
    /// game.
    /// </summary>
    private const float VIBRATION_BEGIN_LENGTH = 8.0f;
    private const float VIBRATION_BREAK_LENGTH = 10.0f;
    /// <summary>
    /// Shared by all nodes. SetVibrating and OnDestroy keep it equal to the number of shaking
    /// strings, so it must not be changed anywhere else.
    /// </summary>
    private static int m_vibratingCount;            // Nodes whose strings are about to break
    public static bool m_vibrating { get { return 0 < m_vibratingCount; } }    // A node's string is about to break
    private bool m_lineVibrating;                   // This node's string is about to break
    private Game m_gameScript;
    [System.NonSerialized]
    public GameObject m_anchorGO;                   // Next link of the string towards the blue charge, null when unhooked
    public int m_row;                               // Row position in the grid
    public int m_col;                               // Column position in the grid
    public int m_redRow;                            // Red Charge Target Row that unhooks the node
    public int m_redCol;                            // Red Charge Target Column that unhooks the node
    public int m_blueRow;                           // Blue Charge Target Row that unhooks the node
    public int m_blueCol;                           // Blue Charge Target Column that unhooks the node
    public int m_redRow_2;                          // Second Red Charge Target Row of a diagonal node
    public int m_redCol_2;                          // Second Red Charge Target Column of a diagonal node
    public int m_blueRow_2;                         // Second Blue Charge Target Row of a diagonal node
    public int m_blueCol_2;                         // Second Blue Charge Target Column of a diagonal node
    public bool m_isDiagonalNode;                   // The previous link is on a diagonal
    public bool m_bulbNode;                         // The node under the bulb
    public int m_nodeIndex = -1;                    // Node Index in the List
    public LineRenderer m_redLine;                  // String towards the anchor, before the bulb node
    public LineRenderer m_blueLine;                 // String towards the anchor, after the bulb node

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
    public void SetRowColParams(RowColParams param)
    {
        m_row = param.row;
        m_col = param.col;
        transform.position = m_gameScript.GetPosFromRowCol(m_row, m_col);
    }

    // Sets the target cells of the charges which unhook the node
    public void SetDisconnectParams(DisconnectParams param)
    {
        m_redRow = param.redRow;
        m_redCol = param.redCol;
        m_blueRow = param.blueRow;
        m_blueCol = param.blueCol;
    }

    // Sets the index of the Node in the list
    public void SetNodeIndex(int index)
    {
        m_nodeIndex = index;
    }

    public void SetAnchor(GameObject anchorGO)
    {
        m_anchorGO = anchorGO;
    }

    // Shows the string to the anchor in red or in blue
    public void SetLine(bool red)
    {
        m_redLine.gameObject.SetActive(red);
        m_blueLine.gameObject.SetActive(!red);
    }

    public void HideLines()
    {
        m_redLine.gameObject.SetActive(false);
        m_blueLine.gameObject.SetActive(false);
    }

    /// <summary>
    /// Called by name, so DestroyLines must keep its name.
    /// </summary>
    public void DestroyLinesDelayed(float delay)
    {
        Invoke("DestroyLines", delay);
    }

    void DestroyLines()
    {
        Destroy(m_redLine.gameObject);
        Destroy(m_blueLine.gameObject);
    }

    public void DestroyNode()
    {
        Destroy(gameObject);
    }

    public IEnumerator MoveLineBreakFX()
    {
        AudioManagerIngame.Instance.StopCableLooping();
        AudioManagerIngame.Instance.PlayCableBreak();

        // Made far off until the first frame places it.
        GameObject lineBreak_GO = (GameObject)Instantiate(Resources.Load("Prefabs/Misc/LineBreakFX"), new Vector3(100, 100, 100), Quaternion.identity);
        float elapsedTime = 0;
        float totalTime = 0.8f;

        Color color = Color.white;
        Vector3 lerpPos = Vector3.zero;
        while (elapsedTime < totalTime)
        {
            if (null != m_anchorGO)
            {
                // Travels from the anchor to this node over 0.8 s, in front of the grid at z -1;
                // with no anchor it stays where it was made. At 0.4 s it sits halfway and the
                // lines are half faded.
                lerpPos = Vector3.Lerp(m_anchorGO.transform.position, transform.position, (elapsedTime / totalTime));
                lerpPos.z = -1f;
                lineBreak_GO.transform.position = lerpPos;
            }

            elapsedTime += Time.deltaTime;
            // Clamped so the last frame draws the lines at exactly zero alpha and the loop ends.
            if (elapsedTime > totalTime)
            {
                elapsedTime = totalTime;
            }

            color.a = 1 - (elapsedTime / totalTime);
            m_redLine.SetColors(color, color);
            m_blueLine.SetColors(color, color);

            yield return null;
        }
        HideLines();
        Destroy(lineBreak_GO);
    }

    // Draws the string to the anchor, shaking while it is about to break
    void UpdateLine(LineRenderer line)
    {
        line.SetPosition(0, transform.position);
        if (m_lineVibrating)
        {
            // The middle vertex jitters within 0.2 units and is pulled towards the camera.
            Vector3 rndDelta = Random.insideUnitSphere * 0.2f;
            rndDelta.z = -0.5f;
            // Needs three vertices; SetVibrating sets the count before this runs with the flag on.
            line.SetPosition(1, (transform.position + m_anchorGO.transform.position) * 0.5f + rndDelta);
            line.SetPosition(2, m_anchorGO.transform.position);
        }
        else
        {
            line.SetPosition(1, m_anchorGO.transform.position);
        }
    }

    void SetVibrating(bool vibrating)
    {
        m_lineVibrating = vibrating;
        // Counted up and down only when the flag changes, so the count stays balanced.
        m_vibratingCount += vibrating ? 1 : -1;
        m_redLine.SetVertexCount(vibrating ? 3 : 2);
        m_blueLine.SetVertexCount(vibrating ? 3 : 2);
    }

    void Awake()
    {
        m_gameScript = GameObject.Find("Game").GetComponent<Game>();
    }

    void Update()
    {
        // Unhooked nodes draw nothing, and strings freeze once the game is won or lost, or while
        // the continue video is shown.
        if (null == m_anchorGO || m_gameScript.m_gameState == Game.GameState.LOST || m_gameScript.m_gameState == Game.GameState.WON || m_gameScript.m_videoContinueShown)
        {
            return;
        }

        UpdateLine(m_redLine);
        UpdateLine(m_blueLine);

        // Strings are drawn every frame, but their length is checked only every third one.
        if (Time.frameCount % 3 != 0)
        {
            return;
        }

        float dist = Vector3.Distance(transform.position, m_anchorGO.transform.position);
        if (dist > VIBRATION_BREAK_LENGTH)
        {
            m_gameScript.m_nodeScriptBreaking = this;
            m_gameScript.GameLost(2, Game.ScoreBoard_Enemy.STRING);
        }
        else if (dist > VIBRATION_BEGIN_LENGTH)
        {
            if (!m_lineVibrating)
            {
                SetVibrating(true);
                AudioManagerIngame.Instance.PlayCableLooping();
            }
        }
        else if (m_lineVibrating)
        {
            SetVibrating(false);
            // The cable sound is shared, so it stops only when no node's string and not the red
            // charge are shaking.
            if (!m_vibrating && !m_gameScript.m_redChargeScript.m_vibrating)
            {
                AudioManagerIngame.Instance.StopCableLooping();
            }
        }
    }

    void OnDestroy()
    {
        // Keeps the shared count right when a node goes while its string shakes.
        if (m_lineVibrating)
        {
            m_vibratingCount--;
        }
    }
}
