// The play scene's UI: the effect canvas the reaper is moved on, the normal canvas (status, soul bottle,
// population bar, pause and skill buttons, catalogue, messages), the seal's opening bar, the spirit map with
// the options and give-up, the artifact choice, the ending panel with the ad question, and the tutorial's
// text and arrows. texts_needLanguage holds the 24 labels in the order of LanguageManager's texts_play.
using UnityEngine;
using UnityEngine.UI;

public static class PlaySceneUi
{
    /// <summary>
    /// Creates every object of the play screen and hands each one to the manager field that uses
    /// it. The arrays filled by index here must already exist on the managers: artifact_onCatalogue
    /// (10), spiritMap_bossFace (4), the four artifact arrays (3) and ending_goldCatch (3).
    /// </summary>
    public static void Build(UIManager_PlayScene ui, UIManager_Tutorial_PlayScene tutorial, TutorialPlot_PlayScene plot,
        SoundManager sound, EndingManager ending, Reaper reaper, Transform camera)
    {
        var labels = new Text[24];

        // First, so that a tap which switches the panel back on is not taken by it in the same frame.
        Canvas effect = Make.Add<Canvas>("canvas_effect", null);
        reaper.ui_movementPanel = Make.Image("movement_panel", effect.transform);
        // A tap reaches getNextPos only while both this image and the effect canvas are enabled,
        // because that is what TapTarget.Update checks.
        TapTarget.Wire(reaper.ui_movementPanel, effect, reaper.getNextPos);
        Image blink = Make.Image("blink_area", effect.transform, false);
        TapTarget.Wire(blink, effect, reaper.Blink_execute);
        reaper.ui_blinkAbleArea = blink.gameObject;
        reaper.ui_feastAbleArea = Make.Image("feast_area", effect.transform);
        // The feast area gets no TapTarget, so it only shows a region and takes no taps.
        reaper.ui_feastAbleArea.enabled = false;
        tutorial.EffectCanvas = effect;
        tutorial.Reaper_Move = reaper.ui_movementPanel;

        Canvas normal = Make.Add<Canvas>("canvas_normal", null);
        Transform n = normal.transform;
        ui.canvas_normal = normal;
        labels[0] = Make.Text("label_male", n);
        labels[1] = Make.Text("label_female", n);
        labels[2] = Make.Text("label_seal", n);
        labels[22] = Make.Text("label_house", n);
        ui.male_text = Make.Text("male_text", n);
        ui.female_text = Make.Text("female_text", n);
        ui.crack_text = Make.Text("crack_text", n);
        ui.house_text = Make.Text("house_text", n);
        ui.currentBottle_inside = Make.Image("bottle_inside", n);
        ui.stack_text = Make.Text("stack_text", n);
        ui.soulBottle_inside = Make.Blank<Sprite>(6);

        GameObject bar = Make.Object("population_bar", n);
        ui.population_bar_slider = bar.AddComponent<Slider>();
        ui.population_bar_image = bar.AddComponent<Image>();
        ui.population_bar_sprite = Make.Blank<Sprite>(10);
        // The number text is a child of the current-value marker, so it sits at the marker's
        // position on the bar.
        ui.population_current = Make.Rect("population_current", bar.transform);
        ui.population_currentNum = Make.Text("population_currentNum", ui.population_current);
        ui.population_upperLimit_warn = Make.Add<Animator>("population_upper_warning", bar.transform);
        ui.population_lowerLimit_warn = Make.Add<Animator>("population_lower_warning", bar.transform);
        ui.particle_barChange = PlayScenePrefabs.Effect("particle_barChange", bar.transform, 1);
        // The UI's sounds play at the camera, which is always on screen.
        ui.warning_aud = Make.Add<AudioSource>("warning_sound", camera);
        ui.message_aud = Make.Add<AudioSource>("message_sound", camera);

        Image pause = Make.Image("pause_button", n);
        Make.Image("pause_icon", pause.transform);
        ending.PauseButton = pause.gameObject;
        // Each Commands.Wire string names a class and a method. The artifact slots below add an
        // argument after a space.
        Commands.Wire("UIManager_PlayScene.Pause", pause);
        Image skill = Make.Image("skill_button", n);
        ending.SkillButton = skill.gameObject;
        Commands.Wire("Reaper.Activate", skill);
        reaper.skill_active_image = Make.Image("skill_image", skill.transform);
        reaper.skill_active_coolTome_text = Make.Text("skill_cooltime", skill.transform);
        // The plot receives the same skill button, image and text objects as the reaper, so
        // changes made through either side affect the same objects.
        plot.SkillButton = skill;
        plot.SkillImage = reaper.skill_active_image;
        plot.SkillText = reaper.skill_active_coolTome_text;
        // The catalogue's 10 slots start disabled and stay invisible until something enables them.
        for (int i = 0; i < 10; i++)
        {
            ui.artifact_onCatalogue[i] = Make.Image("catalogue" + i, n);
            ui.artifact_onCatalogue[i].enabled = false;
        }

        // One message; more are copied from it as they stack. Its clip ends with JudgeDisabled.
        ui.message_grid = Make.Rect("message_grid", n);
        Message message = Make.Add<Message>("message", ui.message_grid, false);
        var clip = new RuntimeAnimatorController { name = "message" };
        clip.AddEvent(null, 0f, "JudgeDisabled", 3f);
        message.gameObject.AddComponent<Animator>().runtimeAnimatorController = clip;
        Make.Text("message_text", message.transform);
        // This first message is put in message_list and is the one that the others are copied
        // from.
        ui.message_list.Add(message);

        // In the world, under the seal being opened.
        ui.crack_open_panel = Make.Object("crack_open_panel", null, false);
        ui.crack_open_bar = Make.Image("crack_open_bar", ui.crack_open_panel.transform);
        ui.crack_open_bar.fillAmount = 0f;

        Canvas mapCanvas = Make.Add<Canvas>("canvas_spiritMap", null);
        Transform m = mapCanvas.transform;
        // The map canvas starts hidden, together with the resume, give-up and sound options it
        // holds.
        mapCanvas.enabled = false;
        ui.canvas_spiritMap = mapCanvas;
        Transform spiritMap = Make.Rect("spiritMap", m);
        ui.spiritMap_object = spiritMap.gameObject;
        // The faces follow boss types 0 fire, 1 water, 2 plague and 3 evil, the index that
        // BossManager passes to Synchronize_boss_appear.
        string[] faces = { "boss_face_fire", "boss_face_water", "boss_face_plague", "boss_face_evil" };
        for (int i = 0; i < 4; i++) ui.spiritMap_bossFace[i] = Make.Image(faces[i], spiritMap, false).gameObject;
        ui.spiritMap_reaperIcon = Make.Image("spiritMap_reaper", spiritMap, false).gameObject;
        ui.spiritMap_goldSpirit = Make.Image("spiritMap_gold", spiritMap, false).gameObject;
        // The two maps keep nearly the same shape: 600 / 43.3 ≈ 13.86 and 346 / 25 = 13.84.
        ui.mainMap_position = PlayScene.Node(24.5f, 24.5f);
        ui.mainMap_width = 43.3f;
        ui.mainMap_height = 25f;
        ui.spiritMap_width = 600f;
        ui.spiritMap_height = 346f;
        plot.PauseButton = new[] { pause, Make.Image("resume_button", m) };
        Commands.Wire("UIManager_PlayScene.Restart", plot.PauseButton[1]);
        plot.GiveUp = Make.Image("giveUp_button", m);
        Commands.Wire("UIManager_PlayScene.End_play", plot.GiveUp);
        labels[3] = Make.Text("label_giveUp", plot.GiveUp.transform);
        labels[4] = Make.Text("label_option", m);
        labels[5] = Make.Text("label_music", m);
        labels[6] = Make.Text("label_effects", m);
        // In both option arrays, index 0 is the off object and index 1 is the on object.
        sound.option_bgm = new[] { Make.Object("bgm_off", m), Make.Object("bgm_on", m) };
        sound.option_efx = new[] { Make.Object("efx_off", m), Make.Object("efx_on", m) };

        ui.canvas_artifact = Make.Object("canvas_artifact", null, false);
        Transform a = ui.canvas_artifact.transform;
        labels[7] = Make.Text("label_artifacts", a);
        for (int i = 0; i < 3; i++)
        {
            ui.artifact_image[i] = Make.Image("artifact_image" + i, a);
            ui.artifactTexts_title[i] = Make.Text("artifact_title" + i, a);
            ui.artifactTexts_explain[i] = Make.Text("artifact_explain" + i, a);
            // Each select object starts inactive and carries its label in slots 8 + i, which are
            // 8, 9 and 10.
            ui.artifact_select[i] = Make.Object("artifact_select" + i, a, false);
            labels[8 + i] = Make.Text("label_select" + i, ui.artifact_select[i].transform);
            // The slot index goes into the command string, so slot 2 sends "Click_artifact 2".
            Commands.Wire("UIManager_PlayScene.Click_artifact " + i, ui.artifact_image[i]);
            Commands.Wire("UIManager_PlayScene.Select_artifact " + i, ui.artifact_select[i]);
        }
        ui.artifact_icon = Make.Blank<Sprite>(17);
        ui.artifact_icon_gray = Make.Blank<Sprite>(17);
        // The tutorial offers artifact 0 in slots 0 and 2, and its choice in slot 1.
        plot.UnusedArtifacts = new[] { ui.artifact_image[0], ui.artifact_image[2] };
        plot.artifact = ui.artifact_image[1];

        // Shown at the start, while the fade brightens; then the ending panel and its questions.
        ui.canvas_ending = Make.Object("canvas_ending", null);
        ui.effect_fade = Make.Image("effect_fade", ui.canvas_ending.transform);
        // Opaque black alpha 1 covers the screen at the start, because canvas_ending is created
        // without the false argument.
        ui.effect_fade.color = new Color(0f, 0f, 0f, 1f);
        ui.ending_frame = Make.Object("ending_frame", ui.canvas_ending.transform, false);
        Transform f = ui.ending_frame.transform;
        string[] endingLabels = { "gameover", "seal", "population", "peak", "souls", "gold", "score", "back" };
        // The eight names fill slots 11 to 18 in order, "gameover" at 11 through "back" at 18. The
        // time label is placed separately at 23.
        for (int i = 0; i < endingLabels.Length; i++) labels[11 + i] = Make.Text("label_ending_" + endingLabels[i], f);
        labels[23] = Make.Text("label_ending_time", f);
        ui.ending_crack = Make.Text("ending_crack", f);
        ui.ending_population_cumulative = Make.Text("ending_population_cumulative", f);
        ui.ending_population_most = Make.Text("ending_population_most", f);
        ui.ending_soulEat = Make.Text("ending_soulEat", f);
        ui.ending_score = Make.Text("ending_score", f);
        ui.ending_time = Make.Text("ending_time", f);
        ui.ending_goldCatch[0] = Make.Text("ending_goldCatch0", f);
        // The back question is created without false, while the ads question and the ads result
        // are created with it.
        ui.enidng_question_back = Make.Object("ending_question_back", f);
        labels[19] = Make.Text("label_question_back", ui.enidng_question_back.transform);
        Commands.Wire("UIManager_PlayScene.Judge_ads", ui.enidng_question_back);
        ui.ending_question_advertisement = Make.Object("ending_question_ads", f, false);
        labels[20] = Make.Text("label_question_ads", ui.ending_question_advertisement.transform);
        // The ads question is wired to two commands: showing the rewarded ad and GoToMain.
        Commands.Wire("AdsManager.ShowRewardedAd", ui.ending_question_advertisement);
        Commands.Wire("UIManager_PlayScene.GoToMain", ui.ending_question_advertisement);
        // The three goldCatch texts are spread out: index 0 on the frame, index 1 inside the ads
        // question and index 2 inside the ads result.
        ui.ending_goldCatch[1] = Make.Text("ending_goldCatch1", ui.ending_question_advertisement.transform);
        ui.ending_ads_result = Make.Object("ending_ads_result", f, false);
        labels[21] = Make.Text("label_ads_result", ui.ending_ads_result.transform);
        Commands.Wire("UIManager_PlayScene.GoToMain", ui.ending_ads_result);
        ui.ending_goldCatch[2] = Make.Text("ending_goldCatch2", ui.ending_ads_result.transform);
        ui.texts_needLanguage = labels;

        // The tutorial's text; a tap on its event checker moves on.
        Canvas tutorialCanvas = Make.Add<Canvas>("canvas_tutorial", null);
        // The canvas and the event checker both start disabled. plot.Act fires on a tap only once
        // both are enabled.
        tutorialCanvas.enabled = false;
        tutorial.UI_Tutorial_Canvas = tutorialCanvas;
        tutorial.UI_Tutorial_Text = Make.Text("tutorial_text", tutorialCanvas.transform);
        tutorial.EventChecker = Make.Image("tutorial_eventChecker", tutorialCanvas.transform);
        tutorial.EventChecker.enabled = false;
        TapTarget.Wire(tutorial.EventChecker, tutorialCanvas, plot.Act);
        Transform arrows = Make.Add<Canvas>("canvas_arrows", null).transform;
        // The 11 arrows start inactive, and the plot activates them by index.
        plot.Arrows = new GameObject[11];
        for (int i = 0; i < plot.Arrows.Length; i++)
        {
            plot.Arrows[i] = Make.Rect("arrow" + i, arrows).gameObject;
            plot.Arrows[i].SetActive(false);
        }
    }
}
