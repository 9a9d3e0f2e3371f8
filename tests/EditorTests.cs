/*
 * Tests that drive the level editor through command strings: gui buttons, taps at world points,
 * keys, typed names and waits. Each test opens its own editor Session in a using block, starts
 * from a New 6x6 or New 9x6 level, then checks either the scene's root objects or lines of the
 * level text that Save writes and reads back. Save records every name so that Dispose deletes
 * those files once the test is over. Nodes walks the anchor links from the red charge, and the
 * node tests compare that chain with the node objects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The level editor makes a level, places and changes its objects, saves and loads it, plays
// it and records its hints; then the rules they rest on: the grid's edge, node targets, the string's links.
public class EditorTests : IDisposable
{
    /// <summary>
    /// Names given to Save, with repeats; names saved only through s.Run, such as zt5x, are not in
    /// it and are not deleted.
    /// </summary>
    readonly List<string> m_saved = new List<string>();

    static string LevelFile(string name)
    {
        return Path.Combine(Session.Src, "Assets/Resources/Levels", name + ".txt");
    }

    // "Save Level" under the name (4 characters at most); the file's text, deleted when the test ends.
    string Save(Session s, string name)
    {
        // The name is recorded before the save runs, so its file is still deleted if the save or
        // the read fails.
        m_saved.Add(name);
        s.Run("gui \"Save Level\"", "type " + name, "key Return");
        // File.ReadAllText throws if the editor wrote no file under that name.
        return File.ReadAllText(LevelFile(name));
    }

    public void Dispose()
    {
        // xUnit disposes the test instance after each test. File.Delete does nothing for a missing
        // file, so a name saved twice is harmless here.
        foreach (string name in m_saved)
        {
            File.Delete(LevelFile(name));
        }
    }

    static string Pos(GameObject go)
    {
        // Whole-number positions print as "x,y", such as "-3,7", the form the InlineData strings
        // use.
        return go.transform.position.x + "," + go.transform.position.y;
    }

    [Theory]
    [InlineData("New 6x6", "-3,7 3,7 -3,-7 3,-7 -7,3 -7,-3 7,3 7,-3", "-1,3 -1,1 -1,-1")]
    [InlineData("New 9x6", "-3,10 3,10 -3,-10 3,-10 -7,6 -7,0 -7,-6 7,6 7,0 7,-6", "-1,6 -1,4 -1,2")]
    public void ANewLevelHasItsBatteriesAroundTheGridAndTheBulbBetweenTheCharges(string button, string batteries, string redBulbBlue)
    {
        using (Session s = new Session("editor"))
        {
            s.Run("gui \"" + button + "\"");
            // Positions join in Engine.Roots order, so the expected string fixes both the battery
            // places and their order.
            Assert.Equal(batteries, string.Join(" ", Engine.Roots().Where(go => go.name.StartsWith("battery_")).Select(Pos)));
            // In 6x6 the red charge, bulb and blue charge sit 2 units apart at x = -1: y 3, 1 and
            // -1.
            Assert.Equal(redBulbBlue, string.Join(" ", new[] { "charge_red(Clone)", "bulb(Clone)", "charge_blue(Clone)" }.Select(name => Pos(GameObject.Find(name)))));
        }
    }

    // 6x6: red (2,3), bulb (3,3), blue (4,3); the palette places at (1,1) or on a charge; the new object is selected
    [Theory]
    [InlineData("tap 12 10;key W;key F1;key F2", "NODE,3,3,2,3,3,4,")]
    [InlineData("tap 14 10;key D", "NODE,2,4,2,5,3,4,")]
    [InlineData("tap 12 8;key D;key F1", "BLOCKER_2,1,2,1,3,")]
    [InlineData("tap 14 8;key D;key S", "BLOCKER_4,2,2,")]
    [InlineData("tap 12 6;key F1;key F1;key D", "COLLECTABLE_COLORED,1,2,3,5,")]
    [InlineData("tap 14 6;key D;key F1", "BUTTON_CAGE,1,1,1,3,2,")]
    [InlineData("tap 14 6;tap 14 6;key S;key F1", "CAGE_ONLY,2,1,2,")]
    [InlineData("tap 12 4;key S;key F1;key F2", "EMPTY_NODE,2,1,1,1,2,2,")]
    [InlineData("tap 14 4;key F1;key F2;key A", "LONE_CHARGE_STATIC,3,2,2,0.6,")]
    [InlineData("tap 12 2;key F1;key F3;key D", "LONE_CHARGE_VARY_FIELD,3,4,2,0.5 ,0.9,")]
    [InlineData("tap 14 2;key S;key D", "INSULATOR_STATIC,2,2,")]
    [InlineData("tap 12 0;key F1;key F3;key S", "INSULATOR_TWO_POINT,2,1,2,4,0.5,1,")]
    [InlineData("tap 14 0;key D;key D", "CONDUCTOR_SINGLE,1,3,")]
    [InlineData("tap 12 -2;key F11;key F12;key S", "CONDUCTOR_BLOCKER,2,1,90,1,")]
    [InlineData("tap 14 -2;key F1;key F3;key F12;key S", "CONDUCTOR_TRANSLATOR,2,1,2,4,90,")]
    [InlineData("tap 12 -4;key F2;key F3;key F5;key F8;key F12;key S", "CONDUCTOR_BENDER,2,1,2,2,2,4,90,")]
    [InlineData("tap 14 -4;key D;key S;key F12", "CONDUCTOR_FACE,-4,4,90,")]
    [InlineData("tap 12 -6;key D", "SEMICONDUCTOR_SINGLE,1,2,")]
    [InlineData("tap 14 -6;key S", "SEMICONDUCTOR_BLOCKER,2,1,")]
    [InlineData("tap 12 -8;key F3;key F3;key F4;key F2;key D", "SEMICONDUCTOR_TRANSLATOR,1,2,2,2,2,")]
    [InlineData("tap 14 -8;key F11;key F12;key D", "SEMICONDUCTOR_BODY,-4,5,90,1,")]
    [InlineData("tap 12 -10;key D", "COLLECTABLE_COLORED,1,2,4,5,")]
    [InlineData("tap -1 3;key A", "CHARGE,1,2,2,")]
    [InlineData("tap -1 1;key S", "BULB,4,3,")]
    [InlineData("tap -3 -7;key F1;key F2;key F2", "BATTERY_COLORS,2,1,3,1,1,2,1,2,\r\nBATTERY_VOLTS,-1,-1,1,-1,-1,-1,-1,-1,")]
    public void AnObjectPlacedOrTappedIsMovedAndChangedByKeysAsItIsSaved(string commands, string line)
    {
        using (Session s = new Session("editor"))
        {
            s.Run("gui \"New 6x6\"");
            // Each ';'-separated part runs as a command of its own.
            s.Run(commands.Split(';'));
            // The leading "\n" and trailing "\r\n" make the expected text match a whole line of
            // the file, not part of a longer one. The battery case spans two lines.
            Assert.Contains("\n" + line + "\r\n", Save(s, "zt24"));
        }
    }

    [Fact]
    public void DeleteRemovesEachPaletteObjectWithItsParts()
    {
        using (Session s = new Session("editor"))
        {
            s.Run("gui \"New 6x6\"");
            string level = Save(s, "zt4d");
            int count = Engine.Roots().Count;
            // The 21 palette buttons are i % 2 for the column (x 12 or 14) and i / 2 for the row
            // (y 10 down by 2). For example, i = 5 taps (14, 6) and i = 20 taps (12, -10).
            for (int i = 0; i < 21; i++)
            {
                s.Run("tap " + (12 + 2 * (i % 2)) + " " + (10 - 2 * (i / 2)));
                Assert.True(count < Engine.Roots().Count, "palette button " + i);
                s.Run("key Delete");
                // Delete must remove the object and every root object it brought, or the count
                // stays above the starting value.
                Assert.Equal(count, Engine.Roots().Count);
            }
            // After all the adds and deletes, the level text must match the fresh level's text.
            Assert.Equal(level, Save(s, "zt4d"));
        }
    }

    [Fact]
    public void ASavedLevelLoadsBackEqualPlaysToAWinAndComesBackToTheEditor()
    {
        using (Session s = new Session("editor"))
        {
            s.Run("gui \"New 9x6\"", "tap 12 10", "key W", "tap 12 6", "key F1", "tap 12 -6", "key D", "key D", "key D", "key D", "key D",
                  "tap -3 -10", "key F2", "key F2");
            string level = Save(s, "zt25");
            // Loading into a different new level and saving under a second name checks that load
            // and save give back the same text.
            s.Run("gui \"New 6x6\"", "gui \"Load Level\"", "type zt25", "key Return");
            Assert.Equal(level, Save(s, "zt5b"));

            // Tapping the battery at (-3,-10) is the one move this level needs to be won.
            s.Run("gui Play", "wait 3.5", "tap -3 -10", "wait 2");
            Assert.Equal(Game.GameState.WON, s.Game.m_gameState);
            s.Run("gui Editor", "wait 0.5");
            Assert.Equal("editor", Engine.SceneName);
            // Playing must leave the edited level unchanged when the editor comes back.
            Assert.Equal(level, Save(s, "zt5b"));

            // a name with no file: the level is gone, nothing is left to save or play
            s.Run("gui \"Load Level\"", "type zt5x", "key Return", "gui \"Save Level\"", "type zt5x", "key Return", "gui Play", "wait 1");
            // Saving after a failed load writes no file.
            Assert.False(File.Exists(LevelFile("zt5x")));
            Assert.Equal("editor", Engine.SceneName);
        }
    }

    [Fact]
    public void RecordedTapsComeBackAsTheHintsLineAndSimulateReplaysThemToAWin()
    {
        using (Session s = new Session("editor"))
        {
            // red to (3,1), blue to (3,5), a node from the palette onto the bulb at (3,3)
            s.Run("gui \"New 6x6\"", "tap -1 3", "key A", "key A", "key S", "tap -1 -1", "key D", "key D", "key W", "tap 12 10", "key A", "key A");
            Save(s, "zt26");
            s.Run("gui Record", "wait 3.5", "tap -3 7", "wait 1", "tap -3 -7", "wait 1", "tap -7 3", "wait 1", "tap -7 3", "wait 2");
            Assert.Equal(Game.GameState.WON, s.Game.m_gameState);
            s.Run("gui Editor", "wait 0.5");
            // The numbers match pairs of battery index (in the New 6x6 order) and tap count:
            // (-3,7) is 0 tapped once, (-3,-7) is 2 once, and (-7,3) is 4 twice.
            Assert.EndsWith("\nHINTS,0,1,2,1,4,2", Save(s, "zt26"));
            s.Run("gui \"New 6x6\"");
            Assert.DoesNotContain("HINTS", Save(s, "zt6b"));
            s.Run("gui \"Load Level\"", "type zt26", "key Return");

            // Simulate needs no taps. It wins only from the HINTS in the loaded level.
            s.Run("gui Simulate", "wait 8");
            Assert.Equal(Game.GameState.WON, s.Game.m_gameState);
            s.Run("gui Editor", "wait 0.5");
            Assert.Equal("editor", Engine.SceneName);
        }
    }

    [Theory]
    [InlineData("New 9x6", "tap -1 6", "S", "CHARGE,1,9,3,")]
    [InlineData("New 9x6", "tap 14 8", "S", "BLOCKER_4,8,1,")]
    [InlineData("New 6x6", "tap 14 8", "D", "BLOCKER_4,1,5,")]
    [InlineData("New 6x6", "tap 12 8", "D", "BLOCKER_2,1,6,2,6,")]
    [InlineData("New 6x6", "tap 12 8;key F1", "D", "BLOCKER_2,1,5,1,6,")]
    [InlineData("New 6x6", "tap 12 10", "W", "NODE,1,3,1,4,2,3,")]
    [InlineData("New 9x6", "tap 14 -4", "S", "CONDUCTOR_FACE,-5,-8,0,")]
    public void MovesStopAtTheEdgeOfTheGrid(string level, string select, string key, string line)
    {
        using (Session s = new Session("editor"))
        {
            s.Run("gui \"" + level + "\"");
            s.Run(select.Split(';'));
            // Twenty presses are more than either grid's width or height, so the saved position is
            // the edge stop. The BLOCKER_2 cases show that turning it with F1 changes where it
            // stops.
            s.Run(Enumerable.Repeat("key " + key, 20).ToArray());
            Assert.Contains("\n" + line + "\r\n", Save(s, "zt27"));
        }
    }

    [Fact]
    public void ANodesTargetsTurnWithItsMarkersAndMoveWithIt()
    {
        using (Session s = new Session("editor"))
        {
            s.Run("gui \"New 6x6\"", "tap 12 10", "key W", "key W");
            NodeEditor node = s.Get<NodeEditor>("node(Clone)");
            // The lambda reads the fields on each call, so it shows the node's current targets.
            Func<int[]> targets = () => new[] { node.m_redRow, node.m_redCol, node.m_blueRow, node.m_blueCol };
            Assert.Equal(new[] { 2, 4, 3, 3 }, targets());   // at (2,3): red to the right, blue below
            // Four F1 presses turn red around (2,3) through up, left and down, then back to the
            // right. Blue stays at (3,3).
            int[][] redTurns = { new[] { 1, 3, 3, 3 }, new[] { 2, 2, 3, 3 }, new[] { 3, 3, 3, 3 }, new[] { 2, 4, 3, 3 } };
            foreach (int[] turned in redTurns)
            {
                s.Run("key F1");
                Assert.Equal(turned, targets());
            }
            s.Run("key F2", "key D");
            // F2 turns blue from below to the right, (2,4), the cell red points at. D then shifts
            // the node and both targets one column, giving (2,5) for both.
            Assert.Equal(new[] { 2, 5, 2, 5 }, targets());
        }
    }

    // the string from the red charge through the nodes it links to the blue charge
    static List<GameObject> Nodes()
    {
        GameObject blue = GameObject.Find("charge_blue(Clone)");
        GameObject link = GameObject.Find("charge_red(Clone)").GetComponent<ChargeEditor>().m_anchorGO;
        List<GameObject> nodes = new List<GameObject>();
        // The cap of 5 ends the walk on a chain that loops without reaching blue. If red links
        // straight to blue, the list is empty.
        while (link != blue && nodes.Count < 5)
        {
            nodes.Add(link);
            link = link.GetComponent<NodeEditor>().m_anchorGO;
        }
        return nodes;
    }

    [Fact]
    public void DeletingANodeRelinksTheStringFromRedToBlue()
    {
        using (Session s = new Session("editor"))
        {
            // a at (2,4) from the red charge, b at (4,4) and c at (3,2) from the blue one
            s.Run("gui \"New 6x6\"", "tap 14 10", "key D", "tap 12 10", "key D", "tap 12 10", "key W", "key A");
            GameObject[] n = Engine.Roots().Where(go => go.name == "node(Clone)").ToArray();
            // Roots order must equal chain order: a, b, c.
            Assert.Equal(n, Nodes());
            s.Run("tap 0 -12", "tap 1 -1", "key Delete");
            // Deleting b, the middle node, links a straight to c.
            Assert.Equal(new[] { n[0], n[2] }, Nodes());
            s.Run("tap -3 1", "key Delete");
            Assert.Equal(new[] { n[0] }, Nodes());
            s.Run("tap 1 3", "key Delete");
            // With every node deleted, red anchors straight to blue.
            Assert.Empty(Nodes());
        }
    }
}
