/*
 * Tracks run statistics and decides how a run ends. CheckEnding_PeopleBorn and
 * CheckEnding_PeopleDie are the entry points, and Crack.Open calls the latter. EndingCheck
 * compares the population with per-level bounds and shows warnings near them. Too many humans
 * leads to EndingStart, which clears notend and releases the spirits. Too few leads to End_game,
 * except at or above the level limit, where FinalImpact first grows the Reaper's consume radius.
 * End_game computes the score once and starts the fade-out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EndingManager : MonoBehaviour 
{

    public static EndingManager current;
    void Awake()
    {
        current = this;
    }

    public GameObject PauseButton;
    public GameObject SkillButton;
    public GameObject ReaperSlow;
    public GameObject effect_shockWave;
    public int population_cumulative, population_most, soul_eat, gold_catch;
    public int score;
    public string date;
    public bool final = false;
    /// <summary>
    /// Cleared by EndingStart or End_game; other scripts check it to stop gameplay actions.
    /// </summary>
    public bool notend = true;
    public EndingCheck Check = new EndingCheck();
    /// <summary>
    /// Guards End_game so the score, date and fade-out happen once.
    /// </summary>
    private bool reallyEnd = false;

    public void Change_population_cumulative()
    {
        population_cumulative ++;
    }

    public void Change_population_most(int num)
    {
        // Keeps the highest population passed in.
        if(num>population_most)
        {
            population_most = num;
        }
    }

    public void Change_soul_eat(int num)
    {
        soul_eat +=num;
    }
    public void Change_gold_catch()
    {
        gold_catch++;
    }

    public void EndingStart()
    {
        if(TutorialManager_PlayScene.ifTutorial){return;}       //사실 이곳이 아니어도 이벤트들은 잘 실행은 됨.

        // Calls after the first are ignored.
        if(!notend){return;}

        UIManager_PlayScene.current.Print_message((int)message.humanTooMany);
        notend = false;
        PauseButton.SetActive(false);
        SkillButton.SetActive(false);
        ReaperSlow.SetActive(false);
        HGManager.current.Resist_Evil = 0;
        HGManager.current.Resist_Plague = 0;
        SpiritManager.current.WaitingTime = BuffManager.current.Spirit_WaitingTime.EternalMod(0, 0);
        SpiritManager.current.Speed = BuffManager.current.Spirit_Speed.EternalMod(0, 1.5f);
        SpiritManager.current.getCrackOpenedPos(MapManager.current.getCracks);
        SpiritManager.current.Stop();
        SpiritManager.current.SummonSpiritByCount();
        BossManager.current.CrackDeactivate();
        UIManager_PlayScene.current.warning_aud.enabled=false;
    }

    public void End_game()
    {
        if(reallyEnd){return;}
        reallyEnd = true;

        ReaperManager.current.getReaper.Consume.enabled = false;
        notend = false;
        int mapLevel = MapManager.current.Society_level;
        // Score is level times (souls eaten plus humans ever born) times (1 + peak / HumanMax[9]),
        // where HumanMax[9] is 150. Level 6 with 40 souls, 60 born and a peak of 75 gives 6 × 100
        // × 1.5 = 900.
        score = (int)((mapLevel * (float)(soul_eat + population_cumulative)) * (1.0f + (float)population_most/Check.getHumanMax[9]));
        date = DateTime.Now.ToString();

        StartCoroutine(UIManager_PlayScene.current.effect_fadeOut());
        ChallengeManager.current.Synchronize_challenge();
    }

    public void CheckEnding_PeopleDie()
    {
        // Out_LowerBound is evaluated first, so its warnings still show when the other conditions
        // skip the ending.
        if(Check.Out_LowerBound(MapManager.current.Society_level) && !reallyEnd && !final){
            // At or above Society_level_levelLimit, reaching the minimum sets final, which
            // Synchronize_data reports as challenge 0, and runs FinalImpact instead of ending
            // immediately.
            if(MapManager.current.Society_level>=MapManager.current.Society_level_levelLimit)
            {
                final = true;
                FinalImpact();
            }
            else
            {
                End_game();
            }
        }
    }

    public void CheckEnding_PeopleBorn()
    {
        if(Check.Out_UpperBound(MapManager.current.Society_level))
        {
            EndingStart();
        }
    }

    public int getHumanMax(int societyLv)
    {
        // societyLv is 1-based, so valid levels are 1 to 10.
        return Check.getHumanMax[societyLv-1];
    }
    public int getHumanMin(int societyLv)
    {
        return Check.getHumanMin[societyLv-1];
    }

    public void FinalImpact()
    {
        SpiritManager.current.Stop();
        effect_shockWave.transform.position = ReaperManager.current.transform.position;
        effect_shockWave.SetActive(true);
        StartCoroutine(Anhiliation());
    }

    private IEnumerator Anhiliation()
    {
        // The consume collider grows from 0 by 30 units per second up to 60, about two seconds,
        // before End_game runs and disables it.
        CircleCollider2D col = ReaperManager.current.getReaper.Consume;
        col.radius = 0;
        float radius = col.radius;

        yield return null;

        while(radius<60)
        {
            radius+=Time.deltaTime * 30;
            col.radius = (radius);
            yield return null;
        }
        yield return null;
        End_game();
    }


    public class EndingCheck{
        /// <summary>
        /// Index level-1 holds the bounds for society levels 1 to 10.
        /// </summary>
        private int[] HumanMax = new int[10];
        private int[] HumanMin = new int[10];
        public EndingCheck(){
            HumanMax[0] = 20; HumanMax[1] = 32; HumanMax[2] = 45; 
            HumanMax[3] = 59; HumanMax[4] = 73; HumanMax[5] = 87;
            HumanMax[6] = 102; HumanMax[7] = 117; HumanMax[8] = 133;
            HumanMax[9] = 150;
            
            HumanMin[0] = 7; HumanMin[1] = 12; HumanMin[2] = 17; 
            HumanMin[3] = 23; HumanMin[4] = 29; HumanMin[5] = 36;
            HumanMin[6] = 43; HumanMin[7] = 51; HumanMin[8] = 60;
            HumanMin[9] = 70;
        }

        public int[] getHumanMax{get{return HumanMax;}}
        public int[] getHumanMin{get{return HumanMin;}}
        public bool Out_UpperBound(int level){
            int total = InterfaceManager.current.Population_num;
            if(total>=HumanMax[level-1]){return true;}

            // This uses integer math: at level 1, 20*85/100 = 17, so exactly 17 humans prints
            // message 10 and sets the upper warning. The warnings fire only on exact equality, so
            // a count that jumps past the value skips them.
            int warningOption = HumanMax[level-1] * 85 /100;
            if(total == warningOption)
            {
                UIManager_PlayScene.current.Print_message(10);
                UIManager_PlayScene.current.Set_Warning(true, true);
            }
            else if(total<warningOption)
            {
                // Below that, the warning clears at HumanMin*11/10+2 plus one; at level 1,
                // 7*11/10+2 = 9, so at 10 humans.
                warningOption = HumanMin[level-1] * 11 / 10 + 2;
                if(total == warningOption+1)
                {
                    UIManager_PlayScene.current.Set_Warning(false, false);
                }
            }

            return false;
        }
        public bool Out_LowerBound(int level){
            int total = InterfaceManager.current.Population_num;
            if(total<=HumanMin[level-1]){return true;}

            // This mirrors the upper check. At level 1 the low warning fires at exactly 9 humans,
            // and 16 humans, one below 17, calls Set_Warning(true, false).
            int warningOption = HumanMin[level-1] * 11 / 10 + 2;
            if(total == warningOption)
            {
                UIManager_PlayScene.current.Print_message(11);
                UIManager_PlayScene.current.Set_Warning(false, true);
            }
            else if(total>warningOption)
            {
                warningOption = HumanMax[level-1] * 85 /100;
                if(total == warningOption-1)
                {
                    UIManager_PlayScene.current.Set_Warning(true, false);
                }
            }

            return false;
        }
    }
        
}
