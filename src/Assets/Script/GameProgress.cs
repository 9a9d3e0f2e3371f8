/*
 * Keeps the game's saved progress and settings in PlayerPrefs, and holds per-session state in
 * static fields that outlive scene loads. The first instance to wake persists and later copies
 * destroy themselves. On that first wake the object either seeds every default through FirstRun
 * and ResetGame, when the run counter key is absent, or increments the counter. The public methods
 * are thin accessors over string keys; numbered keys are built by appending level, objective, item
 * or set numbers to a prefix. Because PlayerPrefs.GetInt returns 0 for a missing key, any counter
 * or flag that was never written reads as 0.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GameProgress : MonoBehaviour {

	/// <summary>
	/// Value the static current location, level and objective fields start with before any level is
	/// chosen.
	/// </summary>
	private const int NOT_EXISTING_KEY = 0;
	/// <summary>
	/// ResetGame writes progress and objective keys for levels 1 through this count.
	/// </summary>
	private const int MAX_LEVELS = 90;
	/// <summary>
	/// Pack counts: ResetGame clears pack indices 0 to count minus one, so hair uses 0 to 6.
	/// </summary>
	private const int MAX_HAIR = 7;
	private const int MAX_EYE = 6;
	private const int MAX_NECK = 6;
	private const long CHARGE_NOTIFICATION_DELAY = 86400;
	public bool m_restrictLaunches = false;

	/// <summary>
	/// ResetGame copies this into the static m_contentSliderLevelPos; Vector3 is a struct, so the
	/// static gets its own copy.
	/// </summary>
	Vector3 m_sliderPosDefault = new Vector3( 27, 4091, 0);

	/// <summary>
	/// PlayerPrefs key names; the ones ending in "_" are prefixes that get a number appended before
	/// use.
	/// </summary>
	string KEY_RUN_COUNT					= "run_count";
	string KEY_LOCATIONS_UNLOCKED		 	= "locations_unlocked";
	string KEY_LEVELS_UNLOCKED 				= "levels_unlocked";
	string KEY_LEVEL_PROGRESS	 			= "level_progress_";
	string KEY_LEVEL_PROGRESS_OBJECTIVE	 	= "level_progress_objective_";
	string KEY_TOTAL_STARS_COLLECTED 		= "total_stars_Collected";
	string KEY_TOTAL_COINS_COLLECTED 		= "total_coins_collected";
	string KEY_TOTAL_TROPHIES_COLLECTED		= "total_trophies_collected";
	string KEY_HINTS_LEFT 					= "hints_left";

	string KEY_MALE_HAIR 					= "male_hair";
	string KEY_MALE_EYE						= "male_eye";
	string KEY_MALE_NECK					= "male_neck";
	
	string KEY_FEMALE_HAIR					= "female_hair";
	string KEY_FEMALE_EYE 					= "female_eye";
	string KEY_FEMALE_NECK 					= "female_neck";

	/// <summary>
	/// Pack keys get the pack index appended, for example "hair_pack_bought_3".
	/// </summary>
	string KEY_HAIR_PACK_BOUGHT				= "hair_pack_bought_";
	string KEY_EYE_PACK_BOUGHT				= "eye_pack_bought_";
	string KEY_NECK_PACK_BOUGHT				= "neck_pack_bought_";

	string KEY_LEVEL_PLAYING 				= "level_playing";
	string KEY_LEVEL_REPLAYING 				= "level_replaying";
	string KEY_LEVEL_REPLAY_COUNT 			= "level_replay_count";

	string KEY_BATTERY_CHARGER				= "battery_charger";
	string KEY_SPINS_LEFT					= "spins_left";

	string KEY_LEVEL_SET_UNLOCKED			= "level_set_unlocked_";
	string KEY_MEMENTO_STATUS				= "memento_status";

	string KEY_SFX_STATUS					= "sfx_status";
	string KEY_MUSIC_STATUS					= "music_status";

	string KEY_TUTORIAL_STAGE				= "tutorial_stage";
	string KEY_NEW_LOCATION_UNLOCKED		= "new_location_unlocked";
	string KEY_MEMENTO_PICKED				= "memento_picked";

	string KEY_PREVIOUS_LEVEL_OF_SET		= "previous_level_of_set";
	string KEY_NEW_LEVEL_UNLOCKED			= "new_level_unlocked";

	string KEY_TIP_NUMBER					= "tip_number";

	string KEY_FB_LOGGED_ONCE				= "fb_logged_once";
	string KEY_GPG_LOGGED_ONCE				= "gpg_logged_once";

	string KEY_REVIEW_LATER					= "review_later";

	string KEY_NOTIF_ID_MISSING_CHARGE		= "notif_id_missing_charge";

	string KEY_SCOREBOARD_SHOW_COUNT		= "scoreboard_show_count";

	/// <summary>
	/// These statics are shared by every instance and survive scene loads, but nothing in this
	/// class writes them to PlayerPrefs, so they reset on each launch.
	/// </summary>
	public static bool m_justUnlockedObjectives = false;
	public static Vector3 m_contentSliderLevelPos = new Vector3( 27, 4091, 0);

	/// <summary>
	/// Singleton guard: true once the first instance has run Awake, so later copies destroy
	/// themselves.
	/// </summary>
	private static bool bObjectExists = false;



	public static bool bFromGame = false;
	public static int m_currentLocation = NOT_EXISTING_KEY;
	public static int m_currentLevel = NOT_EXISTING_KEY;
	public static int m_currentObjective = NOT_EXISTING_KEY;
	public static bool m_startWithHints = false;

	/// <summary>
	/// Public so that other code can build keys of its own on these prefixes.
	/// </summary>
	public static string KEY_DATE_TIME			= "date_time";
	public static string KEY_COIN_INVISIBLE		= "coin_invisible";
	public static string KEY_MEMENTO				= "memento";
	public static string KEY_BATTERY_CHARGED_ONCE	= "battery_charged_once";
	public static string KEY_COLLECTABLE_VOLTS 	= "collectable_volts";

	public static bool m_achievementDone = false;
	public static bool m_spinCollected = false;

	

	public static string KEY_CURSOR_NUMBER 		= "cursor_number";

	void ChargeNotification() {
	}

	/// <summary>
	/// Only the first instance runs the first-run or run-count logic and stays alive; later copies
	/// only destroy themselves.
	/// </summary>
	void Awake() {
		if( !bObjectExists ) {
			ChargeNotification();
			CheckFIrstRunOfGame();

			// Keeps this object across scene changes, so the statics and the guard flag refer to
			// one living instance.
			DontDestroyOnLoad(gameObject);
            bObjectExists = true;
			// The new-level flag is cleared on every launch, so it only reports unlocks made in
			// the current session.
			PlayerPrefs.SetInt(KEY_NEW_LEVEL_UNLOCKED, 0);
		}
		else {
			// Removes a duplicate that a reloaded scene created while the first instance still
			// exists.
			Destroy(gameObject);
		}
	}
	

	void Start ()
	{
		// A missing key reads as 0, so the check below can only fire after the counter has been
		// written.
		int run_count = PlayerPrefs.GetInt( KEY_RUN_COUNT );
		// With restriction on, a launch whose stored count is above 15, that is the 16th or later,
		// starts the popup coroutine with argument 15.
		if( m_restrictLaunches && run_count > 15 )
		{
			Debug.Log("Launch restricted!");
			StartCoroutine( PopupWindow.Instance.ShowPopup( 15 ) );
		}
	}

	/// <summary>
	/// The presence of the run counter key marks the first launch, since ResetGame always writes
	/// it.
	/// </summary>
	private void CheckFIrstRunOfGame()
	{
		// Check if key EXISTS
		if(!PlayerPrefs.HasKey( KEY_RUN_COUNT )) {

			// FIRST RUN then reset and set all default
			FirstRun();
		} else {

			// Increment KEY_RUN_COUNT
			int runCount = PlayerPrefs.GetInt( KEY_RUN_COUNT );
			// Example: a stored count of 4 becomes 5 on this launch; Start then reads the new
			// value.
			PlayerPrefs.SetInt( KEY_RUN_COUNT, runCount + 1);
		}
	}
		
	/// <summary>
	/// Sound, music and cursor values are written after ResetGame because its DeleteAll would erase
	/// them; the cursor number ResetGame kept is 0 on a fresh install, and it is set to 1 here.
	/// </summary>
	private void FirstRun() {
		PlayerPrefs.SetInt(KEY_REVIEW_LATER, 0);
		// Initialzation
		ResetGame();
		
		// sound
		PlayerPrefs.SetInt( KEY_SFX_STATUS, 1 ); // on
		
		// music
		PlayerPrefs.SetInt(KEY_MUSIC_STATUS, 1); // on

		// Cursor Number
		PlayerPrefs.SetInt(KEY_CURSOR_NUMBER, 1);
	}

	/// <summary>
	/// Wipes every stored key and rewrites the starting defaults, keeping only the cursor number.
	/// It also resets the static slider position but leaves the other statics unchanged.
	/// </summary>
	public void ResetGame() {
		int cursor_number = PlayerPrefs.GetInt(KEY_CURSOR_NUMBER);

		// DeleteAll also removes keys that are not rewritten below, such as sound and music
		// status, per-item coin, volt and memento flags, and the saved date.
		PlayerPrefs.DeleteAll();

		PlayerPrefs.SetInt(KEY_CURSOR_NUMBER, cursor_number);

		// start the game
		PlayerPrefs.SetInt( KEY_RUN_COUNT, 1);
		
		// Locations
		PlayerPrefs.SetInt(KEY_LOCATIONS_UNLOCKED, 1);
		
		// Levels
		PlayerPrefs.SetInt(KEY_LEVELS_UNLOCKED, -1);
		// Every level from 1 to 90 starts at progress value 1.
		for( int iCtr = 1; iCtr <= MAX_LEVELS; iCtr++ )
		{
			// Not done and unlocked
			PlayerPrefs.SetInt(KEY_LEVEL_PROGRESS + iCtr.ToString(), 1);
		}
		
		// Level Objectives
		for( int iCtr = 1; iCtr <= MAX_LEVELS; iCtr++ )
		{
			// Three objectives per level give keys such as "level_progress_objective_12_3", 270 in
			// all.
			for( int jCtr = 1; jCtr <= 3; jCtr++ )
			{
				PlayerPrefs.SetInt(KEY_LEVEL_PROGRESS_OBJECTIVE + iCtr.ToString() + "_" + jCtr.ToString(), 0);
			}
		}

		// Total Stars collected
		PlayerPrefs.SetInt(KEY_TOTAL_STARS_COLLECTED, 0);

		// Total Coins collected
		PlayerPrefs.SetInt(KEY_TOTAL_COINS_COLLECTED, 500);

		// Total Trophies collected
		PlayerPrefs.SetInt(KEY_TOTAL_TROPHIES_COLLECTED, 0);

		// Hints left
		PlayerPrefs.SetInt(KEY_HINTS_LEFT, 3);



		// Hair
		PlayerPrefs.SetInt(KEY_MALE_HAIR, 0);
		PlayerPrefs.SetInt(KEY_MALE_EYE, 0);
		PlayerPrefs.SetInt(KEY_MALE_NECK, 0);

		PlayerPrefs.SetInt(KEY_FEMALE_HAIR, 0);
		PlayerPrefs.SetInt(KEY_FEMALE_EYE, 0);
		PlayerPrefs.SetInt(KEY_FEMALE_NECK, 0);

		// Hair Packs
		for( int iCtr = 0; iCtr < MAX_HAIR; iCtr++ )
		{
			// Marks each pack index as not bought; the eye and neck loops below do the same for
			// their own counts.
			PlayerPrefs.SetInt(KEY_HAIR_PACK_BOUGHT + iCtr.ToString(), 0);
		}

		// Eye Packs
		for( int iCtr = 0; iCtr < MAX_EYE; iCtr++ )
		{
			PlayerPrefs.SetInt(KEY_EYE_PACK_BOUGHT + iCtr.ToString(), 0);
		}

		// Neck Packs
		for( int iCtr = 0; iCtr < MAX_NECK; iCtr++ )
		{
			PlayerPrefs.SetInt(KEY_NECK_PACK_BOUGHT + iCtr.ToString(), 0);
		}



		// Init all necessary variables
		SaveCurrentDateTime();
		// -1 is stored as the level-playing value right after a reset.
		PlayerPrefs.SetInt(KEY_LEVEL_PLAYING, -1);

		PlayerPrefs.SetInt(KEY_BATTERY_CHARGER, 3);
		PlayerPrefs.SetString(KEY_LEVEL_REPLAYING, "a_1");
		PlayerPrefs.SetInt(KEY_LEVEL_REPLAY_COUNT, 0);
		PlayerPrefs.SetInt(KEY_BATTERY_CHARGED_ONCE, 0);

		PlayerPrefs.SetInt(KEY_SPINS_LEFT, 1);

		// Level sets unlocking, 1 = unlocked, 0 = locked
		for( int iCtr = 1; iCtr <= 7; iCtr++ )
		{
			// Level sets 1 to 7 start at 0, which the comment above defines as locked.
			PlayerPrefs.SetInt(KEY_LEVEL_SET_UNLOCKED + iCtr.ToString(), 0);
		}
		
		// Memento
		for( int iCtr = 1; iCtr <= 10; iCtr++ )
		{
			// The memento number is appended with no separator, giving "memento_status1" to
			// "memento_status10".
			PlayerPrefs.SetInt(KEY_MEMENTO_STATUS + iCtr.ToString(), 0);
		}

		// Level Selection position
		m_contentSliderLevelPos = m_sliderPosDefault;
		
		// Tutorial
		PlayerPrefs.SetInt(KEY_TUTORIAL_STAGE, 0);

		// New Location Unlocked
		PlayerPrefs.SetInt(KEY_NEW_LOCATION_UNLOCKED, 0);

		// Memento Picked
		PlayerPrefs.SetInt(KEY_MEMENTO_PICKED, 0);

		// previous level of set
		for( int iCtr = 1; iCtr <= 7; iCtr++ )
		{
			// Sets 1 to 7 start with a stored value of 0.
			PlayerPrefs.SetInt(KEY_PREVIOUS_LEVEL_OF_SET + iCtr.ToString(), 0);
		}

		// Tip Number
		PlayerPrefs.SetInt(KEY_TIP_NUMBER, 1);


		// FB logged once
		PlayerPrefs.SetInt(KEY_FB_LOGGED_ONCE, 0);

		// GPG logged once
		PlayerPrefs.SetInt(KEY_GPG_LOGGED_ONCE, 0);

		// Scoreboard Show Count
		PlayerPrefs.SetInt(KEY_SCOREBOARD_SHOW_COUNT, 0);
	}


	/// <summary>
	/// Returns 0 if the key has never been written; ResetGame stores 1.
	/// </summary>
	public int GetLocationsUnlocked()
	{
		return PlayerPrefs.GetInt(KEY_LOCATIONS_UNLOCKED);
	}
	
	public void SetLocationsUnlocked(int location)
	{
		PlayerPrefs.SetInt(KEY_LOCATIONS_UNLOCKED, location);
	}

	
	public int GetLevelsUnlocked()
	{
		
		return PlayerPrefs.GetInt(KEY_LEVELS_UNLOCKED);
	}
	
	public void SetLevelsUnlocked(int level)
	{
		// Values above 60 are stored as 60, for example 75 becomes 60; smaller values, including
		// -1, are stored unchanged.
		level = Mathf.Min(level, 60);
		PlayerPrefs.SetInt(KEY_LEVELS_UNLOCKED, level);
	}
	

	public int GetLevelProgress(int level)
	{
		
		// Reads 0 for a level whose key was never written, such as one above 90.
		return PlayerPrefs.GetInt(KEY_LEVEL_PROGRESS + level.ToString());
	}
	
	public void SetLevelProgress(int level, int levelProgress)
	{
		PlayerPrefs.SetInt(KEY_LEVEL_PROGRESS + level.ToString(), levelProgress);
	}
	

	public int GetLevelProgressObjective(int level, int objective)
	{
		// Key format is prefix, level, "_", objective; it must match the format ResetGame uses.
		return PlayerPrefs.GetInt(KEY_LEVEL_PROGRESS_OBJECTIVE + level.ToString() + "_" + objective.ToString());
	}
	
	public void SetLevelProgressObjective(int level, int objective, int progress)
	{
		PlayerPrefs.SetInt(KEY_LEVEL_PROGRESS_OBJECTIVE + level.ToString() + "_" + objective.ToString(), progress);
	}
	

	public int GetTotalStarsCollected()
	{
		return PlayerPrefs.GetInt(KEY_TOTAL_STARS_COLLECTED);
	}
	
	/// <summary>
	/// Read-modify-write on the stored total; a negative argument lowers it, and the result has no
	/// lower or upper bound.
	/// </summary>
	public void AddTotalStarsCollectedBy(int starsCollected) {

		int currentTotalStars = GetTotalStarsCollected();
		
		PlayerPrefs.SetInt(KEY_TOTAL_STARS_COLLECTED, currentTotalStars + starsCollected);
	}


	public int GetTotalCoinsCollected()
	{
		return PlayerPrefs.GetInt(KEY_TOTAL_COINS_COLLECTED);
	}
	
	public void AddTotalCoinsCollectedBy(int coinsCollected) {

		int currentTotalCoins = GetTotalCoinsCollected();
		
		// Example: starting from the reset value 500, adding -120 stores 380.
		PlayerPrefs.SetInt(KEY_TOTAL_COINS_COLLECTED, currentTotalCoins + coinsCollected);
	}


	public int GetTotalTrophiesCollected()
	{
		return PlayerPrefs.GetInt(KEY_TOTAL_TROPHIES_COLLECTED);
	}
	
	public void AddTotalTrophiesCollectedBy(int trophiesCollected) {

		int currentTotalTrophies = GetTotalTrophiesCollected();
		
		PlayerPrefs.SetInt(KEY_TOTAL_TROPHIES_COLLECTED, currentTotalTrophies + trophiesCollected);
	}


	public int GetHintsLeft()
	{
		return PlayerPrefs.GetInt(KEY_HINTS_LEFT);
	}
	
	/// <summary>
	/// Adds to the current count; SetHintsLeft below replaces it outright.
	/// </summary>
	public void AddHintsLeftBy(int hintsAdd) {

		int currentHints = GetHintsLeft();
		
		PlayerPrefs.SetInt(KEY_HINTS_LEFT, currentHints + hintsAdd);
	}

	public void SetHintsLeft(int hintsLeft) {

		PlayerPrefs.SetInt(KEY_HINTS_LEFT, hintsLeft);
	}


	public int GetLevelPlaying()
	{
		return PlayerPrefs.GetInt(KEY_LEVEL_PLAYING);
	}

	public void SetLevelPlaying(int level)
	{
		PlayerPrefs.SetInt(KEY_LEVEL_PLAYING, level);
	}


	/// <summary>
	/// Returns an empty string if the key is missing, for example after DeleteAll without a reset.
	/// </summary>
	public string GetLevelReplaying()
	{
		return PlayerPrefs.GetString(KEY_LEVEL_REPLAYING);
	}
	
	public void SetLevelReplaying(string strLevel)
	{
		PlayerPrefs.SetString(KEY_LEVEL_REPLAYING, strLevel);
	}



	public int GetLevelReplayCount()
	{
		return PlayerPrefs.GetInt(KEY_LEVEL_REPLAY_COUNT);
	}

	public void SetLevelReplayCount(int count)
	{
		PlayerPrefs.SetInt(KEY_LEVEL_REPLAY_COUNT, count);
	}



	public int GetBatteryCharger()
	{
		return PlayerPrefs.GetInt(KEY_BATTERY_CHARGER);
	}
	
	/// <summary>
	/// Same read-modify-write pattern as the other totals; SetBatteryCharger below overwrites the
	/// value.
	/// </summary>
	public void AddBatteryChargerBy(int chargerAdd) {

		int currentCharger = GetBatteryCharger();
		
		PlayerPrefs.SetInt(KEY_BATTERY_CHARGER, currentCharger + chargerAdd);
	}


	public void SetBatteryCharger(int chargerValue) {
		
		PlayerPrefs.SetInt(KEY_BATTERY_CHARGER, chargerValue);
	}



		
	/// <summary>
	/// Objective and ID are joined with no separator: level 3, objective 1, ID 2 gives
	/// "coin_invisible3_12". Returns 0 until SetInvisibleCoinCollected writes 1.
	/// </summary>
	public int GetInvisibleCoinCollected(int level, int objective, int ID)
	{
		
		return PlayerPrefs.GetInt(KEY_COIN_INVISIBLE + level.ToString() + "_" + objective.ToString() + ID.ToString());
	}
	
	public void SetInvisibleCoinCollected(int level, int objective, int ID)
	{
		// Only ever writes 1; this class clears the flag only through ResetGame's DeleteAll.
		PlayerPrefs.SetInt(KEY_COIN_INVISIBLE + level.ToString() + "_" + objective.ToString() + ID.ToString(), 1);
	}



	/// <summary>
	/// Unlike the coin and volt keys, level and ID are separated by "_", for example "memento4_2".
	/// </summary>
	public int GetMementoCollected(int level, int ID)
	{
		return PlayerPrefs.GetInt(KEY_MEMENTO + level.ToString() + "_" + ID.ToString());
	}
	
	public void SetMementoCollected(int level, int ID)
	{
		PlayerPrefs.SetInt(KEY_MEMENTO + level.ToString() + "_" + ID.ToString(), 1);
	}


	
	public int GetBatteryChargedOnce()
	{
		
		return PlayerPrefs.GetInt(KEY_BATTERY_CHARGED_ONCE);
	}
	
	public void SetBatteryChargedOnce(int charged)
	{
		
		PlayerPrefs.SetInt(KEY_BATTERY_CHARGED_ONCE, charged);
	}



	public int GetSpinsLeft() {
		return PlayerPrefs.GetInt(KEY_SPINS_LEFT);
	}

	public void SetSpinsLeft(int count) {

		PlayerPrefs.SetInt(KEY_SPINS_LEFT, count);
	}

	public void AddSpinsLeftBy(int spinsAdd) {

		int currentSpins = GetSpinsLeft();
		
		PlayerPrefs.SetInt(KEY_SPINS_LEFT, currentSpins + spinsAdd);
	}


	/// <summary>
	/// Uses the same key layout as invisible coins, under the volt prefix, so level 3, objective 1,
	/// ID 2 gives "collectable_volts3_12".
	/// </summary>
	public int GetVoltCollected(int level, int objective, int ID)
	{
		
		return PlayerPrefs.GetInt(KEY_COLLECTABLE_VOLTS + level.ToString() + "_" + objective.ToString() + ID.ToString());
	}
	
	public void SetVoltCollected(int level, int objective, int ID)
	{
		PlayerPrefs.SetInt(KEY_COLLECTABLE_VOLTS + level.ToString() + "_" + objective.ToString() + ID.ToString(), 1);
	}




	
	/// <summary>
	/// Stores whatever integer the caller passes; FirstRun writes 1.
	/// </summary>
	public int GetSfxStatus()
	{
		return PlayerPrefs.GetInt(KEY_SFX_STATUS);
	}
	


	public void SetSfxStatus(int status)
	{
		PlayerPrefs.SetInt(KEY_SFX_STATUS, status);
	}



	
	public int GetMusicStatus()
	{
		
		return PlayerPrefs.GetInt(KEY_MUSIC_STATUS);
	}
	
	public void SetMusicStatus(int status)
	{
		PlayerPrefs.SetInt(KEY_MUSIC_STATUS, status);
	}




	/// <summary>
	/// Appearance selections are stored indices; ResetGame sets each of the six to 0.
	/// </summary>
	public int GetMaleHair()
	{
		return PlayerPrefs.GetInt(KEY_MALE_HAIR);
	}

	public void SetMaleHair(int num)
	{
		PlayerPrefs.SetInt(KEY_MALE_HAIR, num);
	}


	public int GetMaleEye()
	{
		return PlayerPrefs.GetInt(KEY_MALE_EYE);
	}
	
	public void SetMaleEye(int num)
	{
		PlayerPrefs.SetInt(KEY_MALE_EYE, num);
	}


	public int GetMaleNeck()
	{
		return PlayerPrefs.GetInt(KEY_MALE_NECK);
	}
	
	public void SetMaleNeck(int num)
	{
		PlayerPrefs.SetInt(KEY_MALE_NECK, num);
	}


	public int GetFemaleHair()
	{
		return PlayerPrefs.GetInt(KEY_FEMALE_HAIR);
	}

	public void SetFemaleHair(int num)
	{
		PlayerPrefs.SetInt(KEY_FEMALE_HAIR, num);
	}


	public int GetFemaleEye()
	{
		return PlayerPrefs.GetInt(KEY_FEMALE_EYE);
	}

	public void SetFemaleEye(int num)
	{
		PlayerPrefs.SetInt(KEY_FEMALE_EYE, num);
	}


	
	public int GetFemaleNeck()
	{
		return PlayerPrefs.GetInt(KEY_FEMALE_NECK);
	}

	public void SetFemaleNeck(int num)
	{
		PlayerPrefs.SetInt(KEY_FEMALE_NECK, num);
	}




	/// <summary>
	/// Reads 1 once the pack is bought and 0 otherwise, including for indices that ResetGame never
	/// wrote.
	/// </summary>
	public int GetHairPackBought( int hairNum )
	{
		return PlayerPrefs.GetInt(KEY_HAIR_PACK_BOUGHT + hairNum.ToString());
	}

	public void SetHairPackBought( int hairNum)
	{
		PlayerPrefs.SetInt(KEY_HAIR_PACK_BOUGHT + hairNum.ToString(), 1);
	}


	public int GetEyePackBought( int eyeNum )
	{
		return PlayerPrefs.GetInt(KEY_EYE_PACK_BOUGHT + eyeNum.ToString());
	}

	public void SetEyePackBought( int eyeNum)
	{
		PlayerPrefs.SetInt(KEY_EYE_PACK_BOUGHT + eyeNum.ToString(), 1);
	}



	public int GetNeckPackBought( int neckNum )
	{
		return PlayerPrefs.GetInt(KEY_NECK_PACK_BOUGHT + neckNum.ToString());
	}

	public void SetNeckPackBought( int neckNum)
	{
		PlayerPrefs.SetInt(KEY_NECK_PACK_BOUGHT + neckNum.ToString(), 1);
	}




	public void SaveCurrentDateTime() {
		
		// ToBinary packs the ticks and the DateTime kind into one long, stored as text; reading it
		// back needs long.Parse followed by DateTime.FromBinary.
		PlayerPrefs.SetString(KEY_DATE_TIME, DateTime.Now.ToBinary().ToString());
	}




	/// <summary>
	/// Returns 1 once SetLevelSetUnlocked has run for that number, otherwise 0.
	/// </summary>
	public int GetLevelSetUnlocked(int location)
	{
		return PlayerPrefs.GetInt(KEY_LEVEL_SET_UNLOCKED + location.ToString());
	}
	
	public void SetLevelSetUnlocked(int location)
	{
		PlayerPrefs.SetInt(KEY_LEVEL_SET_UNLOCKED + location.ToString(), 1);
	}



	/// <summary>
	/// Status is any integer the caller passes, stored per memento number.
	/// </summary>
	public int GetMementoStatus(int memento_num)
	{
		return PlayerPrefs.GetInt(KEY_MEMENTO_STATUS + memento_num.ToString());
	}
	
	public void SetMementoStatus(int memento_num, int status)
	{
		PlayerPrefs.SetInt(KEY_MEMENTO_STATUS + memento_num.ToString(), status);
	}



	public int GetTutorialStage()
	{
		return PlayerPrefs.GetInt(KEY_TUTORIAL_STAGE);
	}
	
	public void SetTutorialStage(int stage)
	{
		PlayerPrefs.SetInt(KEY_TUTORIAL_STAGE, stage);
	}


	
	public int GetNewLocationUnlocked()
	{
		return PlayerPrefs.GetInt(KEY_NEW_LOCATION_UNLOCKED);
	}
	
	public void SetNewLocationUnlocked(int status)
	{
		PlayerPrefs.SetInt(KEY_NEW_LOCATION_UNLOCKED, status);
	}



	public int GetMementoPicked()
	{
		return PlayerPrefs.GetInt(KEY_MEMENTO_PICKED);
	}
	
	public void SetMementoPicked(int picked)
	{
		PlayerPrefs.SetInt(KEY_MEMENTO_PICKED, picked);
	}


	/// <summary>
	/// Keyed by set number, for example "previous_level_of_set2".
	/// </summary>
	public int GetPreviousLevelToSet(int set)
	{
		return PlayerPrefs.GetInt(KEY_PREVIOUS_LEVEL_OF_SET + set.ToString());
	}
	
	public void SetPreviousLevelToSet(int set, int status)
	{
		PlayerPrefs.SetInt(KEY_PREVIOUS_LEVEL_OF_SET + set.ToString(), status);
	}


	/// <summary>
	/// Awake sets this to 0 on each launch before any caller can set it.
	/// </summary>
	public int GetNewLevelUnlocked()
	{
		return PlayerPrefs.GetInt(KEY_NEW_LEVEL_UNLOCKED);
	}
	
	public void SetNewLevelUnlocked(int status)
	{
		PlayerPrefs.SetInt(KEY_NEW_LEVEL_UNLOCKED, status);
	}



	public int GetTipNumber()
	{
		return PlayerPrefs.GetInt(KEY_TIP_NUMBER);
	}
	
	public void SetTipNumber(int tipNumber)
	{
		PlayerPrefs.SetInt(KEY_TIP_NUMBER, tipNumber);
	}



	/// <summary>
	/// Flags that ResetGame sets to 0; callers store the value they pass.
	/// </summary>
	public int GetFBLoggedOnce()
	{
		return PlayerPrefs.GetInt(KEY_FB_LOGGED_ONCE);
	}

	public void SetFBLoggedOnce(int logged)
	{
		PlayerPrefs.SetInt(KEY_FB_LOGGED_ONCE, logged);
	}



	public int GetGPGLoggedOnce()
	{
		return PlayerPrefs.GetInt(KEY_GPG_LOGGED_ONCE);
	}
	
	public void SetGPGLoggedOnce(int logged)
	{
		PlayerPrefs.SetInt(KEY_GPG_LOGGED_ONCE, logged);
	}



	// Review Later
	public int GetReviewLater()
	{
		return PlayerPrefs.GetInt(KEY_REVIEW_LATER);
	}

	/// <summary>
	/// FirstRun writes 0 here before ResetGame runs.
	/// </summary>
	public void SetReviewLater(int review) {
		PlayerPrefs.SetInt(KEY_REVIEW_LATER, review);
	}


	// Scoreboard Show Count
	public int GetScoreboardShowCount()
	{
		return PlayerPrefs.GetInt(KEY_SCOREBOARD_SHOW_COUNT);
	}
	
	/// <summary>
	/// Same additive pattern as the other counters; the count starts at 0 after a reset.
	/// </summary>
	public void AddScoreboardShowCountBy(int countToAdd) {
		
		int currentCount = GetScoreboardShowCount();
		
		PlayerPrefs.SetInt(KEY_SCOREBOARD_SHOW_COUNT, currentCount + countToAdd);
	}


	// CHEATING
	private void CheatUnlockIAll()
	{	
		// Locations
		PlayerPrefs.SetInt(KEY_LOCATIONS_UNLOCKED, 4);
		
		// Levels
		PlayerPrefs.SetInt(KEY_LEVELS_UNLOCKED, 60);
		for( int iCtr = 1; iCtr <= MAX_LEVELS; iCtr++ )
		{
			// Done completely and unlocked
			PlayerPrefs.SetInt(KEY_LEVEL_PROGRESS + iCtr.ToString(), 4);
		}
	}
}
