/*
 * Chooses what appears when the white screen fires, using a static screen type shared by every
 * instance. Types 1 and 2 show or hide the spin screen and switch the charge objects the opposite
 * way. Types 3 and 4 show or hide the memento screen.
 */
using UnityEngine;

public class Whitescreen : MonoBehaviour 
{
    public SpinsManager m_spinsManager;
    public MementoManager m_mementoManager;
    public GameObject m_whitescreen_GO;
    public GameObject m_chargeRed_GO;
    public GameObject m_chargeBlue_GO;

    /// <summary>
    /// Any other value, including the default 0, makes TriggerContents do nothing.
    /// </summary>
    public static int m_screenType = 0;

    public void TriggerContents()
    {
        if (m_screenType == 1)
        {
            m_chargeRed_GO.SetActive(false);
            m_chargeBlue_GO.SetActive(false);
            m_spinsManager.ShowSpinscreen();
        }
        else if (m_screenType == 2)
        {
            m_chargeRed_GO.SetActive(true);
            m_chargeBlue_GO.SetActive(true);
            m_spinsManager.HideSpinscreen();
        }
        else if (m_screenType == 3)
        {
            m_mementoManager.ShowMementoScreen();
        }
        else if (m_screenType == 4)
        {
            m_mementoManager.HideMementoScreen();
        }
    }

    public void HideWhitescreen()
    {
        m_whitescreen_GO.SetActive(false);
    }   
}
