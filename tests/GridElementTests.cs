/*
 * Builds small levels, most of them through PushRed, taps batteries one second apart, and checks
 * where the red charge ends by row and column or by world position, along with the game state. Red
 * packs the row and column into an array so that Assert.Equal can compare them against the
 * expected cell in one step. One test builds its level under a culture whose decimal separator is
 * a comma.
 */
using System.Globalization;
using UnityEngine;
using Xunit;
using static PlayTests;

// The rule of every grid element, each on a small level: the red charge at (3,1) is pushed down column 1
// by the top-left battery (red), and (4,1) is the cell it would step onto.
public class GridElementTests
{
    /// <summary>
    /// Declared here, these constants take precedence over same-named members brought in by the
    /// using static import.
    /// </summary>
    const string BOTTOM_LEFT = "tap -3 -7", BOTTOM_RIGHT = "tap 3 -7";

    static int[] Red(Game game)
    {
        return new[] { game.m_redChargeScript.m_row, game.m_redChargeScript.m_col };
    }

    /// <summary>
    /// Taps the top-left battery taps times, one second apart, and returns the session undisposed,
    /// so callers wrap it in using.
    /// </summary>
    static Session PushRed(string extra, int taps)
    {
        Session s = Session.Play(Level("1,3,3,3,3,3,3,3", extra: extra));
        for (int i = 0; i < taps; i++)
        {
            s.Run(TOP_LEFT, "wait 1");
        }
        return s;
    }

    /// <summary>
    /// Example: BLOCKER_4 at 4,1 keeps red at 3,1, while at 5,1 it lets red step to 4,1. A single
    /// conductor at 4,1 carries red on to 5,1, and the bender ends it at 5,2.
    /// </summary>
    [Theory]
    [InlineData("BLOCKER_2,4,1,4,2,\n", 3, 1)]
    [InlineData("BLOCKER_2,5,1,4,1,\n", 3, 1)]
    [InlineData("BLOCKER_4,4,1,\n", 3, 1)]
    [InlineData("BLOCKER_4,5,1,\n", 4, 1)]
    [InlineData("CONDUCTOR_BLOCKER,4,1,0,0,\n", 3, 1)]
    [InlineData("SEMICONDUCTOR_BLOCKER,4,1,\n", 3, 1)]
    [InlineData("LONE_CHARGE_STATIC,4,1,1,0.2,\n", 3, 1)]
    [InlineData("CONDUCTOR_SINGLE,4,1,\n", 5, 1)]
    [InlineData("CONDUCTOR_TRANSLATOR,4,1,6,1,0,\n", 6, 1)]
    [InlineData("CONDUCTOR_BENDER,4,1,5,1,5,2,0,\n", 5, 2)]
    public void BlockersStopTheChargeAndConductorsCarryItOn(string extra, int row, int col)
    {
        using (Session s = PushRed(extra, 1))
        {
            Assert.Equal(new[] { row, col }, Red(s.Game));
            Assert.Equal(Game.GameState.PLAYING, s.Game.m_gameState);
        }
    }

    [Fact]
    public void AnEmptyNodeHooksTheChargeThatComesOntoIt()
    {
        using (Session s = PushRed("EMPTY_NODE,4,1,5,1,3,1,\n", 1))
        {
            // Red is anchored to the node at 4,1, and that node's own anchor is the bulb node,
            // compared by reference.
            Node hooked = s.Game.m_redChargeScript.m_anchorGO.GetComponent<Node>();
            Assert.Equal(new[] { 4, 1 }, new[] { hooked.m_row, hooked.m_col });
            Assert.Same(s.Game.m_bulbNodeGO, hooked.m_anchorGO);
        }
    }

    [Fact]
    public void ALevelsDecimalsReadTheSameWhereTheDecimalSeparatorIsAComma()
    {
        // InvariantCulture is read-only, so a writable clone is changed instead.
        CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = ".";
        // If 0.3 is read correctly under the comma culture, red stops at 4,1, as in the 2,0.3 row
        // of the lone-charge theory.
        using (Session s = Session.Play(Level("1,3,3,3,3,3,3,3", extra: "LONE_CHARGE_STATIC,5,1,2,0.3,\n"), culture: comma))
        {
            s.Run(TOP_LEFT, "wait 2");
            Assert.Equal(new[] { 4, 1 }, Red(s.Game));
            Assert.Equal(Game.GameState.PLAYING, s.Game.m_gameState);
        }
    }

    [Fact]
    public void ASemiconductorIsCrossedHalfACellATapAlongItsAxisOnly()
    {
        using (Session s = Session.Play(Level("1,3,1,3,1,3,3,3", extra: "SEMICONDUCTOR_SINGLE,4,1,\n")))
        {
            Charge red = s.Game.m_redChargeScript;
            // The LEFT_UP push is across the semiconductor's axis and does not move red sideways:
            // x stays -5. The charge sits half a cell in, at y 0.
            s.Run(TOP_LEFT, "wait 1", LEFT_UP, "wait 1");
            Assert.True(red.m_bInSemiconduction);
            Assert.Equal(new Vector3(-5f, 0f, 0f), red.transform.position);
            // Pushing back the other way leaves the semiconductor, returning red to y 1.
            s.Run(BOTTOM_LEFT, "wait 1");
            Assert.False(red.m_bInSemiconduction);
            Assert.Equal(new Vector3(-5f, 1f, 0f), red.transform.position);
            s.Run(TOP_LEFT, "wait 1", TOP_LEFT, "wait 1", TOP_LEFT, "wait 1");
            Assert.True(red.m_bInSemiconduction);
            // The fourth tap completes the crossing, and red stands on 5,1 at y -3.
            s.Run(TOP_LEFT, "wait 1");
            Assert.False(red.m_bInSemiconduction);
            Assert.Equal(new[] { 5, 1 }, Red(s.Game));
            Assert.Equal(new Vector3(-5f, -3f, 0f), red.transform.position);
        }
    }

    [Theory]
    [InlineData(2, 6, 6)]
    [InlineData(1, 1, 3)]
    public void ASemiconductorTranslatorTakesOnlyPushesAlongItsDirectionToItsTarget(int dir, int taps, int row)
    {
        // Direction 2 takes six taps to carry red to row 6. With direction 1, the single push
        // leaves red at row 3, still outside the semiconductor.
        using (Session s = PushRed("SEMICONDUCTOR_TRANSLATOR,4,1,6,1," + dir + ",\n", taps))
        {
            Assert.Equal(new[] { row, 1 }, Red(s.Game));
            Assert.False(s.Game.m_redChargeScript.m_bInSemiconduction);
        }
    }

    // a lone charge's field repels a charge of its colour and pulls the other onto it, which loses
    [Theory]
    [InlineData("1,1.0", 3, 1, Game.GameState.PLAYING)]
    [InlineData("2,1.0", 5, 1, Game.GameState.LOST)]
    [InlineData("2,0.3", 4, 1, Game.GameState.PLAYING)]
    public void ALoneChargeFieldRepelsItsColourAndPullsTheOther(string lone, int row, int col, Game.GameState state)
    {
        using (Session s = PushRed("LONE_CHARGE_STATIC,5,1," + lone + ",\n", 1))
        {
            s.Run("wait 1");
            // The world position is compared, so a charge pulled onto the lone charge's cell is
            // caught even while it moves.
            Assert.Equal(s.Game.GetPosFromRowCol(row, col), s.Game.m_redChargeScript.transform.position);
            Assert.Equal(state, s.Game.m_gameState);
        }
    }

    [Fact]
    public void AVaryingFieldGrowsUntilItReachesTheCharge()
    {
        // The field starts at 0.2, which lets red stop at 4,1. It grows toward 1.0 and, within 4
        // s, pulls red onto 5,1 and loses.
        using (Session s = PushRed("LONE_CHARGE_VARY_FIELD,5,1,2,0.2,1.0,\n", 1))
        {
            Assert.Equal(new[] { 4, 1 }, Red(s.Game));
            Assert.Equal(Game.GameState.PLAYING, s.Game.m_gameState);
            s.Run("wait 4");
            Assert.Equal(s.Game.GetPosFromRowCol(5, 1), s.Game.m_redChargeScript.transform.position);
            Assert.Equal(Game.GameState.LOST, s.Game.m_gameState);
        }
    }

    // an insulator kills a charge that comes onto its cell, or that it comes onto; a neighbour is safe
    [Theory]
    [InlineData("INSULATOR_STATIC,4,1,\n", Game.GameState.LOST)]
    [InlineData("INSULATOR_STATIC,5,1,\n", Game.GameState.PLAYING)]
    [InlineData("INSULATOR_TWO_POINT,6,1,5,1,1,1,\n", Game.GameState.PLAYING)]
    [InlineData("INSULATOR_TWO_POINT,5,1,3,1,0.5,1,\n", Game.GameState.LOST)]
    public void AnInsulatorKillsAChargeOnItsCell(string extra, Game.GameState state)
    {
        using (Session s = PushRed(extra, 1))
        {
            // Two seconds let a two-point insulator reach its other end before the state is read.
            s.Run("wait 2");
            Assert.Equal(state, s.Game.m_gameState);
        }
    }

    [Fact]
    public void ACageHoldsItsChargeAndKeepsTheOtherOutUntilItsButtonIsPressed()
    {
        using (Session s = Session.Play(Level("1,2,3,2,3,3,3,3", extra: "BUTTON_CAGE,2,5,3,1,1,\nCAGE_ONLY,4,1,1,\nCAGE_ONLY,4,5,1,\n")))
        {
            s.Run(TOP_LEFT, "wait 1", TOP_LEFT, "wait 1", TOP_RIGHT, "wait 1");
            // Red is held in the cage at 4,1, and blue is kept out of the one at 4,5.
            Assert.Equal(new[] { 4, 1, 3, 5 }, new[] { s.Game.m_redChargeScript.m_row, s.Game.m_redChargeScript.m_col, s.Game.m_blueChargeScript.m_row, s.Game.m_blueChargeScript.m_col });
            s.Run(BOTTOM_RIGHT, "wait 1", TOP_LEFT, "wait 1", TOP_RIGHT, "wait 1", TOP_RIGHT, "wait 1");
            // After the next taps, red has left its cage for 5,1 and blue has entered 4,5.
            Assert.Equal(new[] { 5, 1, 4, 5 }, new[] { s.Game.m_redChargeScript.m_row, s.Game.m_redChargeScript.m_col, s.Game.m_blueChargeScript.m_row, s.Game.m_blueChargeScript.m_col });
        }
    }
}
