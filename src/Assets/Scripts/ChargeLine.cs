/*
 * Draws one strand of a charge's string to its anchor, scrolling the texture by m_scrollSpeed and
 * re-placing its vertices every Update. Charge switches it between a straight two-point line and a
 * jittery three-point one through ChangeVibrationSpeed. The root object must carry the Charge
 * component.
 */
using UnityEngine;

public class ChargeLine : MonoBehaviour {

    public float m_scrollSpeed = 0.38f;
    public bool m_frontLine = true;
    LineRenderer m_rend;

    GameObject m_chargeGO;
    Charge m_chargeScript;
    /// <summary>
    /// Accumulated texture offset, which keeps growing as time passes.
    /// </summary>
    float m_offset;

    public bool m_fast=false;

    void Start () {
        m_rend = GetComponent<LineRenderer>();
        m_chargeGO = transform.root.gameObject;
        m_chargeScript = m_chargeGO.GetComponent<Charge>();
    }

    void Update () {
        m_offset += (Time.deltaTime * m_scrollSpeed);
        m_rend.material.mainTextureOffset = new Vector2(m_offset, 0);

        SetPoints();
        
    }


    /// <summary>
    /// Does nothing until the charge has an anchor. m_frontLine only reverses the vertex order. In
    /// fast mode the middle vertex sits at the midpoint plus a random offset within 0.2, at z -0.5,
    /// redrawn every frame.
    /// </summary>
    public void SetPoints()
    {
        GameObject anchorGO = m_chargeScript.m_anchorGO;
        if(null == anchorGO)
        {
            return;

        }
        
        if (!m_fast)
        {
            if (m_frontLine)
            {
                m_rend.SetPosition(0, m_chargeGO.transform.position);
                m_rend.SetPosition(1, anchorGO.transform.position);
            }
            else
            {
                m_rend.SetPosition(0, anchorGO.transform.position);
                m_rend.SetPosition(1, m_chargeGO.transform.position);
            }
        }else
        {
            Vector3 rndDelta = UnityEngine.Random.insideUnitSphere* 0.2f;
            rndDelta.z = -0.5f;
            if (m_frontLine)
            {
                m_rend.SetPosition(0, m_chargeGO.transform.position);
                m_rend.SetPosition(2, anchorGO.transform.position);
                m_rend.SetPosition(1, (anchorGO.transform.position + m_chargeGO.transform.position) * 0.5f + rndDelta);
            }
            else
            {
                m_rend.SetPosition(0, anchorGO.transform.position);
                m_rend.SetPosition(2, m_chargeGO.transform.position);
                m_rend.SetPosition(1, (anchorGO.transform.position + m_chargeGO.transform.position) * 0.5f + rndDelta);
            }
        }
    }

    /// <summary>
    /// The vertex count must match what SetPoints writes: three in fast mode, two otherwise.
    /// </summary>
    public void ChangeVibrationSpeed(bool faster)
    {
        m_fast = faster;
        if (faster)
            m_rend.SetVertexCount(3);
        else
            m_rend.SetVertexCount(2);
    }

}
