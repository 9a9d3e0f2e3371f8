using UnityEngine;

public class InsulatorStatic : InsulatorBase
{
    // Number of frame intervals after which distance check for the charges is done
    private const int COLLISION_CHECK_FREQUENCY = 3;

    // Constructor for this type of insulator
	public InsulatorStatic(int row, int col): base(InsulatorType.STATIC, row, col)
    {
	}

    // Calls the base class method for checking distance from the chargs every 'x' interval of frames
    public override void Update ()
    {
        if (Time.frameCount % COLLISION_CHECK_FREQUENCY == 0)
        {
            CheckDistanceWithCharges();
        }
    }
}
