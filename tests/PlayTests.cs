/*
 * Plays levels either chosen through the menu or written as level text by Session.Play. Batteries
 * are tapped by screen position, and the tests check charge cells, game state and saved progress.
 * Level builds the text, and Cells compares red and blue row and column in one assertion.
 */
using UnityEngine;
using Xunit;

// A level chosen in the menu is played from its file, batteries push the charges, and
// bringing both charges onto the bulb wins and saves the progress.
public class PlayTests
{
    // batteries of a 6x6 grid, by their index in the level file
    public const string TOP_LEFT = "tap -3 7", TOP_RIGHT = "tap 3 7", LEFT_UP = "tap -7 3", RIGHT_UP = "tap 7 3";

    // red at (3,1), blue at (3,5), the bulb and its node at (3,3); nodes in extra come before the bulb's
    public static string Level(string colors, string volts = "-1,-1,-1,-1,-1,-1,-1,-1", string extra = "")
    {
        // Builds one record per line, each a key and comma-separated fields ending in a comma.
        // colors and volts give one value for each of the eight batteries; a battery at -1 volts
        // is expected to keep -1 after a tap.
        return "GRID_TYPE,1,\nCHARGE,1,3,1,\nCHARGE,2,3,5,\nBATTERY_COLORS," + colors + ",\nBATTERY_VOLTS," + volts
            + ",\nBULB,3,3,\n" + extra + "NODE,3,3,3,2,3,4,\n";
    }

    static void Cells(Game game, int redRow, int redCol, int blueRow, int blueCol)
    {
        Assert.Equal(new[] { redRow, redCol, blueRow, blueCol },
                     new[] { game.m_redChargeScript.m_row, game.m_redChargeScript.m_col, game.m_blueChargeScript.m_row, game.m_blueChargeScript.m_col });
    }

    /// <summary>
    /// Levels -1 and 0 load a_1 and b_1 without an objective step. Level 1 picks its file by
    /// objective: 1_1 for the general objective and 1_2 for the timer.
    /// </summary>
    [Theory]
    [InlineData(-1, "", "a_1")]
    [InlineData(0, "", "b_1")]
    [InlineData(1, "OnObjectiveGeneralClick", "1_1")]
    [InlineData(1, "OnObjectiveTimerClick", "1_2")]
    public void PlayLoadsTheLevelFileOfTheLevelAndObjective(int level, string objective, string file)
    {
        using (Session s = new Session("menu"))
        {
            PlayerPrefs.SetInt("levels_unlocked", 1);
            PlayerPrefs.SetInt("level_progress_1", 3);
            // The prefs are written after the menu has started, so Restart reloads it to read
            // them.
            s.Restart().Run("click Menu OnStartClick", "wait 1", "click Menu OnLocationClick 1", "wait 1", "click Menu OnLevelClicked " + level, "wait 1");
            if (level > 0)
            {
                s.Run("click Menu " + objective, "wait 1", "click Menu OnPlayGameClick");
            }
            s.Run("wait 3");
            Assert.Equal("game", Engine.SceneName);
            Assert.Equal(file, Game.m_strLevelToPlay);
            // Every level loaded here has eight batteries.
            Assert.Equal(8, s.Game.m_listBattery.Count);
        }
    }

    [Fact]
    public void TappingABatteryMovesEachChargeInItsRangeOneCell()
    {
        using (Session s = Session.Play(Level("3,3,3,3,1,2,3,3")))
        {
            // Battery 4 has colour 1. It pushes red one column right and pulls blue one column
            // left, toward the bulb at (3,3).
            s.Run(LEFT_UP, "wait 1");
            Cells(s.Game, 3, 2, 3, 4);
        }
    }

    [Fact]
    public void ANewPlayerWinsBothTutorialsThenLevelOneWithItsThreeStars()
    {
        using (Session s = new Session("menu"))
        {
            // Tutorial -1 is won with two left taps, which sets levels_unlocked to 0. Tutorial 0
            // is then won, which raises it to 1 and adds 50 coins to the 500 start.
            s.Run("click Menu OnStartClick", "wait 1", "click Menu OnLocationClick 1", "wait 1", "click Menu OnLevelClicked -1", "wait 3",
                  "click TutorialManager OnClickTutFullscreenPlay", "wait 2", LEFT_UP, "wait 1", LEFT_UP, "wait 6");
            Assert.Equal("menu", Engine.SceneName);
            Assert.Equal(0, PlayerPrefs.GetInt("levels_unlocked"));
            Assert.True(AudioManagerMenu.Instance.m_levelUnlock.isPlaying);

            s.Run("click Menu OnLevelClicked 0", "wait 3", "click TutorialManager OnClickTutFullscreenPlay", "wait 2",
                  TOP_RIGHT, "wait 1", TOP_RIGHT, "wait 6");
            Assert.Equal("menu", Engine.SceneName);
            Assert.Equal(1, PlayerPrefs.GetInt("levels_unlocked"));
            Assert.Equal(550, PlayerPrefs.GetInt("total_coins_collected"));

            // Level 1's general objective is won with three stars. This unlocks level 2 and sets
            // its progress and star totals.
            s.Run("click Menu OnLevelClicked 1", "wait 1", "click Menu OnObjectiveGeneralClick", "wait 1", "click Menu OnPlayGameClick",
                  "wait 6", LEFT_UP, "wait 1", LEFT_UP, "wait 4");
            Assert.Equal(Game.GameState.WON, s.Game.m_gameState);
            Assert.True(s.Get<MenuIngame>("MenuIngame").m_scoreBoardShown);
            Assert.Equal(3, PlayerPrefs.GetInt("level_progress_objective_1_1"));
            Assert.Equal(3, PlayerPrefs.GetInt("total_stars_Collected"));
            Assert.Equal(2, PlayerPrefs.GetInt("levels_unlocked"));
            Assert.Equal(3, PlayerPrefs.GetInt("level_progress_1"));
        }
    }
}
