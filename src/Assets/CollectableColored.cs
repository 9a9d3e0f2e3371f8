/*
 * Spawns one pickup on the level grid whose kind comes from an integer code: 1 and 2 are colored
 * stars, 3 a general star, 4 an invisible coin, 5 volts and 6 to 15 mementos. The constructor
 * loads the prefab, seeds a PlayerPrefs entry for codes 4 to 15 and caches the animator. Update
 * asks CheckColorAndCollisionWithCharges whether a charge is close enough, then awards points and
 * the kind's reward once. Stars, coins and volts are then destroyed and dropped from
 * m_listCollectables, while mementos stay and play a popup animation.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectableColored : CollectableBase {

    public int m_color;
    private int m_points;
    public int m_ID;

    private Animator m_anim;
    private GameObject m_starPick_FX;

    private bool m_pickedAlready = false;

    public CollectableColored(int row, int col, int color, int points) : base(CollectableType.COLLECTABLE_COLORED, row, col)
    {
		// Copied from the base counter at construction; the ID goes into the PlayerPrefs keys
		// below and the progress calls in Update.
		m_ID = CollectableBase.m_totalCount;
        
        m_color = color;
        m_points = points;

        Object prefabToLoad = null;

        if (m_color == 1)
        {
            prefabToLoad = Resources.Load("Prefabs/Collectable/collectable_star_red");
        }

        if (m_color == 2)
        {
            prefabToLoad = Resources.Load("Prefabs/Collectable/collectable_star_blue");
        }

        if (m_color == 3)
        {
            prefabToLoad = Resources.Load("Prefabs/Collectable/collectable_star_general");
        }

        if (m_color == 4)
        {
            prefabToLoad = Resources.Load("Prefabs/Collectable/collectable_coin_invisible");

			// The key is prefix, level, underscore, objective, then ID; it is set to 0 only when
			// absent, so a value stored earlier is kept.
			var STR_KEY = GameProgress.KEY_COIN_INVISIBLE + GameProgress.m_currentLevel + "_" + GameProgress.m_currentObjective + m_ID;

			if (!PlayerPrefs.HasKey(STR_KEY)) {
				PlayerPrefs.SetInt(STR_KEY, 0);
			}
        }

        if (m_color == 5)
        {
            prefabToLoad = Resources.Load("Prefabs/Collectable/collectable_volts");

			var STR_KEY = GameProgress.KEY_COLLECTABLE_VOLTS + GameProgress.m_currentLevel + "_" + GameProgress.m_currentObjective + m_ID;

			if (!PlayerPrefs.HasKey(STR_KEY)) { 
				PlayerPrefs.SetInt(STR_KEY, 0);
			}
        }

        if (m_color >= 6 && m_color <= 15)
        {
			prefabToLoad = Resources.Load("Prefabs/Collectable/collectable_memento");

			// Memento keys carry the level and ID but no objective.
			var STR_KEY = GameProgress.KEY_MEMENTO + GameProgress.m_currentLevel + "_" + m_ID;

			if (!PlayerPrefs.HasKey(STR_KEY)) {
				PlayerPrefs.SetInt(STR_KEY, 0);
			}
        }

        m_GO = (GameObject)Object.Instantiate(prefabToLoad, Vector3.zero, Quaternion.identity);

        SetPosition();

		// Only star codes get an animator and the pick effect that RemoveCollectable later
		// detaches.
		if (m_color <= 3)
		{
			m_anim = m_GO.GetComponentInChildren<Animator>();
			m_starPick_FX = m_GO.transform.FindChild("StarPickFx").gameObject;
		}

		if (m_color >= 6 && m_color <= 15)
		{
			// Codes 6 to 15 map to sprites M1 to M10, e.g. code 8 loads Memento/M3.
			var mementoNum = m_color - 5;
			
			var strMementoResPath = "Memento/M" + mementoNum;
			
			var mementoSrptCompt = m_GO.GetComponentInChildren<SpriteRenderer>();
			mementoSrptCompt.sprite = Resources.Load<Sprite>(strMementoResPath);
			
			m_anim = m_GO.GetComponentInChildren<Animator>();
		}
    }

    /// <summary>
    /// True when a charge lies closer than COLLECTABLE_COLLISION_DIST; for codes 1 and 2 it must
    /// also share the color, so a red (1) item near only a blue charge gives false. The matching
    /// charge, or for other codes the last close one, gets its spin triggered.
    /// </summary>
    private bool CheckColorAndCollisionWithCharges()
    {
        var returnValue = false;
        Charge charge = null;

        foreach (var chargeGO in m_GameScript.m_listCharge)
        {
            var distance = Vector3.Distance(m_GO.transform.position, chargeGO.transform.position);

            if (distance < m_GameScript.COLLECTABLE_COLLISION_DIST)
            {
                charge = chargeGO.GetComponent<Charge>();
                returnValue = true;

                if (m_color <= 2)
                {
                    returnValue = false;

                    if (charge.m_color == m_color)
                    {
                        returnValue = true;
                        break;
                    }
                        
                }
            }
        }

        if (returnValue) {
            charge.TriggerSpin();
        }

        return returnValue;
    }

    public void RemoveCollectable()
    {
        if (null != m_starPick_FX)
        {
            var tmpPos = m_GO.transform.position;
            
            // Unparenting first keeps the effect alive when m_GO is destroyed below; it removes
            // itself after 2.5 seconds.
            m_starPick_FX.transform.parent = null;
            m_starPick_FX.transform.position = tmpPos;
            m_starPick_FX.SetActive(true);
            
            Object.Destroy(m_starPick_FX, 2.5f);
        }

        DestroyCollectable();
    }

    /// <summary>
    /// Destroys the object and drops its list entry; DestroyCollectableGOOnly leaves the entry in
    /// place.
    /// </summary>
    public void DestroyCollectable()
    {
        Object.Destroy(m_GO);
        m_GameScript.m_listCollectables.Remove(this);
    }

	public void DestroyCollectableGOOnly() {
		Object.Destroy(m_GO);
	}

	/// <summary>
	/// The 2 second delay lets the hide animation play; the list entry is kept.
	/// </summary>
	public void RemoveMemento() {

		m_anim.SetTrigger("hide");

		Object.Destroy(m_GO, 2f);
	}

    void InvokeRemoveCollectable()
    {
        m_GameScript.m_listCollectables.Remove(this);
    }

    public override void Update()
    {
        // The pickup test runs only on frames divisible by m_frequency, e.g. every third frame
        // when it is 3.
        if (Time.frameCount % m_frequency != 0) return;

        // Mementos remain in the list after pickup, so this flag stops them being awarded again.
        if (m_pickedAlready)
        {
            return;
        }

        if (CheckColorAndCollisionWithCharges() == false)
        {
            return;
        }

        m_pickedAlready = true;

        m_GameScript.m_points += m_points;

        if (m_color == 4)
        {
            GameProgress.m_spinCollected = true;

            AudioManagerIngame.Instance.PlayCollectable(2);
            // Coins grant one extra spin and record the pickup under level, objective and ID.
            m_GameScript.m_gameProgressScript.AddSpinsLeftBy(1);
            m_GameScript.m_gameProgressScript.SetInvisibleCoinCollected(GameProgress.m_currentLevel, GameProgress.m_currentObjective, m_ID);

            var vecToMove = m_GO.transform.position + new Vector3(0, 0.6f, 0);
			var spwheelPickGO = (GameObject)GameObject.Instantiate(Resources.Load("SpinwheelPickFx"), vecToMove, Quaternion.identity);

			GameObject.Destroy(spwheelPickGO, 2f);

            RemoveCollectable();
        } else if (m_color == 5) {

			AudioManagerIngame.Instance.PlayCollectable(4);

			// Volts add 2 to the charger total and record the pickup per level, objective and ID.
			m_GameScript.m_menuIngameScript.UpdateTotalChargerBy(2);

			m_GameScript.m_gameProgressScript.SetVoltCollected(GameProgress.m_currentLevel, GameProgress.m_currentObjective, m_ID);

	        var vecToMove = m_GO.transform.position + new Vector3(0, 0.6f, 0);
			var voltagePickGO = (GameObject)GameObject.Instantiate(Resources.Load("VoltagePickFx"), vecToMove, Quaternion.identity);

			GameObject.Destroy(voltagePickGO, 2f);

			RemoveCollectable();
		} else if (m_color >= 6 && m_color <= 15) {

			GameProgress.m_achievementDone = true;

			m_GameScript.m_gameProgressScript.SetMementoPicked(1);
			AudioManagerIngame.Instance.PlayCollectable(3);
			
			m_GameScript.m_gameProgressScript.SetMementoCollected(GameProgress.m_currentLevel, m_ID);
			// The memento number is the code minus 5, matching the sprite chosen in the
			// constructor; the item is not removed here.
			m_GameScript.m_gameProgressScript.SetMementoStatus(m_color - 5, 2);
	        
			m_anim.SetTrigger("popup");
		} else if (m_color <= 3) {

			AudioManagerIngame.Instance.PlayCollectable(1);

			m_GameScript.UpdateStarsCollected();

			RemoveCollectable();
		}
    }

	public void TryAnimateIdle() {
		if (null != m_anim) {
			if (m_color <= 3) {
				// The range gives 0 to 99: 0 to 33 picks idle_4, 34 to 66 idle_2, 67 to 99 idle_3.
				var randValue = Random.Range(0, 100);
				if (randValue <= 33) {
					m_anim.SetTrigger("idle_4");
				}
				else if (randValue > 33 && randValue <= 66) {
					m_anim.SetTrigger("idle_2");
				}
				else {
					m_anim.SetTrigger("idle_3");
				}
			}
		}
	}

	public void TriggerIntroAnim() {
		if (null != m_anim) {
			if (m_color <= 3) {
				m_anim.SetTrigger("intro");
			}
		}
	}
}
