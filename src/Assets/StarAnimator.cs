/*
 * Plays the collectables' intro and idle animations. Start keeps a reference to the game's own
 * list, so removals during play show up here. The coroutine waits one second, fires each item's
 * intro 0.25 seconds apart with an entry sound for stars, then idles a random item every 3 to 6
 * seconds until the game is won or lost or the list empties.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StarAnimator : MonoBehaviour {

    public Game m_gameScript;

    List<CollectableBase> m_listCollectables;

    void Start () {

        m_listCollectables = m_gameScript.m_listCollectables;

        if (null != m_listCollectables)
        {
            StartCoroutine("AnimateStarRandomly");
        }

    }

    IEnumerator AnimateStarRandomly() {

        yield return new WaitForSeconds(1f);

        for (var i = 0; i < m_listCollectables.Count; ++i) {
            var tmpCollectable = (CollectableColored)m_listCollectables[i];
            tmpCollectable.TriggerIntroAnim();

            if (tmpCollectable.m_color <= 3) {
                AudioManagerIngame.Instance.PlayStarEntry();
            }

            yield return new WaitForSeconds(0.25f);
        }

        while (true) {
			if (m_gameScript.m_gameState == Game.GameState.LOST || m_gameScript.m_gameState == Game.GameState.WON) {
				yield break;
			}

			if (m_listCollectables.Count == 0) {
				yield break;
			}

            var tmpCollectable = (CollectableColored) m_listCollectables[Random.Range(0, m_listCollectables.Count)];
            tmpCollectable.TryAnimateIdle();

            yield return new WaitForSeconds(3f + Random.Range(0f, 3f));
        }
    }
}
