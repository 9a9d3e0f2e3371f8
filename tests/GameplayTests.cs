/*
 * Plays short levels built from Level strings, sometimes with element lines appended, taps
 * batteries at world points, and checks the game state, PlayerPrefs counters and HUD objects.
 * LostCause names the cause of a loss by the sprite on the lost scoreboard. Active reports false
 * both for an absent object and for an inactive one. Tests that set a PlayerPrefs value do so
 * after the session starts and before the taps or clicks that read it.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static PlayTests;

// Losing and its cause, hints, the charger, the timer objective and the collectables.
public class GameplayTests
{
    /// <summary>
    /// Declared here, these constants take precedence over same-named members brought in by the
    /// using static import.
    /// </summary>
    const string TOP_RIGHT = "tap 3 7", BOTTOM_LEFT = "tap -3 -7", BOTTOM_RIGHT = "tap 3 -7";

    static string LostCause(Session s)
    {
        // The sprite name identifies the cause, for example "GameLost/timeUp".
        return s.Get<Image>("m_gameLost").sprite.name;
    }

    static bool Active(string name)
    {
        GameObject go = Engine.FindAny(name);
        // The null check lets an absent object count as inactive instead of throwing.
        return null != go && go.activeInHierarchy;
    }

    /// <summary>
    /// Each row gives the battery colours, element lines placed through extra, lines appended after
    /// the level, the taps in order, and the expected loss sprite.
    /// </summary>
    [Theory]
    [InlineData("1,3,3,3,3,3,3,3", "NODE,1,2,1,3,1,1,\n", "", "tap -3 7,tap -3 7,tap -3 7", "GameLost/redChargeStringBreak")]
    [InlineData("3,2,3,3,3,3,3,3", "", "NODE,1,1,1,2,1,0,\n", "tap 3 7,tap 3 7", "GameLost/blueChargeStringBreak")]
    [InlineData("3,3,3,3,1,3,3,3", "INSULATOR_STATIC,3,2,\n", "", "tap -7 3", "GameLost/redChargeInsulator")]
    [InlineData("3,3,3,3,3,3,3,3", "INSULATOR_TWO_POINT,1,5,3,5,1,0.5,\n", "", "", "GameLost/blueChargeInsulator")]
    [InlineData("3,2,3,3,3,3,3,3", "LONE_CHARGE_STATIC,5,5,1,1,\n", "", "tap 3 7", "GameLost/redLoneCharge")]
    public void ALostLevelShowsTheScoreboardWithItsCause(string colors, string before, string after, string taps, string cause)
    {
        using (Session s = Session.Play(Level(colors, extra: before) + after))
        {
            // RemoveEmptyEntries turns an empty taps string into no taps at all. The two-point
            // insulator row loses with no tap made.
            foreach (string tap in taps.Split(',', System.StringSplitOptions.RemoveEmptyEntries))
            {
                s.Run(tap, "wait 1");
            }
            // The extra three seconds let the scoreboard come up before it is checked.
            s.Run("wait 3");
            Assert.Equal(Game.GameState.LOST, s.Game.m_gameState);
            Assert.True(s.Get<MenuIngame>("MenuIngame").m_scoreBoardShown);
            Assert.Equal(cause, LostCause(s));
        }
    }

    [Fact]
    public void AStringStretchedPastEightVibratesAndStopsWhenItRelaxes()
    {
        using (Session s = Session.Play(Level("1,3,1,3,3,3,3,3", extra: "NODE,1,2,1,3,1,1,\n") + "NODE,1,1,1,2,1,0,\n"))
        {
            Charge red = s.Game.m_redChargeScript;
            s.Run(TOP_LEFT, "wait 1", TOP_LEFT, "wait 1");    // red at (5,1), 8.2 from its node
            Assert.True(red.m_vibrating);
            Assert.True(Node.m_vibrating);                    // the last node is 8.9 from blue
            // BOTTOM_LEFT brings red back within range, so the vibration ends without losing.
            s.Run(BOTTOM_LEFT, "wait 1");
            Assert.False(red.m_vibrating);
            Assert.Equal(Game.GameState.PLAYING, s.Game.m_gameState);
        }
    }

    [Theory]
    [InlineData("INSULATOR_STATIC,3,2,\n")]
    [InlineData("LONE_CHARGE_STATIC,4,2,2,1,\n")]
    public void InHintModeInsulatorsAndLoneChargesAreHarmless(string element)
    {
        using (Session s = Session.Play(Level("3,3,3,3,1,3,3,3", extra: element) + "HINTS,4,2\n"))
        {
            // Hint mode is entered before the tap that would otherwise run red onto the insulator
            // or lone charge.
            s.Run("click Game OnHintsBtnClick", "wait 1", LEFT_UP, "wait 3");
            Assert.Equal(Game.GameState.PLAYING, s.Game.m_gameState);
        }
    }

    [Fact]
    public void AHintIsSpentAndOnlyTheLevelsHintTapsAreAcceptedInOrder()
    {
        using (Session s = Session.Play(Level("3,3,3,3,1,3,2,3") + "HINTS,6,1,4,1\n"))
        {
            s.Run("click Game OnHintsBtnClick", "wait 1");
            Assert.True(s.Game.m_hintsMode);
            // hints_left reads 2 once hint mode has been entered.
            Assert.Equal(2, PlayerPrefs.GetInt("hints_left"));
            s.Run(LEFT_UP, "wait 1", RIGHT_UP, "wait 1", RIGHT_UP, "wait 1");    // only the first hint's tap moves
            Assert.Equal(new[] { 2, 4 }, new[] { s.Game.m_redChargeScript.m_col, s.Game.m_blueChargeScript.m_col });
            s.Run(LEFT_UP, "wait 1");
            Assert.Equal(Game.GameState.WON, s.Game.m_gameState);
        }
    }

    [Fact]
    public void AHintAfterABatteryTapRestartsTheLevelInHintMode()
    {
        using (Session s = Session.Play(Level("3,3,3,3,1,3,1,3") + "HINTS,4,2\n"))
        {
            // The tap comes before the hint, so the level restarts in hint mode; the 4 s wait
            // covers the reload.
            s.Run(RIGHT_UP, "wait 1", "click Game OnHintsBtnClick", "wait 4");
            Assert.True(s.Game.m_hintsMode);
            // Blue is back in column 5, the column it held before the earlier RIGHT_UP tap.
            Assert.Equal(5, s.Game.m_blueChargeScript.m_col);
            Assert.Equal(2, PlayerPrefs.GetInt("hints_left"));
            s.Run(LEFT_UP, "wait 1", LEFT_UP, "wait 1");
            Assert.Equal(Game.GameState.WON, s.Game.m_gameState);
        }
    }

    [Fact]
    public void NoHintModeWithoutHintsLeft()
    {
        using (Session s = Session.Play(Level("3,3,3,3,1,3,1,3") + "HINTS,4,2\n"))
        {
            // Set after the level starts, so the hints button finds none left.
            PlayerPrefs.SetInt("hints_left", 0);
            s.Run("click Game OnHintsBtnClick", "wait 1", RIGHT_UP, "wait 1");
            Assert.False(s.Game.m_hintsMode);
            // Without hint mode, RIGHT_UP is an ordinary tap and moves blue to column 6.
            Assert.Equal(6, s.Game.m_blueChargeScript.m_col);
        }
    }

    [Theory]
    [InlineData(1, 2)]
    [InlineData(2, 3)]
    public void ReplayingALevelPromptsTheHintsButton(int location, int replays)
    {
        using (Session s = Session.Play(Level("3,3,3,3,1,3,1,3")))
        {
            // Set directly on the static progress before the replays. Location 1 needs two replays
            // before the prompt appears, and location 2 needs three.
            GameProgress.m_currentLocation = location;
            for (int i = 1; i <= replays; i++)
            {
                // Checked before each replay, so the prompt must not appear any earlier than the
                // last one.
                Assert.DoesNotContain("prompt", Engine.Describe(Engine.FindAny("m_hints_GO")));
                s.Run("click MenuIngame OnReplayClick", "wait 2");
            }
            Assert.Contains("prompt", Engine.Describe(Engine.FindAny("m_hints_GO")));
        }
    }

    [Fact]
    public void OnLevel17ADryBatteryBringsTheChargerAndAHandAndTheChargerRechargesIt()
    {
        using (Session s = Session.Play(Level("3,3,3,3,1,3,1,3", "-1,-1,-1,-1,1,-1,-1,-1"), 17))
        {
            Assert.False(Active("Canvas/charger"));
            s.Run("tap 0 -4", "wait 2", LEFT_UP, "wait 2");    // the card's OK, then the battery's last tap
            // The fifth battery, whose value in the level's second string is 1, runs dry after the
            // tap.
            Battery battery = s.Game.m_listBattery[4].GetComponent<Battery>();
            Assert.Equal(0, battery.m_volts);
            Assert.True(Active("Canvas/charger"));
            Assert.True(Active("tut_hand_pointer(Clone)"));

            // With the charger chosen, tapping the dry battery brings it back to 1 volt. The
            // stored count and its on-screen text both drop to 2, and the hand is hidden.
            s.Run("click Game OnChargerBtnClick", "wait 0.5", LEFT_UP, "wait 3");
            Assert.Equal(1, battery.m_volts);
            Assert.Equal(2, PlayerPrefs.GetInt("battery_charger"));
            Assert.Equal("2", s.Get<MenuIngame>("MenuIngame").m_chargerText.text);
            Assert.False(Active("tut_hand_pointer(Clone)"));

            // After a replay the charger is shown again.
            s.Run("click MenuIngame OnReplayClick", "wait 2");
            Assert.True(Active("Canvas/charger"));
        }
    }

    [Theory]
    [InlineData(0, 1, 2)]
    [InlineData(-1, -1, 3)]
    public void TheChargerPowersOnlyADeadBatteryAndSpendsAChargeOnlyThen(int volts, int after, int chargesLeft)
    {
        // Example: a battery at 0 volts is charged to 1 and leaves 2 charges. A battery at -1
        // stays at -1 and the count stays 3.
        using (Session s = Session.Play(Level("3,3,3,3,1,3,1,3", "-1,-1,-1,-1," + volts + ",-1,-1,-1"), 18))
        {
            // Set before the replay, so the replayed level starts with it already set.
            PlayerPrefs.SetInt("battery_charged_once", 1);
            // The 3.5 s wait covers the replay's reload before the charger is clicked.
            s.Run("click MenuIngame OnReplayClick", "wait 3.5", "click Game OnChargerBtnClick", "wait 0.5", LEFT_UP, "wait 1");
            Assert.Equal(after, s.Game.m_listBattery[4].GetComponent<Battery>().m_volts);
            Assert.Equal(chargesLeft, PlayerPrefs.GetInt("battery_charger"));
            Assert.Equal(Game.GameState.PLAYING, s.Game.m_gameState);
        }
    }

    [Theory]
    [InlineData(16, false)]
    [InlineData(19, true)]
    public void OnlyFromLevel17ADryBatteryBringsTheChargerAndTheHand(int level, bool shown)
    {
        using (Session s = Session.Play(Level("3,3,3,3,1,3,1,3", "-1,-1,-1,-1,1,-1,-1,-1"), level))
        {
            // LEFT_UP moves red to column 2 and drains the fifth battery.
            s.Run(LEFT_UP, "wait 2");
            Assert.Equal(shown, Active("Canvas/charger"));
            Assert.Equal(shown, Active("tut_hand_pointer(Clone)"));
            s.Run(RIGHT_UP, "wait 1");                         // taps wait for the charger while the hand shows
            // At level 16 the RIGHT_UP tap is taken and red ends in column 1. At level 19 the tap
            // is held, and red stays in column 2.
            Assert.Equal(shown ? 2 : 1, s.Game.m_redChargeScript.m_col);
        }
    }

    [Fact]
    public void TheTimerObjectiveCountsDownOnScreenAndLosesAtZero()
    {
        // Objective 3 of level 1 is the timer objective.
        using (Session s = Session.Play(Level("3,3,3,3,1,3,1,3"), 1, 3))
        {
            Text time = s.Get<Text>("Canvas/timer/Text");
            Assert.True(Active("Canvas/timer"));
            Assert.Equal("27", time.text);
            s.Run("wait 10");
            // Ten seconds later the display reads 17, then 0 after the remaining 17.
            Assert.Equal("17", time.text);
            s.Run("wait 17");
            Assert.Equal("0", time.text);
            Assert.Equal(Game.GameState.LOST, s.Game.m_gameState);
            Assert.Equal("GameLost/timeUp", LostCause(s));
        }
    }

    [Fact]
    public void TheTimerStandsStillWhileTheGameIsPaused()
    {
        using (Session s = Session.Play(Level("3,3,3,3,1,3,1,3"), 1, 3))
        {
            s.Run("click MenuIngame OnPauseClick", "wait 30");
            Assert.Equal(Game.GameState.PLAYING, s.Game.m_gameState);
            s.Run("click MenuIngame OnResumeClick", "wait 4.5");
            // Example: 27 less the 4.5 s after resuming is 22.5, shown as 22, so none of the 30
            // paused seconds were counted.
            Assert.Equal("22", s.Get<Text>("Canvas/timer/Text").text);
        }
    }

    [Fact]
    public void CollectablesAreTakenSavedAndGoneOnReplayAndAMementoClosesOnATap()
    {
        // Four coloured collectables are placed on the cells the two charges pass over.
        string level = Level("1,1,1,1,1,3,3,3") + "COLLECTABLE_COLORED,4,1,5,0,\nCOLLECTABLE_COLORED,2,5,6,0,\n"
                     + "COLLECTABLE_COLORED,3,2,3,5,\nCOLLECTABLE_COLORED,3,4,4,5,\n";
        using (Session s = Session.Play(level))
        {
            s.Run(TOP_LEFT, "wait 1");                         // red onto the volts
            Assert.Equal(5, PlayerPrefs.GetInt("battery_charger"));
            s.Run(TOP_RIGHT, "wait 1");                        // blue onto the memento
            // Taking the memento sets its status to 2 and opens its popup. The tap at (3,3) then
            // hides it.
            Assert.Equal(2, PlayerPrefs.GetInt("memento_status1"));
            Assert.Contains("popup", Engine.Describe(Engine.FindAny("collectable_memento(Clone)")));
            s.Run("tap 3 3", "wait 1");
            Assert.Contains("hide", Engine.Describe(Engine.FindAny("collectable_memento(Clone)")));

            s.Run(BOTTOM_RIGHT, "wait 1", BOTTOM_LEFT, "wait 1", LEFT_UP, "wait 1");   // back to row 3, red onto the star
            Assert.True(Active("m_hudStar1_GO"));
            s.Run(LEFT_UP, "wait 1");                          // blue onto the coin, both onto the bulb
            Assert.Equal(2, PlayerPrefs.GetInt("spins_left"));
            Assert.Equal(Game.GameState.WON, s.Game.m_gameState);

            s.Run("click MenuIngame OnReplayClick", "wait 2");
            // After the replay only one collectable is rebuilt, with colour 3, so the collectables
            // already taken stay gone.
            Assert.Single(s.Game.m_listCollectables);
            Assert.Equal(3, ((CollectableColored)s.Game.m_listCollectables[0]).m_color);
        }
    }

    [Theory]
    [InlineData(1, 2, 2)]
    [InlineData(2, 1, 0)]
    public void AColouredStarIsTakenOnlyByItsOwnCharge(int left, int right, int stars)
    {
        // The two stars sit at 3,2 and 3,4, each with the colour given by left or right.
        string level = Level("3,3,3,3,1,3,3,3") + "COLLECTABLE_COLORED,3,2," + left + ",5,\nCOLLECTABLE_COLORED,3,4," + right + ",5,\n";
        using (Session s = Session.Play(level, 1, 2))
        {
            s.Run(LEFT_UP, "wait 1");
            // Example: with colours 1 and 2 both stars are taken and none remain. With 2 and 1,
            // neither is taken and both remain.
            Assert.Equal(stars > 0, Active("m_hudStar1_GO"));
            Assert.Equal(stars > 1, Active("m_hudStar2_GO"));
            Assert.Equal(2 - stars, s.Game.m_listCollectables.Count);
        }
    }
}
