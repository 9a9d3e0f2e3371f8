/*
 * Drives the menu scene through Session by sending click, key, tap and wait commands. It then
 * checks the page type, visible objects, popup ids and PlayerPrefs values. Session resets the
 * game's statics and gives each test its own prefs file, so prefs written mid-test reach the menu
 * only after Restart or in a second Session opened on the first one's PrefsFile. Wheel tests pass
 * a seed, which Session hands to Engine.Reset, and tie their expected rewards to that seed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The menu's pages, settings, reset, store, spin wheel, mementos, popups, daily
// reward, characters and cursor, and the rules they rest on.
public class MenuTests
{
    /// <summary>
    /// Looked up afresh on each read, so after a Restart or a new Session it reaches the Menu of
    /// the scene loaded now rather than an old one.
    /// </summary>
    static Menu Menu { get { return GameObject.Find("Menu").GetComponent<Menu>(); } }

    /// <summary>
    /// Uses activeInHierarchy, which is false when the object or any parent is inactive, unlike the
    /// activeSelf checks used elsewhere.
    /// </summary>
    static bool Active(string name)
    {
        return Engine.FindAny(name).activeInHierarchy;
    }

    [Fact]
    public void LocationsAreBrowsedAndALockedOneOpensItsPopup()
    {
        using (Session s = new Session("menu"))
        {
            s.Run("click Menu OnStartClick", "wait 1");
            Assert.Equal(Menu.PAGE_TYPE.LOCATION_SELECTION, Menu.m_pageType);
            s.Run("click Menu OnClickBtnLocRight", "wait 1");
            // The right arrow leaves the location strip at x 1661. The left arrow and a click on
            // location 2 then leave it at 4355, together with popup 3 for that still locked
            // location.
            Assert.Equal(1661f, Menu.m_rectLocContent.anchoredPosition.x);
            s.Run("click Menu OnClickBtnLocLeft", "wait 1", "click Menu OnLocationClick 2", "wait 1");
            Assert.Equal(4355f, Menu.m_rectLocContent.anchoredPosition.x);
            Assert.Equal(3, PopupWindow.Instance.m_ID);
            Assert.True(PopupWindow.Instance.m_isVisible);
            // Yes closes popup 3. Location 1 is open on a fresh prefs file and leads to level
            // selection with its own content object shown.
            s.Run("click PopupWindow OnClickYes", "wait 1", "click Menu OnLocationClick 1", "wait 1");
            Assert.Equal(Menu.PAGE_TYPE.LEVEL_SELECTION, Menu.m_pageType);
            Assert.True(Menu.m_location1.activeSelf);
        }
    }

    [Fact]
    public void ALevelOpensItsObjectivesAndOnlyTheEarnedOnesCanBeChosen()
    {
        using (Session s = new Session("menu"))
        {
            // The menu has already started when these prefs are written, so Restart reloads the
            // scene to make it read them. Levels up to 3 are unlocked, level 3 is at progress 2,
            // and its first objective is at three stars.
            PlayerPrefs.SetInt("levels_unlocked", 3);
            PlayerPrefs.SetInt("level_progress_3", 2);
            PlayerPrefs.SetInt("level_progress_objective_3_1", 3);
            // Level 4 is past levels_unlocked, so its click is expected to keep the objective
            // selection hidden and stay on level selection.
            s.Restart().Run("click Menu OnStartClick", "wait 1", "click Menu OnLocationClick 1", "wait 1", "click Menu OnLevelClicked 4", "wait 1");
            Assert.Equal(Menu.PAGE_TYPE.LEVEL_SELECTION, Menu.m_pageType);
            Assert.False(Menu.m_objectiveSelection.activeSelf);
            s.Run("click Menu OnLevelClicked 3", "wait 1",
                  "click Menu OnObjectiveTimerClick", "wait 1");
            // The timer click is expected to leave the general objective's text in place. The
            // colored click below does switch it.
            Assert.Equal("Level 3", Menu.m_txtLevelNum.text);
            Assert.Equal("Collect 3 golden stars", Menu.m_txtObjective.text);
            // The general bar is full because level_progress_objective_3_1 is 3. The last argument
            // compares the values to 3 decimal places.
            Assert.Equal(1f, Menu.m_objectiveGeneral.transform.Find("progress_bar/filler").GetComponent<Image>().fillAmount, 3);
            s.Run("click Menu OnObjectiveColoredClick", "wait 1");
            Assert.Equal("Collect 3 colored stars", Menu.m_txtObjective.text);
            // Cancelling the objectives stays on level selection; only Back returns to the
            // location page.
            s.Run("click Menu OnObjectivesCancelled", "wait 2");
            Assert.Equal(Menu.PAGE_TYPE.LEVEL_SELECTION, Menu.m_pageType);
            s.Run("click Menu OnBackClick", "wait 1");
            Assert.Equal(Menu.PAGE_TYPE.LOCATION_SELECTION, Menu.m_pageType);
        }
    }

    [Fact]
    public void SoundAndMusicTogglesAreKeptAcrossARestartAndHonoured()
    {
        string prefs;
        using (Session s = new Session("menu"))
        {
            // One click each on audio and music turns both off before visiting and leaving the
            // credits page.
            s.Run("click Menu OnSettingsClick", "wait 1", "click Menu OnAudioClick", "click Menu OnMusicClick",
                  "click Menu OnClickCredits", "wait 1");
            Assert.Equal(Menu.PAGE_TYPE.CREDITS, Menu.m_pageType);
            s.Run("click Menu OnCreditsClickCancel", "wait 1", "click Menu OnBackSettingsClick", "wait 1");
            Assert.Equal(Menu.PAGE_TYPE.MAIN, Menu.m_pageType);
            // Kept so the second Session can open the same file, which Dispose has saved by then
            // through Engine.SavePrefs.
            prefs = s.PrefsFile;
        }
        using (Session s = new Session("menu", prefs))
        {
            // The fresh start reads the saved sfx_status 0 and music off, so it mutes the click
            // and music sources, does not play music and shows the music red line.
            Assert.Equal(0, PlayerPrefs.GetInt("sfx_status"));
            Assert.True(AudioManagerMenu.Instance.m_btnClick.mute);
            Assert.True(AudioManagerMenu.Instance.m_music.mute);
            Assert.False(AudioManagerMenu.Instance.m_music.isPlaying);
            Assert.True(Menu.m_musicRedline.activeSelf);
        }
    }

    [Fact]
    public void ResetBringsBackTheDefaultsButKeepsSoundMusicAndCursor()
    {
        using (Session s = new Session("menu"))
        {
            // Written straight into PlayerPrefs so the reset has non-default values to undo.
            PlayerPrefs.SetInt("hints_left", 9);
            PlayerPrefs.SetInt("levels_unlocked", 5);
            PlayerPrefs.SetInt("cursor_number", 3);
            // The audio click sets sfx_status to 0 before the reset. Cancel must leave hints_left
            // at 9.
            s.Run("click Menu OnSettingsClick", "wait 1", "click Menu OnAudioClick", "click Menu OnResetClick", "wait 1",
                  "click Menu OnResetClickCancel", "wait 1");
            Assert.Equal(9, PlayerPrefs.GetInt("hints_left"));
            s.Run("click Menu OnResetClick", "wait 1", "click Menu OnResetClickYes", "wait 1");
            // Yes brings hints back to 3 and levels_unlocked to -1. sfx_status stays at the 0 set
            // by the audio click, music stays 1, and cursor 3 is kept.
            Assert.Equal(3, PlayerPrefs.GetInt("hints_left"));
            Assert.Equal(-1, PlayerPrefs.GetInt("levels_unlocked"));
            Assert.Equal(0, PlayerPrefs.GetInt("sfx_status"));
            Assert.Equal(1, PlayerPrefs.GetInt("music_status"));
            Assert.Equal(3, PlayerPrefs.GetInt("cursor_number"));
            Assert.True(Menu.m_resetSuccess_GO.activeSelf);
        }
    }

    [Fact]
    public void AStorePackIsSavedAndShownOnBothChargesOrRefusedByPopupWhenLocked()
    {
        using (Session s = new Session("menu"))
        {
            StoreScreen store = s.Get<StoreScreen>("StoreScreen");
            // With default progress, hair pack 1 is refused with popup 4 and female_hair stays 0.
            s.Run("click Menu OnStoreClick", "wait 1", "click StoreScreen OnClickBtnHair", "wait 1", "click StoreScreen OnClickHairPack 1", "wait 1");
            Assert.True(Menu.m_store_GO.activeSelf);
            Assert.Equal(4, PopupWindow.Instance.m_ID);
            Assert.Equal(0, PlayerPrefs.GetInt("female_hair"));
            // Unlocking four levels lets the repeated click save pack 1 for both female_hair and
            // male_hair and show sprite 1 on the blue charge.
            PlayerPrefs.SetInt("levels_unlocked", 4);
            s.Run("click PopupWindow OnClickNo", "wait 1", "click StoreScreen OnClickHairPack 1", "click StoreScreen OnClickNeckPack 0");
            Assert.Equal(new[] { 1, 1 }, new[] { PlayerPrefs.GetInt("female_hair"), PlayerPrefs.GetInt("male_hair") });
            Assert.Equal("Charges/Blue/Hair/1", store.m_blueHair.sprite.name);
            // Restore puts the red charge back on hair sprite 0.
            s.Run("click StoreScreen OnClickCustomRestore");
            Assert.Equal("Charges/Red/Hair/0", store.m_redHair.sprite.name);
        }
    }

    /// <summary>
    /// Each pack has a threshold on levels_unlocked. Hair 2 saves at 12 but not 11, eye 3 at 24 but
    /// not 23, neck 6 at 56 but not 55, and hair 7 saves even at -1.
    /// </summary>
    [Theory]
    [InlineData("OnClickHairPack 2", 11, "female_hair", 0)]
    [InlineData("OnClickHairPack 2", 12, "female_hair", 2)]
    [InlineData("OnClickHairPack 7", -1, "female_hair", 7)]
    [InlineData("OnClickEyePack 3", 23, "female_eye", 0)]
    [InlineData("OnClickEyePack 3", 24, "female_eye", 3)]
    [InlineData("OnClickNeckPack 6", 55, "female_neck", 0)]
    [InlineData("OnClickNeckPack 6", 56, "female_neck", 6)]
    public void StorePacksUnlockAtTheirLevel(string pack, int levelsUnlocked, string key, int saved)
    {
        using (Session s = new Session("menu"))
        {
            PlayerPrefs.SetInt("levels_unlocked", levelsUnlocked);
            s.Run("click Menu OnStoreClick", "wait 1", "click StoreScreen " + pack);
            Assert.Equal(saved, PlayerPrefs.GetInt(key));
        }
    }

    // the wheel's twelve sectors, counted back from 360 degrees: what each adds
    static readonly string[] SECTOR_KEY = { "spins_left", "hints_left", "battery_charger", "spins_left", "battery_charger", "spins_left",
                                             "hints_left", "battery_charger", "hints_left", "battery_charger", "spins_left", "battery_charger" };
    /// <summary>
    /// Parallel to SECTOR_KEY: sector i adds SECTOR_AMOUNT[i] to pref SECTOR_KEY[i]. For example,
    /// sector 11 adds 3 to battery_charger.
    /// </summary>
    static readonly int[] SECTOR_AMOUNT = { 1, 1, 2, 2, 1, 1, 2, 2, 1, 1, 2, 3 };

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(4)]
    public void TheSpinWheelRewardsWhatItStopsOnAndGoesBack(int seed)
    {
        using (Session s = new Session("menu", null, null, seed))
        {
            SpinsManager spins = SpinsManager.Instance;
            // The first spin click comes before the wheel screen opens and leaves the one starting
            // spin. Opening the wheel from the main menu hides the red charge.
            s.Run("click SpinsManager OnClickSpinBtn", "click SpinsManager OnSpinMainmenuClick", "wait 1");
            Assert.Equal(1, PlayerPrefs.GetInt("spins_left"));
            Assert.True(spins.m_spinWheelShown && Active("SpinWheelScreen") && !Active("ChargeRed"));
            s.Run("click SpinsManager OnClickSpinBtn", "wait 8");
            // Reads the stop angle back from the wheel. A z of 315 degrees gives (360 - 315) / 30
            // = 1.5, which truncates to sector 1, a hints_left sector.
            int sector = (int)((360f - spins.m_wheel_GO.transform.eulerAngles.z) / 30f);
            // Start values on a fresh prefs file are 3 hints and 3 chargers. spins_left counts
            // from 0 because the spin just taken used the only one.
            int before = SECTOR_KEY[sector] == "hints_left" ? 3 : SECTOR_KEY[sector] == "battery_charger" ? 3 : 0;
            Assert.Equal(before + SECTOR_AMOUNT[sector], PlayerPrefs.GetInt(SECTOR_KEY[sector]));
            // Cancelling hides the wheel again and brings the red charge back.
            s.Run("click SpinsManager OnClickSpinCancel", "wait 2");
            Assert.False(spins.m_spinWheelShown || Active("SpinWheelScreen"));
            Assert.True(Active("ChargeRed"));
        }
    }

    [Fact]
    public void WithNoSpinLeftAFreeSpinComesHalfAnHourAfterTheLast()
    {
        string prefs;
        using (Session s = new Session("menu"))
        {
            // The second spin click finds no spin left, so the wheel stays still and the timer
            // shows less than 30 minutes to go.
            s.Run("click SpinsManager OnSpinMainmenuClick", "wait 1", "click SpinsManager OnClickSpinBtn", "wait 8", "click SpinsManager OnClickSpinBtn");
            Assert.False(SpinsManager.Instance.m_wheelSpinning);
            Assert.StartsWith("Time to next spin\n0h : 29m", SpinsManager.Instance.m_textTImeLeft.text);
            // Backdating the last spin time by 31 minutes, stored as DateTime.ToBinary text, is
            // expected to grant one free spin at the next start.
            PlayerPrefs.SetString("date_time", DateTime.Now.AddMinutes(-31).ToBinary().ToString());
            prefs = s.PrefsFile;
        }
        using (Session s = new Session("menu", prefs))
        {
            s.Run("wait 1");
            Assert.Equal(1, PlayerPrefs.GetInt("spins_left"));
        }
    }

    [Fact]
    public void ACollectedMementoIsShownInFullAndTheScreenCloses()
    {
        using (Session s = new Session("menu"))
        {
            // Status 2 for memento 2 is expected to show its button with sprite M2.
            PlayerPrefs.SetInt("memento_status2", 2);
            MementoManager mementos = MementoManager.Instance;
            // Icon 1 has no saved status, so clicking it leaves the full view hidden while the
            // screen stays open.
            s.Run("click MementoManager OnClickMementoButton", "wait 1", "click MementoManager OnClickMementoIcon 1", "wait 1");
            Assert.True(mementos.m_mementoScreen_GO.activeSelf && mementos.m_isVisible);
            Assert.False(mementos.m_mementoFull_GO.activeSelf);
            Assert.Equal("Memento/M2", mementos.m_mementoScreen_GO.transform.Find("btn_memento_2").GetComponent<Image>().sprite.name);
            s.Run("click MementoManager OnClickMementoIcon 2", "wait 1");
            Assert.Equal("Memento/M2", mementos.m_mementoFull_GO.GetComponent<Image>().sprite.name);
            s.Run("click MementoManager OnClickMementoFull", "wait 1");
            Assert.False(mementos.m_mementoFull_GO.activeSelf);
            s.Run("click MementoManager OnClickBackMementoScreen", "wait 2");
            Assert.False(mementos.m_mementoScreen_GO.activeSelf);
        }
    }

    /// <summary>
    /// The flag left in the saved prefs picks the popup at the next start: tutorial_stage gives
    /// popup 1, new_location_unlocked popup 2 and memento_picked popup 6. With no flag but
    /// m_spinCollected set, popup 14 appears. Only the tutorial case adds 50 coins to the starting
    /// 500.
    /// </summary>
    [Theory]
    [InlineData("tutorial_stage", 1, 550)]
    [InlineData("new_location_unlocked", 2, 500)]
    [InlineData("memento_picked", 6, 500)]
    [InlineData("", 14, 500)]
    public void TheMenuOpensWithThePopupOfWhatHappenedLast(string key, int popup, int coins)
    {
        // Session runs this after resetting statics and before loading the scene, so
        // m_spinCollected is still set when the menu starts.
        Action<Session> setup = s =>
        {
            if (key == "")
            {
                GameProgress.m_spinCollected = true;
            }
        };
        string prefs;
        using (Session first = new Session("menu"))
        {
            if (key != "")
            {
                PlayerPrefs.SetInt(key, 1);
            }
            prefs = first.PrefsFile;
        }
        using (Session s = new Session("menu", prefs, setup))
        {
            s.Run("wait 1");
            Assert.Equal(popup, PopupWindow.Instance.m_ID);
            Assert.True(PopupWindow.Instance.m_isVisible);
            Assert.Equal(coins, PlayerPrefs.GetInt("total_coins_collected"));
        }
    }

    [Fact]
    public void EscapeOnTheMainPageAsksToQuitAndYesQuits()
    {
        using (Session s = new Session("menu"))
        {
            // Escape on the main page shows popup 8. No hides it, and Quit followed by Yes sets
            // Engine.QuitRequested.
            s.Run("key Escape", "wait 1");
            Assert.Equal(8, PopupWindow.Instance.m_ID);
            s.Run("click PopupWindow OnClickNo", "wait 1");
            Assert.False(PopupWindow.Instance.m_isVisible);
            s.Run("click Menu OnClickQuit", "wait 1", "click PopupWindow OnClickYes", "wait 1");
            Assert.True(Engine.QuitRequested);
        }
    }

    [Theory]
    [InlineData(1, 510, 3)]
    [InlineData(2, 500, 4)]
    [InlineData(3, 520, 3)]
    public void TheDailyRewardWheelComesAMinuteAfterTheLastDateAndGivesWhatItStopsOn(int seed, int coins, int hints)
    {
        using (Session s = new Session("menu", null, null, seed))
        {
            DailyReward daily = s.Get<DailyReward>("Menu");
            // On a fresh prefs file the first check is expected to keep the reward wheel hidden.
            s.Run("click DailyReward CheckDailyReward", "click DailyReward OnClickSpin");
            Assert.False(daily.m_dailyReward.activeSelf);
            // Backdated two minutes, which is past the one-minute gap, so the next check shows the
            // wheel. Each seed's stop gives the coins and hints in the inline data; for example,
            // seed 2 adds one hint to the default 3.
            PlayerPrefs.SetString("date_time", DateTime.Now.AddMinutes(-2).ToBinary().ToString());
            s.Run("click DailyReward CheckDailyReward", "wait 1", "click DailyReward OnClickSpin", "wait 8");
            Assert.Equal(coins, PlayerPrefs.GetInt("total_coins_collected"));
            Assert.Equal(hints, PlayerPrefs.GetInt("hints_left"));
            // Two more seconds close the wheel.
            s.Run("wait 2");
            Assert.False(daily.m_dailyReward.activeSelf);
        }
    }

    [Fact]
    public void TappingACharacterAnimatesItAndTheRightButtonCyclesTheCursor()
    {
        using (Session s = new Session("menu"))
        {
            s.Run("click ChargeBlue OnClickCharge 2");
            Assert.True(AudioManagerMenu.Instance.m_chargeVoiceBlue.isPlaying);
            // A right-button tap steps cursor_number to 2. Four more bring it back to 1, so the
            // cursors cycle in fives.
            s.Run("tap 0 0 right");
            Assert.Equal(2, PlayerPrefs.GetInt("cursor_number"));
            s.Run("tap 0 0 right", "tap 0 0 right", "tap 0 0 right", "tap 0 0 right");
            Assert.Equal(1, PlayerPrefs.GetInt("cursor_number"));
        }
    }
}
