/*
 * Each test writes a small level with PlayTests.Level, plays it through Session.Play, taps
 * batteries and compares the four charge coordinates. It also checks battery volts, node anchors
 * and game state.
 */
using Xunit;
using static PlayTests;

// The rules the pushes rest on: colours, ranges, volts, the grid's edge, and the string's nodes.
public class PushRuleTests
{
    static int[] Cells(Game game)
    {
        return new[] { game.m_redChargeScript.m_row, game.m_redChargeScript.m_col, game.m_blueChargeScript.m_row, game.m_blueChargeScript.m_col };
    }

    [Fact]
    public void LikeRepelsUnlikeAttractsOnlyWithinTheBatteryRange()
    {
        // Batteries 0 and 4 have colour 1, which pushes red and pulls blue; the other batteries
        // have colour 3.
        using (Session s = Session.Play(Level("1,3,3,3,1,3,3,3")))
        {
            s.Run(TOP_LEFT, "wait 1");    // red is pushed down, blue is beyond columns 1-3
            Assert.Equal(new[] { 4, 1, 3, 5 }, Cells(s.Game));
            s.Run(LEFT_UP, "wait 1");     // red is now below rows 1-3, blue is pulled left
            Assert.Equal(new[] { 4, 1, 3, 4 }, Cells(s.Game));
            // Battery 4 has -1 volts and still has -1 after its tap.
            Assert.Equal(-1, s.Game.m_listBattery[4].GetComponent<Battery>().m_volts);
        }
    }

    [Fact]
    public void ADeadBatteryMovesNothingAndALimitedOneDiesAfterItsTaps()
    {
        // Battery 4 has 1 volt and battery 6 has 0. RIGHT_UP on battery 6 moves nothing. The first
        // LEFT_UP moves both charges and uses battery 4's volt, and the second moves nothing.
        using (Session s = Session.Play(Level("3,3,3,3,1,3,1,3", "-1,-1,-1,-1,1,-1,0,-1")))
        {
            s.Run(RIGHT_UP, "wait 1");
            Assert.Equal(new[] { 3, 1, 3, 5 }, Cells(s.Game));
            s.Run(LEFT_UP, "wait 1", LEFT_UP, "wait 1");
            Assert.Equal(new[] { 3, 2, 3, 4 }, Cells(s.Game));
            Assert.Equal(0, s.Game.m_listBattery[4].GetComponent<Battery>().m_volts);
        }
    }

    [Fact]
    public void AChargeDoesNotLeaveTheGrid()
    {
        using (Session s = Session.Play(Level("3,3,3,3,3,3,1,3")))
        {
            s.Run(RIGHT_UP, "wait 1", RIGHT_UP, "wait 1");   // red is pushed against the left edge, blue pulled to the right one
            Assert.Equal(new[] { 3, 1, 3, 6 }, Cells(s.Game));
        }
    }

    [Fact]
    public void ANodeIsUnhookedByMovingToItsTargetAndRehookedByComingBack()
    {
        // The extra node is written before the bulb's, so it is m_listNode[0]. Moving red off it
        // unhooks the node and leaves red on the bulb node; moving back hooks it again.
        using (Session s = Session.Play(Level("3,3,3,3,1,3,1,3", extra: "NODE,3,1,3,2,3,0,\n")))
        {
            Node node = s.Game.m_listNode[0].GetComponent<Node>();
            s.Run(LEFT_UP, "wait 1");
            Assert.Null(node.m_anchorGO);
            Assert.Equal(s.Game.m_bulbNodeGO, s.Game.m_redChargeScript.m_anchorGO);
            s.Run(RIGHT_UP, "wait 1");
            Assert.Equal(s.Game.m_bulbNodeGO, node.m_anchorGO);
            Assert.Equal(node.gameObject, s.Game.m_redChargeScript.m_anchorGO);
        }
    }

    [Theory]
    [InlineData("NODE,3,1,3,2,3,0,\n", Game.GameState.WON)]
    [InlineData("NODE,3,1,2,1,3,0,\n", Game.GameState.PLAYING)]
    public void BothChargesOnTheBulbWinOnlyWithEveryOtherNodeUnhooked(string node, Game.GameState state)
    {
        using (Session s = Session.Play(Level("3,3,3,3,1,3,3,3", extra: node)))
        {
            // Two taps bring both charges to (3,3). The first node record ends unhooked and wins.
            // The second is expected to stay hooked and keep play going.
            s.Run(LEFT_UP, "wait 1", LEFT_UP, "wait 1");
            Assert.Equal(new[] { 3, 3, 3, 3 }, Cells(s.Game));
            Assert.Equal(state, s.Game.m_gameState);
        }
    }
}
