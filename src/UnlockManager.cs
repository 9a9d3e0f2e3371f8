/*
 * Sets the lock state of the location and level selection menus from saved progress, which it
 * reads through the GameProgress component. Start runs both passes once, and CheckUnlockAll can be
 * called again to refresh them. Every object is found by a child path string under the two
 * selection roots, so renaming a child in the hierarchy breaks the lookups. Levels are numbered
 * continuously across locations, fifteen per location.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockManager : MonoBehaviour
{
    private const int MAX_LOCATIONS  			= 6; // total number of locations in game
    private const int MAX_LOCATIONS_RELEASED   	= 4; // total number of locations released to user
    private const int MAX_LEVELS_PER_LOCATION	= 15; // total number of levels accessible from each level selection

    public GameObject 	m_locationSelection; // location selection root object
    public GameObject 	m_levelSelection; // level selection object 
    private GameProgress m_gameProgressScript;

	public Image 	 m_threadImage_A1; // display 'material' image i.e. maze thread

	void Awake()
	{
		// Looked up by name in Awake so the reference is ready before Start calls CheckUnlockAll.
		// If no object is named GameProgress, Find returns null and the GetComponent call throws.
		m_gameProgressScript = GameObject.Find("GameProgress").GetComponent<GameProgress>();
	}

	void Start()
	{
		CheckUnlockAll();
	}

	public void CheckUnlockAll()
	{
		CheckUnlockLocations();
		CheckUnlockLevels();
	}

	public void CheckUnlockLocations()
	{
		int locationsUnlocked = m_gameProgressScript.GetLocationsUnlocked();
		// Location 1 has no lock handled here. With locationsUnlocked 3, the locks on locations 2
		// and 3 are hidden and the lock on 4 is shown.
		for (int loc = 2; loc <= MAX_LOCATIONS_RELEASED; loc++) 
		{
			GameObject lockedGO = m_locationSelection.transform.FindChild ("content/location_"+loc+"/lock").gameObject;
			if (locationsUnlocked >= loc) 
			{
				lockedGO.SetActive (false);
			} 
			else 
			{
				lockedGO.SetActive (true);	
			}
		}
	}

	public void CheckUnlockLevels()
	{
		int levelsUnlocked = m_gameProgressScript.GetLevelsUnlocked();
		// Holds the pending thread, the image leading out of the last unlocked level. It is
		// whitened only once the next level turns out to be unlocked.
		Image threadImage = m_threadImage_A1; // maze thread 'material' image
		GameObject levelGO = null; // level in question

		// when player gets first level, set thread material to unlocked - A1
		if (0 <= levelsUnlocked)
		{
			levelGO = m_levelSelection.transform.FindChild ("levels_location_1/content_location_1/b_1").gameObject;
			Button b1 = levelGO.GetComponent<Button>();
			b1.interactable = true;
			threadImage.color = Color.white;			
			threadImage = levelGO.transform.FindChild("thread").gameObject.GetComponent<Image>();
		}

		for (int loc = 1; loc <= MAX_LOCATIONS_RELEASED; loc++) 
		{			
			for (int i = 1; i <= MAX_LEVELS_PER_LOCATION; i++) 
			{
				// set level select to unlocked, when previous level is complete
				levelGO =  m_levelSelection.transform.FindChild("levels_location_"+loc+"/content_location_"+loc+"/"+i).gameObject;
				Button b = levelGO.GetComponent<Button>();

				// For location 2, button 5: (1 * 15) + 5 = 20.
				int levelNum = ((loc - 1) * MAX_LEVELS_PER_LOCATION) + i;

				SetLevelProgressObjectives(levelGO, levelNum); // add location objective images, if any

				if (levelsUnlocked >= levelNum)
				{
					// Unlocking this level whitens the pending thread from the previous level,
					// then this level's own thread becomes pending.
					b.interactable = true;
		
					if (null != threadImage)
					{
						threadImage.color = Color.white;
					}
					
					threadImage = null;
					// The last level of a location has no outgoing thread here, so nothing is
					// pending when the next location starts.
					if (i != MAX_LEVELS_PER_LOCATION) // set 'thread' to unlocked
					{											
						threadImage = levelGO.transform.FindChild("thread").gameObject.GetComponent<Image>();
					}					
				}
				else
				{
					b.interactable = false;
					// Stops at the first locked level. With levelsUnlocked 3, level 4 is disabled,
					// and later levels keep their earlier interactable state and objective icons.
					return;
				}
			}
		}
	}

	/// <summary>
	/// Greys every thread and disables every level button in the released locations, including the
	/// first button. It still refreshes the objective icons from saved progress.
	/// </summary>
	public void ResetLevels ()
	{
		int levelsUnlocked = m_gameProgressScript.GetLevelsUnlocked();
		Image threadImage = m_threadImage_A1; // maze thread 'material' image
		GameObject levelGO = null; // level in question

		levelGO = m_levelSelection.transform.FindChild("levels_location_1/content_location_1/b_1").gameObject;
		Button b1 = levelGO.GetComponent<Button>();
		b1.interactable = false;
		threadImage.color = Color.grey;				
		threadImage = levelGO.transform.FindChild("thread").gameObject.GetComponent<Image>();
		threadImage.color = Color.grey;	
		
		for (int loc = 1; loc <= MAX_LOCATIONS_RELEASED; loc++) 
		{			
			for (int i = 1; i <= MAX_LEVELS_PER_LOCATION; i++) 
			{
				levelGO =  m_levelSelection.transform.FindChild("levels_location_"+loc+"/content_location_"+loc+"/"+i).gameObject;
				Button b = levelGO.GetComponent<Button>();		
				int levelNum = ((loc - 1) * MAX_LEVELS_PER_LOCATION) + i;
				SetLevelProgressObjectives(levelGO, levelNum); // add location objective images, if any
				b.interactable = false;
				
				if (i != MAX_LEVELS_PER_LOCATION) // set 'thread' to grey
				{											
					threadImage = levelGO.transform.FindChild("thread").gameObject.GetComponent<Image>();
					threadImage.color = Color.grey;
				}	
			}
		}
	}

	/// <summary>
	/// Shows the trophy in place of the progress panel only when all three objectives report 3.
	/// Each tick is still set on its own, even while the panel is hidden.
	/// </summary>
	private void SetLevelProgressObjectives(GameObject levelGO, int level)
	{
		int progress1Stars = m_gameProgressScript.GetLevelProgressObjective(level, 1);
		int progress2Stars = m_gameProgressScript.GetLevelProgressObjective(level, 2);
		int progress3Stars = m_gameProgressScript.GetLevelProgressObjective(level, 3);

		GameObject trophy_GO = levelGO.transform.FindChild ("trophy").gameObject;
		GameObject progress_GO = levelGO.transform.FindChild ("progress").gameObject;

		if ((progress1Stars == 3) && (progress2Stars == 3) && (progress3Stars == 3))
		{
			trophy_GO.SetActive (true);
			progress_GO.SetActive (false);
		}
		else
		{
			trophy_GO.SetActive (false);
			progress_GO.SetActive (true);
		}
		
		GameObject tick1_GO = levelGO.transform.FindChild ("progress/progress_1_tick").gameObject;

		if (progress1Stars == 3) {
						tick1_GO.SetActive (true);
				} else {
						tick1_GO.SetActive (false);	
				}
		
		GameObject tick2_GO = levelGO.transform.FindChild ("progress/progress_2_tick").gameObject;

		if (progress2Stars == 3) {
						tick2_GO.SetActive (true);
				} else {
						tick2_GO.SetActive (false);	
				}
		
		GameObject tick3_GO = levelGO.transform.FindChild ("progress/progress_3_tick").gameObject;
		
		if (progress3Stars == 3) {
			tick3_GO.SetActive (true);
		} else {
			tick3_GO.SetActive (false);	
		}
	}
}
