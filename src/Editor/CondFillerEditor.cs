/*
 * An editor marker for a filler conductor. It holds a grid cell, a type and an angle, and snaps to
 * its cell. Rotation is applied to an object the caller passes in.
 */
using UnityEngine;

public class CondFillerEditor : MonoBehaviour
{
    public int m_row;
    public int m_col;
    public int m_angle = 0;
    public int m_type = 0;

    public void SetPosition()
    {
        var editorTool = GameObject.Find("EditorTool").GetComponent<EditorTool>();
        transform.position = editorTool.GetPosFromRowCol(m_row, m_col);
    }

    /// <summary>
    /// Steps by 90 and resets at exactly 360: 0, 90, 180, 270, 0.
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
    /// Stores any angle unchanged; Rotate later adds 90 to this value.
    /// </summary>
    public void RotateTo(GameObject GO, int angle)
    {
        m_angle = angle;

        var tmpVec = GO.transform.eulerAngles;
        tmpVec.z = m_angle;
        GO.transform.eulerAngles = tmpVec;
    }

    void Start () {
	
	}

    void Update () {
	
	}
}
