using UnityEngine;
using System.Collections.Generic;

public class InsulatorTwoPoint : InsulatorBase
{
    // Number of frame intervals after which distance check for the charges is done
    private const int COLLISION_CHECK_FREQUENCY = 1;

    private enum STATE
    {
        MOVING,
        WAITING
    }
    STATE m_state;                                                      // STATE instance
    float m_lerp;                                                       // Float storing the value required to interpolate between the start and target point when moving
    Vector3 m_startPoint;                                               // Start point to move towards
    Vector3 m_targetPoint;                                              // Target point to move towards
    List<Vector3> m_listPath;                                           // List of two target point to move between in a cycle
    float m_speed;                                                      // Moving speed .. a value based on which the lerp value is decided
    float m_waitedTime;                                                 // Time waited till now when the insulator has reached a destination
    float m_totalWaitTime;                                              // Total time to wait when the insulator has reached a target point towards which it had to move
    int m_inPointNumber;                                                // Target point towards which the insulator is currently moving
    private float m_startTime;                                          // Time when the game was started

    // Constructor for this type of insulator
	public InsulatorTwoPoint(int row, int col, int targetRow, int targetCol, float speed, float waitTime): base(InsulatorType.TWO_POINT, row, col)
    {
        m_speed = speed;
        m_lerp = 0.0f;
        m_totalWaitTime = waitTime;

        m_listPath = new List<Vector3>();
        m_listPath.Add(m_GO.transform.position);
        m_listPath.Add(m_gameScript.GetPosFromRowCol(targetRow, targetCol));

        m_state = STATE.MOVING;
        m_inPointNumber = 0;
        SetLerpPoints();

        m_startTime = Time.time;            // Setting the time at which the game was started for this insulator
    }

    // Sets the start point and the target point between which to move
    private void SetLerpPoints()
    {
        m_startPoint = m_GO.transform.position;

        if (m_inPointNumber == m_listPath.Count - 1)
        {
            m_targetPoint = m_listPath[0];
        }
        else
        {
            m_targetPoint = m_listPath[m_inPointNumber + 1];
        }
    }

    // Moves the insulator between the two target points in a continuous cycle and checks the distance between the insulator and charges every 'x' number of frame intervals
    public override void Update()
    {
        if (Time.time - m_startTime < 1.0f)                 // Wait for 1 second at the start of the game
        {
            return;
        }

        if (m_state == STATE.MOVING)
        {
            m_lerp += m_speed * Time.deltaTime;

            if (m_lerp > 1.0f)
            {
                m_lerp = 1.0f;
            }

            m_GO.transform.position = Vector3.Lerp(m_startPoint, m_targetPoint, m_lerp);

            if (m_lerp == 1.0f)
            {
                m_inPointNumber++;                                                      // Target point after every movement is completed

                if (m_inPointNumber == m_listPath.Count)
                {
                    m_inPointNumber = 0;
                }

                m_waitedTime = 0.0f;
                m_state = STATE.WAITING;                                                // State set to waiting after movement has been completed
            }
        }
        else if (m_state == STATE.WAITING)                                              
        {
            m_waitedTime += Time.deltaTime;

            if (m_waitedTime > m_totalWaitTime)                                         // Check if the total wait time has been crossed
            {
                m_lerp = 0.0f;

                m_state = STATE.MOVING;

                SetLerpPoints();
            }
        }

        if (Time.frameCount % COLLISION_CHECK_FREQUENCY == 0)
        {
            CheckDistanceWithCharges();
        }
    }
}
