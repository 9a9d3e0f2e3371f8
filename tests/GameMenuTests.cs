/*
 * Drives the menu scene, the in-game menu, the tutorials and the character popups through scripted
 * Session runs of clicks, key presses, taps and waits, then asserts on component fields,
 * PlayerPrefs and scene objects. Every test holds its Session in a using block so it is disposed
 * at the end. WinLevelOne returns a live session that its caller must dispose. Whether a battery
 * tap was accepted or held back is read through RedCol: the red charge leaves column 1 for column
 * 2 only when a LEFT_UP tap goes through.
 */
using UnityEngine;
using Xunit;
using static PlayTests;

// The in-game menu and scoreboard, the tutorials, and the character popups.
public class GameMenuTests
{
    /// <summary>
    /// Column of the red charge. It stays 1 while a pause, card or tutorial holds the batteries,
    /// and becomes 2 once a LEFT_UP tap is taken.
    /// </summary>
    static int RedCol(Session s)
    {
        return s.Game.m_redChargeScript.m_col;
    }

    // level 1, general objective, chosen in the menu and won: three stars and the scoreboard
    public static Session WinLevelOne()
    {
        Session s = new Session("menu");
        // Set after the session is created but before Restart, so the value is already stored when
        // the restarted menu is driven.
        PlayerPrefs.SetInt("levels_unlocked", 1);
        // Picks location 1, level 1 and the general objective, then plays. Two LEFT_UP taps win
        // the level, and the final wait lets the scoreboard appear before the session is returned
        // undisposed.
        return s.Restart().Run("click Menu OnStartClick", "wait 1", "click Menu OnLocationClick 1", "wait 1", "click Menu OnLevelClicked 1", "wait 1",
                     "click Menu OnObjectiveGeneralClick", "wait 1", "click Menu OnPlayGameClick", "wait 6", LEFT_UP, "wait 1", LEFT_UP, "wait 3");
    }

    [Fact]
    public void PauseRefusesTheBatteriesUntilResumedByTheButtonOrEscape()
    {
        using (Session s = Session.Play(Level("3,3,3,3,1,2,3,3")))
        {
            MenuIngame menu = s.Get<MenuIngame>("MenuIngame");
            // The tap is made while paused, so the red charge must stay in column 1.
            s.Run("click MenuIngame OnPauseClick", LEFT_UP, "wait 1");
            Assert.True(menu.m_gamePaused);
            Assert.Equal(1, RedCol(s));
            // Resume unpauses and the Escape key toggles the pause straight back on, so the tap
            // that follows is still refused.
            s.Run("click MenuIngame OnResumeClick", "key Escape", LEFT_UP, "wait 1");
            Assert.True(menu.m_gamePaused);
            Assert.Equal(1, RedCol(s));
            // A second Escape unpauses, and this time the tap moves red from column 1 to 2.
            s.Run("key Escape", LEFT_UP, "wait 1");
            Assert.False(menu.m_gamePaused);
            Assert.Equal(2, RedCol(s));
        }
    }

    [Fact]
    public void SoundAndMusicAreSavedAndHonouredOnReplayThenMenuLeavesTheGame()
    {
        using (Session s = Session.Play(Level("3,3,3,3,1,2,3,3")))
        {
            // Sound and music are switched off and a tap is made before the replay. Reading 0 for
            // both prefs after the reload shows they were saved.
            s.Run("click MenuIngame OnAudioClick", "click MenuIngame OnMusicClick", LEFT_UP, "wait 1", "click MenuIngame OnReplayClick", "wait 2");
            Assert.Equal(new[] { 0, 0 }, new[] { PlayerPrefs.GetInt("sfx_status"), PlayerPrefs.GetInt("music_status") });
            // The replay puts red back in column 1, undoing the tap made before it.
            Assert.Equal(1, RedCol(s));
            // The instance is read after the replay, so these checks show the new scene applied
            // the saved mute settings.
            AudioManagerIngame audio = AudioManagerIngame.Instance;
            Assert.True(audio.m_btnClick.mute && audio.m_music.mute && !audio.m_music.isPlaying);
            Assert.True(s.Get<MenuIngame>("MenuIngame").m_musicRedline.activeSelf);
            // Toggling music back on starts playback within a tenth of a second.
            s.Run("click MenuIngame OnMusicClick", "wait 0.1");
            Assert.True(AudioManagerIngame.Instance.m_music.isPlaying);
            s.Run("click MenuIngame OnMenuClick", "wait 2");
            Assert.Equal("menu", Engine.SceneName);
        }
    }

    [Fact]
    public void AfterAWinABalloonBurstsAndAnObjectiveTabPlaysItsLevelFile()
    {
        using (Session s = WinLevelOne())
        {
            MenuIngame menu = s.Get<MenuIngame>("MenuIngame");
            Assert.True(menu.m_gameEnd.activeSelf);
            Assert.NotNull(GameObject.Find("balloon_red"));
            // A tap at the world origin pops the balloon, which is replaced by a burst effect
            // clone.
            s.Run("tap 0 0", "wait 0.1");
            Assert.Null(GameObject.Find("balloon_red"));
            Assert.NotNull(GameObject.Find("BalloonBurstFx(Clone)"));
            // The coloured tab offers Play and hides Replay. The general tab, the objective just
            // won, shows Replay instead.
            s.Run("click MenuIngame OnClickObjectiveColored", "wait 1");
            Assert.True(menu.m_objectiveColored.activeSelf && menu.m_btnPlay.activeSelf && !menu.m_btnReplay.activeSelf);
            s.Run("click MenuIngame OnClickObjectiveGeneral", "wait 1");
            Assert.True(menu.m_btnReplay.activeSelf && !menu.m_btnPlay.activeSelf);
            // Playing from the timer tab starts level file "1_2" with objective 3; the 3.5 s wait
            // covers the reload.
            s.Run("click MenuIngame OnClickObjectiveTimer", "wait 1", "click MenuIngame OnClickScoreboardPlay", "wait 3.5");
            Assert.Equal("1_2", Game.m_strLevelToPlay);
            Assert.Equal(3, GameProgress.m_currentObjective);
            Assert.Equal(Game.GameState.PLAYING, s.Game.m_gameState);
        }
    }

    // after a loss the scoreboard offers replay and menu (after a win, next level: UnlockTests)
    [Theory]
    [InlineData("OnClickScoreboardReplay", "game")]
    [InlineData("OnScoreboardMenuClick", "MAIN")]
    public void TheLostScoreboardReplaysOrGoesBackToTheMenu(string button, string where)
    {
        // The insulator sits at 3,2, the cell red steps onto with LEFT_UP, so the first tap loses
        // the level.
        using (Session s = Session.Play(Level("3,3,3,3,1,2,3,3", extra: "INSULATOR_STATIC,3,2,\n")))
        {
            s.Run(LEFT_UP, "wait 3");
            Assert.True(s.Get<MenuIngame>("MenuIngame").m_gameLost.activeSelf);
            s.Run("click MenuIngame " + button, "wait 2");
            // The game scene maps to "game" and any other scene to the menu's page type, so one
            // assertion covers both rows.
            Assert.Equal(where, "game" == Engine.SceneName ? "game" : s.Get<Menu>("Menu").m_pageType.ToString());
        }
    }

    [Fact]
    public void TheFirstTutorialShowsItsCardThenTheHandPointer()
    {
        using (Session s = new Session("menu"))
        {
            // Level -1 opens the first tutorial. The LEFT_UP made while its card is up must not
            // move red.
            s.Run("click Menu OnStartClick", "wait 1", "click Menu OnLocationClick 1", "wait 1", "click Menu OnLevelClicked -1", "wait 5", LEFT_UP, "wait 1");
            TutorialManager tutorial = s.Get<TutorialManager>("TutorialManager");
            SpriteRenderer hand = GameObject.Find("tut_hand_pointer(Clone)").GetComponent<SpriteRenderer>();
            Assert.True(tutorial.m_tutFullscreen_GO.activeSelf && tutorial.m_tutShown);
            Assert.False(hand.enabled);
            Assert.Equal(1, RedCol(s));
            s.Run("click TutorialManager OnClickTutFullscreenPlay", "wait 2", LEFT_UP, "wait 1");
            // Unity's overloaded == reports a destroyed object as null, which Assert.Null,
            // comparing references, would not.
            Assert.True(null == tutorial.m_tutFullscreen_GO);
            Assert.True(hand.enabled && tutorial.m_canvasWorldTut1_GO.activeSelf);
            Assert.Equal(2, RedCol(s));
        }
    }

    [Fact]
    public void TheSecondTutorialShowsTheRegionOfEachTappedBattery()
    {
        using (Session s = new Session("menu"))
        {
            // With no levels unlocked, level 0 opens the second tutorial once the menu is
            // restarted.
            PlayerPrefs.SetInt("levels_unlocked", 0);
            s.Restart().Run("click Menu OnStartClick", "wait 1", "click Menu OnLocationClick 1", "wait 1", "click Menu OnLevelClicked 0", "wait 5",
                  "click TutorialManager OnClickTutFullscreenPlay", "wait 2");
            // GameObject.Find returns only active objects, so a null vertical box means it is not
            // shown before a tap.
            GameObject vertical = GameObject.Find("tut_region_box_ver(Clone)"), horizontal = Engine.FindAny("tut_region_box_hor(Clone)");
            Assert.Null(vertical);
            s.Run(TOP_RIGHT, "wait 1");
            vertical = GameObject.Find("tut_region_box_ver(Clone)");
            // After the top-right tap, the vertical box stands at x 3, level with the tapped
            // battery.
            Assert.Equal(new Vector3(3f, 0f, 0f), vertical.transform.position);
            // After 1.5 s both region boxes are hidden again.
            s.Run(TOP_RIGHT, "wait 1.5");
            Assert.False(vertical.activeSelf || horizontal.activeSelf);
        }
    }

    [Theory]
    [InlineData(6, "tut_insulator")]
    [InlineData(17, "tut_battery_volts")]
    [InlineData(23, "tut_conductor_single")]
    [InlineData(39, "tut_semiconductor")]
    [InlineData(46, "tut_lone_charge")]
    [InlineData(54, "tut_cage")]
    public void ALevelTutorialCardHoldsTheBatteriesUntilItsOkIsTapped(int level, string card)
    {
        using (Session s = Session.Play(Level("3,3,3,3,1,2,3,3"), level))
        {
            s.Run(LEFT_UP, "wait 1");
            Assert.NotNull(GameObject.Find(card + "(Clone)/tut_btn_ok"));
            Assert.Equal(1, RedCol(s));
            // The tap at (0,-4) presses the card's OK button. The LEFT_UP after it is then taken
            // and red reaches column 2.
            s.Run("tap 0 -4", "wait 2", LEFT_UP, "wait 1");
            Assert.Null(GameObject.Find(card + "(Clone)"));
            Assert.Equal(2, RedCol(s));
        }
    }

    [Theory]
    [InlineData(9, 1, "conductor_single", "Kitchen")]
    [InlineData(12, 1, "semiconductor_single", "Bathroom")]
    [InlineData(18, 1, "conductor_single", "Level 23")]
    [InlineData(20, 1, "semiconductor_single", "Level 39")]
    [InlineData(25, 1, "lone_red_2", "Bedroom")]
    [InlineData(35, 1, "lone_blue_2", "Level 46")]
    [InlineData(9, 2, null, null)]
    public void ACharacterAndItsDialogueVisitObjectiveOneOfItsLevels(int level, int objective, string character, string words)
    {
        using (Session s = Session.Play(Level("3,3,3,3,1,2,3,3"), level, objective))
        {
            // Six seconds give the popup time to appear.
            s.Run("wait 6");
            // The null row, objective 2 of level 9, expects no popup manager at all.
            if (null == character)
            {
                Assert.Null(Engine.FindAny("CharacterPopupManager"));
                return;
            }
            GameObject characterGO = GameObject.Find(character + "(Clone)");
            Assert.Equal(new Vector3(14.21f, 2.43f, 0f), characterGO.transform.position);
            Assert.Contains(words, s.Get<CharacterPopupManager>("CharacterPopupManager").m_txtDialogue.text);
            Assert.True(s.Get<CharacterPopupManager>("CharacterPopupManager").m_canvasCharacter_GO.activeSelf);
            // Another six seconds later, the character and its canvas are both gone.
            s.Run("wait 6");
            Assert.Null(GameObject.Find(character + "(Clone)"));
            Assert.Null(Engine.FindAny("m_canvasCharacter_GO"));
        }
    }
}
