/*
 * Returns one of nine fixed tip strings: either a requested one, or the next in a rotation whose
 * position GameProgress stores between calls.
 */
using UnityEngine;

public class Tips : MonoBehaviour {

	const int MAX_TIPS = 9;

	public GameProgress m_gameProgressScript;

	string m_strTip_1 = "Use Spin Wheel to earn hints";
	string m_strTip_2 = "Hairstyle, Eyewear and Costumes are unlocked with levels";
	string m_strTip_3 = "Press Mouse Right Button to change mouse cursor";
	string m_strTip_4 = "Hints will solve the puzzle without losing life";
	string m_strTip_5 = "Use Spin Wheel to earn more spins";
	string m_strTip_6 = "Clear 3 modes with 3 stars to win a Trophy";
	string m_strTip_7 = "Collect hidden photos to unlock an Achievement.";
	string m_strTip_8 = "Extra charge will power up a dead battery";
	string m_strTip_9 = "Use Spin Wheel to get battery charge";

	public string GetTip(int forcedTipNum = 0)
	{
		int tipNum;
		// A nonzero forced number picks that tip without moving the rotation. Otherwise the stored
		// tip is returned and its successor saved: after 9 it wraps to 1, and below level 18
		// reaching 8 also resets to 1, so tips 8 and 9 are skipped. For example, stored 7 at level
		// 10 returns tip 7 and saves 1.
		if (forcedTipNum != 0)
			tipNum = forcedTipNum;
		else {
			tipNum = m_gameProgressScript.GetTipNumber ();
			int nextTip = tipNum + 1;
			if (nextTip > MAX_TIPS || (nextTip == 8 && GameProgress.m_currentLevel < 18))
				nextTip = 1;
			m_gameProgressScript.SetTipNumber (nextTip);
		}
		switch (tipNum) {
		case 1:
			return m_strTip_1;
		case 2:
			return m_strTip_2;
		case 3:
			return m_strTip_3;
		case 4:
			return m_strTip_4;
		case 5:
			return m_strTip_5;
		case 6:
			return m_strTip_6;
		case 7:
			return m_strTip_7;
		case 8:
			return m_strTip_8;
		case 9:
			return m_strTip_9;
		// Numbers outside 1..9, such as a stored 0, return a single space.
		default:
			return " ";
		}
	}
}
