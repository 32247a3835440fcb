// The rules the game's jobs rest on: buffs, challenges, high scores, ending bounds, paths, artifact offers.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RuleTests
{
    [Fact]
    public void BuffIntAddsBeforeRatiosAndTruncatesOnlyTheResult()
    {
        var buff = new BuffObject_Int();
        buff.SetOrigin(5);
        // 5 × 0.9 = 4.5, truncated to 4.
        Assert.Equal(4, buff.EternalMod(0, 0.9f));
        Assert.Equal(4, buff.EternalMod(0, 0.9f)); // 5 x 0.81, not the stored 4 x 0.9
        // (5 + 3) × 0.81 = 6.48, truncated to 6.
        Assert.Equal(6, buff.EternalMod(3));       // (5 + 3) x 0.81, not 4 + 3
        Assert.Equal(6, buff.ReturnMod());
    }

    [Fact]
    public void BuffFloatStacksRatiosOnTheSummedAdditions()
    {
        var buff = new BuffObject_Float();
        buff.SetOrigin(2f);
        buff.EternalMod(0, 1.2f);
        // 2 × 1.2 × 1.2 = 2.88.
        Assert.Equal(2.88f, buff.EternalMod(0, 1.2f), 4);
        // (2 + 0.5) × 1.44 = 3.6.
        Assert.Equal(3.6f, buff.EternalMod(0.5f), 4);
    }

    [Fact]
    public void TempModCountsOnceOnTopOfStoredModsAndANewOriginKeepsThem()
    {
        var i = new BuffObject_Int();
        i.SetOrigin(20);
        i.EternalMod(5, 0.5f);
        // (20 + 5 + 3) × 0.5 = 14, and the stored mods stay (25, ×0.5).
        Assert.Equal(14, i.TempMod(3));
        // 25 × 0.5 × 0.5 = 6.25, truncated to 6.
        Assert.Equal(6, i.TempMod(0, 0.5f));
        // 25 × 0.5 = 12.5, truncated to 12: no temporary mod was stored.
        Assert.Equal(12, i.ReturnMod());
        i.SetOrigin(30);
        // The new origin keeps the mods: (30 + 5) × 0.5 = 17.5, truncated to 17.
        Assert.Equal(17, i.ReturnMod());

        var f = new BuffObject_Float();
        f.SetOrigin(2f);
        f.EternalMod(1f, 2f);
        // (2 + 1 + 1.5) × 2 × 0.5 = 4.5.
        Assert.Equal(4.5f, f.TempMod(1.5f, 0.5f), 4);
        Assert.Equal(6f, f.ReturnMod(), 4);
        f.SetOrigin(4f);
        // (4 + 1) × 2 = 10.
        Assert.Equal(10f, f.ReturnMod(), 4);
    }

    [Fact]
    public void JudgeClearCountsOneByDefaultAndOpensTheRewardAtTheObjective()
    {
        var c = new Challenge();
        // Four default counts leave code 4 closed, so its first objective is five.
        for (int n = 0; n < 4; n++) c.JudgeClear(4);
        Assert.Equal(4, c.curcount[4]);
        Assert.False(c.openReward[4]);
        c.JudgeClear(4);
        Assert.True(c.openReward[4]);
    }

    [Fact]
    public void JudgeClearAddsTheNewCountAfterAZeroCountAndOtherwiseTakesTheCount()
    {
        var c = new Challenge();
        // With a count of 0, the new counts are added: 30 + 25 = 55, which reaches the first
        // objective of 50 for code 3.
        c.JudgeClear(3, 0, 30);
        c.JudgeClear(3, 0, 25);
        Assert.Equal(55, c.curcount[3]);
        Assert.True(c.openReward[3]);

        c.JudgeClear(10, 500);
        // With a nonzero count, the count is taken as given, so 300 replaces 500.
        c.JudgeClear(10, 300);
        Assert.Equal(300, c.curcount[10]);
        c.JudgeClear(10, 0, -1);
        Assert.Equal(0, c.curcount[10]);
        Assert.False(c.openReward[10]);
    }

    [Fact]
    public void SoulBallChallengeForgetsAMakeBelowItsObjective()
    {
        var c = new Challenge();
        // 10 is below the objective and is dropped to 0, while 15 is kept and opens the reward.
        c.JudgeClear(12, 10);
        Assert.Equal(0, c.curcount[12]);
        Assert.False(c.openReward[12]);
        c.JudgeClear(12, 15);
        Assert.Equal(15, c.curcount[12]);
        Assert.True(c.openReward[12]);
    }

    [Fact]
    public void SetNewObjectStartsTheNextLevelClosedAndTheCountCarriesOver()
    {
        var c = new Challenge();
        c.JudgeClear(3, 0, 60);
        c.setNewObject(3);
        // The level rises to 1 and its reward closes, but the count of 60 stays.
        Assert.Equal(1, c.curlevel[3]);
        Assert.False(c.openReward[3]);
        Assert.Equal(60, c.curcount[3]);
        // 60 + 190 = 250, the objective of level 1.
        c.JudgeClear(3, 0, 190);
        Assert.True(c.openReward[3]);
    }

    [Theory]
    [InlineData(3, new[] { 50, 250, 800, 2200, 5600 }, new[] { 1, 4, 10, 22, 42 })]
    public void ObjectivesAndRewardsGrowPerLevel(int code, int[] objectives, int[] rewards)
    {
        var c = new Challenge();
        for (int level = 0; level < objectives.Length; level++)
        {
            Assert.Equal(objectives[level], c.Objective[code]);
            Assert.Equal(rewards[level], c.Reward[code]);
            // Each call moves code 3 to its next level's objective and reward.
            c.setNewObject(code);
        }
        Assert.True(c.isAllCleared(code));
    }

    [Fact]
    public void TheLastLevelNeitherCountsNorRises()
    {
        // Code 0 has a single level: one count opens it, and after setNewObject it is all cleared.
        var c = new Challenge();
        Assert.False(c.isAllCleared(0));
        c.JudgeClear(0);
        c.setNewObject(0);
        Assert.True(c.isAllCleared(0));
        c.JudgeClear(0);
        c.setNewObject(0);
        // Once all is cleared, further counts and level rises change nothing.
        Assert.Equal(1, c.curcount[0]);
        Assert.Equal(1, c.curlevel[0]);
        Assert.False(c.openReward[0]);
    }

    [Fact]
    public void NewRecordTakesItsRankPushingLowerOnesDownWithTheirDates()
    {
        var h = new HighScores();
        Assert.True(h.setNewRecord(100, "a"));
        Assert.True(h.setNewRecord(300, "b"));
        Assert.True(h.setNewRecord(200, "c"));
        Assert.Equal(new[] { 300, 200, 100 }, h.record);
        Assert.Equal(new[] { "b", "c", "a" }, h.date);
        // 150 takes third place and pushes 100, with its date, off the table.
        Assert.True(h.setNewRecord(150, "d"));
        Assert.Equal(new[] { 300, 200, 150 }, h.record);
        Assert.Equal(new[] { "b", "c", "d" }, h.date);
    }

    [Fact]
    public void RecordNotAboveTheThirdIsRefused()
    {
        var h = new HighScores();
        h.setNewRecord(300, "a"); h.setNewRecord(200, "b"); h.setNewRecord(100, "c");
        // A score equal to the third place does not enter.
        Assert.False(h.setNewRecord(100, "d"));
        Assert.False(h.setNewRecord(50, "e"));
        Assert.Equal(new[] { 300, 200, 100 }, h.record);
        Assert.Equal(new[] { "a", "b", "c" }, h.date);
    }

    static void Population(int n)
    {
        var im = new GameObject("interface").AddComponent<InterfaceManager>();
        // The field name must match exactly, or GetField returns null and SetValue throws.
        typeof(InterfaceManager).GetField("male_num", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(im, n);
    }

    [Fact]
    public void TownOverflowsAtItsLevelsMaximum()
    {
        var check = new EndingManager.EndingCheck();
        // At level 1 the town overflows at 20 people; at level 10, at 150.
        Population(20); Assert.True(check.Out_UpperBound(1));
        Population(19); Assert.False(check.Out_UpperBound(1));
        Population(150); Assert.True(check.Out_UpperBound(10));
        Population(149); Assert.False(check.Out_UpperBound(10));
    }

    [Fact]
    public void TownDiesOutAtItsLevelsMinimum()
    {
        var check = new EndingManager.EndingCheck();
        // At level 1 the town dies out at 7 people or fewer; at level 10, at 70.
        Population(7); Assert.True(check.Out_LowerBound(1));
        Population(8); Assert.False(check.Out_LowerBound(1));
        Population(70); Assert.True(check.Out_LowerBound(10));
        Population(71); Assert.False(check.Out_LowerBound(10));
    }

    // A 10 x 10 grid (node (i, j) at 0.433 (1 + i + j), 0.25 (j - i)) with a masked circle of radius 1 on
    // node (5, 5), across the row from (0, 0) to (9, 9), and an unmasked circle on node (2, 7).
    static readonly Vector2 blockAt = new Vector2(0.4330127f * 11, 0);

    static Node[,] GridScene()
    {
        // Scene -1 is built by this callback and then loaded alone in place of the current scene.
        SceneManager.AddScene(-1, "rules-grid", () =>
        {
            var astar = new GameObject("astar").AddComponent<AstarManager>();
            astar.GridSizeX = astar.GridSizeY = 10;
            astar.tilesize = 0.5f;
            astar.angle = 30;
            // Only layer 8, the block's layer, is unwalkable. The loose circle stays on the
            // default layer, so its node is open.
            astar.unwalkableMask = 1 << 8;
            var block = new GameObject("block") { layer = 8 };
            block.transform.position = blockAt;
            block.AddComponent<CircleCollider2D>().radius = 1f;
            var loose = new GameObject("loose");
            loose.transform.position = new Vector3(0.4330127f * 10, 1.25f, 0);
            loose.AddComponent<CircleCollider2D>();
            new GameObject("paths").AddComponent<PathRequestManager>();
        });
        SceneManager.LoadScene("rules-grid", LoadSceneMode.Single);
        return AstarManager.current.Grid;
    }

    static void RunUntil(Func<bool> done)
    {
        // At most 30 frames run before the condition is asserted.
        for (int f = 0; f < 30 && !done(); f++) Application.Run(Application.frameTime);
        Assert.True(done());
    }

    [Fact]
    public void PathGoesAroundTheBlockFromNeighbourToNeighbourUpToTheTarget()
    {
        Node[,] grid = GridScene();
        // Nodes (4, 4) and (6, 6) lie 0.866 from the block's centre, inside its radius of 1.
        Assert.False(grid[4, 4].walkable || grid[5, 5].walkable || grid[6, 6].walkable);
        Assert.True(grid[2, 7].walkable);

        Vector3[] path = null;
        bool ok = false;
        PathRequestManager.RequestPath(grid[0, 0].worldPosition, grid[9, 9].worldPosition, (p, s) => { path = p; ok = s; });
        RunUntil(() => path != null);
        Assert.True(ok);

        // The waypoints lie between start and target: the callers add the target themselves.
        var chain = new List<Node> { grid[0, 0] };
        foreach (Vector3 w in path)
        {
            // Every waypoint stays more than 1 unit from the block's centre.
            Assert.True(Vector2.Distance(w, blockAt) > 1f);
            chain.Add(AstarManager.current.NodeFromWorldPoint(w));
        }
        chain.Add(grid[9, 9]);
        for (int k = 1; k < chain.Count; k++)
        {
            Assert.True(chain[k].walkable);
            int dx = Math.Abs(chain[k].gridX - chain[k - 1].gridX), dy = Math.Abs(chain[k].gridY - chain[k - 1].gridY);
            // Each step moves to one of the eight neighbours, so it never stays in place or skips
            // a node.
            Assert.True(dx <= 1 && dy <= 1 && dx + dy > 0);
        }
    }

    [Fact]
    public void RequestsAnswerInTurnAndABlockedTargetFails()
    {
        Node[,] grid = GridScene();
        var answers = new List<(string, int, bool)>();
        // The blocked request is made first, so the answers must come back in the order asked.
        PathRequestManager.RequestPath(grid[0, 0].worldPosition, grid[5, 5].worldPosition, (p, s) => answers.Add(("blocked", p.Length, s)));
        PathRequestManager.RequestPath(grid[0, 0].worldPosition, grid[0, 3].worldPosition, (p, s) => answers.Add(("free", p.Length, s)));
        RunUntil(() => answers.Count == 2);
        Assert.Equal(("blocked", 0, false), answers[0]);
        // From (0, 0) to (0, 3) the two waypoints are the nodes in between.
        Assert.Equal(("free", 2, true), answers[1]);
    }

    [Fact]
    public void ArtifactOffersAreThreeDistinctOfAllSeventeen()
    {
        TutorialManager_PlayScene.ifTutorial = false;
        // A fixed seed makes the 200 offers the same on every run.
        UnityEngine.Random.InitState(1);
        var artifacts = new GameObject("artifacts").AddComponent<ArtifactManager>();
        var seen = new HashSet<int>();
        for (int n = 0; n < 200; n++)
        {
            int[] offer = artifacts.ArtifactsToReveal();
            Assert.Equal(3, new HashSet<int>(offer).Count);
            Assert.All(offer, a => Assert.InRange(a, 0, 16));
            seen.UnionWith(offer);
        }
        // All 17 artifacts, 0 to 16, must turn up across the offers.
        Assert.Equal(17, seen.Count);
    }
}
