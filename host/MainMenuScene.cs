// Scene 2, the main menu: the hall with the 3D reaper and the advice, the shop (soul balls, the store's
// offers, the bottle, the skills), the records and challenges, the options, the start panel with the item
// and skill for the next play, and the sound.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Builds the main menu's objects with blank art and sound, hands their references to SoundManager
/// and UIManager_MainScene, and wires the presses that Commands checks.
/// </summary>
public static class MainMenuScene
{
    /// <summary>
    /// Assigns into ui.panels and the other per-index arrays without creating them, so they must
    /// already hold at least 16 panels, 8 skills, 3 records, 14 challenges, 4 skill choices and 5
    /// items.
    /// </summary>
    public static void Build()
    {
        // The MainCamera tag lets Camera.main find it; at z -10 it looks along +z at the objects
        // on z 0.
        var camera = Make.Add<Camera>("Main Camera", null);
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 0f, -10f);

        var sound = Make.Add<SoundManager>("SoundManager", null);
        // Placeholder clips named "AudioClip 0" onward: one music clip and seven UI effect clips.
        sound.sound_bgm = Make.Blank<AudioClip>(1);
        sound.sound_efx_ui = Make.Blank<AudioClip>(7);
        sound.audio_bgm = sound.gameObject.AddComponent<AudioSource>();
        sound.audio_efx_ui = sound.gameObject.AddComponent<AudioSource>();
        Make.Add<DataManager_MainScene>("DataManager_MainScene", null);
        var ui = Make.Add<UIManager_MainScene>("UIManager_MainScene", null);
        ui.language_index = new[] { "한국어", "English", "简体中文", "繁體中文" };

        // The reaper in the middle of the hall: a click plays a clip of 2 s that ends with Change.
        ui.wall_rend = Make.Add<SpriteRenderer>("wall", null);
        var reaper = Make.Object("reaper_3d", null);
        var controller = new RuntimeAnimatorController { name = "reaper_3d" };
        controller.AddEvent("anim", 1f, "Change", 2f);
        reaper.AddComponent<Animator>().runtimeAnimatorController = controller;
        reaper.AddComponent<BoxCollider2D>();
        ui.reaper = reaper.AddComponent<Reaper_3d>();
        ui.canvas_hall = Make.Object("canvas_hall", null);
        ui.advice_text = Make.Text("advice_text", ui.canvas_hall.transform);
        ui.advice_text.gameObject.AddComponent<Advice>();
        // The tip's clip raises Print_advice each time the hall shows.
        var tip = new RuntimeAnimatorController { name = "advice" };
        tip.AddEvent(null, 0f, "Print_advice", 0f);
        ui.advice_text.gameObject.AddComponent<Animator>().runtimeAnimatorController = tip;
        // Kept hidden; the code here uses it only to hold one fixed label.
        var quit = Make.Object("question_quit", ui.canvas_hall.transform, false);

        // Only the hall canvas starts active; the option, main and start canvases are created
        // switched off.
        ui.canvas_option = Make.Object("canvas_option", null, false);
        ui.option_main = Make.Object("option_main", ui.canvas_option.transform);
        ui.option_language = Make.Object("option_language", ui.canvas_option.transform, false);
        ui.language_change_text = Make.Text("language_change_text", ui.option_main.transform);
        // Index 0 is the off object and index 1 the on object, for music and for effects alike.
        sound.option_bgm = new[] { Make.Object("bgm_off", ui.option_main.transform), Make.Object("bgm_on", ui.option_main.transform) };
        sound.option_efx = new[] { Make.Object("efx_off", ui.option_main.transform), Make.Object("efx_on", ui.option_main.transform) };

        ui.canvas_main = Make.Object("canvas_main", null, false);
        Transform main = ui.canvas_main.transform;
        ui.main_title_text = Make.Text("main_title_text", main);
        ui.soulBall_currentNum_text = Make.Text("soulBall_currentNum_text", main);
        ui.soulBottle_currentStack_text = Make.Text("soulBottle_currentStack_text", main);
        ui.currentBottle_inside_image = new[] { Make.Image("currentBottle_inside_image", main) };
        ui.question_main = Make.Object("question_main", main, false);
        ui.question_text = Make.Text("question_text", ui.question_main.transform);
        // The question panel starts off, so a press of Execute_question is refused with a message
        // until something shows the panel.
        Commands.Wire("UIManager_MainScene.Execute_question", ui.question_main);
        ui.particle_skill_levelUp = Make.Object("particle_skill_levelUp", main, false);
        ui.particle_achievement_reward = Make.Object("particle_achievement_reward", main, false);
        // All sixteen panels start off. Here panel 1 holds the soul ball maker, 2 the store
        // offers, 3 the bottle, 4 and 5 the active and passive star rows, 6 to 13 one skill each,
        // 14 the records and 15 the challenges; panel 0 holds only labels.
        for (int i = 0; i < 16; i++) ui.panels[i] = Make.Object("panel " + i, main, false);

        Transform make = ui.panels[1].transform;
        ui.soulBall_make_num_text = Make.Text("soulBall_make_num_text", make);
        ui.soulBall_make_arrow = Make.Object("soulBall_make_arrow", make);
        ui.soulBall_make_button = Make.Add<Button>("soulBall_make_button", make);
        // This key is shared with the bottle upgrade button and all eight skill level-up buttons,
        // so the press goes through if any one of them is clickable.
        Commands.Wire("UIManager_MainScene.Open_notification_main", ui.soulBall_make_button);
        // Two hidden particle objects with the same name.
        ui.particle_soulBall_make = new[] { Make.Object("particle_soulBall_make", make, false), Make.Object("particle_soulBall_make", make, false) };

        // foreach gives each pass its own amount, so "soulball_200" calls
        // Execute_soulBall_purchase(200) and not the last amount.
        foreach (int amount in new[] { 75, 200, 400, 700 })
        {
            var offer = Make.Add<IAPButton>("soulball_" + amount, ui.panels[2].transform);
            offer.productId = "soulball_" + amount;
            offer.onPurchaseComplete = () => ui.Execute_soulBall_purchase(amount);
        }

        Transform bottle = ui.panels[3].transform;
        ui.currentBottle_max_text = Make.Text("currentBottle_max_text", bottle);
        ui.nextBottle = Make.Object("nextBottle", bottle);
        ui.nextBottle_inside = Make.Image("nextBottle_inside", ui.nextBottle.transform);
        ui.nextBottle_max_text = Make.Text("nextBottle_max_text", ui.nextBottle.transform);
        ui.soulBottle_upgrade_button = Make.Add<Button>("soulBottle_upgrade_button", bottle);
        Commands.Wire("UIManager_MainScene.Open_notification_main", ui.soulBottle_upgrade_button);
        ui.soulBottle_upgrade_price_text = Make.Text("soulBottle_upgrade_price_text", ui.soulBottle_upgrade_button.transform);
        ui.soulBottle_upgrade_arrow = Make.Object("soulBottle_upgrade_arrow", bottle);
        ui.particle_soulBottle_upgrade = new[] { Make.Object("particle_soulBottle_upgrade", bottle, false), Make.Object("particle_soulBottle_upgrade", bottle, false) };
        // By bottle level 1 to 5; the upgrade price is the one to leave that level.
        ui.soulBottle_max = new[] { 0, 800, 3000, 9000, 15000, 30000 };
        // Index 0 is a zero entry below level 1; for example, level 3 holds 9000 and costs 60 to
        // leave, and level 5 has no price.
        ui.soulBottle_upgrade_price = new[] { 0, 10, 30, 60, 100, 0 };
        // Six blank sprites, as many as there are entries in soulBottle_max.
        ui.soulBottle_inside = Make.Blank<Sprite>(6);

        // Skills 0 to 3 are the active ones, 4 to 7 the passive ones; each has a panel of its own.
        for (int i = 0; i < 8; i++)
        {
            // Skill i gets panel 6 + i, so skill 0 uses panel 6 and skill 7 uses panel 13.
            Transform panel = ui.panels[6 + i].transform;
            ui.skill_currentLevel_image[i] = Stars("skill_currentLevel_image " + i, ui.panels[i < 4 ? 4 : 5].transform, 5);
            ui.skill_currentLevel_image_levelUp[i] = Stars("skill_currentLevel_image_levelUp " + i, panel, 5);
            ui.skill_currentLevel_explain[i] = Make.Text("skill_currentLevel_explain " + i, panel);
            ui.skill_nextLevel[i] = Make.Object("skill_nextLevel " + i, panel);
            ui.skill_nextLevel_image[i] = Stars("skill_nextLevel_image " + i, ui.skill_nextLevel[i].transform, 5);
            ui.skill_nextLevel_explain[i] = Make.Text("skill_nextLevel_explain " + i, ui.skill_nextLevel[i].transform);
            ui.skill_levelUp_button[i] = Make.Add<Button>("skill_levelUp_button " + i, panel);
            Commands.Wire("UIManager_MainScene.Open_notification_main", ui.skill_levelUp_button[i]);
            ui.skill_levelUp_price_text[i] = Make.Text("skill_levelUp_price_text " + i, ui.skill_levelUp_button[i].transform);
            ui.skill_levelUp_arrow[i] = Make.Object("skill_levelUp_arrow " + i, panel);
        }

        Transform records = ui.panels[14].transform, challenges = ui.panels[15].transform;
        for (int i = 0; i < 3; i++)
        {
            ui.highScore_text[i] = Make.Text("highScore_text " + i, records);
            ui.date_text[i] = Make.Text("date_text " + i, records);
        }
        // Each of the 14 challenges has a press key with its own index, such as
        // "UIManager_MainScene.GetReward_challenges 7"; its reward object starts off, so that
        // press is refused until the reward is shown.
        for (int i = 0; i < 14; i++)
        {
            ui.progress_text[i] = Make.Text("progress_text " + i, challenges);
            ui.reward_text[i] = Make.Text("reward_text " + i, Make.Object("reward_box " + i, challenges).transform);
            ui.reward[i] = Make.Object("reward " + i, challenges, false);
            Commands.Wire("UIManager_MainScene.GetReward_challenges " + i, ui.reward[i]);
            ui.reward_button_text[i] = Make.Text("reward_button_text " + i, ui.reward[i].transform);
            // Nine stars per challenge; only the row's transform is kept.
            ui.StarMother[i] = Stars("StarMother " + i, challenges, 9).transform;
        }

        ui.canvas_start = Make.Object("canvas_start", null, false);
        Transform start = ui.canvas_start.transform;
        ui.start_soulBall_currentNum_text = Make.Text("start_soulBall_currentNum_text", start);
        ui.question_start = Make.Object("question_start", start, false);
        ui.question_start_text = Make.Text("question_start_text", ui.question_start.transform);
        ui.skill_apply_icon = Make.Image("skill_apply_icon", start);
        ui.skill_apply_text = Make.Text("skill_apply_text", start);
        ui.item_apply_icon = Make.Image("item_apply_icon", start);
        ui.item_apply_text = Make.Text("item_apply_text", start);
        // Four selectable skills on the start panel, each with its own row of five stars.
        for (int i = 0; i < 4; i++)
        {
            ui.skill_apply_image[i] = Make.Image("skill_apply_image " + i, start);
            ui.skill_currentLevel_image_select[i] = Stars("skill_currentLevel_image_select " + i, ui.skill_apply_image[i].transform, 5);
        }
        // Four blank icons in each set.
        ui.skill_active_icon = Make.Blank<Sprite>(4);
        ui.skill_active_icon_gray = Make.Blank<Sprite>(4);
        for (int i = 0; i < 5; i++)
        {
            ui.item_button[i] = Make.Add<Button>("item_button " + i, start);
            Commands.Wire("UIManager_MainScene.Select_item " + i, ui.item_button[i]);
            // The item's Image sits on the button's own object, and its emphasis is a hidden
            // child.
            ui.item_image[i] = ui.item_button[i].gameObject.AddComponent<Image>();
            ui.item_emphasis[i] = Make.Object("item_emphasis " + i, ui.item_button[i].transform, false);
        }
        // By item index: items 0 to 2 cost 5, and items 3 and 4 cost 10.
        ui.item_price = new[] { 5, 5, 5, 10, 10 };
        ui.item_icon = Make.Blank<Sprite>(6);
        ui.item_icon_gray = Make.Blank<Sprite>(5);

        // The fixed labels, in the order of the language's fixed strings, each where it is shown.
        var labels = new List<Transform>();
        // Adds the same parent count times, one entry for each fixed string shown there.
        void Labels(GameObject on, int count) { for (int k = 0; k < count; k++) labels.Add(on.transform); }
        Labels(ui.option_main, 4);
        Labels(ui.panels[0], 4);
        Labels(ui.panels[1], 2);
        Labels(ui.panels[2], 8);
        Labels(ui.panels[3], 2);
        Labels(ui.panels[4], 4);
        Labels(ui.panels[5], 4);
        for (int i = 6; i < 14; i++) Labels(ui.panels[i], 2);
        Labels(ui.canvas_start, 4);
        Labels(quit, 1);
        // The start canvas gets two runs of labels, 4 and then 14, with the quit question's single
        // label between them, because the list follows the order of the strings.
        Labels(ui.canvas_start, 14);
        Labels(ui.panels[14], 1);
        // The counts add up to 93, so fixed_text runs from 0 to 92; for example, index 48 is the
        // quit question's label, after the 48 labels before it.
        Labels(ui.panels[15], 29);
        ui.fixed_text = new Text[labels.Count];
        // Each label is a Text child named "fixed_text i" of the object it belongs to, stored at
        // index i.
        for (int i = 0; i < labels.Count; i++) ui.fixed_text[i] = Make.Text("fixed_text " + i, labels[i]);
    }

    /// <summary>A row of stars: an object with that many children, all off.</summary>
    static GameObject Stars(string name, Transform parent, int count)
    {
        var row = Make.Object(name, parent);
        // Every star is created switched off and is named "star 0" onward.
        for (int i = 0; i < count; i++) Make.Object("star " + i, row.transform, false);
        return row;
    }
}
