using UnityEngine;
using Xunit;
using static PlayTests;

// What a win unlocks (Game.CheckUnlockAfterGameWon) and what the scoreboard saves (MenuIngame).
public class UnlockTests
{
    /// <summary>
    /// Each row is 29 characters, so Substring(0, 29 * stars) keeps the first `stars` rows; red
    /// passes (3,2) and blue (3,4) on the way to (3,3).
    /// </summary>
    const string STARS = "COLLECTABLE_COLORED,3,2,3,5,\nCOLLECTABLE_COLORED,3,4,3,5,\nCOLLECTABLE_COLORED,3,3,3,5,\n";

    static Session Win(string extra, int level, int objective)
    {
        // Two LEFT_UP taps bring both charges onto the bulb at (3,3).
        return Session.Play(Level("3,3,3,3,1,2,3,3", extra: extra), level, objective);
    }

    // the first win of a level's general objective unlocks the next level and the other objectives,
    // and after levels 15, 30 and 45 a new location, which the menu shows on coming back
    [Theory]
    [InlineData(1, 1, 1, 2, 1, "LEVEL_SELECTION")]
    [InlineData(15, 1, 15, 16, 2, "LOCATION_SELECTION")]
    [InlineData(60, 1, 60, 60, 1, "LEVEL_SELECTION")]
    [InlineData(1, 1, 5, 5, 1, "LEVEL_SELECTION")]
    [InlineData(15, 2, 15, 15, 1, "LEVEL_SELECTION")]
    public void WinningTheGeneralObjectiveUnlocksTheNextLevelItsObjectivesAndLocations(int level, int objective, int unlocked, int unlockedAfter, int locations, string page)
    {
        // Rows: level 60 has no next level; level 1 with 5 already unlocked changes nothing;
        // objective 2 unlocks nothing.
        using (Session s = Win("", level, objective))
        {
            // Set after the level starts and before the win, which reads them.
            PlayerPrefs.SetInt("levels_unlocked", unlocked);
            PlayerPrefs.SetInt("level_progress_" + level, 1 == objective ? 1 : 3);
            s.Run(LEFT_UP, "wait 1", LEFT_UP, "wait 4");
            Assert.Equal(new[] { unlockedAfter, locations, 3 },
                         new[] { PlayerPrefs.GetInt("levels_unlocked"), PlayerPrefs.GetInt("locations_unlocked"), PlayerPrefs.GetInt("level_progress_" + level) });
            // The timer objective's unlock is shown only after a general win.
            Assert.Equal(1 == objective, s.Get<MenuIngame>("MenuIngame").m_modeUnlock_Timer_GO.activeSelf);
            s.Run("click MenuIngame OnClickNextLevel", "wait 2");
            Assert.Equal(page, s.Get<Menu>("Menu").m_pageType.ToString());
        }
    }

    // an objective keeps its best stars; new stars add to the total, and the third objective at three
    // stars brings a trophy and a spin
    [Theory]
    [InlineData(3, 0, 0, 3, 3, 0)]
    [InlineData(2, 1, 0, 2, 1, 0)]
    [InlineData(2, 3, 0, 3, 0, 0)]
    [InlineData(3, 0, 3, 3, 3, 1)]
    public void TheScoreboardSavesTheBestStarsAndATrophyForAllNine(int stars, int before, int others, int after, int added, int trophies)
    {
        using (Session s = Win(STARS.Substring(0, 29 * stars), 1, 1))
        {
            PlayerPrefs.SetInt("level_progress_objective_1_1", before);
            PlayerPrefs.SetInt("level_progress_objective_1_2", others);
            PlayerPrefs.SetInt("level_progress_objective_1_3", others);
            PlayerPrefs.SetInt("total_stars_Collected", 10);
            s.Run(LEFT_UP, "wait 1", LEFT_UP, "wait 4");
            // Added stars are the gain over the best: 1 before and 2 won adds 1, 3 before and 2
            // won adds 0. A trophy comes when objectives 2 and 3 are at 3 and this one reaches 3,
            // and it raises spins_left from 1 to 2.
            Assert.Equal(new[] { after, 10 + added, trophies, 1 + trophies },
                         new[] { PlayerPrefs.GetInt("level_progress_objective_1_1"), PlayerPrefs.GetInt("total_stars_Collected"),
                                 PlayerPrefs.GetInt("total_trophies_collected"), PlayerPrefs.GetInt("spins_left") });
        }
    }
}
