/*
 * Builds a button and a separate cage from prefabs in Resources, placing each at the world
 * position the Game component computes for its row and column, and keeps the cage's four side
 * children. UnlockCage removes the cage, greys the button, plays a sound and clears every cage
 * object in the Game's CageOnly list; DestroyCage removes only the button.
 */
using UnityEngine;

public class ButtonCage
{
    ///////////////////////////////////////
    // vars
    // the button object
    private GameObject m_buttonGO;
    
    // the cage around the button
    private GameObject m_cageGO;
    
    public int m_buttonRow;
    public int m_buttonCol;
    
    public int m_cageRow;
    public int m_cageCol;
    
    public int m_chargeColor;
    
    public bool m_cageUnlocked;

    private Game m_gameScript;
    
    public GameObject m_topGO;
    public GameObject m_rightGO;
    public GameObject m_bottomGO;
    public GameObject m_leftGO;
    
    public ButtonCage(int buttonRow, int buttonCol, int cageRow, int cageCol, int chargeColor)
    {
        // Needs a scene object named Game that carries a Game component; otherwise the Find or
        // GetComponent result is null and the next use throws.
        m_gameScript = GameObject.Find("Game").GetComponent<Game>();
        
        m_buttonRow = buttonRow;
        m_buttonCol = buttonCol;
        
        m_cageRow = cageRow;
        m_cageCol = cageCol;
        
        m_chargeColor = chargeColor;
        
        {
            m_cageUnlocked = false;
            
            Object prefabBtn = Resources.Load("Prefabs/Cage/button");
            m_buttonGO = (GameObject)GameObject.Instantiate(prefabBtn, Vector3.zero, Quaternion.identity);
            
            m_buttonGO.transform.position = m_gameScript.GetPosFromRowCol(m_buttonRow, m_buttonCol);
            
            Object prefabCage = Resources.Load("Prefabs/Cage/cage");
            m_cageGO = (GameObject)GameObject.Instantiate(prefabCage, Vector3.zero, Quaternion.identity);
            
            m_cageGO.transform.position = m_gameScript.GetPosFromRowCol(m_cageRow, m_cageCol);
            
            // Each side must be a direct child with exactly this name, or .gameObject throws on
            // the null that Find returns.
            m_topGO = m_cageGO.transform.Find("top").gameObject;
            m_rightGO = m_cageGO.transform.Find("right").gameObject;
            m_bottomGO = m_cageGO.transform.Find("bottom").gameObject;
            m_leftGO = m_cageGO.transform.Find("left").gameObject;
        }
    }
    
    public void UnlockCage()
    {
        {
            Object.Destroy( m_cageGO );
            m_cageUnlocked = true;
            
            m_buttonGO.renderer.material.SetColor( "_Color", Color.grey );
            
            AudioManagerIngame.Instance.PlayCageOpen();
            
            foreach( CageOnly cage in m_gameScript.m_listCageOnly )
            {
                // Each effect object is destroyed after two seconds, while the CageOnly entries
                // stay in the list holding destroyed objects.
                GameObject goEffect = (GameObject)GameObject.Instantiate( Resources.Load( "CageGridFx" ), cage.m_GO.transform.position, Quaternion.identity );
                Object.Destroy( goEffect, 2.0f );
                Object.Destroy( cage.m_GO );
            }
        }
    }
    ///////////////////////////////////////
    // remove the button object
    public void DestroyCage()
    {
        // Unity's overloaded comparison also treats an already destroyed button as null, so a
        // repeated call does nothing.
        if (null != m_buttonGO) 
        {
            Object.Destroy( m_buttonGO );
        }
    }
}
