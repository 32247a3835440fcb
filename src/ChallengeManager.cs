/*
 * Collects per-run challenge counters and writes them into a Challenge record at save time. The
 * Add_* methods and addSoulEat count during play. Synchronize_challenge has to run before
 * Synchronize_data; otherwise goldCatch stays 0 and the male and female flags stay false.
 */
using UnityEngine;

public class ChallengeManager : MonoBehaviour {
    
    public static ChallengeManager current;
    
    private bool male, female;
    private int house, goldCatch ,soulEat, water, fire, plague, evil, fulllevel;

    void Awake() 
    {
        current = this;

        soulEat = 0;
    }

    public void addSoulEat(int value)
    {
        soulEat += value;
    }

    public void Synchronize_challenge()
    {
        // male is set when no females remain, and female when no males remain. Neither flag is
        // ever cleared.
        if(InterfaceManager.current.Female_num<=0){male = true;}
        if(InterfaceManager.current.Male_num<=0){female = true;}
        goldCatch = EndingManager.current.gold_catch;
    }

    public void Synchronize_data(Challenge challenge)
    {
        // Indices 0 to 2 pass -1,-1 and are sent only when their flag is set. Indices 3 to 9 pass
        // 0 and a counter, and index 10 passes the current bottle stack and -1.
        if(EndingManager.current.final){challenge.JudgeClear(0, -1, -1);}
        if(male){challenge.JudgeClear(1, -1, -1);}
        if(female){challenge.JudgeClear(2, -1, -1);}
        challenge.JudgeClear(3, 0, house);
        challenge.JudgeClear(4, 0, goldCatch);
        challenge.JudgeClear(5, 0, soulEat);
        challenge.JudgeClear(6, 0, water);
        challenge.JudgeClear(7, 0, fire);
        challenge.JudgeClear(8, 0, plague);
        challenge.JudgeClear(9, 0, evil);
        Debug.Log(InterfaceManager.current.SoulBottle_stack);
        challenge.JudgeClear(10, InterfaceManager.current.SoulBottle_stack, -1);
    }

    public void Add_house_challenge()
    {
        this.house ++;
    }
    public void Add_water_challenge()
    {
        this.water ++;
    }
    public void Add_fire_challenge()
    {
        this.fire ++;
    }
    public void Add_plague_challenge()
    {
        this.plague ++;
    }
    public void Add_evil_challenge()
    {
        this.evil ++;
    }
}
