using UnityEngine;

public class LoneStaticEditor : MonoBehaviour
{
    public int m_row;                                               // Row position in the grid
    public int m_col;                                               // Column position in the grid
    public int m_color;                                             // Color of the Lone Charge (1 -> Red, 2 -> Blue)
    public float m_fieldStrength;                                   // Strength (similar to Radius) of the field around the Lone Charge

    // Gives the Lone Static Charge its position on the board as per its row and column values
    public void SetPosition()
    {
        EditorTool s_editorScript = GameObject.Find("EditorTool").GetComponent<EditorTool>();
        transform.position = s_editorScript.GetPosFromRowCol(m_row, m_col);
    }

    // Sets the size of the Field around the charge as per 'scale' value
    public void SetFieldScale(float scale)
    {
        transform.localScale = new Vector3(scale, scale, 0.0f);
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
