using UnityEngine;

public class LoneChargeStatic : LoneChargeBase
{
    // Number of frame intervals after which the LoneChargeStatic class checks for collosion with the charges
	private const int COLLISION_CHECK_FREQUENCY = 3;

    // Constructor for this type of Lone Charge
    public LoneChargeStatic(int row, int col, int color, float fieldStrength) : base (LoneChargeType.STATIC, row, col, color, fieldStrength)
    {
    }

    // Checks for collision with charges every 'x' number of frames
    public override void Update ()
    {
        if (0 == (Time.frameCount % COLLISION_CHECK_FREQUENCY))
        {
            CheckCollisionWithCharges();
        }
    }
}
