using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plain class, not a MonoBehaviour, so it gets no Unity callbacks. It owns m_GO and removes itself
/// from Game's m_listInsulators when destroyed.
/// </summary>
public class InsulatorBase
{
    public InsulatorType m_type;            // Type ( -> STATIC, -> TWO_POINT) of the Insulator
    public int m_row;                       // Row position in the grid
    public int m_col;                       // Column position in the grid
    public GameObject m_GO;                 // GameObject representing thwe Insulator
    public Game m_gameScript;               // Game Script instance
    private Animator m_anim;                // Animator instance
    private int m_animType;                 // Animator trigger type
    private float m_angerDetectTImestamp;   // timestamp recorded when a charge was last detected
    private float m_baseDelayAnger;         // Time interval between the angry animation when the charge has been detected

    // Gives the Insulator its position on the board
    private void SetPosition()
    {
        m_GO.transform.position = m_gameScript.GetPosFromRowCol(m_row, m_col);
    }

    public InsulatorBase(InsulatorType type, int row, int col)
    {
        // The scene must hold an object named "Game" with a Game component, because position
        // lookup and all distance checks go through it.
        m_gameScript = GameObject.Find("Game").GetComponent<Game>();
        m_type = type;
        m_row = row;
        m_col = col;

        if (type == InsulatorType.STATIC)
        {
            m_GO = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Insulator/insulator_static"), Vector3.zero, Quaternion.identity);
        }
        else
        {
            // Any type other than STATIC gets the moving prefab.
            m_GO = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Insulator/insulator_moving"), Vector3.zero, Quaternion.identity);
        }

        // Must come after m_gameScript, m_row and m_col are assigned, because SetPosition reads
        // all three.
        SetPosition();

        m_anim = m_GO.GetComponentInChildren<Animator>();
    }

    // Checks the distance between this insulator and the chargew
    public void CheckDistanceWithCharges()
    {
        // No kill or anger checks once the game is won or lost, or while the continue video is
        // shown.
        if ((m_gameScript.m_gameState == Game.GameState.LOST) || (m_gameScript.m_gameState == Game.GameState.WON) || m_gameScript.m_videoContinueShown)
        {
            return;
        }

        int numNear = 0;
        float dist = 0.0f;

        foreach (GameObject go in m_gameScript.m_listCharge)
        {
            dist = Vector3.Distance(m_GO.transform.position, go.transform.position);
            // In hints mode charges pass through. Otherwise the first charge inside collision
            // distance ends the game and the whole check.
            if (!m_gameScript.m_hintsMode && (dist < m_gameScript.INSULATOR_COLLISION_DIST))
            {
                m_gameScript.m_insulatorKiller = this;
                Charge s_chargeScript = go.GetComponent<Charge>();
                m_gameScript.GameLost(s_chargeScript.m_color, Game.ScoreBoard_Enemy.INSULATOR);
                return;
            }
            // The anger band is strictly between the two distances. A charge at exactly
            // INSULATOR_COLLISION_DIST counts as neither colliding nor near.
            if ((dist > m_gameScript.INSULATOR_COLLISION_DIST) && (dist < m_gameScript.INSULATOR_ANGRY_DIST))
            {
                numNear++;
                // m_animType is 0 while idle and 1 while angry. The trigger fires only on entering
                // anger, not every frame.
                if (m_animType == 0)
                {
                    m_animType = 1;
                    m_anim.SetTrigger("angry");
                    m_angerDetectTImestamp = Time.time;
                    // The first growl waits 1.5 to 3 seconds. Later growls use a base of 4, so
                    // they come every 4 to 8 seconds.
                    m_baseDelayAnger = 1.5f;
                }
            }
            else if (m_animType == 1 && dist < m_gameScript.INSULATOR_ANGRY_DIST + 0.3f)
            {
                numNear++;
            }
        }

        if (m_animType == 1)
        {
            // Every charge has left the widened band: return to idle and show a surprise effect
            // that is destroyed after 2 seconds.
            if (numNear == 0)
            {
                m_animType = 0;
                m_anim.SetTrigger("idle");
                AudioManagerIngame.Instance.PlayInsulatorSurprise();

                GameObject goEffect = (GameObject)Object.Instantiate(Resources.Load("InsulatorHuh"), m_GO.transform.position, Quaternion.identity);
                Object.Destroy(goEffect, 2.0f);
            }
            else
            {
                // The threshold is base plus a random share of base. With base 1.5 it falls
                // between 1.5 and 3.0 seconds.
                if (Time.time - m_angerDetectTImestamp > (m_baseDelayAnger + Random.Range(0.0f, m_baseDelayAnger)))
                {
                    m_baseDelayAnger = 4.0f;
                    m_angerDetectTImestamp = Time.time;
                    AudioManagerIngame.Instance.PlayInsulatorAngry();

                    GameObject goEffect = (GameObject)Object.Instantiate(Resources.Load("InsulatorGrr"), m_GO.transform.position, Quaternion.identity);
                    Object.Destroy(goEffect, 2.0f);
                }
            }
        }
    }

    // plays the Insulator's Kill animation when the charge has been detected and kills itw
    public void KillPlayer(int charge)
    {
        // charge is 1-based, so 1 selects m_listCharge[0]. The checks below index both 0 and 1, so
        // the list needs at least two charges.
        GameObject go = m_gameScript.m_listCharge[charge - 1];
        Charge s_chargeScript = m_gameScript.m_listCharge[charge-1].GetComponent<Charge>();

        m_anim.SetTrigger("happy");
        AudioManagerIngame.Instance.PlayInsulatorKill();
        AudioManagerIngame.Instance.PlayInsulatorLaughDelayed(0.6f);

        Object.Instantiate(Resources.Load("InsulatorHaha"), m_GO.transform.position, Quaternion.identity);

        // If the other charge is also inside collision distance, outside hints mode, both charges
        // are flagged to explode.
        if (go == m_gameScript.m_listCharge[0])
        {
            // Checking for insulator collision with the other charge as well
            float dist = Vector3.Distance(m_GO.transform.position, m_gameScript.m_listCharge[1].transform.position);
            if (!m_gameScript.m_hintsMode && (dist < m_gameScript.INSULATOR_COLLISION_DIST))
            {
                m_gameScript.m_bothChargesExplode = true;
            }
        }
        if (go == m_gameScript.m_listCharge[1])
        {
            // Checking for insulator collision with the other charge as well
            float dist = Vector3.Distance(m_GO.transform.position, m_gameScript.m_listCharge[0].transform.position);
            if (!m_gameScript.m_hintsMode && (dist < m_gameScript.INSULATOR_COLLISION_DIST))
            {
                m_gameScript.m_bothChargesExplode = true;
            }
        }
    }

    // When not in Edit mode, every insulator is instantiated with a Intro animation where they fall one by one from the top the Play Area
    public void TriggerIntroAnim()
    {
        if (null != m_anim)
        {
            m_anim.SetTrigger("intro");
        }
    }

    // Updates every 'x' number of frames to check distance from the charges and show the animations as well
    public virtual void Update()
    {
    }

    // When the game is won/lost, destroys the insulator
    public void DestroyInsulator()
    {
        if (null != m_GO)
        {
            Object.Destroy(m_GO);
        }

        // Changes Game's list, so it must not be called while something is iterating
        // m_listInsulators.
        m_gameScript.m_listInsulators.Remove(this);
    }
}

public enum InsulatorType
{
    STATIC,
    TWO_POINT
}
