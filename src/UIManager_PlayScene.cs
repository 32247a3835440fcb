/*
 * Drives the play scene's interface and is reached through the static current set in Awake. It
 * copies counts from InterfaceManager and MapManager into text, draws the population bar between
 * per-level limits, builds the pause map of spirits, stacks messages, runs the artifact choice,
 * and shows the ending panel with its fades. Most public methods are entry points for other
 * managers or UI events, and several also report tutorial steps through
 * TutorialManager_PlayScene.CheckAction. Pause and Restart stop and start time through
 * TimeManager, while the artifact and ending panels set Time.timeScale directly and toggle
 * ReaperManager.current.MoveAble themselves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIManager_PlayScene : MonoBehaviour
{
    //Current instnace
    public static UIManager_PlayScene current;

    //Need language
    public string[] texts_play = new string[28];
    /// <summary>
    /// Label i takes texts_play[i], so this array must not be longer than texts_play.
    /// </summary>
    public Text[] texts_needLanguage;

    //Variable to manage soul bottle
    public Image currentBottle_inside;
    public Text stack_text;
    public Sprite[] soulBottle_inside = new Sprite[6];

    //Variable to manage status
    public Text male_text;
    public Text female_text;
    public Text crack_text;
    public Text house_text;
    public string[] texts_artifact_title = new string[17];
    public string[] texts_artifact_explain = new string[17];

    //Variable to manage population bar
    public Slider population_bar_slider;
    public Image population_bar_image;
    public Sprite[] population_bar_sprite = new Sprite[10];
    public RectTransform population_current;
    public Text population_currentNum;
    public Animator population_upperLimit_warn;
    public Animator population_lowerLimit_warn;
    public GameObject particle_barChange;
    public AudioSource warning_aud;
    /// <summary>
    /// Population limits of the current level, set by Change_populationBar; both stay 0 until that
    /// runs.
    /// </summary>
    private int upperLimit;
    private int lowerLimit;

    //Variable to open special menu
    public Canvas canvas_normal;
    public Canvas canvas_spiritMap;

    /// <summary>
    /// World origin and size of the main map. A position's offset divided by these gives a ratio,
    /// which is then scaled by the spirit map size to place icons.
    /// </summary>
    public Vector3 mainMap_position;
    public GameObject spiritMap_object;
    public float mainMap_width;
    public float mainMap_height;
    public float spiritMap_width;
    public float spiritMap_height;
    public GameObject spiritMap_reaperIcon;
    public GameObject spiritMap_goldSpirit;

    public GameObject crack_open_panel;
    public Image crack_open_bar;

    //Variable to manage massage
    public RectTransform message_grid;
    public string[] texts_message = new string[15];
    /// <summary>
    /// Number of messages shown since the last reset. It is also the next slot in message_list and
    /// sets how far the grid scrolls.
    /// </summary>
    private int message_num;
    public AudioSource message_aud;

    //Variable to manage artifact
    public GameObject canvas_artifact;
    public Text[] artifactTexts_title = new Text[3];
    public Text[] artifactTexts_explain = new Text[3];
    public Image[] artifact_image = new Image[3];
    public Sprite[] artifact_icon = new Sprite[17];
    public Sprite[] artifact_icon_gray = new Sprite[17];
    public GameObject[] artifact_select = new GameObject[3];
    public Image[] artifact_onCatalogue = new Image[10];
    /// <summary>
    /// Artifact ids in the current choice, used as indices into the 17-entry text and icon arrays.
    /// </summary>
    private int[] artifacts_onSelect = new int[3];

    //Variable to proceed ending
    public GameObject canvas_ending;
    public GameObject ending_frame;
    public Text ending_crack;
    public Text ending_population_cumulative;
    public Text ending_population_most;
    public Text ending_soulEat;
    public Text ending_score;
    public Text ending_time;
    /// <summary>
    /// Time.time at Awake, used to work out the play time shown on the ending panel.
    /// </summary>
    private float checktime;
    public Text[] ending_goldCatch = new Text[3];

    //Variable to proceed ad
    public GameObject enidng_question_back;
    public GameObject ending_question_advertisement;
    public GameObject ending_ads_result;

    //Variable to animate particle
    public Image effect_fade;


    private void Awake()
    {
        current = this;
        checktime = Time.time;

        ////Language
        LanguageManager.Apply_PlayScene();
        // Labels copy texts_play as it stands after LanguageManager.Apply_PlayScene has run.
        Synchronize_language();

        ////Effect
        StartCoroutine(effect_brighten());
    }

    public void Synchronize_language()
    {
        for (int i = 0; i < texts_needLanguage.Length; i++)
        {
            texts_needLanguage[i].text = texts_play[i];
        }
    }

    public void Synchronize_soulBottle()
    {
        int stack = InterfaceManager.current.SoulBottle_stack;
        int max = InterfaceManager.current.SoulBottle_max;

        // Cast to float before dividing; for example, stack 3 of max 6 fills half the bottle.
        currentBottle_inside.fillAmount = (float)stack / max;

        stack_text.text = stack + "/" + max;
    }
    public void Synchronize_male() {
        male_text.text = InterfaceManager.current.Male_num.ToString();
        Synchronize_population();
    }
    public void Synchronize_female()
    {
        female_text.text = InterfaceManager.current.Female_num.ToString();
        Synchronize_population();
    }
    public void Synchronize_crack()
    {
        crack_text.text = MapManager.current.Society_level + "/" + MapManager.current.Society_level_levelLimit;
    }
    public void Synchronize_house()
    {
        house_text.text = InterfaceManager.current.House_num.ToString();
    }
    public void Synchronize_population()
    {
        int pop_num = InterfaceManager.current.Population_num;
        population_currentNum.text = pop_num.ToString();
        // EndingManager receives the raw population before it is shifted by lowerLimit.
        EndingManager.current.Change_population_most(pop_num);
        pop_num -= lowerLimit;
        // Position within the level's band, clamped to 0..1. With limits 10 and 30 and 25 people,
        // the ratio is 15/20 = 0.75, and the marker moves to x 0.75 × 670 = 502.5.
        float ratio = (float)pop_num / (upperLimit - lowerLimit);
        ratio = Mathf.Clamp01(ratio);
        population_bar_slider.value = ratio;
        population_current.anchoredPosition = new Vector2(ratio * 670, 0);
        
    }

    public void Change_populationBar()
    {
        // Society_level starts at 1, so level 1 reads entry 0 of both limit tables and of the
        // 10-slot sprite array.
        int num = MapManager.current.Society_level-1;
        upperLimit = EndingManager.current.Check.getHumanMax[num];
        lowerLimit = EndingManager.current.Check.getHumanMin[num];
        population_bar_image.sprite = population_bar_sprite[num];
        Synchronize_population();

        // Only switched on here; no code in this class turns it off again.
        particle_barChange.SetActive(true);
    }

    /// <summary>
    /// upper picks which animator to change. Turning on plays clip 17 of sound_efx_inGame on
    /// warning_aud, and turning off stops that source, which both warnings share.
    /// </summary>
    public void Set_Warning(bool upper, bool turnOn)
    {
        if (upper)
        {
            if (turnOn)
            {
                current.population_upperLimit_warn.SetBool("warning", true);
                SoundManager.current.Sound_efx_inGame_play(warning_aud, 17);
            }
            else
            {
                current.population_upperLimit_warn.SetBool("warning", false);
                warning_aud.Stop();
            }
        }
        else
        {
            if (turnOn)
            {
                current.population_lowerLimit_warn.SetBool("warning", true);
                SoundManager.current.Sound_efx_inGame_play(warning_aud, 17);
            }
            else
            {
                current.population_lowerLimit_warn.SetBool("warning", false);
                warning_aud.Stop();
            }
        }
    }
    ////About special menu
    public void Pause()
    {
        // Order: time stops, the map canvas replaces the normal one, icons are built, the reaper
        // is frozen, a UI sound plays, and tutorial step 3 is reported.
        TimeManager.current.Time_pause();
        canvas_normal.enabled = false;
        canvas_spiritMap.enabled = true;

        Synchronize_spiritMap();
        ReaperManager.current.MoveAble = false;
        SoundManager.current.Sound_efx_ui_play(0);

        TutorialManager_PlayScene.current.CheckAction(3);
    }
    /// <summary>
    /// Restart returns each entry to the pool and then empties the list.
    /// </summary>
    public List<SpiritMapObject> spiritmapobject_used = new List<SpiritMapObject>();

    public void End_play()
    {
        ReaperManager.current.MoveAble = false;
        // timeScale goes back to 1 before EndingManager.End_game runs.
        Time.timeScale = 1;
        canvas_spiritMap.enabled = false;
        canvas_normal.enabled = true;
        EndingManager.current.End_game();
    }

    public void Restart()
    {
        for(int i=0; i<spiritmapobject_used.Count; i++)
        {
            spiritmapobject_used[i].PoolObject();
        }
        spiritMap_reaperIcon.SetActive(false);
        spiritMap_goldSpirit.SetActive(false);
        spiritmapobject_used.Clear();
        canvas_spiritMap.enabled = false;
        canvas_normal.enabled = true;
        // Reverses Pause and reports tutorial step 4.
        TimeManager.current.Time_unpause();
        ReaperManager.current.MoveAble = true;
        SoundManager.current.Sound_efx_ui_play(0);

        TutorialManager_PlayScene.current.CheckAction(4);
    }

    public void GoToMain()
    {
        Time.timeScale = 1;
        // Saves first, then loads scene 1 with sceneNum 2 as the target, as TitleManager does for
        // a returning player.
        DataManager_PlayScene.current.Save();
        LoadingManager.sceneNum = 2;
        SceneManager.LoadScene(1);
    }

    public GameObject[] spiritMap_bossFace = new GameObject[4];
    public void Synchronize_spiritMap()
    {
        // If any of the first four children of spiritMap_object is active, the map counts as
        // already built and the method returns without placing anything, reaper and gold icons
        // included.
        for(int i=0; i<4; i++)
        {
            if (spiritMap_object.transform.GetChild(i).gameObject.activeInHierarchy)
            {
                return;
            }
        }
        
        Vector3 pos;
        float x_ratio = 0, y_ratio = 0;

        // Each activated spirit gets one pooled icon. The value passed to DecideSpiritImage
        // follows the list: 0 for Fire, 1 for Water, 2 for Plague and 3 for Evil.
        for(int i=0; i<SpiritManager.current.Fire_Activated.Count; i++)
        {
            pos = SpiritManager.current.Fire_Activated[i].transform.position;
            
            GameObject icon = ObjectPoolManager.current.GetObject((int)LAYERS.SPIRITMAPOBJECT);
            icon.SetActive(true);
            // Assigning transform.parent keeps the world position, which the localPosition set
            // below then overwrites.
            icon.transform.parent = spiritMap_object.transform;
            // The icon's name gives its index into SpiritManager.current.Spiritmapobject, and that
            // entry is told which image to show.
            int index = ObjectPoolManager.current.object_nameToInt(icon.name);

            SpiritManager.current.Spiritmapobject[index].DecideSpiritImage(0);
            // Example: with mainMap_position.x at −10, mainMap_width 20 and a spirit at x 0, the
            // ratio is 0.5, so a spiritMap_width of 400 puts the icon at local x 200.
            x_ratio = (pos.x - mainMap_position.x) / mainMap_width;
            y_ratio = (pos.y - mainMap_position.y) / mainMap_height;
            icon.transform.localPosition = new Vector3(spiritMap_width * x_ratio, spiritMap_height * y_ratio, 0);
            icon.transform.localScale = Vector3.one;
        }
        for (int i = 0; i < SpiritManager.current.Water_Activated.Count; i++)
        {
            pos = SpiritManager.current.Water_Activated[i].transform.position;

            GameObject icon = ObjectPoolManager.current.GetObject((int)LAYERS.SPIRITMAPOBJECT);
            icon.SetActive(true);
            icon.transform.parent = spiritMap_object.transform;
            int index = ObjectPoolManager.current.object_nameToInt(icon.name);

            SpiritManager.current.Spiritmapobject[index].DecideSpiritImage(1);
            x_ratio = (pos.x - mainMap_position.x) / mainMap_width;
            y_ratio = (pos.y - mainMap_position.y) / mainMap_height;
            icon.transform.localPosition = new Vector3(spiritMap_width * x_ratio, spiritMap_height * y_ratio, 0);
            icon.transform.localScale = Vector3.one;
        }
        for (int i = 0; i < SpiritManager.current.Plague_Activated.Count; i++)
        {
            pos = SpiritManager.current.Plague_Activated[i].transform.position;

            GameObject icon = ObjectPoolManager.current.GetObject((int)LAYERS.SPIRITMAPOBJECT);
            icon.SetActive(true);
            icon.transform.parent = spiritMap_object.transform;
            int index = ObjectPoolManager.current.object_nameToInt(icon.name);

            SpiritManager.current.Spiritmapobject[index].DecideSpiritImage(2);
            x_ratio = (pos.x - mainMap_position.x) / mainMap_width;
            y_ratio = (pos.y - mainMap_position.y) / mainMap_height;
            icon.transform.localPosition = new Vector3(spiritMap_width * x_ratio, spiritMap_height * y_ratio, 0);
            icon.transform.localScale = Vector3.one;
        }
        for (int i = 0; i < SpiritManager.current.Evil_Activated.Count; i++)
        {
            pos = SpiritManager.current.Evil_Activated[i].transform.position;

            GameObject icon = ObjectPoolManager.current.GetObject((int)LAYERS.SPIRITMAPOBJECT);
            icon.SetActive(true);
            icon.transform.parent = spiritMap_object.transform;
            int index = ObjectPoolManager.current.object_nameToInt(icon.name);

            SpiritManager.current.Spiritmapobject[index].DecideSpiritImage(3);
            x_ratio = (pos.x - mainMap_position.x) / mainMap_width;
            y_ratio = (pos.y - mainMap_position.y) / mainMap_height;
            icon.transform.localPosition = new Vector3(spiritMap_width * x_ratio, spiritMap_height * y_ratio, 0);
            icon.transform.localScale = Vector3.one;
        }

        ////Reaper
        spiritMap_reaperIcon.SetActive(true);
        // On each build the reaper icon is placed, while the gold icon is placed only while
        // Spirit_Gold.current is active.
        pos = ReaperManager.current.transform.position;
        x_ratio = (pos.x - mainMap_position.x) / mainMap_width;
        y_ratio = (pos.y - mainMap_position.y) / mainMap_height;
        spiritMap_reaperIcon.transform.localPosition = new Vector3(spiritMap_width * x_ratio, spiritMap_height * y_ratio, 0);

        if (Spirit_Gold.current.gameObject.activeSelf)
        {
            spiritMap_goldSpirit.SetActive(true);
            pos = Spirit_Gold.current.transform.position;
            x_ratio = (pos.x - mainMap_position.x) / mainMap_width;
            y_ratio = (pos.y - mainMap_position.y) / mainMap_height;
            spiritMap_goldSpirit.transform.localPosition = new Vector3(spiritMap_width * x_ratio, spiritMap_height * y_ratio, 0);

        }
    }

    public void Synchronize_boss_appear(int bossType)
    {
        if (TutorialManager_PlayScene.ifTutorial)
        {
            return;
        }

        // Each call toggles this boss's face: one call shows it, and the next hides it and prints
        // message 8. During the tutorial nothing changes.
        if (spiritMap_bossFace[bossType].activeSelf)
        {
            spiritMap_bossFace[bossType].SetActive(false);
            Print_message(8);
        }
        else
        {
            spiritMap_bossFace[bossType].SetActive(true);
        }
    }

    ////About crack_open
    public void Start_crack_opening(int crack_num)
    {
        // The panel sits one world unit below the crack whose index is crack_num.
        crack_open_panel.transform.position = MapManager.current.getCracks[crack_num].transform.position + Vector3.down;
    }
    public void Synchronize_crack_opening(float ratio)
    {
        if (!crack_open_panel.activeSelf)
        {
            crack_open_panel.SetActive(true);
        }
        // Ratios below 1 fill the bar, and any ratio of 1 or more hides the panel.
        if (ratio < 1)
        {
            crack_open_bar.fillAmount = ratio;
        }
        else
        {
            Finish_crack_opening();
        }
    }
    public void Finish_crack_opening()
    {
        if (crack_open_panel.activeSelf)
        {
            crack_open_panel.SetActive(false);
        }
    }

    ////About message
    public List<Message> message_list = new List<Message>();


    IEnumerator coroutine_message_grid_move;
    private int deactivate_num=0;
    public void Print_message(int num)
    {
        // Messages are dropped once EndingManager.current.notend is false.
        if (!EndingManager.current.notend)
            return;

        SoundManager.current.Sound_efx_inGame_play(message_aud, 16);
        string txt = texts_message[num];

        // The list grows on demand. When every existing entry is in use, entry 0 is cloned under
        // message_grid and appended, so message_list must start with at least one entry.
        if (message_num >= message_list.Count)
        {
            GameObject obj_Instantiate = Instantiate(message_list[0].gameObject);
            obj_Instantiate.transform.SetParent(message_grid.transform);
            obj_Instantiate.transform.SetAsLastSibling();
            obj_Instantiate.transform.localScale = Vector3.one;
            message_list.Add(obj_Instantiate.GetComponent<Message>());
        }
        message_list[message_num].gameObject.SetActive(true);
        message_list[message_num].GetMessage(txt);

        message_num++;
        // Only one scroll coroutine runs at a time; it is restarted so it picks up the new count.
        if (coroutine_message_grid_move != null)
        {
            StopCoroutine(coroutine_message_grid_move);
        }
        coroutine_message_grid_move = message_grid_move();
        StartCoroutine(coroutine_message_grid_move);
    }
    IEnumerator message_grid_move()
    {
        // The target is 110 units per message; for example, three messages aim at y 330, which the
        // grid approaches at 100 units per second of scaled time.
        Vector3 destination=new Vector3(0, message_num * 110, 0);
        while (true)
        {
            // Recomputed each frame, so a count change while the coroutine runs moves the target.
            if (destination.y != message_num * 110)
            {
                destination = new Vector3(0, message_num * 110, 0);
            }
            if (message_grid.localPosition != destination)
            {
                message_grid.localPosition = Vector3.MoveTowards(message_grid.localPosition, destination, Time.deltaTime * 100);
            }
            yield return null;

        }
    }

    /// <summary>
    /// Each call counts one message as finished. Once as many have finished as were shown, every
    /// entry is hidden and the grid position and both counters go back to zero.
    /// </summary>
    public void Judge_message(int num)
    {
        deactivate_num++;
        if (deactivate_num < message_num)
        {
            return;
        }
        message_num = 0;
        deactivate_num = 0;
        StopCoroutine(coroutine_message_grid_move);
        message_grid.localPosition = Vector3.zero;
        for (int i = 0; i < message_list.Count; i++)
        {
            message_list[i].gameObject.SetActive(false);
        }
    }

    ////Artifact
    public void Reveal_artifactSelect()
    {
        // Time is frozen directly here, and Select_artifact restores it.
        Time.timeScale = 0;
        ReaperManager.current.MoveAble = false;

        canvas_normal.enabled = false;
        canvas_artifact.SetActive(true);

        // The loop reads one id per title label, so ArtifactsToReveal must return at least as many
        // ids as artifactTexts_title has.
        artifacts_onSelect = ArtifactManager.current.ArtifactsToReveal();

        for(int i=0; i<artifactTexts_title.Length; i++)
        {
            artifact_image[i].sprite = artifact_icon_gray[artifacts_onSelect[i]];
            artifactTexts_title[i].text = texts_artifact_title[artifacts_onSelect[i]];
            artifactTexts_explain[i].text = texts_artifact_explain[artifacts_onSelect[i]];
        }

        if (TutorialManager_PlayScene.ifTutorial)
        {
            TutorialPlot_PlayScene.current.Act();
        }
    }

    public void Click_artifact(int num)
    {
        SoundManager.current.Sound_efx_ui_play(0);
        // Every choice is reset to gray with its highlight off, and then only num is coloured and
        // marked, so repeated clicks move the selection.
        for (int i = 0; i < artifact_image.Length; i++)
        {
            artifact_image[i].sprite = artifact_icon_gray[artifacts_onSelect[i]];
        }
        artifact_image[num].sprite = artifact_icon[artifacts_onSelect[num]];

        for (int i = 0; i < artifact_select.Length; i++)
        {
            artifact_select[i].SetActive(false);
        }
        artifact_select[num].SetActive(true);

        if (TutorialManager_PlayScene.ifTutorial)
        {
            TutorialPlot_PlayScene.current.Act();
        }
    }

    public void Select_artifact(int num)
    {
        for (int i = 0; i < artifact_select.Length; i++)
        {
            artifact_select[i].SetActive(false);
        }

        // The catalogue slot is the current level minus one, so each level fills its own slot, and
        // a later pick at the same level overwrites it.
        int cracknum = MapManager.current.Society_level - 1;
        artifact_onCatalogue[cracknum].enabled = true;
        artifact_onCatalogue[cracknum].sprite = artifact_icon[artifacts_onSelect[num]];

        ArtifactManager.current.Apply_artifact_effect(artifacts_onSelect[num]);

        Time.timeScale = 1;
        ReaperManager.current.MoveAble = true;
        canvas_normal.enabled = true;
        canvas_artifact.SetActive(false);

        // At most one of these advances the tutorial: if step 7 matches, the counter becomes 8 and
        // 0 no longer matches.
        TutorialManager_PlayScene.current.CheckAction(7);
        TutorialManager_PlayScene.current.CheckAction(0);
    }

    ////Ending panel
    public void Reveal_endingPanel()
    {
        Time.timeScale = 0;
        ReaperManager.current.MoveAble = false;
        
        ending_frame.SetActive(true);
        
        // Copies the crack label already on screen instead of reading MapManager again.
        ending_crack.text = crack_text.text;
        ending_population_cumulative.text = EndingManager.current.population_cumulative.ToString();
        ending_population_most.text = EndingManager.current.population_most.ToString();
        ending_soulEat.text = EndingManager.current.soul_eat.ToString();
        ending_score.text = EndingManager.current.score.ToString();

        // Seconds since Awake, truncated to a whole number. Time.time slows with timeScale, so
        // stretches at timeScale 0 add nothing.
        ending_time.text = getPlayTimeText((int)(Time.time - checktime));

        int goldcatch = EndingManager.current.gold_catch;
        ending_goldCatch[0].text = goldcatch.ToString();
        // The other two labels get the count only when it is positive; otherwise they keep their
        // current text.
        if (goldcatch > 0)
        {
            ending_goldCatch[1].text = ending_goldCatch[0].text;
            ending_goldCatch[2].text = ending_goldCatch[0].text;
        }
    }

    public void Judge_ads()
    {
        // A positive gold count opens the ad question; otherwise the game saves and goes straight
        // back to main.
        if (EndingManager.current.gold_catch > 0)
        {
            enidng_question_back.SetActive(false);
            ending_question_advertisement.SetActive(true);
        }
        else
        {
            GoToMain();
        }
    }

    public void Reveal_adsPanel()
    {
        ending_question_advertisement.SetActive(false);
        ending_ads_result.SetActive(true);
    }

    private string getPlayTimeText(int playtime)
    {
        string playtime_Str = string.Empty;

        // Examples: 45 shows as 45, 125 as 2:05, and 3725 as 1:02:05, because AddZero pads
        // single-digit minutes and seconds.
        if (playtime < 60)
        {
            playtime_Str += playtime;
        }
        else if (playtime < 3600)
        {
            playtime_Str += (playtime / 60) + ":"+AddZero(playtime%60);
        }
        else
        {
            playtime_Str += (playtime / 3600) + ":";
            playtime_Str += AddZero((playtime % 3600) / 60) + ":";
            playtime_Str += AddZero(playtime % 60);
        }

        return playtime_Str;
    }

    private string AddZero(int playtime_sec)
    {
        string text = string.Empty;

        if (playtime_sec < 10)
        {
            text += "0" + playtime_sec;        
        }
        else
        {
            text += playtime_sec;
        }
        return text;
    }

    ////Effect
    public IEnumerator effect_fadeOut()
    {
        // canvas_ending is switched on first. Alpha rises by a third of deltaTime each frame,
        // about three seconds, then a two-second wait follows. Both use scaled time, so they stall
        // while timeScale is 0.
        canvas_ending.SetActive(true);

        Color col = effect_fade.color;
        float alpha = 0;

        while (alpha < 1)
        {
            alpha += Time.deltaTime / 3;
            col.a = alpha;
            effect_fade.color = col;
            yield return null;
        }

        yield return new WaitForSeconds(2);
        
        if (EndingManager.current.final)
        {
            // On the final ending the main camera is turned off and the ending scene is loaded on
            // top. Time runs at 1 for 50 seconds, then the scene is unloaded, time is frozen, the
            // ending panel is shown, and the camera comes back.
            var cam = Camera.main.gameObject;
            cam.SetActive(false);
            canvas_ending.SetActive(false);

            SceneManager.LoadScene("ending", LoadSceneMode.Additive);
            Time.timeScale = 1;
            yield return new WaitForSeconds(50);
            Time.timeScale = 0;
            SceneManager.UnloadScene("ending");
            canvas_ending.SetActive(true);
            Reveal_endingPanel();

            cam.SetActive(true);
        }
        else
        {
            Reveal_endingPanel();
        }
    }


    /// <summary>
    /// Run from Awake: it fades the overlay from opaque to clear over about three seconds and then
    /// hides canvas_ending.
    /// </summary>
    public IEnumerator effect_brighten()
    {
        Color col = effect_fade.color;
        float alpha = 1;

        while (alpha > 0)
        {

            alpha -= Time.deltaTime / 3;
            col.a = alpha;
            effect_fade.color = col;
            yield return null;
        }
        canvas_ending.SetActive(false);
    }
}
