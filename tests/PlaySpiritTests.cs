// The play (scene 3): one test per job of the spirits, the harvest, the bosses and the golden spirit,
// then the rules they rest on, through the scripts as the scene joins them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlaySpiritTests
{
    static MapManager Map { get { return MapManager.current; } }
    static SpiritManager Spirits { get { return SpiritManager.current; } }
    static HGManager Town { get { return HGManager.current; } }
    static Transform Reaper { get { return ReaperManager.current.transform; } }
    static int Souls { get { return InterfaceManager.current.SoulBottle_stack; } }
    static Vector3 Aside { get { return Seal(0) + new Vector3(-5f, 4f, 0f); } }

    /// <summary>Starts the play in English outside the tutorial from the menu's save (edited), and chooses.</summary>
    static void Start(Action<DataManager_MainScene> save = null)
    {
        Play.StartPlay(save);
        Choose();
    }

    /// <summary>Takes the first artifact offered that raises no boss (13 to 16), or the first if all do, as its buttons do.</summary>
    static void Choose()
    {
        UIManager_PlayScene ui = UIManager_PlayScene.current;
        // FindIndex gives the first offered title whose place in texts_artifact_title is below 13.
        // If every offer is 13 or above, it returns -1, and Math.Max turns that into slot 0.
        int slot = Math.Max(0, Array.FindIndex(ui.artifactTexts_title, t => Array.IndexOf(ui.texts_artifact_title, t.text) < 13));
        // Both presses go to the same slot, first the click and then the select.
        Play.Run("press UIManager_PlayScene.Click_artifact " + slot, "press UIManager_PlayScene.Select_artifact " + slot);
    }

    static bool RunUntil(Func<bool> done, float seconds)
    {
        // The loop steps in 0.0334 s waits, but it counts time in Application.frameTime, so the
        // limit is a count of frames times frameTime. The final done() lets a condition met on the
        // last step still pass.
        for (float t = 0; t < seconds && !done(); t += Application.frameTime) Play.Run("wait 0.0334");
        return done();
    }

    /// <summary>Taps on the screen towards a point (or that far short of it) every 0.1 s until done.</summary>
    static bool Go(Func<Vector3> to, Func<bool> done, float seconds, float keep = 0f)
    {
        for (float t = 0; t < seconds && !done(); t += 0.1f)
        {
            Camera cam = Camera.main;
            Vector3 target = to(), from = cam.transform.position;
            // Pulls the target `keep` units back towards the reaper, so the chase stops that far
            // short. With keep 0, or with the reaper on the target, normalized gives no shift.
            target += (Reaper.position - target).normalized * keep;
            // World units per screen pixel, from the camera's orthographic height over its pixel
            // height.
            float unit = 2f * cam.orthographicSize / cam.pixelHeight;
            // The world offset is clamped to ±2.5 across and ±4.5 up before it becomes pixels, so
            // a far target gets a tap at most that far out. Later ticks then keep closing the gap.
            float dx = Mathf.Clamp(target.x - from.x, -2.5f, 2.5f) / unit, dy = Mathf.Clamp(target.y - from.y, -4.5f, 4.5f) / unit;
            // The pixel offsets are added to (360, 640). Invariant formatting keeps a dot as the
            // decimal sign whatever the culture.
            Play.Run(FormattableString.Invariant($"tap {360f + dx} {640f + dy}"), "wait 0.1");
        }
        return done();
    }

    /// <summary>
    /// The reaper must stand exactly on the point within 30 s, or the test fails here.
    /// </summary>
    static void Walk(Vector3 to) { Assert.True(Go(() => to, () => Reaper.position == to, 30f)); }

    /// <summary>
    /// Chasing counts as a catch when the caught object's GameObject turns inactive.
    /// </summary>
    static bool Catch(Component c) { return Go(() => c.transform.position, () => !c.gameObject.activeSelf, 60f); }

    static Vector3 Seal(int i) { return Map.getCracks[i].transform.position; }

    /// <summary>
    /// List.Find returns null when no active human matches, and the tests use that null as "not
    /// yet".
    /// </summary>
    static HG Human(Predicate<HG> match) { return Town.getHG.Find(h => h.gameObject.activeInHierarchy && match(h)); }

    static HG Human(int layer) { return Human(h => h.gameObject.layer == layer); }

    /// <summary>
    /// The tests read 4 as the state of a plague death and 5 as that of a drowning.
    /// </summary>
    static int State(HG h) { return h.GetComponent<Animator>().GetInteger("state"); }

    static bool Shown(int message)
    {
        UIManager_PlayScene ui = UIManager_PlayScene.current;
        // Compares the first child's Text of each active message with the wanted entry of
        // texts_message.
        return ui.message_list.Exists(m => m.gameObject.activeSelf && m.transform.GetChild(0).GetComponent<Text>().text == ui.texts_message[message]);
    }

    /// <summary>Spawn odds (which artifacts raise) for that kind only: 0 fire, 1 water, 2 plague, 3 evil.</summary>
    static void Only(int kind)
    {
        (Spirits.Fire_Prob, Spirits.Water_Prob, Spirits.Plague_Prob, Spirits.Evil_Prob) = (kind == 0 ? 1 : 0, kind == 1 ? 1 : 0, kind == 2 ? 1 : 0, kind == 3 ? 1 : 0);
    }

    /// <summary>Guards the first seal until the town can bear a second, then opens seal 3.</summary>
    static void SecondSeal()
    {
        Walk(Seal(0));
        // The second seal is opened only after the population reaches 16, with up to 150 s of
        // guarding the first seal.
        Assert.True(RunUntil(() => InterfaceManager.current.Population_num >= 16, 150f));
        Walk(Seal(3));
        // Standing on seal 3 must open it within 6 s.
        Assert.True(RunUntil(() => Map.getCracks[3].Opened, 6f));
    }

    /// <summary>
    /// The order fire, water, plague, evil matches the type index used by Boss&lt;T&gt; and by the
    /// boss odds.
    /// </summary>
    static Boss[] Bosses { get { BossManager m = BossManager.current; return new Boss[] { m.boss_fire, m.boss_water, m.boss_plague, m.boss_evil }; } }

    /// <summary>With an item (0: Wing shoes), brings a boss of that type with the second seal; the artifact is chosen.</summary>
    static T Boss<T>(int type, int item = 0) where T : Boss
    {
        // The edited save sets the applied item before the play starts. Item 0 is Wing shoes and
        // item 1 is the fruit used in the plague test.
        Start(d => d.Inventory_current.nowAppliedItem = item);
        BossManager m = BossManager.current;
        (m.Boss_Fire_Prob, m.Boss_Water_Prob, m.Boss_Plague_Prob, m.Boss_Evil_Prob) = (type == 0 ? 1 : 0, type == 1 ? 1 : 0, type == 2 ? 1 : 0, type == 3 ? 1 : 0);
        SecondSeal();
        Choose();
        // A T that does not match the type index throws InvalidCastException here.
        return (T)Bosses[type];
    }

    [Fact]
    public void SpiritsComeFromTheOpenedSealByTheirOddsAndDoTheirDeedsAndTheDeadRiseAsGhosts()
    {
        Start();
        Walk(Aside);
        // A 3 s spawn time keeps spirits coming fast enough for each deed to happen within 120 s.
        Spirits.SpawnTime = 3;
        // Five more people, as houses bear them, so that the deaths do not empty the town first.
        for (int i = 0; i < 5; i++)
        {
            // Extra humans are taken from the pool and placed on random nodes.
            GameObject h = ObjectPoolManager.current.GetObject((int)LAYERS.HUMAN);
            h.SetActive(true);
            h.GetComponent<HG>().InitHuman(AstarManager.current.getRandomNode().WorldPosition);
        }
        // Each spirit is checked only once, when it is first seen, which is while it still sits on
        // the seal.
        var seen = new HashSet<GameObject>();
        var houses = new List<Tile>();
        bool burnt = false;
        // Each new spirit is of the one kind that has odds, at the seal.
        Func<int, Func<bool>, bool> deed = (kind, done) =>
        {
            Only(kind);
            return RunUntil(() =>
            {
                var kinds = new[] { Spirits.Fire_Activated, Spirits.Water_Activated, Spirits.Plague_Activated, Spirits.Evil_Activated };
                for (int k = 0; k < 4; k++)
                {
                    // Rounding the distance times 10 to 0 means the new spirit lies within 0.05 of
                    // seal 0.
                    foreach (GameObject s in kinds[k]) if (seen.Add(s)) Assert.Equal((kind, 0f), (k, Mathf.Round(Vector2.Distance(s.transform.position, Seal(0)) * 10f)));
                }
                // A house is counted as burnt when a tile that was a building at the previous poll
                // is now empty with a fire spirit on it. That is why houses is refreshed only
                // after this check.
                burnt |= houses.Exists(t => t.Type == (int)TILETYPE.EMPTY && Spirits.Fire_Activated.Exists(f => f.transform.position == t.transform.position));
                houses = new List<Tile>(Array.FindAll(Map.tiles, t => t.Type == (int)TILETYPE.BUILDING));
                return done();
            }, 120f);
        };
        Assert.True(deed(0, () => burnt));
        // Layer 0 on a lake is the haunted state; an unhaunted lake is on the LAKE layer, as the
        // lake test shows.
        Assert.True(deed(1, () => Array.Exists(Spirits.lakes_lake, l => l.gameObject.layer == 0)));
        Assert.True(deed(2, () => Human((int)LAYERS.INFECTED) != null));
        HG killed = null;
        // Records the first ordinary human within 0.5 of an evil spirit, so the next line can
        // follow that same person.
        Assert.True(deed(3, () => (killed = Human(h => h.gameObject.layer == (int)LAYERS.HUMAN && Spirits.Evil_Activated.Exists(e => Vector2.Distance(e.transform.position, h.transform.position) < 0.5f))) != null));
        // The victim must turn into a ghost (SPIRIT_NORMAL) within 1.1 s.
        Assert.True(RunUntil(() => killed.gameObject.layer == (int)LAYERS.SPIRIT_NORMAL, 1.1f));
    }

    [Fact]
    public void InfectedDieAfterTheirResistanceUnlessTheirSpiritIsCaughtFirst()
    {
        Start();
        Walk(Aside);
        Spirits.SpawnTime = 3;
        Only(2);
        Assert.True(RunUntil(() => Human((int)LAYERS.INFECTED) != null, 60f));
        HG infected = Human((int)LAYERS.INFECTED);
        // The carrier is the plague spirit standing within 0.5 of the infected person.
        GameObject carrier = Spirits.Plague_Activated.Find(p => Vector2.Distance(p.transform.position, infected.transform.position) < 0.5f);
        Assert.True(Catch(carrier.transform));
        Assert.True(RunUntil(() => infected.gameObject.layer != (int)LAYERS.INFECTED, 1.1f));
        // A cured person goes back to one of the male, female or couple layers.
        Assert.Contains(infected.gameObject.layer, new[] { (int)LAYERS.MALE, (int)LAYERS.FEMALE, (int)LAYERS.COUPLE });
        // Out of the pool again and caught before it infects anyone, it cures none of those it infected before.
        infected.MakePlagued();
        // The same carrier object is reactivated, then caught at once.
        carrier.SetActive(true);
        Assert.True(Catch(carrier.transform));
        // Here the infection must outlast 1.1 s.
        Assert.False(RunUntil(() => infected.gameObject.layer != (int)LAYERS.INFECTED, 1.1f));

        // A 300 s spawn time stops new spirits, so only the infection already under way is timed.
        Spirits.SpawnTime = 300;
        Walk(Aside);
        // People infected earlier are left out, so the timing starts with a fresh infection.
        var earlier = Town.getHG.FindAll(h => h.gameObject.layer == (int)LAYERS.INFECTED);
        Assert.True(RunUntil(() => (infected = Human(h => h.gameObject.layer == (int)LAYERS.INFECTED && !earlier.Contains(h))) != null, 60f));
        float at = Time.time;
        int resist = Town.Resist_Plague;
        // Left alone, it dies once its resistance has run out, counted in seconds from 0 to resist.
        Assert.True(RunUntil(() => infected.gameObject.layer != (int)LAYERS.INFECTED, resist + 3f));
        // The dead person drops to the HUMAN layer with animator state 4.
        Assert.Equal(((int)LAYERS.HUMAN, 4), (infected.gameObject.layer, State(infected)));
        // Example: with resist 10, death must come between 10.9 s and 11.44 s after infection.
        Assert.InRange(Time.time - at, resist + 0.9f, (resist + 1) * 1.04f);
    }

    [Fact]
    public void AHauntedLakeOpensToPathsAndDrownsWhoWalksInWhoseGhostVanishesUntilItsLastSpiritLeaves()
    {
        Start();
        // Only plague spirits spawn, so no water spirit changes the lake during the test.
        Only(2);
        SecondSeal();
        Choose();
        Walk(Aside);
        Spirits.SpawnTime = 300;
        Lake lake = Spirits.lakes_lake[0];
        Node middle = AstarManager.current.NodeFromWorldPoint(lake.transform.position);
        // An unhaunted lake blocks its middle node.
        Assert.False(middle.walkable);
        lake.AddSpirit();
        lake.AddSpirit();
        // Two spirits are added, so the removals below can show that one is not enough to close
        // the lake.
        Assert.True(middle.walkable);
        HG drowned = null;
        Assert.True(RunUntil(() => (drowned = Human(h => State(h) == 5)) != null, 90f));
        // The drowning spot lies 0.6 from the lake's centre, within three decimals.
        Assert.Equal(0.6f, Vector2.Distance(drowned.transform.position, lake.transform.position), 3);
        Assert.True(RunUntil(() => drowned.gameObject.layer == (int)LAYERS.SPIRIT_NORMAL, 1.1f));
        float risen = Time.time;
        Assert.True(RunUntil(() => !drowned.gameObject.activeSelf, 15.1f));
        // The ghost of a drowned person lasts 15 s, give or take 0.1 s.
        Assert.InRange(Time.time - risen, 14.9f, 15.1f);
        lake.RemoveSpirit();
        Assert.True(middle.walkable);
        lake.RemoveSpirit();
        // Removing the last spirit puts the lake back on the LAKE layer and blocks its node again.
        Assert.Equal(((int)LAYERS.LAKE, false), (lake.gameObject.layer, middle.walkable));
    }

    [Fact]
    public void TheConsumeCircleTakesSpiritsAndGhostsIntoThePoolForSoulsUpToTheBottlesMax()
    {
        // Starting at 98 of 100 lets one or two souls fill the bottle, so the cap can be seen.
        Start(d => (d.SoulBottle_current.soulBottle_stack, d.SoulBottle_current.soulBottle_max) = (98, 100));
        // A water spirit taken before it reaches its lake leaves the haunted lakes haunted.
        Only(1);
        // Every lake is haunted first, so a spirit eaten on its way would be seen not to change
        // them.
        foreach (Lake lake in Spirits.lakes_lake) lake.AddSpirit();
        Walk(Seal(0));
        Assert.True(RunUntil(() => EndingManager.current.soul_eat == 1, 16f));
        // One harvest can count twice, so 99 and 100 are both accepted.
        Assert.Contains(Souls, new[] { 99, 100 });
        // Each of pool children 2 to 5 must hold four pooled objects again after the water spirit
        // is eaten.
        Assert.True(Array.TrueForAll(new[] { 2, 3, 4, 5 }, i => ObjectPoolManager.current.transform.GetChild(i).childCount == 4));
        Assert.True(Array.TrueForAll(Spirits.lakes_lake, lake => lake.gameObject.layer == 0));
        foreach (Lake lake in Spirits.lakes_lake) lake.RemoveSpirit();

        Walk(Aside);
        Spirits.SpawnTime = 3;
        Only(3);
        HG ghost = null;
        // Evil spirits kill, and the first ghost that rises is hunted.
        Assert.True(RunUntil(() => (ghost = Human((int)LAYERS.SPIRIT_NORMAL)) != null, 60f));
        int eaten = EndingManager.current.soul_eat;
        Assert.True(Go(() => ghost.transform.position, () => !ghost.gameObject.activeSelf, 14f));
        Assert.True(EndingManager.current.soul_eat > eaten);
        // An eaten ghost goes back under pool child 0.
        Assert.Same(ObjectPoolManager.current.transform.GetChild(0), ghost.transform.parent);
        // The bottle shows 100/100: further souls do not pass the max.
        Assert.Equal("100/100", UIManager_PlayScene.current.stack_text.text);
    }

    [Fact]
    public void TheSlowCircleSlowsSpiritsInsideAndFreesThemWhenTheyLeave()
    {
        Start();
        // The reaper waits just off the seal, so the new water spirit starts inside the slow
        // circle.
        Walk(Seal(0) + new Vector3(-1.5f, 1.5f, 0f));
        Only(1);
        Assert.True(RunUntil(() => Spirits.Water_Activated.Count > 0, 16f));
        Transform spirit = Spirits.Water_Activated[0].transform;
        Func<float> speed = () =>
        {
            Vector3 from = spirit.position;
            Play.Run("wait 0.0334");
            // The speed is taken from one frame of movement divided by that frame's deltaTime.
            return Vector2.Distance(from, spirit.position) / Time.deltaTime;
        };
        Assert.Equal(ReaperManager.current.Slow_rate, speed(), 3);
        // The spirit is free once it is 0.3 beyond Slow_bounds from the reaper.
        Assert.True(RunUntil(() => Vector2.Distance(spirit.position, Reaper.position) > ReaperManager.current.Slow_bounds + 0.3f, 10f));
        Assert.Equal(1f, speed(), 3);
    }

    [Fact]
    public void TheSoulLureMakesAQuarterOfTheHarvestsCountTwiceInsteadOfOneIn20()
    {
        // A max of 3000 keeps the 400 harvests below from being cut off by the cap.
        Start(d => d.SoulBottle_current.soulBottle_max = 3000);
        Func<int> doubles = () =>
        {
            int before = Souls;
            for (int i = 0; i < 200; i++) InterfaceManager.current.Add_soulBottle_stack();
            // Each harvest above 200 is one that counted twice.
            return Souls - before - 200;
        };
        // At 1 in 20, about 10 of 200 double, and 1 to 25 is accepted.
        Assert.InRange(doubles(), 1, 25);
        InterfaceManager.current.ApplyItem();
        // With the item, about a quarter double, near 50 of 200, and 30 to 75 is accepted.
        Assert.InRange(doubles(), 30, 75);
    }

    [Fact]
    public void ABossComesAwayFromTheReaperWhoWalksToItAndCatchingItPaysFiveSoulsAndFiveALevel()
    {
        Start();
        SecondSeal();
        Choose();
        // One short wait lets the boss appear before it is looked for.
        Play.Run("wait 0.1");
        Boss boss = Array.Find(Bosses, b => b.gameObject.activeSelf);
        // The boss must appear outside the reaper's consume circle.
        Assert.True(Vector2.Distance(boss.transform.position, Reaper.position) > ReaperManager.current.getReaper.Consume.radius);
        int souls = 0;
        // Souls are read on every tick before the catch, so the comparison uses the count just
        // before the boss vanished.
        Assert.True(Go(() => { souls = Souls; return boss.transform.position; }, () => !boss.gameObject.activeSelf, 60f));
        // At level 2 this is 5 + 5 × 2 = 15 souls.
        Assert.Equal(souls + 5 + 5 * 2, Souls);
        Assert.True(Shown(8));
    }

    [Fact]
    public void TheFireBossStrengthensSpiritsFleesAndChasedTooLongFadesToAnOpenedSealAndCaughtRestoresThem()
    {
        Boss_Fire boss = Boss<Boss_Fire>(0);
        // At level 2: spirits 1.7 times faster, waiting 0.8 times as long, kill and infect odds + 65.
        BuffManager b = BuffManager.current;
        Func<float[]> spirits = () => new[] { Spirits.Speed, Spirits.WaitingTime, Spirits.Evil_KillProb, Spirits.Plague_InfectProb };
        float[] usual = { b.Spirit_Speed.ReturnMod(), b.Spirit_WaitingTime.ReturnMod(), b.Spirit_Evil_KillProb.ReturnMod(), b.Spirit_Plague_InfectProb.ReturnMod() };
        // The comparer accepts each value within 0.001 of the expected one.
        Assert.Equal(new[] { 1.7f * usual[0], 0.8f * usual[1], usual[2] + 65, usual[3] + 65 }, spirits(), (x, y) => Mathf.Abs(x - y) < 0.001f);
        Vector3 from = boss.transform.position;
        SpriteRenderer look = boss.GetComponent<SpriteRenderer>();
        // The chase keeps 1.5 units back until the boss starts fading, which shows it was chased
        // too long.
        Assert.True(Go(() => boss.transform.position, () => look.color.a < 1f, 20f, 1.5f));
        Assert.True(Vector2.Distance(boss.transform.position, from) > 1f);
        // Within 1 s it must stand on seal 0 or seal 3, the two opened seals, with alpha above
        // 0.5.
        Assert.True(RunUntil(() => look.color.a > 0.5f && (boss.transform.position == Seal(0) || boss.transform.position == Seal(3)), 1f));
        Assert.True(Catch(boss));
        Assert.Equal(usual, spirits());
    }

    [Fact]
    public void TheWaterBossLanternKillsHumansItHitsAndKnocksTheReaperBackStunned()
    {
        Boss_Water boss = Boss<Boss_Water>(1);
        Transform lantern = boss.transform.GetChild(0);
        // The test waits until an ordinary human is within 0.6 of the lantern, the boss's first
        // child.
        Assert.True(RunUntil(() => Human(h => h.gameObject.layer == (int)LAYERS.HUMAN && Vector2.Distance(h.transform.position, lantern.position) < 0.6f) != null, 60f));
        // Kept 1.2 from the boss, the reaper meets the orbiting lantern: thrown at 2.4 a second for 1.3 s at level 2.
        Assert.True(Go(() => boss.transform.position, () => !ReaperManager.current.MoveAble, 30f, 1.2f));
        Vector3 struck = Reaper.position;
        float at = Time.time;
        Assert.True(RunUntil(() => ReaperManager.current.MoveAble, 2f));
        Assert.InRange(Time.time - at, 1.2f, 1.4f);
        // 2.4 × 1.3 = 3.12, and a range of 2.9 to 3.3 is accepted.
        Assert.InRange(Vector2.Distance(struck, Reaper.position), 2.9f, 3.3f);
        Assert.True(Catch(boss));
    }

    [Fact]
    public void ThePlagueBossSlowsTheReaperLessWithTheMysteriousFruitUntilCaught()
    {
        Boss_Plague boss = Boss<Boss_Plague>(2, 1);
        // At level 2 the reaper loses 35 %, less the fruit's resistance of 25.
        Assert.Equal(2f * (1f - (35 - 25) / 100f), ReaperManager.current.Speed, 3);
        Assert.True(Catch(boss));
        Assert.Equal(2f, ReaperManager.current.Speed, 3);
    }

    [Fact]
    public void TheEvilBossWalksAsAHumanSlowingTheTownAndWeakeningItsResistancesUntilCaught()
    {
        Boss_Evil boss = Boss<Boss_Evil>(3);
        Vector3 from = boss.transform.position;
        BuffManager b = BuffManager.current;
        // At level 2: grey sqrt(0.1) (whiter, more human-like, higher up), resistances x 0.468, the town's pace x 0.73 every 2.1 s.
        Assert.Same(boss.AnimController, boss.GetComponent<Animator>().runtimeAnimatorController);
        // sqrt(0.1) is about 0.316 in the red channel.
        Assert.Equal(Mathf.Sqrt(0.1f), boss.GetComponent<SpriteRenderer>().color.r, 3);
        int evil = b.Human_ResistEvil.ReturnMod(), plague = b.Human_ResistPlague.ReturnMod();
        // Both resistances are truncated to ints after the 0.468 scaling.
        Assert.Equal(((int)(evil * 0.468f), (int)(plague * 0.468f)), (Town.Resist_Evil, Town.Resist_Plague));
        float speed = b.Human_Speed.ReturnMod();
        Assert.Equal(0.73f * speed, Town.Speed, 3);
        // Waiting up to 2.2 s lets a second 0.73 step land, and 0.73 × 0.73 is about 0.533, below
        // 0.7.
        Assert.True(RunUntil(() => Town.Speed < 0.7f * speed, 2.2f));
        Assert.Equal(0.73f * 0.73f * speed, Town.Speed, 3);
        Assert.True(Vector2.Distance(boss.transform.position, from) > 0.5f);
        Assert.True(Catch(boss));
        Assert.Equal((evil, plague, speed), (Town.Resist_Evil, Town.Resist_Plague, Town.Speed));
    }

    [Fact]
    public void TheGoldenSpiritAppearsNearTheMapFleesFadesAwayWhenChasedTooLongAndCaughtPaysAndComesBackALevelUp()
    {
        Start(d => d.Inventory_current.nowAppliedItem = 0);
        Spirit_Gold gold = Spirit_Gold.current;
        Vector3 from = gold.transform.position, off = from - Map.transform.position;
        // The golden spirit starts within 10 units of the map's position on each axis.
        Assert.True(gold.gameObject.activeSelf && Mathf.Abs(off.x) <= 10f && Mathf.Abs(off.y) <= 10f);
        Assert.True(Shown(12));
        SpriteRenderer look = gold.GetComponent<SpriteRenderer>();
        Assert.True(Go(() => gold.transform.position, () => look.color.a < 1f, 40f, 1.2f));
        Assert.True(Vector2.Distance(gold.transform.position, from) > 1f);
        // After fading, it must be fully visible again within 1 s.
        Assert.True(RunUntil(() => look.color.a >= 1f, 1f));
        // It comes back exactly on the centre of a path node.
        Assert.Equal(AstarManager.current.NodeFromWorldPoint(gold.transform.position).WorldPosition, gold.transform.position);

        int souls = Souls;
        Assert.True(Catch(gold));
        float caught = Time.time;
        // A catch pays 10 souls and counts one golden catch.
        Assert.Equal((souls + 10, 1), (Souls, EndingManager.current.gold_catch));
        Assert.True(Shown(13));
        // No new couples, so that the town neither overflows nor dies out while the spirit is away.
        Town.CoupleProb = 0;
        Walk(Seal(0));
        Assert.True(RunUntil(() => gold.gameObject.activeSelf, 61f));
        // The spirit returns 60 s after the catch, give or take 0.1 s.
        Assert.InRange(Time.time - caught, 59.9f, 60.1f);
        // It comes back at level 2 with child 1's collider radius at 2.16, rounded to hundredths.
        Assert.Equal((2, 2.16f), (gold.Level, Mathf.Round(gold.transform.GetChild(1).GetComponent<CircleCollider2D>().radius * 100f) / 100f));
    }
}
