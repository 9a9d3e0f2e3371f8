using UnityEngine;
using System.Collections.Generic;

public class LoneChargeBase
{
    private const float CHARGE_MAIN_RADIUS = 0.75f;
    private const float m_fieldScaleFactor = 4.4f;
    public LoneChargeType m_type;                                   // Type ( -> STATIC, -> STATIC_VARYING_FIELD) of the Lone Charge
    public int m_row;                                               // Row position in the grid
    public int m_col;                                               // Column position in the grid
    public int m_color;                                             // Color of the Lone Charge (1 -> Red, 2 -> Blue)
    public float m_fieldStrength;                                   // Strength (similar to Radius) of the field around the Lone Charge
    public GameObject m_GO;                                         // GameObject representing the Lone Charge
    public GameObject m_fieldGO;                                    // GameObject representing the field around the Lone Charge
    public Game m_gameScript;                                       // Game Script instance
    private float m_maxRows;                                        // Maximum number of rows available in the grid
    private float m_maxCols;                                        // Maximum number of columns available in the grid

    private ParticleSystem m_particleSystem;                        // Particle System instance


    // Constructor for this class
	public LoneChargeBase(LoneChargeType type, int row, int col, int color, float fieldStrength)
    {
        m_gameScript = GameObject.Find("Game").GetComponent<Game>();
        m_maxRows = m_gameScript.GetMaxRows();
        m_maxCols = m_gameScript.GetMaxColumns();

        m_type = type;
        m_row = row;
        m_col = col;
        m_color = color;

        m_fieldStrength = fieldStrength;

        if (m_color == 1)		// RED
        {
            m_GO = (GameObject)Object.Instantiate(Resources.Load("Prefabs/LoneCharge/lone_red_2"), Vector3.zero, Quaternion.identity);
            m_fieldGO = (GameObject)Object.Instantiate(Resources.Load("LoneChargeRedRingFx02"), Vector3.zero, Quaternion.identity);
        }
        else					// BLUE
        {
            m_GO = (GameObject)Object.Instantiate(Resources.Load("Prefabs/LoneCharge/lone_blue_2"), Vector3.zero, Quaternion.identity);
            m_fieldGO = (GameObject)Object.Instantiate(Resources.Load("LoneChargeBlueRingFx02"), Vector3.zero, Quaternion.identity);
        }
        SetPositions();

        m_particleSystem = m_fieldGO.GetComponent<ParticleSystem>();
        SetFieldScale(m_fieldStrength);
    }

    // Sets the Lone Charge and its Field position as per row and column values
    private void SetPositions()
    {
        Game s_gameScript = GameObject.Find("Game").GetComponent<Game>();
        Vector3 bv3StartPos = s_gameScript.GetTopLeftGrid();
        float fCellSpace = s_gameScript.GetCellSpacing();

        bv3StartPos.x += ((m_col - 1) * fCellSpace);
        bv3StartPos.y -= ((m_row - 1) * fCellSpace);

        m_GO.transform.position = bv3StartPos;
        m_fieldGO.transform.position = bv3StartPos;
    }

    // Sets the radius of the Lone Charge as per 'scale' value
    public void SetFieldScale(float scale)
    {
        m_particleSystem.startSize = scale * m_fieldScaleFactor;
    }

    // When a charge comes within range of the field surrounding the Lone Charge, this function calculates the target positions where the Charges would need to go to avoid the Lone Charge
    public void CheckCollisionWithCharges()
    {
        if (m_gameScript.m_hintsMode)
        {
            return;
        }

        float totalDist, dist;

        foreach (GameObject go in m_gameScript.m_listCharge)
        {
            Charge s_chargeScript = go.GetComponent<Charge>();

            dist = Vector3.Distance(m_GO.transform.position, go.transform.position);

            if (dist < 0.2f)
            {
                m_gameScript.GameLost(s_chargeScript.m_color, Game.ScoreBoard_Enemy.LONE_CHARGE);
                return;
            }

            totalDist = m_fieldStrength * 2 + CHARGE_MAIN_RADIUS;

            if (dist < totalDist)
            {
                if (!s_chargeScript.m_chargeInPushPull)
                {
                    CheckPushPullCharge(go);
                }
            }
        }
    }

    // This function calculates the target positions of the charges so that they move away from the Lone Charge in case of a collosion detected or towards the Lone Charge in the event of no collision detected
    private void CheckPushPullCharge(GameObject chargeGO)
    {
        Charge s_chargeScript = chargeGO.GetComponent<Charge>();

        if (s_chargeScript.m_color != m_color)
        {
            s_chargeScript.m_chargeInPushPull = true;
            s_chargeScript.SetRowColParams(new Charge.RowColParams(m_row, m_col, true));
            AudioManagerIngame.Instance.PlayLoneChargeAttract();
            return;
        }

        float signx = GetSign(s_chargeScript.m_targetCol - m_col);
        float signy = GetSign(s_chargeScript.m_targetRow - m_row);

        int toRow = (int)(s_chargeScript.m_targetRow + signy);
        int toCol = (int)(s_chargeScript.m_targetCol + signx);

        bool isRowInBound = (toRow >= 1) && (toRow <= m_maxRows) ? true : false;
        bool isColInBound = (toCol >= 1) && (toCol <= m_maxCols) ? true : false;

        if (isRowInBound && isColInBound)
        {
            s_chargeScript.m_chargeInPushPull = true;
            s_chargeScript.SetRowColParams(new Charge.RowColParams(toRow, toCol, true));
        }
        else if (isRowInBound || isColInBound)
        {
            if (!isColInBound)
            {
                if (signy == 0f)
                {
                    toRow += 1;

                    if (toRow > m_maxRows)
                    {
                        toRow -= 2;
                    }

                    if (toRow < 1)
                    {
                        return;
                    }
                }

                s_chargeScript.m_chargeInPushPull = true;
                s_chargeScript.SetRowColParams(new Charge.RowColParams(toRow, s_chargeScript.m_col, true));
            }
            else if (!isRowInBound)
            {
                if (signx == 0f)
                {
                    toCol += 1;

                    if (toCol > m_maxCols)
                    {
                        toCol -= 2;
                    }

                    if (toCol < 1)
                    {
                        return;
                    }
                }

                s_chargeScript.m_chargeInPushPull = true;
                s_chargeScript.SetRowColParams(new Charge.RowColParams(s_chargeScript.m_row, toCol, true));     // On edges, the charge is moved towards the center
            }                                                                                                   // In the four corners the charge is not pushed at all
        }

        if (s_chargeScript.m_chargeInPushPull)
        {
            AudioManagerIngame.Instance.PlayLoneChargeRepel();
        }
    }

    // Returns the sign of the number passed
    private static float GetSign(float number)
    {
        if (number < 0.0f)
            return -1;
        else if (number > 0.0f)
            return 1;
        return 0f;
    }

    // Updates every 'x' number of frames to check collision with the charges
    public virtual void Update()
    {
    }

    // When the game is won/lost, destroys the Lone Charge
    public void DestroyLoneCharge()
    {
        if (null != m_GO)
        {
            Object.Destroy(m_fieldGO);
            Object.Destroy(m_GO);
        }

        m_gameScript.m_listLoneCharges.Remove(this);
    }
}

public enum LoneChargeType
{
    STATIC,
    STATIC_VARYING_FIELD
}
