// The main menu (scene 2): one test per job, through the scripts as the scene joins them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class MainMenuTests
{
    /// <summary>
    /// Read at each use rather than kept, so after a restart these give whichever menu objects are
    /// current then.
    /// </summary>
    static UIManager_MainScene UI { get { return UIManager_MainScene.current; } }
    static DataManager_MainScene Data { get { return DataManager_MainScene.current; } }

    /// <summary>Starts the menu in English for a returning player whose save holds these souls and soul
    /// balls (as a play leaves them), and returns the save folder.</summary>
    static string Menu(int souls = 0, int balls = 0, Action<DataManager_MainScene> edit = null)
    {
        // Set before the scene starts so the menu's texts come up in English, which the tests
        // compare against.
        LanguageManager.languagecode = (int)LANGUAGECODE.ENG;
        string folder = Play.Start(2);
        // One short wait lets the menu start up; the first test shows that data.dat only exists
        // after it.
        Play.Run("wait 0.04");
        // The edits go into the loaded data and are written by Save, but the texts already shown
        // are not refreshed, so the menu is started again from the save.
        Data.SoulBottle_current.soulBottle_stack = souls;
        Data.SoulBall_current.soulBall_num = balls;
        if (edit != null) edit(Data);
        Data.Save();
        return Reload(folder);
    }

    /// <summary>Starts the menu again from the save in the folder.</summary>
    static string Reload(string folder)
    {
        // Starts scene 2 from the files already in the folder, so it reads what the last run
        // saved.
        Play.Start(2, folder);
        Play.Run("wait 0.04");
        return folder;
    }

    static void Press(string method, object argument = null)
    {
        // The command is "press UIManager_MainScene.<method>" plus the argument's string form, so
        // true goes in as "True" and 3 as "3".
        Play.Run("press UIManager_MainScene." + method + (argument == null ? "" : " " + argument));
    }

    /// <summary>The shown panel's button that asks (make, upgrade, level up), then its question's yes.</summary>
    static void Ask()
    {
        // Opens the question for the asking button of the panel on show, then answers yes.
        Press("Open_notification_main");
        Press("Execute_question");
    }

    /// <summary>
    /// Before the first wait there is no data.dat. After it the defaults are written: bottle level
    /// 1 holding up to 800 souls, no balls, item 5 (no item) and every passive skill at level 1.
    /// </summary>
    [Fact]
    public void FirstStartWritesTheDefaultsNextStartReadsThemBackAndAForeignTypeIsRefused()
    {
        LanguageManager.languagecode = (int)LANGUAGECODE.ENG;
        string folder = Play.Start(2);
        Assert.False(File.Exists(Path.Combine(folder, "data.dat")));
        Play.Run("wait 0.04");
        Assert.True(File.Exists(Path.Combine(folder, "data.dat")));
        Assert.Equal((1, 800, 0, 5), (Data.SoulBottle_current.soulBottle_level, Data.SoulBottle_current.soulBottle_max, Data.SoulBall_current.soulBall_num, Data.Inventory_current.nowAppliedItem));
        Assert.Equal(new[] { 1, 1, 1, 1 }, Data.Skill_current.passiveSkill_level);

        // A save of 300 souls and 7 balls shows as those two counts after a restart.
        folder = Menu(souls: 300, balls: 7);
        Assert.Equal(("300", "7"), (UI.soulBottle_currentStack_text.text, UI.soulBall_currentNum_text.text));

        // Overwrites the save with a serialized List<string>, a type the data does not store; Load
        // must throw SerializationException rather than take it.
        using (var file = File.Create(Path.Combine(folder, "data.dat")))
        {
#pragma warning disable SYSLIB0011
            new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(file, new List<string> { "x" });
#pragma warning restore SYSLIB0011
        }
        Assert.Throws<SerializationException>(() => Data.Load());
    }

    [Fact]
    public void StartUpShowsBottleBallsSkillsChoicesScoresAndChallengesInThePlayersLanguage()
    {
        // The edits give active skill 1 level 3, one high score, and challenge 4 cleared at 5 of
        // 5.
        Menu(souls: 400, balls: 3, edit: d =>
        {
            d.Skill_current.activeSkill_level[1] = 3;
            d.Skill_current.nowAppliedActiveSkill = 1;
            d.HighScores_current.setNewRecord(1200, "2024.05.01");
            d.Challenge_current.JudgeClear(4, 0, 5);
        });
        // 400 souls in an 800 bottle fill the current bottle image half, 400 / 800 = 0.5; the next
        // bottle holds 3000 and costs 10 balls.
        Assert.Equal(0.5f, UI.currentBottle_inside_image[0].fillAmount);
        Assert.Equal(("800", "3000", "10"), (UI.currentBottle_max_text.text, UI.nextBottle_max_text.text, UI.soulBottle_upgrade_price_text.text));
        // The stars are the children of the level image, one per level: at level 3 children 0 to 2
        // are active and child 3 is not, while the next-level image lights child 3.
        Transform stars = UI.skill_currentLevel_image[1].transform;
        Assert.True(stars.GetChild(2).gameObject.activeSelf);
        Assert.False(stars.GetChild(3).gameObject.activeSelf);
        Assert.True(UI.skill_nextLevel_image[1].transform.GetChild(3).gameObject.activeSelf);
        Assert.Equal(("Duration 7\nSpeed up 50", "Duration 8\nSpeed up 60", "6000"), (UI.skill_currentLevel_explain[1].text, UI.skill_nextLevel_explain[1].text, UI.skill_levelUp_price_text[1].text));
        Assert.Equal(("Whiz", "No item"), (UI.skill_apply_text.text, UI.item_apply_text.text));
        // With a single record, the second high-score line stays empty.
        Assert.Equal(("1200", "2024.05.01", ""), (UI.highScore_text[0].text, UI.date_text[0].text, UI.highScore_text[1].text));
        // Challenge 4, cleared at 5 of 5, shows its reward of 3 and its claim button; challenge 3
        // stands at 0 of 50 with its button hidden.
        Assert.Equal(("5/5", "3", "0/50"), (UI.progress_text[4].text, UI.reward_text[4].text, UI.progress_text[3].text));
        Assert.True(UI.reward[4].activeSelf);
        Assert.False(UI.reward[3].activeSelf);
        Assert.Equal(("English", "REWARD", "Option"), (UI.language_change_text.text, UI.reward_button_text[0].text, UI.fixed_text[0].text));
    }

    [Fact]
    public void MakingSoulBallsStaysWithinTheSoulsTurnsThemIntoBallsAndCountsChallenge12()
    {
        Menu(souls: 760);
        Press("Open_canvas", 2);
        Press("Open_panel_main", 1);
        // With zero balls chosen, the make button is off.
        Assert.False(UI.soulBall_make_button.enabled);
        // Sixteen presses stop at 15, the most that 760 souls pay for at 50 souls a ball (15 × 50
        // = 750).
        for (int i = 0; i < 16; i++) Press("Change_soulBall_make_num", true);
        Assert.Equal("15", UI.soulBall_make_num_text.text);
        Press("Change_soulBall_make_num", false);
        Assert.Equal("14", UI.soulBall_make_num_text.text);
        Press("Change_soulBall_make_num", true);
        Assert.True(UI.soulBall_make_button.enabled);

        Press("Open_notification_main");
        Assert.Equal("Do you want to make soulballs?", UI.question_text.text);
        Press("Execute_question");
        // Making 15 balls leaves 760 − 750 = 10 souls and resets the chosen count to 0, which
        // turns the button off again; challenge 12 becomes claimable.
        Assert.Equal(("10", "15", "0"), (UI.soulBottle_currentStack_text.text, UI.soulBall_currentNum_text.text, UI.soulBall_make_num_text.text));
        Assert.False(UI.soulBall_make_button.enabled);
        Assert.True(UI.reward[12].activeSelf);
    }

    [Fact]
    public void UpgradingTheBottleRaisesLevelMaxAndPriceUntilLevel5AndNeedsTheBalls()
    {
        // With 9 balls, the first upgrade, priced at 10, is out of reach.
        Menu(balls: 9);
        Assert.False(UI.soulBottle_upgrade_button.enabled);

        Menu(balls: 200);
        Press("Open_canvas", 2);
        Press("Open_panel_main", 3);
        Assert.True(UI.soulBottle_upgrade_button.enabled);
        Press("Open_notification_main");
        Assert.Equal("Do you want to upgrade soulbottle?", UI.question_text.text);
        Press("Execute_question");
        // Level 1 to 2 raises the max from 800 to 3000, shows 9000 as the next one, raises the
        // price from 10 to 30, and leaves 200 − 10 = 190 balls.
        Assert.Equal(("3000", "9000", "30", "190"), (UI.currentBottle_max_text.text, UI.nextBottle_max_text.text, UI.soulBottle_upgrade_price_text.text, UI.soulBall_currentNum_text.text));
        // Three more upgrades reach level 5 at 30000 and spend the remaining 190 balls exactly; at
        // the top, the next-bottle view and the upgrade button hide.
        for (int i = 0; i < 3; i++) Ask();
        Assert.Equal(("30000", "0"), (UI.currentBottle_max_text.text, UI.soulBall_currentNum_text.text));
        Assert.False(UI.nextBottle.activeSelf);
        Assert.False(UI.soulBottle_upgrade_button.gameObject.activeSelf);
        // The hidden button asks nothing.
        Press("Open_notification_main");
        Assert.False(UI.question_main.activeSelf);
    }

    [Fact]
    public void AnUpgradeThatLeavesTooFewBallsSwitchesOffTheItemsTheyNoLongerPayFor()
    {
        // Item 3 is chosen with 12 balls; the upgrade then costs 10 and leaves 2, which the test
        // takes as too few for item 3.
        Menu(balls: 12);
        Press("Open_canvas", 4);
        Press("Select_item", 3);
        Press("Back_start");
        Press("Open_canvas", 2);
        Press("Open_panel_main", 3);
        Ask();
        Assert.Equal("2", UI.soulBall_currentNum_text.text);
        Press("Back_main");
        Press("Back_main");
        Press("Open_canvas", 4);
        // The item chosen before the upgrade is let go, and can't be chosen again.
        Assert.Equal("No item", UI.item_apply_text.text);
        Press("Select_item", 3);
        Assert.Equal("No item", UI.item_apply_text.text);
        Assert.False(UI.item_emphasis[3].activeSelf);
        // Going to play with no item keeps both balls, and 5 stands for no item.
        Press("Go_toPlay");
        Assert.Equal((2, 5), (Data.SoulBall_current.soulBall_num, Data.Inventory_current.nowAppliedItem));
    }

    [Fact]
    public void LevellingUpSkillsMovesStarsExplanationAndPriceCountsTheLowestLevelAndStopsAt5()
    {
        // The eight skills each go from level 1 to 2, together costing 26000 − 22800 = 3200 souls.
        Menu(souls: 26000);
        Press("Open_canvas", 2);
        for (int i = 0; i < 8; i++)
        {
            // Challenge 13 counts the lowest skill level, so it stays at 1 until the last of the
            // eight reaches 2, and then its reward shows.
            Assert.Equal(1, Data.Challenge_current.curcount[13]);
            Press("Open_panel_main", 6 + i);
            Press("Open_notification_main");
            Press("Execute_question");
        }
        Assert.Equal("22800", UI.soulBottle_currentStack_text.text);
        Assert.True(UI.reward[13].activeSelf);
        // Skill 0 at level 2 lights star child 1 now and child 2 for the next level, at a price of
        // 1800.
        Assert.Equal(("Range 3", "Range 4", "1800"), (UI.skill_currentLevel_explain[0].text, UI.skill_nextLevel_explain[0].text, UI.skill_levelUp_price_text[0].text));
        Assert.True(UI.skill_currentLevel_image_select[0].transform.GetChild(1).gameObject.activeSelf);
        Assert.True(UI.skill_nextLevel_image[0].transform.GetChild(2).gameObject.activeSelf);

        Press("Open_panel_main", 6);
        // Levels 3 to 5 of skill 0 take the remaining 22800 souls. At level 5 the next-level view
        // and the level-up button hide, and skill 4's button is off because no souls are left.
        for (int i = 0; i < 3; i++) Ask();
        Assert.Equal(("0", "Range 6"), (UI.soulBottle_currentStack_text.text, UI.skill_currentLevel_explain[0].text));
        Assert.True(UI.skill_currentLevel_image_levelUp[0].transform.GetChild(4).gameObject.activeSelf);
        Assert.False(UI.skill_nextLevel[0].activeSelf);
        Assert.False(UI.skill_levelUp_button[0].gameObject.activeSelf);
        Assert.False(UI.skill_levelUp_button[4].enabled);
    }

    [Fact]
    public void AnItemCanBeChosenSwitchedOrDroppedAndWithNoneNothingIsPaid()
    {
        string folder = Menu(balls: 12);
        Press("Open_canvas", 4);
        Press("Select_item", 1);
        Assert.Equal("Mysterious fruit", UI.item_apply_text.text);
        Assert.True(UI.item_emphasis[1].activeSelf);
        // Choosing item 3 moves the highlight off item 1; Deselect_item then clears both the name
        // and the highlight.
        Press("Select_item", 3);
        Assert.False(UI.item_emphasis[1].activeSelf);
        Assert.True(UI.item_emphasis[3].activeSelf);
        Press("Deselect_item");
        Assert.Equal("No item", UI.item_apply_text.text);
        Assert.False(UI.item_emphasis[3].activeSelf);
        Press("Go_toPlay");
        // After going to play with no item chosen and restarting, all 12 balls and item 5 remain.
        Reload(folder);
        Assert.Equal((12, 5), (Data.SoulBall_current.soulBall_num, Data.Inventory_current.nowAppliedItem));
    }

    [Fact]
    public void TheChosenActiveSkillIsShownAndKept()
    {
        string folder = Menu();
        Press("Open_canvas", 4);
        // Choosing active skill 2 shows its colour icon in slot 2 and the gray icon in slot 0; the
        // choice survives Go_toPlay and a restart.
        Press("Select_skill_active", 2);
        Assert.Equal("YumYum", UI.skill_apply_text.text);
        Assert.Same(UI.skill_active_icon[2], UI.skill_apply_image[2].sprite);
        Assert.Same(UI.skill_active_icon_gray[0], UI.skill_apply_image[0].sprite);
        Press("Go_toPlay");
        Reload(folder);
        Assert.Equal(2, Data.Skill_current.nowAppliedActiveSkill);
        Assert.Equal("YumYum", UI.skill_apply_text.text);
    }

    [Fact]
    public void ClaimingAChallengePaysItsBallsAndMovesToTheNextObjective()
    {
        // With challenge 4 cleared, claiming it pays its 3 balls and hides the claim button. The
        // challenge then moves to its next objective, 5 of 30 for 6 balls, and child 4 of its
        // stars lights.
        Menu(edit: d => d.Challenge_current.JudgeClear(4, 0, 5));
        Press("Open_canvas", 3);
        Press("Open_panel_main", 15);
        Press("GetReward_challenges", 4);
        Assert.Equal("3", UI.soulBall_currentNum_text.text);
        Assert.False(UI.reward[4].activeSelf);
        Assert.Equal(("5/30", "6"), (UI.progress_text[4].text, UI.reward_text[4].text));
        Assert.True(UI.StarMother[4].GetChild(4).gameObject.activeSelf);
    }

    [Fact]
    public void OptionsTurnMusicAndEffectsOffAndOnAndALanguageChangeIsSavedAndReloadsTheMenu()
    {
        string folder = Menu();
        SoundManager sound = SoundManager.current;
        // With false, Sound_playAble_control switches the effects. The first press turns them off,
        // so a UI press plays nothing after the manual Stop; the second press turns them back on.
        Play.Run("press SoundManager.Sound_playAble_control false");
        sound.audio_efx_ui.Stop();
        Press("Open_canvas", 1);
        Assert.False(sound.audio_efx_ui.isPlaying);
        Play.Run("press SoundManager.Sound_playAble_control false");
        Press("Open_panel_option");
        Assert.True(sound.audio_efx_ui.isPlaying);

        // With true it switches the music: off after the first press, and playing again 3.5 s
        // after the second.
        Play.Run("press SoundManager.Sound_playAble_control true", "wait 0.04");
        Assert.False(sound.audio_bgm.isPlaying);
        Play.Run("press SoundManager.Sound_playAble_control true", "wait 3.5");
        Assert.True(sound.audio_bgm.isPlaying);

        // Language 0 gives the Korean texts after the wait and a tap. The code is saved, so a
        // restart reads it back as Korean.
        Press("Apply_language_change", 0);
        Play.Run("wait 3.5", "tap 360 640", "wait 0.04");
        Assert.Equal(("한국어", "아이템 없음"), (UI.language_change_text.text, UI.item_apply_text.text));
        // Set to English before the restart to show that the saved code, not the static, decides
        // the language.
        LanguageManager.languagecode = (int)LANGUAGECODE.ENG;
        Reload(folder);
        Assert.Equal((int)LANGUAGECODE.KOR, LanguageManager.languagecode);
        // Set back to English for the tests that follow.
        LanguageManager.languagecode = (int)LANGUAGECODE.ENG;
    }

    [Fact]
    public void TheHallShowsATipOnEachEntryAndEachAdvicePressTheNextWrappingAtTheEnd()
    {
        Menu();
        // A tip shows on entering the hall, and the next one each time the hall shows again.
        string first = UI.advice_text.text;
        Assert.NotEqual("", first);
        Press("Open_canvas", 1);
        Press("Back_option");
        Play.Run("wait 0.04");
        Assert.NotEqual(first, UI.advice_text.text);
        // advice_num is a static, set here so that the next two presses show known tips.
        UIManager_MainScene.advice_num = 35;
        Play.Run("press Advice.Print_advice");
        Assert.Equal("Golden spirit becomes faster at every spawn, even teleports to escape from the landlord", UI.advice_text.text);
        Play.Run("press Advice.Print_advice");
        Assert.Equal("Landlord is so mighty that he could harvest every soul just in touch", UI.advice_text.text);
    }

    [Fact]
    public void LeavingAsksThenTheReaperFliesAndTheItemIsPaidTheDataSavedAndTheLoadingLeadsToPlay()
    {
        // With 20 balls and item 4 chosen, leaving asks "Leave now?", and Start_transition begins
        // the exit.
        string folder = Menu(balls: 20);
        Press("Open_canvas", 4);
        Assert.Equal("20", UI.start_soulBall_currentNum_text.text);
        Press("Select_item", 4);
        Press("Open_notification_start");
        Assert.Equal("Leave now?", UI.question_start_text.text);
        Press("Start_transition");
        Transform reaper = UI.reaper.transform;
        Play.Run("wait 5");
        // After 5 s the reaper faces back along −z, so it has turned half round, it is scaled
        // below 1, and the wall sprite has faded to alpha 0.
        Assert.True((reaper.rotation * Vector3.forward).z < -0.99f);
        Assert.True(reaper.localScale.x < 1f);
        Assert.True(UI.wall_rend.color.a <= 0f);
        // Two more seconds bring up the loading scene, set to load scene 3.
        Play.Run("wait 2");
        Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(LoadingManager)));
        Assert.Equal(3, LoadingManager.sceneNum);
        Reload(folder);
        // Item 4 cost 10 of the 20 balls and stays chosen in the save.
        Assert.Equal((10, 4), (Data.SoulBall_current.soulBall_num, Data.Inventory_current.nowAppliedItem));
    }

    [Fact]
    public void QuittingSavesTheDataAndEndsTheRun()
    {
        string folder = Menu(souls: 100);
        bool ended = false;
        Action end = () => ended = true;
        // Removed again below, so that later quits in other tests do not set this test's flag.
        Application.quitting += end;
        Press("Open_canvas", 2);
        Press("Open_panel_main", 1);
        Press("Change_soulBall_make_num", true);
        Ask();
        Press("Quit_game");
        Application.quitting -= end;
        Assert.True(ended);
        Reload(folder);
        // One ball made from 100 souls at 50 each leaves 50 souls and 1 ball, both saved by
        // quitting.
        Assert.Equal((50, 1), (Data.SoulBottle_current.soulBottle_stack, Data.SoulBall_current.soulBall_num));
    }

    [Fact]
    public void TheStoreAnswersUnpaidAndOnlyAPaidAnswerGrantsAndSavesAnOffer()
    {
        string folder = Menu();
        Press("Open_canvas", 2);
        Press("Open_panel_main", 2);
        // A purchase with the store's default unpaid answer adds nothing.
        Play.Run("press IAPButton.Purchase");
        Assert.Equal("0", UI.soulBall_currentNum_text.text);
        // answerPaid is a static and is reset in finally, so it cannot carry over into other
        // tests.
        IAPButton.answerPaid = true;
        try
        {
            Play.Run("press IAPButton.Purchase soulball_200");
        }
        finally { IAPButton.answerPaid = false; }
        // The paid soulball_200 adds 200 balls, and the save still holds them after a restart.
        Assert.Equal("200", UI.soulBall_currentNum_text.text);
        Reload(folder);
        Assert.Equal(200, Data.SoulBall_current.soulBall_num);
    }

    [Fact]
    public void ClickingTheReaperPlaysARandomStateAndASecondClickWaitsForItsEnd()
    {
        Menu();
        Animator anim = UI.reaper.GetComponent<Animator>();
        // The tap at 360, 640 sets anim true and picks a state from 1 to 7.
        Play.Run("tap 360 640");
        Assert.True(anim.GetBool("anim"));
        Assert.InRange(anim.GetInteger("state"), 1, 7);
        // The state is zeroed by hand, so the test can see that a second click during the
        // animation changes nothing.
        anim.SetInteger("state", 0);
        Play.Run("wait 1", "tap 360 640");
        Assert.Equal(0, anim.GetInteger("state"));
        // By 2.1 s the animation has ended and anim is false, so the next tap picks a state again.
        Play.Run("wait 1.1");
        Assert.False(anim.GetBool("anim"));
        Play.Run("tap 360 640");
        Assert.InRange(anim.GetInteger("state"), 1, 7);
    }
}
