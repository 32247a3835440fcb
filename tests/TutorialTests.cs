// The tutorial (the play scene with TutorialManager_PlayScene.ifTutorial): a new player's whole run from the
// title through TutorialPlot_PlayScene's steps 0 to 38 to the menu, and the tutorial's rules it rests on.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class TutorialTests : IDisposable
{
    static UIManager_Tutorial_PlayScene Tutorial { get { return UIManager_Tutorial_PlayScene.current; } }
    static TutorialPlot_PlayScene Plot { get { return TutorialPlot_PlayScene.current; } }
    static InterfaceManager Town { get { return InterfaceManager.current; } }
    static Crack[] Seals { get { return MapManager.current.getCracks; } }

    int contacts;

    public void Dispose()
    {
        TutorialManager_PlayScene.ifTutorial = false;
    }

    /// <summary>Taps the text once its event checker is on, 30 frames after the text showed.</summary>
    static void Next(int times = 1)
    {
        for (int i = 0; i < times; i++) Play.Run("wait 1.01", "tap 360 640");
    }

    /// <summary>Plays frame by frame until the next text shows, and checks on each frame that only evil
    /// spirits are out, no boss, no golden spirit and no ghost (nobody dies); it counts the frames an evil spirit touches someone.</summary>
    void UntilText(string text, float seconds)
    {
        SpiritManager s = SpiritManager.current;
        BossManager b = BossManager.current;
        for (float t = 0; t < seconds && !Tutorial.UI_Tutorial_Canvas.enabled; t += Application.frameTime)
        {
            Play.Run("wait 0.0334");
            Assert.Empty(s.Fire_Activated);
            Assert.Empty(s.Water_Activated);
            Assert.Empty(s.Plague_Activated);
            Assert.DoesNotContain(new Boss[] { b.boss_evil, b.boss_fire, b.boss_plague, b.boss_water }, x => x.gameObject.activeSelf);
            Assert.False(Spirit_Gold.current.gameObject.activeSelf);
            Assert.DoesNotContain(HGManager.current.getHG, h => h.gameObject.activeSelf && h.gameObject.layer == (int)LAYERS.SPIRIT_NORMAL);
            foreach (GameObject e in s.Evil_Activated)
                if (Play.Living().Exists(h => Vector2.Distance(h.transform.position, e.transform.position) < 0.45f)) contacts++;
        }
        Assert.Equal(text, Tutorial.UI_Tutorial_Text.text);
    }

    [Fact]
    public void ANewPlayerGoesFromTheTitleThroughEveryStepOfTheTutorialToTheMenuWhereTheFirstSaveIsWritten()
    {
        CultureInfo.CurrentUICulture = new CultureInfo("en-US");
        string save = Play.Start(0);
        Play.Run("wait 8.5", "tap 360 640", "wait 5.5", "tap 360 640", "wait 0.5");

        // Step 0, once the map is laid: the town's controls are off, time stops and the first text shows;
        // a tap moves on only once its checker is on, 30 frames after the text.
        Assert.True(TutorialManager_PlayScene.ifTutorial);
        Assert.Equal("You brought another live human to the island, master", Tutorial.UI_Tutorial_Text.text);
        Assert.False(MapManager.current.Canvas_Normal.enabled || Plot.PauseButton[0].enabled || Plot.GiveUp.enabled);
        Assert.False(Plot.UnusedArtifacts[0].enabled || Plot.SkillButton.enabled || Plot.ReaperConsume.enabled);
        Assert.Equal(0f, Time.timeScale);
        Play.Run("tap 360 640");
        Assert.False(Tutorial.EventChecker.enabled);
        Next(4);
        Assert.Equal("Live ones shouldn't come here,\nbut now you have to protect them", Tutorial.UI_Tutorial_Text.text);

        // Step 5 opens the first seal while the reaper walks up beside it (time runs until the seal opens);
        // its neighbours stay shut. The choice is fixed: artifact 7 between two 0s.
        Next();
        Play.Run("tap 565 758");
        UntilText("Please select the first artifact", 7f);
        Assert.True(Seals[0].Opened);
        Assert.Equal(1, MapManager.current.Society_level);
        Assert.DoesNotContain(Seals, c => c.OpenAble);
        var titles = Array.ConvertAll(UIManager_PlayScene.current.artifactTexts_title, t => t.text);
        Assert.Equal(new[] { "Ancient male statue", "Old cradle", "Ancient male statue" }, titles);
        Next();
        Assert.True(Plot.Arrows[0].activeSelf);
        Play.Run("press UIManager_PlayScene.Click_artifact 1");
        Assert.True(Plot.Arrows[1].activeSelf && !Plot.artifact.raycastTarget);
        Play.Run("press UIManager_PlayScene.Select_artifact 1");
        Assert.False(Plot.Arrows[1].activeSelf);

        // The first birth, then the first spirit (an evil one) move the story on.
        UntilText("Tap the screen and go wherever you want", 120f);
        Next();
        UntilText("Oh, a spirit has awoken in the seal", 20f);
        Next(4);
        Assert.Equal("Click the map button", Tutorial.UI_Tutorial_Text.text);
        Assert.True(Plot.PauseButton[0].enabled);
        Next();
        Play.Run("press UIManager_PlayScene.Pause");
        UntilText("As you can see, you could recognize where the spirits are and yourself", 0f);
        Next();
        Play.Run("press UIManager_PlayScene.Restart");
        UntilText("Harvest that spirit to protect people", 0f);
        Assert.False(UIManager_PlayScene.current.canvas_spiritMap.enabled);

        // Beside the first seal, the reaper takes the spirit born there as soon as its consume circle is on.
        Next();
        Assert.True(Plot.ReaperConsume.enabled);
        UntilText("Harvested spirits are store in your soulbottle", 20f);
        Assert.InRange(Town.SoulBottle_stack, 1, 2);
        Next();
        UntilText("The town is overcrowded", 120f);
        Assert.InRange(Town.Population_num, 17, 20);

        // Step 27 lights the second seal alone; the reaper walks there and opens it.
        Next(3);
        Assert.Equal(new[] { false, false, false, true }, Array.ConvertAll(Seals[..4], c => c.OpenAble));
        Assert.True(Plot.Arrows[8].activeSelf);
        // The tutorial has stopped its houses: they stand past RuinTime with their people counted.
        int houses = Town.House_num, people = Town.Population_num;
        UntilText(Tutorial.UI_Tutorial_Text.text, 51f);
        Assert.True(houses > 0 && Town.House_num >= houses && Town.Population_num >= people);
        Play.Run("tap 119 501", "wait 3", "tap 119 501");
        UntilText("After opening, you have to choose another artifact", 9f);
        Assert.Equal(2, MapManager.current.Society_level);
        Next(2);
        Assert.Equal("Wagon wheel", UIManager_PlayScene.current.artifactTexts_title[1].text);
        Play.Run("press UIManager_PlayScene.Click_artifact 1", "press UIManager_PlayScene.Select_artifact 1");
        UntilText("So more spirits might wake up from opened seals", 0f);

        // The skill button comes on; Blink takes the arrow away; 30 people end the play.
        Next(3);
        Assert.True(Plot.SkillButton.enabled && Plot.Arrows[10].activeSelf);
        Vector3 from = ReaperManager.current.transform.position;
        Play.Run("press Reaper.Activate", "tap 360 1100");
        Assert.Equal(2f, Vector2.Distance(from, ReaperManager.current.transform.position), 3);
        Assert.False(Plot.Arrows[10].activeSelf);
        UntilText("Harvesting spirits and opening seal, these are just up to you", 200f);
        Assert.True(Town.Population_num >= 30);
        // Evil spirits met people all along.
        Assert.True(contacts > 0);

        // Through the loading scene to the menu, which writes the first save.
        Next(2);
        Assert.False(TutorialManager_PlayScene.ifTutorial);
        Assert.NotNull(LoadingManager.current);
        Assert.False(File.Exists(Path.Combine(save, "data.dat")));
        Play.Run("wait 5.5", "tap 360 640", "wait 0.5");
        Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(UIManager_MainScene)));
        Assert.True(File.Exists(Path.Combine(save, "data.dat")));
    }

    /// <summary>The tutorial play with its first seal open, its artifact taken and time running.</summary>
    static void FirstSealOpen()
    {
        LanguageManager.languagecode = (int)LANGUAGECODE.ENG;
        TutorialManager_PlayScene.ifTutorial = true;
        Play.Start(3);
        Play.Run("wait 0.04");
        Next(5);
        Play.Run("wait 5.2");
        Next();
        Play.Run("press UIManager_PlayScene.Click_artifact 1", "press UIManager_PlayScene.Select_artifact 1");
    }

    [Fact]
    public void InTheTutorialEveryManWhoMeetsAWomanPairsWithHer()
    {
        FirstSealOpen();
        for (int i = 0; i < 5; i++)
        {
            HG man = Play.Living().Find(h => h.gameObject.layer == (int)LAYERS.MALE), woman = Play.Living().Find(h => h.gameObject.layer == (int)LAYERS.FEMALE);
            if (man == null || woman == null) break;
            man.transform.position = woman.transform.position;
            Play.Run("wait 0.04");
            Assert.True(man.IfCouple);
        }
    }

    [Fact]
    public void InTheTutorialTheTownOutgrowsItsLimitWithoutDisaster()
    {
        FirstSealOpen();
        Tile.MakeChildCount = 12;
        Tile.MakeChildSpan = 0.5f;
        Tile house = MapManager.current.getTile_SettleAble();
        MapManager.current.Tiles_settleAble.Remove(house.PointPos);
        house.CreateBuilding();
        Play.Run("wait 0.6");
        Assert.True(Town.Population_num >= EndingManager.current.getHumanMax(1));
        EndingManager ending = EndingManager.current;
        Assert.True(ending.notend && ending.PauseButton.activeSelf && ending.ReaperSlow.activeSelf);
        Assert.Empty(SpiritManager.current.Evil_Activated);
    }
}
