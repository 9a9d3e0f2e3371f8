/*
 * A blocker conductor that builds its own filler object, because the base constructor skips sprite
 * creation for BLOCKER. Type 0 loads the angle filler, type 1 loads the line filler, and only type
 * 1 takes the angle.
 */
using UnityEngine;

public class ConductorBlocker : ConductorBase {

	public ConductorBlocker(int row, int col, int angle, int type) : base(ConductorType.BLOCKER, row, col)
    {
        CreateFillerByType(type);
        SetPosition();

		if (type == 1) {
			RotateTo(angle);
		}
    }

    void CreateFillerByType(int type)
    {
        Object prefabToLoad = null;

        if (type == 0)
        {
            prefabToLoad = Resources.Load("Prefabs/Conductor/conductor_filler_angle");
        }

		if (type == 1) {
			prefabToLoad = Resources.Load("Prefabs/Conductor/conductor_filler_line_1");
		}
		
        m_GO = (GameObject)Object.Instantiate(prefabToLoad, Vector3.zero, Quaternion.identity);
		// The Animator is fetched here because the base constructor only caches it for non-blocker
		// types.
		m_anim = m_GO.GetComponentInChildren<Animator>();
    }
}
