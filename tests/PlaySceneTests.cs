// The play (scene 3): one test per job of the island, the reaper, the town and the seals, through the
// scripts as the scene joins them.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PlaySceneTests
{
    /// <summary>
    /// Shorthand for the current singletons, read again on each use so they follow the latest scene
    /// load. Reaper here is the manager's transform.
    /// </summary>
    static UIManager_PlayScene UI { get { return UIManager_PlayScene.current; } }
    static MapManager Map { get { return MapManager.current; } }
    static InterfaceManager Town { get { return InterfaceManager.current; } }
    static Transform Reaper { get { return ReaperManager.current.transform; } }

    static void Start(Action<DataManager_MainScene> save = null)
    {
        // Unlike the other suite's Start, no artifact is chosen, so tests begin with the choice
        // open and time stopped. A null save skips the menu scene.
        Play.StartPlay(save);
    }

    /// <summary>Takes the artifact in that slot, as its buttons do.</summary>
    static void Choose(int slot)
    {
        // Click_artifact previews the slot and Select_artifact applies it, which is the order the
        // buttons need.
        Play.Run("press UIManager_PlayScene.Click_artifact " + slot, "press UIManager_PlayScene.Select_artifact " + slot);
    }

    /// <summary>Taps the way to a point in steps that stay on the screen, waiting for the reaper to get there.</summary>
    static void Walk(Vector3 to)
    {
        // Each pass taps a point offset from the camera by at most 2.5 in x and 4.5 in y, so the
        // tap stays on screen. It then waits the travel time plus 0.5 seconds. A full step (2.5,
        // 4.5) is 5.15 long; at speed 3 that is 1.72 + 0.5 = 2.22 seconds. The loop goes on until
        // the reaper is within 0.001 of the point.
        while (Vector2.Distance(Reaper.position, to) > 0.001f)
        {
            Vector3 from = Camera.main.transform.position;
            Vector3 step = new Vector3(Mathf.Clamp(to.x - from.x, -2.5f, 2.5f), Mathf.Clamp(to.y - from.y, -4.5f, 4.5f), 0f);
            Play.Run(Play.TapAt(from + step), "wait " + (step.magnitude / ReaperManager.current.Speed + 0.5f));
        }
    }

    static void RunUntil(Func<bool> done, float seconds)
    {
        // Same stepping as the other suite. done is evaluated once more for the assert.
        for (float t = 0; t < seconds && !done(); t += Application.frameTime) Play.Run("wait 0.0334");
        Assert.True(done());
    }

    static Point TileOf(Vector3 position)
    {
        // Integer division by 5 turns a grid node into its tile: node (12, 17) is tile (2, 3).
        Node n = AstarManager.current.NodeFromWorldPoint(position);
        return new Point(n.gridX / 5, n.gridY / 5);
    }

    [Fact]
    public void PlayStartBringsTheSaveInAndOpensTheFirstSealWithItsTownsfolkAndArtifacts()
    {
        Start(d =>
        {
            // The bottle level, max and stack are checked below through the stack text and bottle
            // sprite.
            d.SoulBottle_current.soulBottle_level = 2;
            d.SoulBottle_current.soulBottle_max = 3000;
            d.SoulBottle_current.soulBottle_stack = 500;
            // The four passive levels set the reaper's speed, consume and slow radii and cooldown
            // asserted below.
            d.Skill_current.passiveSkill_level = new[] { 3, 2, 4, 2 };
            d.Skill_current.nowAppliedActiveSkill = 1;
            d.Skill_current.activeSkill_level[1] = 3;
            d.Inventory_current.nowAppliedItem = 4;
        });
        Assert.Equal("500/3000", UI.stack_text.text);
        Assert.Same(UI.soulBottle_inside[2], UI.currentBottle_inside.sprite);
        ReaperManager reaper = ReaperManager.current;
        // The consume circle takes the consume bound, and child 1's collider takes the slow bound.
        Assert.Equal((2.88f, 0.5946f, 3.722f, 18f), (reaper.Speed, reaper.Consume_bounds, reaper.Slow_bounds, reaper.CoolDown_ori));
        Assert.Equal((0.5946f, 3.722f), (reaper.getReaper.Consume.radius, reaper.transform.GetChild(1).GetComponent<CircleCollider2D>().radius));
        Assert.Equal((1, 3), (reaper.NowAppliedActiveSkill, reaper.NowAppliedActiveSkill_level));
        // The item's shorter opening time is the buff's origin; the first seal lengthens it by 8%.
        Assert.Equal(5f * 0.9f * 1.08f, Crack.OpenTime, 4);
        // The speed buff's origin is the reaper speed. The gender chance is 50 and human speed has
        // no change.
        Assert.Equal((2.88f, 50, 1f), (BuffManager.current.Reaper_Speed.ReturnMod(), BuffManager.current.Human_GenderProb.ReturnMod(), BuffManager.current.Human_Speed.ReturnMod()));

        Assert.Equal(((int)TILETYPE.CRACK, (int)TILETYPE.WATER, (int)TILETYPE.EMPTY), (Map.getTiles[2, 5].Type, Map.getTiles[1, 2].Type, Map.getTiles[0, 0].Type));
        Assert.Equal(1, Map.Society_level);
        Assert.Equal("1/10", UI.crack_text.text);
        bool[] shining = Array.ConvertAll(Map.getCracks, c => c.OpenAble);
        // Only seal 0 is opened, and seals 1 to 3 shine as openable.
        Assert.Equal(new[] { false, true, true, true, false, false, false, false, false, false }, shining);
        Assert.True(Map.getCracks[0].Opened);

        Assert.Equal(("5", "5", "10"), (UI.male_text.text, UI.female_text.text, UI.population_currentNum.text));
        Assert.Equal(10, Play.Living().Count);
        // Every one of the ten people stands on one of the ten tiles open for movement.
        Assert.All(Play.Living(), h => Assert.Contains(TileOf(h.transform.position), Map.Tiles_moveAble));
        Assert.Equal(10, Map.Tiles_moveAble.Count);

        Assert.True(UI.canvas_artifact.activeSelf);
        Assert.False(UI.canvas_normal.enabled);
        Assert.Equal(0f, Time.timeScale);
        // Three different artifact titles are offered.
        Assert.Equal(3, new HashSet<string>(Array.ConvertAll(UI.artifactTexts_title, t => t.text)).Count);

        // A second pool manager goes at once and leaves the first one's people and bosses as they are.
        int people = HGManager.current.getHG.Count;
        Boss_Fire fire = BossManager.current.boss_fire;
        // The copy's pool manager must not replace the current one's people or its fire boss.
        UnityEngine.Object.Instantiate(ObjectPoolManager.current.gameObject);
        Assert.Equal(people, HGManager.current.getHG.Count);
        Assert.Same(fire, BossManager.current.boss_fire);
    }

    [Fact]
    public void AnArtifactIsPreviewedByAClickAndSelectingAppliesItAndFillsTheCatalogue()
    {
        Start();
        // Slots are found by title because the offer order differs between runs.
        int slot = Array.FindIndex(UI.artifactTexts_title, t => t.text == "Holy scroll");
        Assert.Equal("Increase human resistance for the death", UI.artifactTexts_explain[slot].text);
        Play.Run("press UIManager_PlayScene.Click_artifact " + slot);
        // Previewing shows the chosen slot's coloured icon, greys the next slot and marks only
        // this one.
        Assert.Same(UI.artifact_icon[2], UI.artifact_image[slot].sprite);
        Assert.Contains(UI.artifact_image[(slot + 1) % 3].sprite, UI.artifact_icon_gray);
        Assert.True(UI.artifact_select[slot].activeSelf && !UI.artifact_select[(slot + 1) % 3].activeSelf);
        // A preview applies nothing, and selecting raises both resistances by 10 and cuts the
        // spawn time from 15 to 13.
        Assert.Equal((50, 20, 15), (HGManager.current.Resist_Evil, HGManager.current.Resist_Plague, SpiritManager.current.SpawnTime));

        Play.Run("press UIManager_PlayScene.Select_artifact " + slot);
        Assert.Equal((60, 30, 13), (HGManager.current.Resist_Evil, HGManager.current.Resist_Plague, SpiritManager.current.SpawnTime));
        // The first catalogue slot takes the chosen artifact and the second stays empty.
        Assert.True(UI.artifact_onCatalogue[0].enabled);
        Assert.Same(UI.artifact_icon[2], UI.artifact_onCatalogue[0].sprite);
        Assert.False(UI.artifact_onCatalogue[1].enabled);
        Assert.False(UI.canvas_artifact.activeSelf);
        Assert.True(UI.canvas_normal.enabled && ReaperManager.current.MoveAble);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ATapSendsTheReaperThereAtItsSpeedTheCameraFollowsAndTwoFingersZoom()
    {
        Start();
        Choose(0);
        Vector3 start = Reaper.position, target = start + new Vector3(0.78125f, 0.78125f, 0f);
        // Pixel (360, 640) is the camera centre, and each pixel is 10/1280 = 0.0078125 units at
        // zoom 5. So 100 px right and up is (0.78125, 0.78125), and the animator angle is 45.
        Play.Run("tap 460 740");
        Assert.Equal(target, ReaperManager.current.getReaper.WhereToGo);
        Assert.Equal(45f, Reaper.GetComponent<Animator>().GetFloat("angle"), 3);
        Play.Run("wait 0.3");
        // After 0.3 seconds the reaper has covered 0.58 to 0.68, consistent with speed 2 over 0.29
        // to 0.34 seconds.
        Assert.InRange(Vector3.Distance(start, Reaper.position), 2f * 0.29f, 2f * 0.34f);
        Play.Run("wait 2");
        Assert.Equal(target, Reaper.position);
        Assert.InRange(Vector2.Distance(Camera.main.transform.position, target), 0f, 0.01f);

        // A two-finger touch with the fingers 120 px apart leaves zoom 5. After Change_zoomCheck
        // 2, spreading the fingers to 320 px apart gives zoom 2, and the 120 px touch returns it
        // to 5.
        Play.Run("touch 300 640 420 640");
        Assert.Equal(5f, Camera.main.orthographicSize);
        Play.Run("press CameraManager.Change_zoomCheck 2", "touch 300 640 420 640", "touch 200 640 520 640");
        Assert.Equal(2f, Camera.main.orthographicSize);
        Play.Run("touch 300 640 420 640");
        Assert.Equal(5f, Camera.main.orthographicSize);
        // A tap back at the start position, 2 seconds of walking, brings the reaper back to within
        // 0.02.
        Play.Run("wait 0.1", Play.TapAt(start), "wait 2");
        Assert.InRange(Vector2.Distance(start, Reaper.position), 0f, 0.02f);
    }

    [Fact]
    public void HumansWalkTheOpenedIslandOnlyAndTheCountersAndBarFollow()
    {
        Start();
        Choose(0);
        var before = Play.Living().ConvertAll(h => h.transform.position);
        // Every half second for 10 seconds, each person must still be on a movable tile.
        for (int i = 0; i < 20; i++)
        {
            Play.Run("wait 0.5");
            Assert.All(Play.Living(), h => Assert.Contains(TileOf(h.transform.position), Map.Tiles_moveAble));
        }
        // Fewer than 3 of the ten starting spots may still hold someone at the exact same point.
        Assert.True(before.FindAll(p => Play.Living().Exists(h => h.transform.position == p)).Count < 3);
        Node[,] grid = AstarManager.current.Grid;
        // One sent two steps away mid-walk follows the new path from its first waypoint and stops at its end.
        HGManager.current.CoupleProb = 0;
        Func<HG, int> state = h => h.GetComponent<Animator>().GetInteger("state");
        // Keeps those in animator state 0 for 20 straight frame-steps. walking[0] throws if none
        // is left.
        var walking = Play.Living().FindAll(h => state(h) == 0);
        for (int i = 0; i < 20; i++)
        {
            Play.Run("wait 0.0334");
            walking.RemoveAll(h => state(h) != 0);
        }
        HG walker = walking[0];
        Node at = AstarManager.current.NodeFromWorldPoint(walker.transform.position);
        // Nodes s columns along x from the walker, clamped to the grid edges.
        Func<int, Node> ahead = s => grid[Mathf.Clamp(at.gridX + s, 0, grid.GetLength(0) - 1), at.gridY];
        // Goes east if the two nodes east are walkable, otherwise west; the assert then checks
        // both nodes on the chosen side.
        int way = ahead(1).walkable && ahead(2).walkable ? 1 : -1;
        Node to = ahead(2 * way);
        Assert.True(ahead(way).walkable && to.walkable);
        walker.SetTarget(to.WorldPosition);
        RunUntil(() => state(walker) == 1, 5f);
        // State 1 means the walk is over, and the walker must stand exactly on the target node.
        Assert.True(to.WorldPosition == walker.transform.position);
        Assert.True(grid[10, 20].walkable);
        Assert.False(grid[12, 17].walkable || grid[37, 22].walkable || grid[7, 12].walkable);

        Assert.Equal((Town.Male_num.ToString(), Town.Female_num.ToString()), (UI.male_text.text, UI.female_text.text));
        Assert.Equal(Town.Population_num.ToString(), UI.population_currentNum.text);
        // Level-1 bar: with 10 people the value is (10 − 7) / 13 ≈ 0.23, clamped to 0..1.
        Assert.Equal(Mathf.Clamp01((Town.Population_num - 7) / 13f), UI.population_bar_slider.value);
    }

    [Fact]
    public void ACoupleBuildsAHouseOnAFreeTileWhichBearsChildrenAndFalls()
    {
        Start();
        Choose(0);
        // Standing on the first seal lets the town grow there until a couple forms.
        Walk(Map.getCracks[0].transform.position);
        RunUntil(() => HGManager.current.getCouple.Exists(c => c.gameObject.activeInHierarchy), 30f);
        Couple couple = HGManager.current.getCouple.Find(c => c.gameObject.activeInHierarchy);
        Assert.Equal(((int)LAYERS.COUPLE, (int)LAYERS.COUPLE), (couple.Husband.gameObject.layer, couple.Wife.gameObject.layer));
        // Buildings standing now are listed so the new house can be told apart.
        var standing = new List<Tile>(Array.FindAll(Map.tiles, t => t.Type == (int)TILETYPE.BUILDING));
        RunUntil(() => Town.House_num > standing.Count, 20f);
        float built = Time.time;
        Tile house = Array.Find(Map.tiles, t => t.Type == (int)TILETYPE.BUILDING && !standing.Contains(t));
        // A standing house has its collider on, leaves the settle list and blocks its grid node.
        Assert.True(house.GetComponent<BoxCollider2D>().enabled);
        Assert.DoesNotContain(house.PointPos, Map.Tiles_settleAble);
        Assert.False(AstarManager.current.NodeFromWorldPoint(house.transform.position).walkable);
        Assert.Equal(Town.House_num.ToString(), UI.house_text.text);

        int born = EndingManager.current.population_cumulative;
        // A child comes 12 seconds after the house stands (11.9 to 12.1) and appears on the house,
        // then walks more than 1 unit away within 3 seconds.
        RunUntil(() => EndingManager.current.population_cumulative > born, 12.1f);
        Assert.InRange(Time.time - built, 11.9f, 12.1f);
        HG child = Play.Living().Find(h => Vector2.Distance(h.transform.position, house.transform.position) < 0.1f);
        Play.Run("wait 3");
        Assert.True(Vector2.Distance(child.transform.position, house.transform.position) > 1f);

        // The timeout is the time left until 50 seconds after building, plus 0.1. The house falls
        // at 49.9 to 50.1 and frees its tile again.
        RunUntil(() => house.Type == (int)TILETYPE.EMPTY, 50f - (Time.time - built) + 0.1f);
        Assert.InRange(Time.time - built, 49.9f, 50.1f);
        Assert.False(house.GetComponent<BoxCollider2D>().enabled);
        Assert.Contains(house.PointPos, Map.Tiles_settleAble);
        Assert.True(AstarManager.current.NodeFromWorldPoint(house.transform.position).walkable);
    }

    [Fact]
    public void StandingAtAShiningSealOpensItLeavingCancelsAndTheOpenedSealGrowsTheTown()
    {
        Start();
        Choose(0);
        // Standing on the first seal, the reaper takes each spirit born there while the town grows.
        Walk(Map.getCracks[0].transform.position);
        RunUntil(() => Town.Population_num >= 14, 90f);
        Crack seal = Map.getCracks[3];
        BossManager bosses = BossManager.current;
        (bosses.Boss_Fire_Prob, bosses.Boss_Water_Prob, bosses.Boss_Evil_Prob) = (0, 0, 0);
        Walk(seal.transform.position);
        Assert.True(UI.crack_open_panel.activeSelf);
        float fill = UI.crack_open_bar.fillAmount;
        Play.Run("wait 1");
        // One second on the seal fills the bar by 1/OpenTime.
        Assert.Equal(fill + 1f / Crack.OpenTime, UI.crack_open_bar.fillAmount, 2);
        // Stepping one unit off the seal hides the panel and leaves the seal shut.
        Walk(seal.transform.position + new Vector3(1f, 0f, 0f));
        Assert.False(UI.crack_open_panel.activeSelf);
        Assert.False(seal.Opened);

        Walk(seal.transform.position);
        // Back on the seal, it opens within OpenTime plus 0.1.
        RunUntil(() => seal.Opened, Crack.OpenTime + 0.1f);
        Assert.Equal((2, "2/10"), (Map.Society_level, UI.crack_text.text));
        // Opening seal 3 disables its fog collider, adds tile (0, 2) to the settle list and makes
        // tile (2, 2) movable but not settleable.
        Assert.False(Map.fog.GetChild(3).GetComponent<Collider2D>().enabled);
        Assert.Contains(new Point(0, 2), Map.Tiles_settleAble);
        Assert.DoesNotContain(new Point(2, 2), Map.Tiles_settleAble);
        Assert.Contains(new Point(2, 2), Map.Tiles_moveAble);
        Assert.True(AstarManager.current.Grid[2, 12].walkable && AstarManager.current.Grid[7, 12].walkable);
        Assert.False(AstarManager.current.Grid[10, 12].walkable);
        // From the second seal a boss comes, and the other seals shut while it lives.
        Assert.Single(UI.spiritMap_bossFace, f => f.activeSelf);
        Assert.All(Map.getCracks, c => Assert.False(c.OpenAble));
        Assert.True(UI.canvas_artifact.activeSelf);

        // The reaper walks to the boss and takes it, and the seals beside the opened ones shine again,
        // seal 3's neighbours 5 and 7 among them.
        Choose(0);
        // Walking onto the plague boss takes it, which clears its map face.
        Walk(BossManager.current.boss_plague.transform.position);
        Assert.DoesNotContain(UI.spiritMap_bossFace, f => f.activeSelf);
        bool[] shining = Array.ConvertAll(Map.getCracks, c => c.OpenAble);
        Assert.Equal(new[] { false, true, true, false, false, true, false, true, false, false }, shining);
        // Seal 3's fog becomes fully transparent once its boss is gone.
        Assert.Equal(0f, Map.fog.GetChild(3).GetComponent<SpriteRenderer>().color.a);
        // A spirit must appear within 0.1 of the opened seal within one spawn period plus a
        // second.
        RunUntil(() =>
        {
            var spirits = new List<GameObject>(SpiritManager.current.Evil_Activated);
            spirits.AddRange(SpiritManager.current.Fire_Activated);
            spirits.AddRange(SpiritManager.current.Plague_Activated);
            spirits.AddRange(SpiritManager.current.Water_Activated);
            return spirits.Exists(s => Vector2.Distance(s.transform.position, seal.transform.position) < 0.1f);
        }, SpiritManager.current.SpawnTime + 1f);
    }
}
