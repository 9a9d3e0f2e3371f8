/*
 * Creates a lone cage from the same prefab ButtonCage uses, placed at the Game's world position
 * for its row and column, and keeps its four side children. ButtonCage.UnlockCage destroys m_GO
 * for each instance in the Game's list.
 */
using UnityEngine;

public class CageOnly 
{
    public GameObject m_GO;
    
    public int m_row;
    public int m_col;
    
    public int m_color;
    
    private Game m_gameScript;
    
    public GameObject m_topGO;
    public GameObject m_rightGO;
    public GameObject m_bottomGO;
    public GameObject m_leftGO;
    
    public CageOnly(int row, int col, int color)
    {
        m_gameScript = GameObject.Find("Game").GetComponent<Game>();
        
        m_row = row;
        m_col = col;
        
        m_color = color;
        
        {
            Object prefabCage = Resources.Load("Prefabs/Cage/cage");
            m_GO = (GameObject)GameObject.Instantiate(prefabCage, Vector3.zero, Quaternion.identity);
            
            m_GO.transform.position = m_gameScript.GetPosFromRowCol(m_row, m_col);

            // These lookups need direct children named exactly top, right, bottom and left.
            m_topGO = m_GO.transform.Find("top").gameObject;
            m_rightGO = m_GO.transform.Find("right").gameObject;
            m_bottomGO = m_GO.transform.Find("bottom").gameObject;
            m_leftGO = m_GO.transform.Find("left").gameObject;
        }
    }
}
