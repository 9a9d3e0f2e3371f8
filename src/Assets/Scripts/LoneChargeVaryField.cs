using UnityEngine;

public class LoneChargeVaryField : LoneChargeBase
{
    private const int COLLISION_CHECK_FREQUENCY = 4;                            // Number of frame intervals after which the LoneChargeVaryField class checks for collosion with the charges
    private float m_fieldStrengthStart;                                         // Initial strength of the Lone Charges' Field
    private float m_fieldStrengthTarget;                                        // Target strength to interpolate towards
    private float m_fieldPingPong;                                              // Ping Pong where the Field would move between m_fieldStrengthStart and m_fieldStrengthTarget


    // Constructor for this type of charge
	public LoneChargeVaryField(int row, int col, int color, float fieldStrengthStart, float fieldStrengthTarget): base (LoneChargeType.STATIC_VARYING_FIELD, row, col, color, fieldStrengthStart)
    {
        m_fieldStrengthStart = fieldStrengthStart;
        m_fieldStrengthTarget = fieldStrengthTarget;
    }

    // This function interpolates between m_fieldStrengthStart + m_fieldStrengthTarget
	private void VaryFieldStrength()
    {
        m_fieldPingPong += (Time.deltaTime * 0.1f);

        m_fieldStrength = m_fieldStrengthStart + (Mathf.PingPong(m_fieldPingPong, (m_fieldStrengthTarget - m_fieldStrengthStart)));

        SetFieldScale(m_fieldStrength);
    }

    // Updates the data to vary the strength of the Field and checks for collision with the charges
    public override void Update ()
    {
        VaryFieldStrength();
        if (0 == (Time.frameCount % COLLISION_CHECK_FREQUENCY))
        {
            CheckCollisionWithCharges();
        }
    }
}
