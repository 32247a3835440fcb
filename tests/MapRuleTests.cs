// The rules of the island (MapManager), its tiles and houses (Tile) and the bosses (BossManager) that the
// play rests on, on the play scene as the host builds it.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapRuleTests
{
    static MapManager Map { get { return MapManager.current; } }
    static InterfaceManager Town { get { return InterfaceManager.current; } }
    static UIManager_PlayScene UI { get { return UIManager_PlayScene.current; } }

    static void Start(bool tutorial = false)
    {
        LanguageManager.languagecode = (int)LANGUAGECODE.ENG;
        TutorialManager_PlayScene.ifTutorial = tutorial;
        Play.Start(3);
        Play.Run("wait 0.04");
    }

    /// <summary>Takes the first artifact offered, so that time runs.</summary>
    static void Choose()
    {
        Play.Run("press UIManager_PlayScene.Click_artifact 0", "press UIManager_PlayScene.Select_artifact 0");
    }

    /// <summary>A free tile taken as a settling couple takes it, made a house.</summary>
    static Tile Build()
    {
        Tile tile = Map.getTile_SettleAble();
        Assert.Contains(tile.PointPos, Map.Tiles_settleAble);
        Map.Tiles_settleAble.Remove(tile.PointPos);
        tile.CreateBuilding();
        return tile;
    }

    /// <summary>The caught bosses of each kind the challenges count: water, fire, plague, evil.</summary>
    static int[] Catches()
    {
        Challenge c = new Challenge();
        ChallengeManager.current.Synchronize_data(c);
        return c.curcount[6..10];
    }

    [Fact]
    public void TheLayoutGivesEachSealItsAreaAndItsNeighboursWithTheLakesAndTheTutorialLeavesTheFirstSealShut()
    {
        try
        {
            Start(true);
            Crack[] seals = Map.getCracks;
            var covered = new HashSet<Point>();
            for (int i = 0; i < 10; i++)
            {
                Point s = seals[i].OnWhichTile;
                Assert.Equal((int)TILETYPE.CRACK, Map.getTiles[s.X, s.Y].Type);
                // Area i is the 5 x 2 block of tiles that holds its seal.
                Assert.Equal(10, seals[i].ConnectedTiles.Length);
                Assert.All(seals[i].ConnectedTiles, p => Assert.True(p.X / 5 == s.X / 5 && p.Y / 2 == s.Y / 2));
                covered.UnionWith(seals[i].ConnectedTiles);
                // Its seal lights exactly the areas beside it, which light it back.
                int beside = Array.FindAll(seals, c => Math.Abs(c.OnWhichTile.X / 5 - s.X / 5) + Math.Abs(c.OnWhichTile.Y / 2 - s.Y / 2) == 1).Length;
                Assert.Equal(beside, seals[i].ConnectedCracks.Length);
                Assert.All(seals[i].ConnectedCracks, j =>
                {
                    Point n = seals[j].OnWhichTile;
                    Assert.Equal(1, Math.Abs(n.X / 5 - s.X / 5) + Math.Abs(n.Y / 2 - s.Y / 2));
                    Assert.Contains(i, seals[j].ConnectedCracks);
                });
            }
            Assert.Equal(100, covered.Count);
            var reached = new List<int> { 0 };
            for (int k = 0; k < reached.Count; k++)
                foreach (int j in seals[reached[k]].ConnectedCracks) if (!reached.Contains(j)) reached.Add(j);
            Assert.Equal(10, reached.Count);

            // The water tiles are those of Lake.cs's five lakes.
            var lakes = new[] { new Point(1, 2), new Point(2, 2), new Point(2, 8), new Point(5, 1), new Point(5, 6), new Point(8, 9), new Point(9, 9) };
            for (int x = 0; x < 10; x++)
                for (int y = 0; y < 10; y++)
                {
                    Point p = new Point(x, y);
                    Assert.Equal(p, Map.getTiles[x, y].PointPos);
                    int type = Array.IndexOf(lakes, p) >= 0 ? (int)TILETYPE.WATER
                        : Array.Exists(seals, c => c.OnWhichTile == p) ? (int)TILETYPE.CRACK : (int)TILETYPE.EMPTY;
                    Assert.Equal(type, Map.getTiles[x, y].Type);
                }

            // In the tutorial the first seal shines but waits for the plot to open it.
            Assert.True(seals[0].OpenAble && !seals[0].Opened);
            Assert.All(seals[1..], c => Assert.False(c.OpenAble));
            Assert.Equal(0, Map.Society_level);
            Assert.Empty(Map.Tiles_moveAble);
        }
        finally
        {
            TutorialManager_PlayScene.ifTutorial = false;
        }
    }

    [Fact]
    public void OnlyFreeTilesOfOpenedAreasAreOfferedForHousesAndNoneOnceHousesFillThem()
    {
        Start();
        Assert.Equal(9, Map.Tiles_settleAble.Count);
        Assert.All(Map.Tiles_settleAble, p => Assert.Contains(p, Map.getCracks[0].ConnectedTiles));
        Assert.DoesNotContain(Map.getCracks[0].OnWhichTile, Map.Tiles_settleAble);
        for (int i = 0; i < 9; i++) Build();
        Assert.Null(Map.getTile_SettleAble());
        Assert.Equal(9, Town.House_num);
    }

    [Fact]
    public void AHouseLeavesItsCornerWalkableAndBurningEndsItEarlyWithAGhostAndNoMoreBirths()
    {
        Start();
        Choose();
        // No spirits and no couples: only this house could bear anyone.
        SpiritManager.current.Stop();
        HGManager.current.CoupleProb = 0;
        Tile tile = Build();
        Point p = tile.PointPos, corner = new Point(5 * p.X, 5 * p.Y), middle = new Point(5 * p.X + 2, 5 * p.Y + 2);
        Assert.Equal((int)TILETYPE.BUILDING, tile.Type);
        Assert.True(AstarManager.current.Grid[corner.X, corner.Y].walkable);
        Assert.Contains(corner, tile.Nodes_WalkAble);
        Assert.DoesNotContain(middle, tile.Nodes_WalkAble);
        Assert.Contains(p, SpiritManager.current.Tiles_buildingTiles);
        Assert.Equal(1, Town.House_num);

        Play.Run("wait 5");
        int born = EndingManager.current.population_cumulative;
        tile.Fire();
        Assert.Contains(HGManager.current.getHG, h => h.gameObject.activeSelf && h.gameObject.layer == (int)LAYERS.SPIRIT_NORMAL && h.transform.position == tile.transform.position);
        Assert.Equal((int)TILETYPE.EMPTY, tile.Type);
        Assert.False(tile.GetComponent<BoxCollider2D>().enabled);
        Assert.Contains(middle, tile.Nodes_WalkAble);
        Assert.Contains(p, Map.Tiles_settleAble);
        Assert.DoesNotContain(p, SpiritManager.current.Tiles_buildingTiles);
        Assert.Equal(0, Town.House_num);
        // Past the birth due 12 s after building.
        Play.Run("wait 10");
        Assert.Equal(born, EndingManager.current.population_cumulative);
    }

    [Fact]
    public void FromTheSecondSealABossComesByTheOddsAtTheTownsLevelAndItsCatchCountsAndRelightsOnlyBeforeTheDisaster()
    {
        Start();
        Choose();
        BossManager bosses = BossManager.current;
        Boss_Water boss = bosses.boss_water;
        Assert.DoesNotContain(new Boss[] { bosses.boss_fire, boss, bosses.boss_plague, bosses.boss_evil }, b => b.gameObject.activeSelf);
        // Eight births at once bring the town to 18, over the minimum of levels 2 and 3.
        Tile.MakeChildCount = 8;
        Tile.MakeChildSpan = 0.5f;
        Tile house = Build();
        Play.Run("wait 0.6");
        house.Stop();
        Assert.Equal(18, Town.Population_num);

        bosses.Boss_Fire_Prob = bosses.Boss_Plague_Prob = bosses.Boss_Evil_Prob = 0;
        bosses.Boss_Water_Level = 3;
        Map.getCracks[3].Open();
        Assert.True(boss.gameObject.activeSelf);
        // It comes at a walkable place of the town, away from the opened seal.
        Assert.True(AstarManager.current.NodeFromWorldPoint(boss.transform.position).walkable);
        Assert.True(Vector2.Distance(Map.getCracks[3].transform.position, boss.transform.position) > 1f);
        // Level Society_level 2 + Boss_Water_Level 3 - 1 = 4.
        Assert.Equal(1f + 4 * 0.4f, Boss_Water_Lanton.RotateSpeed, 4);
        Assert.Equal(new[] { false, true, false, false }, Array.ConvertAll(UI.spiritMap_bossFace, f => f.activeSelf));
        var shown = UI.message_list.FindAll(m => m.gameObject.activeSelf).ConvertAll(m => m.transform.GetChild(0).GetComponent<Text>().text);
        Assert.Contains("Water boss is slaying people in the town", shown);
        Assert.Contains("Catch water boss spirit", shown);

        boss.Deactivate();
        Assert.Equal(new[] { 1, 0, 0, 0 }, Catches());

        // Once the disaster has begun, a caught boss still counts but lights no seal.
        Map.getCracks[5].Open();
        Assert.True(boss.gameObject.activeSelf);
        EndingManager.current.EndingStart();
        boss.Deactivate();
        Assert.All(Map.getCracks, c => Assert.False(c.OpenAble));
        Assert.Equal(new[] { 2, 0, 0, 0 }, Catches());
    }
}
