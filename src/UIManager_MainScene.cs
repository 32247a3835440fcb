/*
 * Drives the main-scene menus by showing the panel that currentState indexes in panels. It spends
 * two balances: the bottle stack pays for soul balls and skill levels, and soul balls pay for
 * bottle upgrades and items. Initialize loads these balances from DataManager_MainScene.current
 * and fills the skill price table, so skill prices read 0 until it has run. The make, upgrade,
 * level-up and reward methods update their Text fields and then re-run the Judge_ methods, which
 * enable or disable each buy button against the new balances. Synchronize_data writes the state
 * back and saves it before each scene load or quit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIManager_MainScene : MonoBehaviour
{
    [Header("텍스트")]

    public string[] language_index = new string[2];
    public string[] question_string = new string[4];
    /// <summary>
    /// Indexed [skill, level]. Rows 0-3 are active skills and rows 4-7 passive skills, matching how
    /// Initialize loads levels. Columns are levels 0-5.
    /// </summary>
    public string[,] skill_explain = new string[8, 6];
    public string[] main_title_string = new string[16];
    public string[] skill_active_string = new string[4];
    public string[] item_string = new string[6];
    public string[] explanation_string;
    public string[] advice_string;
    public string[] fixed_string;
    /// <summary>
    /// Written into every non-null entry of reward_button_text during Initialize.
    /// </summary>
    public string reward_string;

    [Header("리퍼")]

    public Reaper_3d reaper;
    public SpriteRenderer wall_rend;
    public GameObject canvas_hall;

    [Header("효과")]

    public GameObject particle_skill_levelUp;

    [Header("옵션패널")]

    public GameObject canvas_option;
    public GameObject option_main;
    public GameObject option_language;
    public Text language_change_text;

    /// <summary>
    /// currentState, declared below, is the index of the open panel. 0 is the main menu, 4 and 5
    /// own sub-panels 6-9 and 10-13, and 14 opens from the hall.
    /// </summary>
    [Header("메인패널")]

    private int currentState;

    public GameObject canvas_main;
    public GameObject[] panels = new GameObject[16];
    public GameObject question_main;
    public GameObject explanation_main;
    public Text question_text;
    public Text explanation_text;
    private int soulBall_currentNum;
    private int soulBottle_currentStack;
    public Text soulBall_currentNum_text;
    public Text start_soulBall_currentNum_text;
    public Text soulBottle_currentStack_text;
    /// <summary>
    /// Number of balls queued on panel 1. It goes back to 0 after making and when leaving that
    /// panel.
    /// </summary>
    private int soulBall_make_num;
    /// <summary>
    /// Bottle-stack cost of each soul ball made. With 120 in the stack, at most 2 can be queued.
    /// </summary>
    private int soulBall_make_price = 50;
    public Text soulBall_make_num_text;
    public GameObject soulBall_make_arrow;
    public Button soulBall_make_button;
    /// <summary>
    /// Index into soulBottle_max, soulBottle_upgrade_price and soulBottle_inside. Level 5 or above
    /// is treated as fully upgraded.
    /// </summary>
    private int currentBottle_level;
    public GameObject[] particle_soulBall_make = new GameObject[2];
    public Image nextBottle_inside;
    public Text currentBottle_max_text;
    public Text nextBottle_max_text;
    public GameObject nextBottle;
    public Button soulBottle_upgrade_button;
    public GameObject soulBottle_upgrade_arrow;
    public GameObject[] particle_soulBottle_upgrade = new GameObject[2];
    public Text soulBottle_upgrade_price_text;
    public Image item_apply_icon;
    public Text item_apply_text;
    /// <summary>
    /// Stays -1 until Select_skill_active picks a skill.
    /// </summary>
    private int currentSkill = -1;
    public Image skill_apply_icon;
    public Text skill_apply_text;
    
    [Header("스타트패널")]

    public GameObject canvas_start;
    public GameObject question_start;
    public GameObject explanation_start;
    public Text question_start_text;
    public Text explanation_start_text;
    
    [Header("고정텍스트")]

    public Image[] currentBottle_inside_image;
    public Text main_title_text;
    public Text[] fixed_text;

    [Header("보상버튼 텍스트")]

    public Text[] reward_button_text = new Text[14];

    [Header("영혼구슬 제조")]

    public int[] soulBottle_upgrade_price = new int[5];
    public int[] soulBottle_max = new int[5];
    public Sprite[] soulBottle_inside = new Sprite[5];

    [Header("스킬")]

    private int[] skill_currentLevel = new int[8];
    /// <summary>
    /// Entry [skill, L] is the stack cost of raising that skill from level L. Init_price fills
    /// columns 1-5; column 0 keeps the default 0.
    /// </summary>
    private int[,] skill_levelUp_price = new int[8, 6];
    public GameObject[] skill_currentLevel_image_select = new GameObject[4];
    public GameObject[] skill_currentLevel_image = new GameObject[8];
    public GameObject[] skill_currentLevel_image_levelUp = new GameObject[8];
    public GameObject[] skill_nextLevel_image = new GameObject[8];
    public Text[] skill_currentLevel_explain = new Text[8];
    public Text[] skill_nextLevel_explain = new Text[8];
    public Text[] skill_levelUp_price_text = new Text[8];
    public GameObject[] skill_nextLevel = new GameObject[8];
    public Button[] skill_levelUp_button = new Button[8];
    public GameObject[] skill_levelUp_arrow = new GameObject[8];

    [Header("아이템")]

    public int[] item_price = new int[5];
    public Sprite[] item_icon = new Sprite[6];
    public Sprite[] item_icon_gray = new Sprite[5];
    public GameObject[] item_emphasis = new GameObject[5];
    public Image[] item_image = new Image[5];
    public Button[] item_button = new Button[5];
    /// <summary>
    /// 5 means no item is chosen. item_string and item_icon carry an entry at index 5 for that
    /// state, while prices, gray icons and buttons cover 0-4.
    /// </summary>
    private int currentItem = 5;

    [Header("스킬장착")]

    public Image[] skill_apply_image = new Image[4];
    public Sprite[] skill_active_icon = new Sprite[4];
    public Sprite[] skill_active_icon_gray = new Sprite[4];

    [Header("기록")]

    public Text[] highScore_text = new Text[3];
    public Text[] date_text = new Text[3];

    [Header("업적")]

    public Image bar_write;
    public Image bar_read;
    public Text[] progress_text = new Text[14];
    public Text[] reward_text = new Text[14];
    public GameObject[] reward = new GameObject[14];
    public Transform[] StarMother = new Transform[14];

    [Header("업적 파티클")]

    public GameObject particle_achievement_reward;

    [Header("조언")]

    public Text advice_text;
    public static int advice_num;

    /// <summary>
    /// Assigned in Awake, giving other scripts a static way to reach this instance.
    /// </summary>
    public static UIManager_MainScene current = null;

    #region OnClick method

    //리퍼 클릭시
    public void Start_transition()
    {
        canvas_start.SetActive(false);
        SoundManager.current.Sound_efx_ui_play(6);
        reaper.gameObject.SetActive(true);
        canvas_hall.SetActive(false);
        // wall_fade runs as a coroutine, so the fade proceeds over frames while the reaper
        // animation started next plays.
        StartCoroutine(wall_fade());
        reaper.StartAnimation();
    }

    //플레이 버튼 클릭시
    public void Go_toPlay()
    {
        canvas_start.SetActive(false);
        // Buy_item runs before Synchronize_data, so the item's soul-ball cost is already
        // subtracted from the saved value.
        Buy_item();
        Synchronize_data();
        // sceneNum is set before build index 1 loads. Apply_language_change makes the same call
        // with 2.
        LoadingManager.sceneNum = 3;
        SceneManager.LoadScene(1);
    }

    //종료 버튼 클릭시
    public void Quit_game()
    {
        // State is saved before the application quits.
        Synchronize_data();
        Application.Quit();
    }

    //벽 페이드 코루틴
    IEnumerator wall_fade()
    {
        // Alpha drops by the frame time each frame, so the fade from 1 takes about one second. The
        // last frame may assign a value just below 0.
        float alpha = 1;
        Color tar = wall_rend.color;
        while (alpha > 0)
        {
            alpha -= Time.deltaTime;
            tar.a = alpha;
            wall_rend.color = tar;
            yield return null;
        }
    }

    //언어 변경 버튼 클릭시

    public void Apply_language_change(int num)
    {
        // The new code is set before Synchronize_data saves, and the scene is then reloaded
        // through build index 1.
        LanguageManager.languagecode = num;
        Synchronize_data();
        LoadingManager.sceneNum = 2;
        SceneManager.LoadScene(1);
    }

    //옵션 뒤로가기 버튼 클릭시

    public void Back_option()
    {
        SoundManager.current.Sound_efx_ui_play(0);
        // From the main options view this closes options and returns to the hall; from the
        // language view it only steps back to the main options.
        if (option_main.activeSelf == true)
        {
            reaper.gameObject.SetActive(true);
            canvas_hall.SetActive(true);
            canvas_option.SetActive(false);
        }

        else
        {
            option_main.SetActive(true);
            option_language.SetActive(false);
        }
    }

    //언어 변경 버튼 클릭시
    public void Open_panel_option()
    {
        SoundManager.current.Sound_efx_ui_play(0);
        option_main.SetActive(false);
        option_language.SetActive(true);
    }

    private void Awake()
    {
        // current is assigned before LanguageManager.Apply_MainScene runs, so the static reference
        // is already in place during that call.
        current = this;
        LanguageManager.Apply_MainScene();
    }

    #endregion

    //뒤로가기 버튼 클릭시

    public void Back_main()
    {
        SoundManager.current.Sound_efx_ui_play(0);
        // The open panel is hidden first, then each case opens its parent and updates
        // currentState. States 0, 14 and 15 return to the hall and leave currentState unchanged.
        panels[currentState].SetActive(false);
        switch (currentState)
        {
            case 0:
                canvas_main.SetActive(false);
                canvas_hall.SetActive(true);
                reaper.gameObject.SetActive(true);
                break;

            case 1:
                panels[0].SetActive(true);
                // Leaving the making panel discards the queued count, so it starts at 0 next time.
                soulBall_make_num = 0;
                soulBall_make_num_text.text = soulBall_make_num.ToString();
                Judge_soulBall_make();
                currentState = 0;
                break;

            case 2: case 3: case 4: case 5:
                panels[0].SetActive(true);
                currentState = 0;
                break;

            case 6: case 7: case 8: case 9:
                panels[4].SetActive(true);
                currentState = 4;
                break;

            case 10: case 11: case 12: case 13:
                panels[5].SetActive(true);
                currentState = 5;
                break;

            case 14: case 15:
                canvas_main.SetActive(false);
                canvas_hall.SetActive(true);
                reaper.gameObject.SetActive(true);
                break;
        }
        // Runs after every case, including the hall cases, using whatever currentState holds after
        // the switch.
        main_title_text.text = main_title_string[currentState];

    }
    
    //메인 패널 버튼 클릭시

    public void Open_panel_main(int num)
    {
        SoundManager.current.Sound_efx_ui_play(0);
        // Hiding the panel at the old currentState before showing num keeps only one entry of
        // panels active.
        panels[currentState].SetActive(false);
        panels[num].SetActive(true);
        currentState = num;
        main_title_text.text = main_title_string[currentState];
    }

    //메인
    public void Open_canvas(int num)
    {
        SoundManager.current.Sound_efx_ui_play(0);
        // Every case first hides the hall and reaper. num 1 opens options, 2 main panel 0, 3 panel
        // 14, and 4 the start canvas with the soul-ball count.
        canvas_hall.SetActive(false);
        reaper.gameObject.SetActive(false);
        switch (num)
        {
            case 1:
                canvas_option.SetActive(true);
                break;

            case 2:
                main_title_text.text = main_title_string[0];
                currentState = 0;
                panels[0].SetActive(true);
                canvas_main.SetActive(true);
                break;

            case 3:
                main_title_text.text = main_title_string[14];
                currentState = 14;
                panels[14].SetActive(true);
                canvas_main.SetActive(true);
                break;

            case 4:
                canvas_start.SetActive(true);
                start_soulBall_currentNum_text.text = soulBall_currentNum.ToString();
                break;
        }
    }

    //영혼구슬 제조창에서 알림창 오픈
    public void Open_notification_main()
    {
        SoundManager.current.Sound_efx_ui_play(0);
        // State 1 uses prompt 0, state 3 prompt 1, and skill states 6-13 prompt 2. Any other state
        // falls back to prompt 0. Execute_question branches on the same states.
        int num = 0;
        switch (currentState)
        {
            case 1:
                num = 0;
                break;

            case 3:
                num = 1;
                break;

            case 6: case 7: case 8: case 9: case 10: case 11: case 12: case 13:
                num = 2;
                break;
        }
        question_main.SetActive(true);
        question_text.text = question_string[num];
    }

    //알림창 승인 버튼 클릭시

    public void Execute_question()
    {
        SoundManager.current.Sound_efx_ui_play(0);
        switch (currentState)
        {
            case 1:
                Execute_soulBall_make();
                break;

            case 3:
                Execute_soulBottle_upgrade();
                break;

            case 6: case 7: case 8: case 9: case 10: case 11: case 12: case 13:
                // Skill sub-panels 6-13 map to skill indices 0-7, so state 9 levels skill 3.
                Execute_skill_levelUp(currentState - 6);
                break;
        }
        question_main.SetActive(false);
    }

    //영혼구슬 제조 버튼 활성화 판단

    public void Judge_soulBall_make()
    {
        // The make button and arrow are live only while at least one ball is queued.
        if (soulBall_make_num == 0)
        {
            soulBall_make_arrow.SetActive(false);
            soulBall_make_button.enabled = false;
        }

        else
        {
            soulBall_make_arrow.SetActive(true);
            soulBall_make_button.enabled = true;
        }
    }

    //영혼구슬 제조 버튼 클릭시

    public void Execute_soulBall_make()
    {
        SoundManager.current.Sound_efx_ui_play(2);
        // Cost is the queued count times the price: 3 balls at 50 take 150 from the stack.
        // Change_soulBall_make_num only lets the count rise while the stack covers it.
        soulBottle_currentStack -= soulBall_make_num * soulBall_make_price;
        soulBottle_currentStack_text.text = soulBottle_currentStack.ToString();
        Change_currentBottle_image();
        soulBall_currentNum += soulBall_make_num;
        soulBall_currentNum_text.text = soulBall_currentNum.ToString();
        //Make 퀘스트
        DataManager_MainScene.current.Challenge_current.JudgeClear(12, soulBall_make_num, -1);
        Synchronize_challenges(12);
        soulBall_make_num = 0;
        soulBall_make_num_text.text = soulBall_make_num.ToString();
        Judge_soulBall_make();
        // Both balances changed, so the buttons priced in either are re-checked: skills against
        // the stack, the bottle and items against balls.
        Judge_soulBottle_upgrade();
        for (int i = 0; i < 8; ++i)
        {
            Judge_skill_levelUp(i);
        }
        for(int i = 0; i < 5; ++i)
        {
            Judge_item(i);
        }
        particle_soulBall_make[0].SetActive(true);
        particle_soulBall_make[1].SetActive(true);
    }

    //제조 갯수 조절
    public void Change_soulBall_make_num(bool added)
    {
        SoundManager.current.Sound_efx_ui_play(0);
        if(added == true)
        {
            // Adding is refused when the stack can't pay for one more. With 120 in the stack, 1
            // needs 50 and 2 needs 100, but 3 needs 150, so the call returns without change.
            int make_num = soulBall_make_num + 1;
            int price = make_num * soulBall_make_price;

            if (soulBottle_currentStack >= price)
                soulBall_make_num = make_num;
            else
                return;
        }

        else
        {
            // The count can't go below 0. The early return also skips the text and button refresh.
            int make_num = soulBall_make_num - 1;

            if (make_num >= 0)
                soulBall_make_num = make_num;
            else
                return;
        }

        soulBall_make_num_text.text = soulBall_make_num.ToString();
        Judge_soulBall_make();
    }

    //영혼 병 에너지 충전량 업그레이드 버튼 활성화 판단
    public void Judge_soulBottle_upgrade()
    {
        // At level 5 or above, the next-bottle preview, price and arrow are hidden and the button
        // is disabled.
        if(currentBottle_level >= 5)
        {
            nextBottle.SetActive(false);
            soulBottle_upgrade_button.enabled = false;
            soulBottle_upgrade_price_text.transform.parent.gameObject.SetActive(false);
            soulBottle_upgrade_arrow.SetActive(false);
        }

        else
        {
            // Upgrades are paid in soul balls, at the price for the current level.
            if (soulBall_currentNum < soulBottle_upgrade_price[currentBottle_level])
            {
                soulBottle_upgrade_button.enabled = false;
                soulBottle_upgrade_arrow.SetActive(false);
            }
            else
            {
                soulBottle_upgrade_button.enabled = true;
                soulBottle_upgrade_arrow.SetActive(true);
            }
        }
    }

    //영혼 병 에너지 충전량 업그레이드 승인 버튼 클릭시

    public void Execute_soulBottle_upgrade()
    {
        SoundManager.current.Sound_efx_ui_play(3);
        // The price is taken at the old level before the increment. The max text, price text and
        // bottle image then read the new level, so those arrays need an entry at that index.
        soulBall_currentNum -= soulBottle_upgrade_price[currentBottle_level];
        soulBall_currentNum_text.text = soulBall_currentNum.ToString();
        currentBottle_level++;
        Change_currentBottle_image();
        currentBottle_max_text.text = soulBottle_max[currentBottle_level].ToString();
        soulBottle_upgrade_price_text.text = soulBottle_upgrade_price[currentBottle_level].ToString();
        Judge_soulBottle_upgrade();
        // The preview looks one level ahead and is refreshed only below level 5.
        if (currentBottle_level < 5)
        {
            nextBottle_inside.sprite = soulBottle_inside[currentBottle_level + 1];
            nextBottle_max_text.text = soulBottle_max[currentBottle_level + 1].ToString();
        }
        // Only items are re-checked here, since the upgrade changes soul balls but not the stack
        // that skills are paid from.
        for(int i = 0; i < 5; ++i)
        {
            Judge_item(i);
        }
        particle_soulBottle_upgrade[0].SetActive(true);
        particle_soulBottle_upgrade[1].SetActive(true);
    }

    //스킬창에서 스킬 레벨업 판단
    public void Judge_skill_levelUp(int num)
    {
        int currentlevel = skill_currentLevel[num];
        // The price is read before the level check. At level 5 it reads column 5, which Init_price
        // sets to 0.
        int nowPrice = skill_levelUp_price[num, currentlevel];
        if (currentlevel >= 5)
        {
            skill_nextLevel[num].SetActive(false);
            skill_levelUp_button[num].enabled = false;
            skill_levelUp_price_text[num].transform.parent.gameObject.SetActive(false);
            skill_levelUp_arrow[num].SetActive(false);
        }

        else
        {
            if(soulBottle_currentStack < nowPrice)
            {
                skill_levelUp_button[num].enabled = false;
                skill_levelUp_arrow[num].SetActive(false);
            }
            else
            {
                skill_levelUp_button[num].enabled = true;
                skill_levelUp_arrow[num].SetActive(true);
            }
        }
    }

    //스킬 레벨업 승인 버튼 클릭시

    public void Execute_skill_levelUp(int num)
    {
        // Turning the particle object off here and on at the end re-enables it on every level-up,
        // even if it was still active.
        particle_skill_levelUp.SetActive(false);
        SoundManager.current.Sound_efx_ui_play(3);
        int currentlevel = skill_currentLevel[num];
        // Raising from level L costs column L; skill 4 at level 2 costs 1350 per Init_price.
        int nowPrice = skill_levelUp_price[num, currentlevel];
        soulBottle_currentStack -= nowPrice;
        soulBottle_currentStack_text.text = soulBottle_currentStack.ToString();
        Change_currentBottle_image();
        skill_currentLevel[num]++;
        //Skill 퀘스트
        DataManager_MainScene.current.Challenge_current.JudgeClear(13, getSkillMinValue(), -1);
        Synchronize_challenges(13);
        // Level pips are children 0 to level-1 of each image object and are only ever switched on.
        // Active skills 0-3 also light a pip row on the select panel.
        for (int i = 0; i < skill_currentLevel[num]; ++i)
        {
            skill_currentLevel_image[num].transform.GetChild(i).gameObject.SetActive(true);
            skill_currentLevel_image_levelUp[num].transform.GetChild(i).gameObject.SetActive(true);
            if (num < 4)
                skill_currentLevel_image_select[num].transform.GetChild(i).gameObject.SetActive(true);
        }
        // Texts are read at the new level, so the price shown afterwards is the cost of the next
        // raise.
        skill_levelUp_price_text[num].text = skill_levelUp_price[num, skill_currentLevel[num]].ToString();
        skill_currentLevel_explain[num].text = skill_explain[num, skill_currentLevel[num]];
        Judge_soulBall_make();
        // Every skill is re-checked because the stack dropped.
        for (int i = 0; i < 8; ++i)
        {
            Judge_skill_levelUp(i);
        }
        if (skill_currentLevel[num] < 5)
        {
            // The next-level preview shows level+1 pips and the following description, and only
            // while a higher level exists.
            for (int i = 0; i < skill_currentLevel[num] + 1; ++i)
            {
                skill_nextLevel_image[num].transform.GetChild(i).gameObject.SetActive(true);
            }
            skill_nextLevel_explain[num].text = skill_explain[num, skill_currentLevel[num] + 1];
        }
        particle_skill_levelUp.SetActive(true);
    }

    private int getSkillMinValue()
    {
        // Starts at 10, above levels 0-5, so the first skill always replaces it. Levels 2, 3, 1
        // and higher give 1.
        int min = 10;
        for(int i = 0; i < skill_currentLevel.Length; ++i)
        {
            if (min > skill_currentLevel[i])
                min = skill_currentLevel[i];
        }
        return min;
    }

    //상점 패널에서 아이템 구매 버튼 활성화 판단
    public void Judge_item(int num)
    {
        // An unaffordable item is grayed and disabled. If it was the chosen item it is also
        // deselected, so Buy_item won't charge for it.
        int price = item_price[num];
        if (soulBall_currentNum < price)
        {
            item_button[num].enabled = false;
            item_image[num].sprite = item_icon_gray[num];
            if (num == currentItem)
                Deselect_item();
        }
        else
        {
            item_button[num].enabled = true;
            item_image[num].sprite = item_icon[num];
        }
    }

    //상점 패널에서 아이템 선택시

    public void Select_item(int num)
    {
        // Any earlier choice is cleared first, so only one item is highlighted.
        if (currentItem < 5)
            Deselect_item();

        SoundManager.current.Sound_efx_ui_play(4);
        item_emphasis[num].SetActive(true);
        currentItem = num;
        item_apply_text.text = item_string[currentItem];
        item_apply_icon.sprite = item_icon[currentItem];
    }

    //상점 패널에서 최소선택 버튼 클릭시

    public void Deselect_item()
    {
        // 5 already means nothing is chosen. Otherwise the highlight is removed and the index-5
        // label and icon are shown.
        if (currentItem >= 5)
            return;
        SoundManager.current.Sound_efx_ui_play(0);
        item_emphasis[currentItem].SetActive(false);
        currentItem = 5;
        item_apply_text.text = item_string[currentItem];
        item_apply_icon.sprite = item_icon[currentItem];
    }

    //상점 패널에서 아이템 구매시

    public void Buy_item()
    {
        // Charges only when item 0-4 is chosen. The choice stays in currentItem, and
        // Synchronize_data saves it as nowAppliedItem.
        if (currentItem > 4)
            return;
        int currentPrice = item_price[currentItem];
        soulBall_currentNum -= currentPrice;
    }

    //상점 패널에서 스킬 선택시

    public void Select_skill_active(int num)
    {
        SoundManager.current.Sound_efx_ui_play(0);
        // Picking the skill that is already chosen returns after the click sound without
        // redrawing.
        if (currentSkill == num)
        {
            return;
        }

        currentSkill = num;

        // The chosen skill's icon shows in color and all others in gray. The loop covers
        // skill_apply_image, so both icon arrays need at least as many entries.
        for (int i = 0; i < skill_apply_image.Length; ++i)
        {
            if (i == num)
            {
                skill_apply_image[i].sprite = skill_active_icon[i];
            }

            else
            {
                skill_apply_image[i].sprite = skill_active_icon_gray[i];
            }
        }
        skill_apply_icon.sprite = skill_active_icon[currentSkill];
        skill_apply_text.text = skill_active_string[currentSkill];
    }

    //시작버튼 뒤로가기 버튼 클릭시

    public void Back_start()
    {
        // Restores the hall view that Open_canvas case 4 replaced.
        reaper.gameObject.SetActive(true);
        canvas_start.SetActive(false);
        canvas_hall.SetActive(true);
    }

    //시작버튼 시작 버튼 클릭시

    public void Open_notification_start()
    {
        SoundManager.current.Sound_efx_ui_play(0);
        question_start.SetActive(true);
        // The start prompt is the last entry of question_string, after the prompts used by
        // Open_notification_main.
        question_start_text.text = question_string[question_string.Length - 1];
    }

    private void Change_currentBottle_image()
    {
        // Fill is the stack over this level's capacity: 150 of 600 gives 0.25. The float cast
        // keeps the division from truncating to 0.
        float fillamount = ((float)soulBottle_currentStack / soulBottle_max[currentBottle_level]);
        for (int i = 0; i < currentBottle_inside_image.Length; ++i)
        {
            currentBottle_inside_image[i].sprite = soulBottle_inside[currentBottle_level];
            currentBottle_inside_image[i].fillAmount = fillamount;
        }
    }

    public void Synchronize_highScores()
    {
        int[] record = DataManager_MainScene.current.HighScores_current.record;
        string[] date = DataManager_MainScene.current.HighScores_current.date;
        // Rows fill from index 0 and stop at the first record of 0 or less. Rows after that keep
        // their current text.
        for(int i = 0; i < record.Length; ++i)
        {
            if (record[i] <= 0)
                break;
            highScore_text[i].text = record[i].ToString();
            date_text[i].text = date[i];
        }
    }

    public void Synchronize_challenges(int num)
    {
        Challenge challenge = DataManager_MainScene.current.Challenge_current;
        // Logs this challenge's fields to the Unity console on every sync.
        Debug.Log(num + " " + challenge.curlevel[num] + " " + challenge.MaxLevel[num] + " " + challenge.openReward[num] + " " + challenge.isAllCleared(num) + " " + challenge.curcount[num] + " " + challenge.Objective[num]);

        // Shows the current count over the objective, for example 3/10.
        progress_text[num].text = challenge.curcount[num] + "/" + challenge.Objective[num];
        reward_text[num].text = challenge.Reward[num].ToString();

        Synchronize_challenges_star(num, challenge.curlevel[num]);
        // A fully cleared challenge hides its claim button, progress and reward label. Otherwise
        // the claim button follows openReward.
        if (challenge.isAllCleared(num))
        {
            reward[num].SetActive(false);
            progress_text[num].gameObject.SetActive(false);
            reward_text[num].transform.parent.gameObject.SetActive(false);
        }
        else
        {
            if (challenge.openReward[num] == false)
                reward[num].SetActive(false);
            else
                reward[num].SetActive(true);
        }
        
    }

    private void Synchronize_challenges_star(int num, int level)
    {
        // Walks 2*level-1 children centered on child 4 and lights those whose parity differs from
        // the level's, so exactly level stars show. Level 2 visits 3-5 and lights 3 and 5; level 3
        // visits 2-6 and lights 2, 4 and 6. Level 0 visits none, children outside the range keep
        // their state, and level 5 reaches child 8.
        for (int i = 4 - level + 1; i <= 4 + level - 1; ++i)
        {
              if (i % 2 == level % 2)
                StarMother[num].GetChild(i).gameObject.SetActive(false);
              else
                StarMother[num].GetChild(i).gameObject.SetActive(true);
        }
    }

    public void GetReward_challenges(int num)
    {
        // The reward is added before setNewObject runs for this challenge.
        soulBall_currentNum += DataManager_MainScene.current.Challenge_current.Reward[num];
        soulBall_currentNum_text.text = soulBall_currentNum.ToString();
        DataManager_MainScene.current.Challenge_current.openReward[num] = false;
        Challenge challenge = DataManager_MainScene.current.Challenge_current;
        challenge.setNewObject(num);
        // Passes the count already reached, so the new objective is judged against existing
        // progress before the row is redrawn.
        challenge.JudgeClear(num, challenge.curcount[num], -1);
        Synchronize_challenges(num);
        // Soul balls rose, so every buy button is re-checked.
        Judge_soulBall_make();
        Judge_soulBottle_upgrade();
        for (int i = 0; i < 8; ++i)
        {
            Judge_skill_levelUp(i);
        }
        for(int i = 0; i < 5; ++i)
        {
            Judge_item(i);
        }
        particle_achievement_reward.SetActive(true);
    }

    public void Initialize()
    {
        // Must run first, because the price texts and Judge_skill_levelUp below read
        // skill_levelUp_price.
        Init_price();
        

        soulBottle_currentStack = DataManager_MainScene.current.SoulBottle_current.soulBottle_stack;
        soulBottle_currentStack_text.text = soulBottle_currentStack.ToString();
        soulBall_currentNum = DataManager_MainScene.current.SoulBall_current.soulBall_num;
        soulBall_currentNum_text.text = soulBall_currentNum.ToString();
        currentBottle_level = DataManager_MainScene.current.SoulBottle_current.soulBottle_level;
        // Active skill levels go to indices 0-3 and passive skill levels to 4-7.
        for(int i = 0; i < 4; ++i)
        {
            skill_currentLevel[i] = DataManager_MainScene.current.Skill_current.activeSkill_level[i];
        }
        for(int i = 4; i < 8; ++i)
        {
            skill_currentLevel[i] = DataManager_MainScene.current.Skill_current.passiveSkill_level[i-4];
        }
        Change_currentBottle_image();
        currentBottle_max_text.text = soulBottle_max[currentBottle_level].ToString();
        soulBottle_upgrade_price_text.text = soulBottle_upgrade_price[currentBottle_level].ToString();
        if (currentBottle_level < 5)
        {
            nextBottle_inside.sprite = soulBottle_inside[currentBottle_level + 1];
            nextBottle_max_text.text = soulBottle_max[currentBottle_level + 1].ToString();
        }
        // Each saved level becomes lit pips plus price and description texts, and below level 5 a
        // next-level preview.
        for (int i = 0; i < 8; ++i)
        {
            if(i < 4)
                skill_currentLevel[i] = DataManager_MainScene.current.Skill_current.activeSkill_level[i];
            else
                skill_currentLevel[i] = DataManager_MainScene.current.Skill_current.passiveSkill_level[i-4];

            for (int j = 0; j < skill_currentLevel[i]; ++j)
            {
                skill_currentLevel_image[i].transform.GetChild(j).gameObject.SetActive(true);
                skill_currentLevel_image_levelUp[i].transform.GetChild(j).gameObject.SetActive(true);
                if (i < 4)
                    skill_currentLevel_image_select[i].transform.GetChild(j).gameObject.SetActive(true);
            }
            skill_levelUp_price_text[i].text = skill_levelUp_price[i, skill_currentLevel[i]].ToString();
            skill_currentLevel_explain[i].text = skill_explain[i, skill_currentLevel[i]];
            if (skill_currentLevel[i] < 5)
            {
                for (int j = 0; j < skill_currentLevel[i] + 1; ++j)
                {
                    skill_nextLevel_image[i].transform.GetChild(j).gameObject.SetActive(true);
                }
                skill_nextLevel_explain[i].text = skill_explain[i, skill_currentLevel[i] + 1];
            }
        }

        // Restores the saved active skill. Because currentSkill starts at -1, any saved index 0-3
        // differs from it and is drawn.
        Select_skill_active(DataManager_MainScene.current.Skill_current.nowAppliedActiveSkill);
        skill_apply_text.text = skill_active_string[currentSkill];
        item_apply_text.text = item_string[currentItem];
        // fixed_string is read in parallel with fixed_text; null slots are skipped.
        for (int i = 0; i < fixed_text.Length; ++i)
        {
            if (fixed_text[i] == null)
                continue;
            fixed_text[i].text = fixed_string[i];
        }
        for (int i = 0; i < reward_button_text.Length; ++i)
        {
            if (reward_button_text[i] == null)
                continue;
            reward_button_text[i].text = reward_string;
        }
        // Shows the label for the current language code.
        language_change_text.text = language_index[LanguageManager.languagecode];
        // Buttons are judged only after the balances, levels and prices above are in place.
        for(int i = 0; i < 5; ++i)
        {
            Judge_item(i);
        }
        for(int i = 0; i < 8; ++i)
        {
            Judge_skill_levelUp(i);
        }
        Judge_soulBall_make();
        Judge_soulBottle_upgrade();
        Synchronize_highScores();
        // Draws all 14 achievement rows from the challenge data.
        for(int i = 0; i < 14; ++i)
        {
            Synchronize_challenges(i);
        }
    }

    private void Init_price()
    {
        // Active skills 0-3 share one price curve and passive skills 4-7 another. Column 5 is 0,
        // the level at which no raise is offered.
        skill_levelUp_price[0, 1] = 500;
        skill_levelUp_price[0, 2] = 1800;
        skill_levelUp_price[0, 3] = 6000;
        skill_levelUp_price[0, 4] = 15000;
        skill_levelUp_price[0, 5] = 0;

        skill_levelUp_price[1, 1] = 500;
        skill_levelUp_price[1, 2] = 1800;
        skill_levelUp_price[1, 3] = 6000;
        skill_levelUp_price[1, 4] = 15000;
        skill_levelUp_price[1, 5] = 0;

        skill_levelUp_price[2, 1] = 500;
        skill_levelUp_price[2, 2] = 1800;
        skill_levelUp_price[2, 3] = 6000;
        skill_levelUp_price[2, 4] = 15000;
        skill_levelUp_price[2, 5] = 0;

        skill_levelUp_price[3, 1] = 500;
        skill_levelUp_price[3, 2] = 1800;
        skill_levelUp_price[3, 3] = 6000;
        skill_levelUp_price[3, 4] = 15000;
        skill_levelUp_price[3, 5] = 0;

        skill_levelUp_price[4, 1] = 300;
        skill_levelUp_price[4, 2] = 1350;
        skill_levelUp_price[4, 3] = 4000;
        skill_levelUp_price[4, 4] = 8500;
        skill_levelUp_price[4, 5] = 0;

        skill_levelUp_price[5, 1] = 300;
        skill_levelUp_price[5, 2] = 1350;
        skill_levelUp_price[5, 3] = 4000;
        skill_levelUp_price[5, 4] = 8500;
        skill_levelUp_price[5, 5] = 0;

        skill_levelUp_price[6, 1] = 300;
        skill_levelUp_price[6, 2] = 1350;
        skill_levelUp_price[6, 3] = 4000;
        skill_levelUp_price[6, 4] = 8500;
        skill_levelUp_price[6, 5] = 0;

        skill_levelUp_price[7, 1] = 300;
        skill_levelUp_price[7, 2] = 1350;
        skill_levelUp_price[7, 3] = 4000;
        skill_levelUp_price[7, 4] = 8500;
        skill_levelUp_price[7, 5] = 0;
    }

    public void Synchronize_data()
    {
        DataManager_MainScene.current.SoulBottle_current.soulBottle_level = currentBottle_level;
        // Also stores the capacity for the current level, next to the level itself.
        DataManager_MainScene.current.SoulBottle_current.soulBottle_max = soulBottle_max[currentBottle_level];
        DataManager_MainScene.current.SoulBottle_current.soulBottle_stack = soulBottle_currentStack;


        DataManager_MainScene.current.SoulBall_current.soulBall_num = soulBall_currentNum;

        DataManager_MainScene.current.Inventory_current.nowAppliedItem = currentItem;

        DataManager_MainScene.current.Skill_current.nowAppliedActiveSkill = currentSkill;
        // Splits the levels back out: 0-3 go to the active list and 4-7 to the passive list.
        for(int i = 0; i < 8; ++i)
        {
            if(i < 4)
                DataManager_MainScene.current.Skill_current.activeSkill_level[i] = skill_currentLevel[i];
            else
                DataManager_MainScene.current.Skill_current.passiveSkill_level[i-4] = skill_currentLevel[i];
        }
        DataManager_MainScene.current.Save();
    }

    public void Print_advice()
    {
        // advice_num is static, so the rotation continues when this scene reloads. It wraps at the
        // end: with 3 tips it shows 0, 1, 2, 0.
        if (advice_num >= advice_string.Length)
            advice_num = 0;
        
        advice_text.text = advice_string[advice_num++];
    }

    public void Execute_soulBall_purchase(int num)
    {
        // Adds the purchased balls and saves immediately.
        soulBall_currentNum += num;
        soulBall_currentNum_text.text = soulBall_currentNum.ToString();
        Synchronize_data();
    }
}
