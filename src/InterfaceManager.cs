/*
 * Holds the live counts the play UI shows: males, females, houses and the soul bottle. Each change
 * goes through a method that also refreshes the matching UIManager_PlayScene element. Additions
 * also feed EndingManager and ChallengeManager statistics. Init_soulBottle is called by the save
 * loader before play, and bottle additions are capped at soulBottle_max.
 */
using UnityEngine;

public class InterfaceManager : MonoBehaviour {

    public static InterfaceManager current;
    void Awake()
    {
        current = this;
    }

    public int Male_num { get { return this.male_num; } }
    public int Female_num { get { return this.female_num; } }
    /// <summary>
    /// Computed on every read, so it always matches the two counters.
    /// </summary>
    public int Population_num { get { return this.male_num + this.female_num; } }
    public int SoulBottle_stack { get { return this.soulBottle_stack; } }
    public int SoulBottle_max { get { return this.soulBottle_max; } }
    public int SoulBottle_level { get{return this.soulBottle_level;}}

    private int male_num;
    private int female_num;
    private int soulBottle_max = 100;
    private int soulBottle_stack;
    private int soulBottle_level = 1;
    private int added_soulBottle_stack = 1; //보스는 소울볼을 2배로 추가해준다.
    private int crack_num;
    private bool applyitem;
    private int house_num;

    public void Add_male_num()
    {
        male_num ++;
        UIManager_PlayScene.current.Synchronize_male();
        // Only births count toward cumulative population; the decrement methods leave it alone.
        EndingManager.current.Change_population_cumulative();
    }
    public void De_male_num()
    {
        male_num --;
        UIManager_PlayScene.current.Synchronize_male();
    }


    public void Add_female_num()
    {
        female_num++;
        UIManager_PlayScene.current.Synchronize_female();
        EndingManager.current.Change_population_cumulative();
    }
    
    public void De_female_num()
    {
        female_num --;
        UIManager_PlayScene.current.Synchronize_female();
    }

    public void Init_soulBottle(int level, int stack, int max){
        this.soulBottle_level = level;
        this.soulBottle_stack = stack;
        this.soulBottle_max = max;
        // level indexes soulBottle_inside directly, so it must be a valid index of that array.
        UIManager_PlayScene.current.currentBottle_inside.sprite = UIManager_PlayScene.current.soulBottle_inside[level];
        UIManager_PlayScene.current.Synchronize_soulBottle();
    }

    public void Add_soulBottle_stack()
    {
        int doubleChance;
        // The item raises the chance of a double from 5% to 25%. The integer Random.Range(0,100)
        // yields 0 to 99, so "< 25" covers exactly 25 outcomes.
        if(applyitem){doubleChance = 25;}
        else{doubleChance = 5;}

        int souls = 0;
        if (Random.Range(0, 100) < doubleChance ){
            souls = 2;
            }        
        else{
            souls = 1;}
        this.soulBottle_stack += souls;
        // EndingManager counts one eaten soul per call, while ChallengeManager receives the 1 or 2
        // souls added, counted before the cap is applied.
        EndingManager.current.Change_soul_eat(1);
        ChallengeManager.current.addSoulEat(souls);

        if (this.soulBottle_stack > this.soulBottle_max)
        {
            this.soulBottle_stack = this.soulBottle_max;
        }
        
        TutorialManager_PlayScene.current.CheckAction(5);
        UIManager_PlayScene.current.Synchronize_soulBottle();
    }
    
    public void Add_soulBottle_stack_boss(int parameter)
    {
        // A boss counts as 5 eaten souls. The bottle gains added_soulBottle_stack times parameter,
        // also counted for challenges before capping.
        EndingManager.current.Change_soul_eat(5);
        ChallengeManager.current.addSoulEat(added_soulBottle_stack * parameter);
        this.soulBottle_stack += (added_soulBottle_stack * parameter);
        if (this.soulBottle_stack > this.soulBottle_max)
        {
            this.soulBottle_stack = this.soulBottle_max;
        }
        UIManager_PlayScene.current.Synchronize_soulBottle();
    }

    public void ApplyItem(){
        applyitem = true;
    }

    public int House_num { get { return this.house_num; } }

    public void Change_house_num(bool added)
    {
        if (added)
        {
            house_num++;
            // Only built houses count toward the challenge; removing a house lowers just the live
            // count.
            ChallengeManager.current.Add_house_challenge();
        }
        else { house_num--; }
        UIManager_PlayScene.current.Synchronize_house();
    }
 
}
