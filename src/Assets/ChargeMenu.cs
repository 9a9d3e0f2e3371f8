/*
 * Slides a UI panel between stored anchored positions, and plays a tap animation with a voice line
 * when a charge is clicked. The MoveTo methods record the page and start the MoveToPosition
 * coroutine, while SetPosition jumps to a position at once.
 */
using UnityEngine;
using System.Collections;

public class ChargeMenu : MonoBehaviour {

	public RectTransform m_rect;
	public Animator m_anim;

	public enum PAGE {
		MAIN,
		STORE
	}
	private PAGE m_page;

	public Vector2 m_mainPos;
	public Vector2 m_storePos;
	public Vector2 m_locationPos;

	public bool m_posDefault = true;
	
	/// <summary>
	/// Eases from the position held at the start to targetPos over 0.5 s with smoothstep
	/// t*t*(3-2t); for example t = 0.25 gives about 0.156. Clamping the elapsed time makes the last
	/// frame land exactly on targetPos.
	/// </summary>
	public IEnumerator MoveToPosition(Vector2 targetPos) {

		float elapsedTime = 0;
		float totalTime = 0.5f;

		var startPos = m_rect.anchoredPosition;
		float lerpValue = 0;
		
		while (elapsedTime < totalTime) {
			elapsedTime += Time.deltaTime;
			if (elapsedTime > totalTime) {
				elapsedTime = totalTime;
			}
			
			lerpValue = elapsedTime / totalTime;
			lerpValue = lerpValue * lerpValue * (3f - 2f * lerpValue);
			
			m_rect.anchoredPosition = Vector2.Lerp(startPos, targetPos, lerpValue);
			yield return null;
		}
	}

	public void SetPosition(Vector2 targetPos) {

		m_rect.anchoredPosition = targetPos;
	}

	public void SetAnim(string strAnim) {
		if (null == m_anim) {
			return;
		}

		m_anim.SetTrigger(strAnim);
	}

	public void OnClickCharge(int chargeColor) {

		if (null == m_anim) {
			return;
		}

		// Ignores a tap while layer 0 is in a transition or still playing either tap state, so a
		// running tap animation is not restarted.
		AnimatorStateInfo currentAnimProp = m_anim.GetCurrentAnimatorStateInfo(0);
		if (m_anim.IsInTransition(0) || currentAnimProp.IsName("anim_charge_tap_1") || currentAnimProp.IsName("anim_charge_tap_2")) {
			return;
		}

		// With int arguments Random.Range returns 0 to 99, so 0 to 50 (51 of 100 values) picks
		// tap_1.
		float randValue = UnityEngine.Random.Range(0, 100);
		if (randValue <= 50) {
			m_anim.SetTrigger("tap_1");
		}
		else {
			m_anim.SetTrigger("tap_2");
		}

		AudioManagerMenu.Instance.PlayChargeVoice(chargeColor);
	}

	public void MoveToMainPosition() {
		
		m_page = PAGE.MAIN;
		StartCoroutine(MoveToPosition(m_mainPos));
	}

	public void MoveToStorePosition() {
		
		m_page = PAGE.STORE;
		StartCoroutine(MoveToPosition(m_storePos));
	}

	public void MoveToLocationPosition() {
		
		m_page = PAGE.STORE;
		StartCoroutine(MoveToPosition(m_locationPos));
	}
}
