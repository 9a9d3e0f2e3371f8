/*
 * Plays the spin-wheel entry sound through the menu audio manager.
 */
using UnityEngine;

public class SpinEntrySoundPlayer : MonoBehaviour {

	public void PlaySpinWheelEntry()
	{
		AudioManagerMenu.Instance.PlaySpinwheelEntry();
	}
}
