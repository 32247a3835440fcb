// The play (scene 3): skills, spirit map, messages, endings, ending panel, give up and sound, and their rules.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PlayEndTests
{
    static UIManager_PlayScene UI { get { return UIManager_PlayScene.current; } }
    static EndingManager End { get { return EndingManager.current; } }
    static Reaper Reaper { get { return ReaperManager.current.getReaper; } }
    static Vector3 At { get { return ReaperManager.current.transform.position; } }

    /// <summary>Starts the play in English from the menu's save (edited) and takes the first artifact.</summary>
    static void Start(Action<DataManager_MainScene> save = null)
    {
        // Passing an empty action instead of null makes StartPlay go through scene 2 and write the
        // menu's own save, so every test here starts from a saved state even when it edits
        // nothing.
        Play.StartPlay(save ?? (d => { }));
        // The artifact choice is up when play starts; previewing and selecting slot 0 closes it,
        // and the 0.2-second wait lets play run before a test looks at anything.
        Play.Run("press UIManager_PlayScene.Click_artifact 0", "press UIManager_PlayScene.Select_artifact 0", "wait 0.2");
    }

    /// <summary>
    /// Steps the game in 0.0334-second waits until done holds or the Application.frameTime steps
    /// add up to seconds. done is called once more for the final assert, so a predicate with side
    /// effects runs one extra time.
    /// </summary>
    static void RunUntil(Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds && !done(); t += Application.frameTime) Play.Run("wait 0.0334");
        Assert.True(done());
    }

    /// <summary>
    /// Gathers the active spirits of all four kinds into a new list, so callers can filter it
    /// without touching the manager's lists. The order is evil, fire, plague, water, and the map
    /// test compares map children with this list by index.
    /// </summary>
    static List<GameObject> Spirits()
    {
        SpiritManager m = SpiritManager.current;
        var s = new List<GameObject>(m.Evil_Activated);
        foreach (var more in new[] { m.Fire_Activated, m.Plague_Activated, m.Water_Activated }) s.AddRange(more);
        return s;
    }

    static List<string> Messages()
    {
        // Reads the text of each active message from the Text on its first child, in list order,
        // so tests can compare whole sequences.
        return UI.message_list.FindAll(m => m.gameObject.activeSelf).ConvertAll(m => m.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text);
    }

    /// <summary>
    /// Tolerance of 0.01 world units for positions reached by movement, blinks and map layout.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) { Assert.InRange(Vector3.Distance(expected, actual), 0f, 0.01f); }

    [Fact]
    public void BlinkJumpsToATapInRangeOrAsFarAsItReachesAndTheButtonCountsDownTheCooldown()
    {
        Start();
        Vector3 near = At + new Vector3(1f, 1f, 0f);
        // Activating the default skill shows the blink area and disables the movement panel, so
        // the next tap picks a blink target instead of a walk target.
        Play.Run("press Reaper.Activate");
        Assert.True(Reaper.ui_blinkAbleArea.activeSelf && !Reaper.ui_movementPanel.enabled);
        Play.Run(Play.TapAt(near));
        Near(near, At);
        // The blink starts a 10-second count, and the button switches to icon 4 while it runs.
        Assert.Equal(("10", Reaper.skill_active_icon[4]), (Reaper.skill_active_coolTome_text.text, Reaper.skill_active_image.sprite));
        // 4.5 seconds into the 10-second count the text reads 6, and pressing again does not
        // reopen the blink area.
        Play.Run("wait 4.5", "press Reaper.Activate");
        Assert.Equal(("6", false), (Reaper.skill_active_coolTome_text.text, Reaper.ui_blinkAbleArea.activeSelf));
        // At 10.6 seconds the cooldown is over, so the text is empty and icon 0 is back.
        Play.Run("wait 6.1");
        Assert.Equal(("", Reaper.skill_active_icon[0]), (Reaper.skill_active_coolTome_text.text, Reaper.skill_active_image.sprite));
        // The tap is 4 units above the new spot, but the reaper lands only 2 units up, as far as
        // the blink reaches in that direction.
        Play.Run("press Reaper.Activate", Play.TapAt(At + new Vector3(0f, 4f, 0f)));
        Near(near + new Vector3(0f, 2f, 0f), At);
    }

    [Fact]
    public void WingShoesSpeedTheReaperAndSpeedUpAddsToItForLevelPlusFourSeconds()
    {
        // Save edits: active skill 1 at level 2 with item 0. The test name gives the boost time as
        // level plus four, so 2 + 4 = 6 seconds.
        Start(d => { d.Skill_current.nowAppliedActiveSkill = 1; d.Skill_current.activeSkill_level[1] = 2; d.Inventory_current.nowAppliedItem = 0; });
        Assert.Equal(3f, ReaperManager.current.Speed);
        Play.Run("press Reaper.Activate");
        // Expected speed is (3 + 0.3) × 1.4 = 4.62, compared to 4 decimal places.
        Assert.Equal((3f + 0.3f) * 1.4f, ReaperManager.current.Speed, 4);
        // At 5.9 seconds the boost still holds, and by 6.1 the speed is back to 3, which brackets
        // the 6-second end.
        Play.Run("wait 5.9");
        Assert.NotEqual(3f, ReaperManager.current.Speed);
        Play.Run("wait 0.2");
        Assert.Equal(3f, ReaperManager.current.Speed);
    }

    [Fact]
    public void FeastChargesACircleThenHarvestsAllInsideAndDangerousDrugDrawsTheCooldown()
    {
        Start(d => { d.Skill_current.nowAppliedActiveSkill = 2; d.Inventory_current.nowAppliedItem = 2; });
        // Half a second after activation the charge circle is shown and already scaled past 0.5.
        Play.Run("wait 13", "press Reaper.Activate", "wait 0.5");
        Assert.True(Reaper.ui_feastAbleArea.enabled && Reaper.ui_feastAbleArea.rectTransform.localScale.x > 0.5f);
        // The harvest is the moment the consume radius jumps past 1. At that point it is 2.5 and
        // the charge circle is hidden.
        RunUntil(() => Reaper.Consume.radius > 1f, 4f);
        Assert.Equal((2.5f, false), ((float)Math.Round(Reaper.Consume.radius, 3), Reaper.ui_feastAbleArea.enabled));
        // The spirits within 2.75 of the reaper and the soul count are both taken before the next
        // frame, when the harvest is applied.
        int inside = Spirits().FindAll(s => Vector2.Distance(s.transform.position, At) < 2.75f).Count, eaten = End.soul_eat;
        Assert.NotEqual(0, inside);
        Play.Run("wait 0.1");
        // One frame-step later the radius is back to 0.5, and soul_eat has grown by exactly the
        // counted spirits.
        Assert.Equal((0.5f, eaten + inside), (Reaper.Consume.radius, End.soul_eat));
        // int.Parse needs a number on the button. The assert allows any cooldown from 1 to 22
        // except 15.
        int cooldown = int.Parse(Reaper.skill_active_coolTome_text.text);
        Assert.True(cooldown >= 1 && cooldown <= 22 && cooldown != 15);
    }

    [Fact]
    public void TimePauseStopsAndGreysTheWorldButNotTheReaperUntilItEndsOrIsPressedAgain()
    {
        Start(d => d.Skill_current.nowAppliedActiveSkill = 3);
        GrayscaleEffect gray = Camera.main.GetComponent<GrayscaleEffect>();
        // The list is taken once, so the positions compared below belong to the same people.
        var people = HGManager.current.getHG.FindAll(h => h.gameObject.activeInHierarchy);
        Vector3 to = At + new Vector3(1f, 0f, 0f);
        // The tap after activation moves the reaper, and the 1-second wait checks that it still
        // reaches the spot while the rest of the world is frozen.
        Play.Run("press Reaper.Activate", Play.TapAt(to));
        var places = people.ConvertAll(h => h.transform.position);
        Play.Run("wait 1");
        Assert.True(Time.timeScale == 0f && gray.enabled);
        Near(to, At);
        // List equality uses Vector3.Equals, so no person may have moved at all.
        Assert.Equal(places, people.ConvertAll(h => h.transform.position));
        // 2.5 seconds after activation time runs again and the grey effect is off.
        Play.Run("wait 1.5");
        Assert.True(Time.timeScale == 1f && !gray.enabled);
        RunUntil(() => ReaperManager.current.Skill_useAble, 32f);
        // A second press half a second in ends the pause at once, and the full 30-second cooldown
        // starts.
        Play.Run("press Reaper.Activate", "wait 0.5", "press Reaper.Activate");
        Assert.True(Time.timeScale == 1f && !gray.enabled);
        Assert.Equal("30", Reaper.skill_active_coolTome_text.text);
    }

    [Fact]
    public void PauseIsRefusedWhileTheArtifactChoiceHidesItsButtonAndOpensTheMapOnceChosen()
    {
        // Here no save action is given, so StartPlay skips the menu scene and the artifact choice
        // is still open.
        Play.StartPlay();
        // While the choice is open the pause press leaves the map closed. The same press opens it
        // once an artifact is selected.
        Play.Run("press UIManager_PlayScene.Pause");
        Assert.False(UI.canvas_spiritMap.enabled);
        Play.Run("press UIManager_PlayScene.Click_artifact 0", "press UIManager_PlayScene.Select_artifact 0", "press UIManager_PlayScene.Pause");
        Assert.True(UI.canvas_spiritMap.enabled);
    }

    [Fact]
    public void PauseMapsTheReaperSpiritsAndGoldenSpiritAndResumeClearsTheMap()
    {
        Start();
        Play.Run("wait 16", "press UIManager_PlayScene.Pause");
        // Maps world points to map positions: x is shifted by 21.650635 and scaled 600 per 43.3, y
        // is scaled 346 per 25. For example, world (43.30127, 12.5) gives (300, 173).
        Func<Vector3, Vector3> onMap = p => new Vector3(600f * (p.x - 21.650635f) / 43.3f, 346f * p.y / 25f, 0f);
        Assert.True(Time.timeScale == 0f && UI.canvas_spiritMap.enabled && !UI.canvas_normal.enabled);
        Near(onMap(At), UI.spiritMap_reaperIcon.transform.localPosition);
        Near(onMap(Spirit_Gold.current.transform.position), UI.spiritMap_goldSpirit.transform.localPosition);
        Transform map = UI.spiritMap_object.transform;
        List<GameObject> spirits = Spirits();
        // The map keeps 6 fixed children and adds one per spirit, in the same order as Spirits,
        // which is what the index 6 + i below relies on.
        Assert.Equal(6 + spirits.Count, map.childCount);
        for (int i = 0; i < spirits.Count; i++) Near(onMap(spirits[i].transform.position), map.GetChild(6 + i).localPosition);

        // Resuming removes the spirit markers, leaving the 6 fixed children, and hides the reaper
        // and golden spirit icons.
        Play.Run("press UIManager_PlayScene.Restart");
        Assert.Equal(6, map.childCount);
        Assert.False(UI.spiritMap_reaperIcon.activeSelf || UI.spiritMap_goldSpirit.activeSelf || UI.canvas_spiritMap.enabled);
        Assert.True(Time.timeScale == 1f && UI.canvas_normal.enabled);
    }

    [Fact]
    public void ASealOpenedWithEnoughPeopleSetsTheBarsLimitsAndItsLivingBossBlanksTheMap()
    {
        Start();
        Crack seal = MapManager.current.getCracks[3];
        // Tapping the first seal sends the reaper there while the town grows to 14.
        Play.Run(Play.TapAt(MapManager.current.getCracks[0].transform.position));
        RunUntil(() => InterfaceManager.current.Population_num >= 14, 90f);
        Play.Run(Play.TapAt(seal.transform.position));
        // With enough people the seal opens without ending the game.
        RunUntil(() => seal.Opened, 8f);
        Assert.True(End.notend);
        Assert.Same(UI.population_bar_sprite[1], UI.population_bar_image.sprite);
        // The opened seal moves the bar to sprite 1 and a new range: with 14 people the value is
        // (14 − 12) / 20 = 0.1.
        Assert.Equal((InterfaceManager.current.Population_num - 12) / 20f, UI.population_bar_slider.value, 4);
        // The opened seal brings up the artifact choice again, so it is taken before pausing.
        Play.Run("press UIManager_PlayScene.Click_artifact 0", "press UIManager_PlayScene.Select_artifact 0", "press UIManager_PlayScene.Pause");
        // While the seal's boss lives, exactly one boss face shows. The reaper, golden spirit and
        // spirit markers are all left off the map.
        Assert.Single(UI.spiritMap_bossFace, f => f.activeSelf);
        Assert.False(UI.spiritMap_reaperIcon.activeSelf || UI.spiritMap_goldSpirit.activeSelf);
        Assert.Equal(6, UI.spiritMap_object.transform.childCount);
    }

    [Fact]
    public void MessagesPrintInThePlayersLanguageStackAndClearWhenAllHavePlayed()
    {
        Start();
        // Two messages are up at the start, in the player's language as StartPlay set it.
        Assert.Equal(new[] { "The town expands", "Golden spirit has been spawned" }, Messages());
        Play.Run("wait 1");
        // Placing the golden spirit on the reaper catches it within a frame-step and adds a third
        // message below the others.
        Spirit_Gold.current.transform.position = At;
        Play.Run("wait 0.1");
        Assert.Equal(new[] { "The town expands", "Golden spirit has been spawned", "You've catched golden spirit" }, Messages());
        Play.Run("wait 2");
        Assert.Equal(3, Messages().Count);
        // Two seconds later all three are still up while the grid has moved up to between 300 and
        // 330.
        Assert.InRange(UI.message_grid.localPosition.y, 300f, 330f);
        Play.Run("wait 1.2");
        // 1.2 seconds later every message is gone and the grid is back at zero.
        Assert.Equal((0, Vector3.zero), (Messages().Count, UI.message_grid.localPosition));
    }

    [Fact]
    public void ASealOpenedWithTooFewPeopleEndsTheGameWithItsScore()
    {
        Start();
        Crack seal = MapManager.current.getCracks[3];
        // The seal is tapped at once, with only the starting ten people, and opening it ends the
        // game.
        Play.Run(Play.TapAt(seal.transform.position), "wait 7");
        // The end turns the consume collider off as well as clearing notend.
        Assert.True(seal.Opened && !End.notend && !Reaper.Consume.enabled);
        Play.Run("wait 5.1");
        // The ending panel appears 5.1 seconds after the end and stops time.
        Assert.True(UI.ending_frame.activeSelf && UI.canvas_ending.activeSelf && Time.timeScale == 0f);
        // Values compared in order: seals, cumulative and most people, souls eaten, score, time
        // and golden catches of slot 0.
        Assert.Equal(new[] { "2/10", "10", "10", "0", "21", "11", "0" }, Array.ConvertAll(new[] { UI.ending_crack, UI.ending_population_cumulative,
            UI.ending_population_most, UI.ending_soulEat, UI.ending_score, UI.ending_time, UI.ending_goldCatch[0] }, t => t.text));
    }

    [Fact]
    public void AFallenHouseTakesItsTwoPeopleOffTheCountAndATownBelowItsFloorEnds()
    {
        Start();
        InterfaceManager town = InterfaceManager.current;
        // Waits up to 60 seconds for the town's first house, then takes the first building tile
        // found.
        RunUntil(() => town.House_num > 0, 60f);
        Tile house = Array.Find(MapManager.current.tiles, t => t.Type == (int)TILETYPE.BUILDING);
        house.Stop();
        // The living die down to one over the level-1 floor of 7, the house's two still counted.
        foreach (HG h in Play.Living())
        {
            // The count is read again each pass, so deaths stop as soon as it reaches 8.
            if (town.Population_num > 8) h.Die();
        }
        Assert.True(town.Population_num == 8 && End.notend);
        int male = town.Male_num, female = town.Female_num;
        house.Fire();
        // The fallen house takes one man and one woman, so 8 drops to 6, below the floor of 7, and
        // the game ends.
        Assert.Equal((male - 1, female - 1), (town.Male_num, town.Female_num));
        Assert.False(End.notend);
        // As in the seal ending, the panel follows 5.1 seconds later.
        Play.Run("wait 5.1");
        Assert.True(UI.ending_frame.activeSelf && UI.canvas_ending.activeSelf);
    }

    [Fact]
    public void TooManyPeopleWarnFirstThenBringTheDisaster()
    {
        Start();
        // Sends the reaper to the first seal and lets the town grow until the warning level of 17.
        Play.Run(Play.TapAt(MapManager.current.getCracks[0].transform.position), "wait 2");
        RunUntil(() => InterfaceManager.current.Population_num >= 17, 120f);
        Assert.True(UI.population_upperLimit_warn.GetBool("warning") && UI.warning_aud.isPlaying);
        Assert.Contains("The town has been overcrowded.\nOpen another seal to expand", Messages());
        // A fallen house takes the count from the warning's 17 to 15 one person at a time, so the warning goes off.
        foreach (HG h in Play.Living())
        {
            // Any count above 17 is trimmed first, so the house's fall starts from exactly 17.
            if (InterfaceManager.current.Population_num > 17) h.Die();
        }
        Array.Find(MapManager.current.tiles, t => t.Type == (int)TILETYPE.BUILDING).Fire();
        Assert.False(UI.population_upperLimit_warn.GetBool("warning"));
        // Growth goes on afterwards, and within 120 seconds the limit is passed and the game ends.
        RunUntil(() => !End.notend, 120f);
        Assert.Contains("The population has exceeded the limit.\nNow disaster begins", Messages());
        // The disaster hides the pause, skill and slow controls, silences the warning, zeroes both
        // resistances and shuts every seal.
        Assert.False(End.PauseButton.activeSelf || End.SkillButton.activeSelf || End.ReaperSlow.activeSelf || UI.warning_aud.enabled);
        Assert.Equal((0, 0), (HGManager.current.Resist_Evil, HGManager.current.Resist_Plague));
        Assert.All(MapManager.current.getCracks, c => Assert.False(c.OpenAble));
        Play.Run("wait 20");
        // Twenty seconds into the disaster at least 40 spirits are out.
        Assert.True(Spirits().Count >= 40);
    }

    [Fact]
    public void TheTownFallingWithEverySealOpenBringsTheFinalImpactAndTheEndingScene()
    {
        Start();
        // 55 more people, as houses bear them; then 65 are too few for the tenth seal.
        for (int i = 0; i < 55; i++)
        {
            // Each person is taken from the pool, switched on and placed on a random grid node.
            GameObject h = ObjectPoolManager.current.GetObject((int)LAYERS.HUMAN);
            h.SetActive(true);
            h.GetComponent<HG>().InitHuman(AstarManager.current.getRandomNode().WorldPosition);
        }
        // Seals 1 to 9 are opened directly, without the reaper, which sets the final state while
        // play goes on.
        for (int i = 1; i < 10; i++) MapManager.current.getCracks[i].Open();
        Assert.True(End.final && End.notend);
        Play.Run("press UIManager_PlayScene.Click_artifact 0", "press UIManager_PlayScene.Select_artifact 0", "wait 1");
        // After the artifact choice the consume radius is between 25 and 35 one second in, and
        // past 60 once the game has ended 1.2 seconds later.
        Assert.InRange(Reaper.Consume.radius, 25f, 35f);
        Play.Run("wait 1.2");
        Assert.False(End.notend || Reaper.Consume.enabled || Reaper.Consume.radius < 60f);
        // With 65 people the score is (int)(10 × (souls + 65) × (1 + 65/150)); with no souls, 10 ×
        // 65 × 1.4333 = 931.67, giving 931.
        Assert.Equal((int)(10 * (End.soul_eat + 65) * (1f + 65 / 150f)), End.score);
        Play.Run("wait 5.1");
        // 5.1 seconds after the end the "ending" object is up and there is no main camera. 50
        // seconds later it is gone and the camera and panel are back.
        Assert.True(GameObject.Find("ending") != null && Camera.main == null);
        Play.Run("wait 50");
        Assert.True(GameObject.Find("ending") == null && Camera.main != null && UI.ending_frame.activeSelf && UI.canvas_ending.activeSelf);
    }

    [Fact]
    public void ACaughtGoldenSpiritOffersTheAdAndTheReturnSavesRecordsAndUsesUpTheItem()
    {
        // Save edits: 3 soul balls, a bottle stack of 40 and item 3 applied. The checks below read
        // these back after returning to the menu.
        Start(d => { d.SoulBall_current.soulBall_num = 3; d.SoulBottle_current.soulBottle_stack = 40; d.Inventory_current.nowAppliedItem = 3; });
        Play.Run("wait 3");
        Spirit_Gold.current.transform.position = At;
        // The golden spirit is caught 3 seconds in, then play is given up from the pause map.
        Play.Run("wait 0.1", "press UIManager_PlayScene.Pause", "press UIManager_PlayScene.End_play", "wait 5.1");
        Assert.Equal(16, End.score);
        Assert.Equal(new[] { "1", "1", "1" }, Array.ConvertAll(UI.ending_goldCatch, t => t.text));
        // With a golden catch, Judge_ads asks about the advertisement instead of the back
        // question.
        Play.Run("press UIManager_PlayScene.Judge_ads");
        Assert.True(UI.ending_question_advertisement.activeSelf && !UI.enidng_question_back.activeSelf);
        Play.Run("press AdsManager.ShowRewardedAd");
        Assert.True(UI.ending_ads_result.activeSelf && !UI.ending_question_advertisement.activeSelf);

        // TapAt maps the camera's own position to pixel (360, 640), so this tap is on the screen
        // centre of the menu scene loaded by GoToMain.
        Play.Run("press UIManager_PlayScene.GoToMain", "wait 3.5", "tap 360 640", "wait 0.1");
        DataManager_MainScene data = DataManager_MainScene.current;
        // Back in the menu the data shows 4 balls, a stack of 50 and item 5, where the save held
        // 3, 40 and 3.
        Assert.Equal((4, 50, 5), (data.SoulBall_current.soulBall_num, data.SoulBottle_current.soulBottle_stack, data.Inventory_current.nowAppliedItem));
        // The first high score slot holds the play's 16 points together with the ending's date.
        Assert.Equal((16, End.date), (data.HighScores_current.record[0], data.HighScores_current.date[0]));
        int[] count = data.Challenge_current.curcount;
        Assert.Equal((0, 1, 10, 50), (count[3], count[4], count[5], count[10]));
    }

    [Fact]
    public void GivingUpEndsTheGameAndWithoutGoldBackGoesStraightToTheMenu()
    {
        Start();
        // Giving up 3 seconds in ends the game at once: the normal canvas returns and the map
        // closes before the panel shows.
        Play.Run("wait 3", "press UIManager_PlayScene.Pause", "press UIManager_PlayScene.End_play");
        Assert.True(!End.notend && UI.canvas_normal.enabled && !UI.canvas_spiritMap.enabled);
        Assert.Equal(10, End.score);
        Play.Run("wait 5.1");
        Assert.True(UI.ending_frame.activeSelf);
        // With no golden catch, Judge_ads goes straight to the menu, where the 10 points are
        // recorded and no soul ball is added.
        Play.Run("press UIManager_PlayScene.Judge_ads", "wait 3.5", "tap 360 640", "wait 0.1");
        DataManager_MainScene data = DataManager_MainScene.current;
        Assert.Equal((10, 0), (data.HighScores_current.record[0], data.SoulBall_current.soulBall_num));
    }

    [Fact]
    public void MusicPausesWithTimeAndEffectsPlayOnlyOnScreenAndWhileOn()
    {
        Start();
        SoundManager sound = SoundManager.current;
        // The background clip must be one from the manager's list.
        Assert.True(sound.audio_bgm.isPlaying && Array.IndexOf(sound.sound_bgm, sound.audio_bgm.clip) >= 0);
        // Pausing stops the music, and resuming starts it again.
        Play.Run("press UIManager_PlayScene.Pause", "wait 1");
        Assert.False(sound.audio_bgm.isPlaying);
        Play.Run("press UIManager_PlayScene.Restart");
        Assert.True(sound.audio_bgm.isPlaying);

        // A couple's sound plays if it forms on screen (by the reaper, then with it away east); checked, it stops.
        var was = new HashSet<Couple>();
        var heard = new HashSet<bool>();
        // Couples are checked only the first time they are seen active. Every couple's sound is
        // stopped on each call, so a playing source means it just started. The result is true once
        // both a playing and a silent couple have been seen.
        Func<bool, bool> formed = check =>
        {
            foreach (Couple c in HGManager.current.getCouple)
            {
                AudioSource aud = c.GetComponent<AudioSource>();
                if (!c.gameObject.activeInHierarchy) was.Remove(c);
                else if (was.Add(c) && check)
                {
                    heard.Add(aud.isPlaying);
                    Assert.Equal(CameraManager.current.camera_inScreen_judge(c.transform.position), aud.isPlaying);
                }
                aud.Stop();
            }
            return heard.Count == 2;
        };
        // Marks couples already formed as seen without checking them, so only newly formed ones
        // count.
        formed(false);
        // Stops early once an on-screen couple has been heard by the reaper.
        RunUntil(() => formed(true) || heard.Contains(true), 60f);
        // Four taps 2.7 units east, 2 seconds apart, take the camera away so later couples can
        // form off screen.
        for (int i = 0; i < 4; i++) Play.Run(Play.TapAt(At + new Vector3(2.7f, 0f, 0f)), "wait 2");
        formed(false);
        RunUntil(() => formed(true), 60f);

        AudioClip blink = sound.sound_efx_inGame[(int)SoundManager.SoundEFX_inGameList.blink];
        // With this press sent before the blink, the reaper's source does not take the blink clip.
        // The same press is sent again after the tap, and the later blink does take its clip.
        Play.Run("press SoundManager.Sound_playAble_control false", "press Reaper.Activate", Play.TapAt(At), "press SoundManager.Sound_playAble_control false");
        Assert.NotSame(blink, Reaper.aud.clip);
        // The blink has to cool down before it can be used again.
        RunUntil(() => ReaperManager.current.Skill_useAble, 12f);
        Play.Run("press Reaper.Activate", Play.TapAt(At));
        Assert.Same(blink, Reaper.aud.clip);
    }
}
