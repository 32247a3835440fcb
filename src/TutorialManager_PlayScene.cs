/*
 * Tracks tutorial progress as a step counter, curaction. It advances only when the static
 * ifTutorial flag is set and CheckAction receives exactly the current step, and each advance tells
 * TutorialPlot_PlayScene to act. When the tutorial is on, Start overrides spirit and couple
 * probabilities on SpiritManager and HGManager.
 */
using UnityEngine;

public class TutorialManager_PlayScene : MonoBehaviour {
    public static TutorialManager_PlayScene current;
    public static bool ifTutorial=false;

    private int curaction;

    // The tutorial step that a spirit spawn completes; the other steps are checked by number.
    public enum Action { spawnSpirit = 2 }

    void Awake () {
        current = this;
	}
	
	// Use this for initialization
	void Start () {
		if(ifTutorial)
        {
            setTutorialValue();
        }
	}

    public void setTutorialValue()
    {
        SpiritManager.current.Fire_Prob = 0;    
        SpiritManager.current.Water_Prob = 0;    
        SpiritManager.current.Plague_Prob = 0;    
        SpiritManager.current.Evil_Prob = 100;    
        SpiritManager.current.Evil_KillProb = 0;
       
        HGManager.current.CoupleProb = 100;  
    }

    public void CheckPopulation()
    {
        // Steps are reported in order; for example, pop 30 at curaction 1 advances once to 2, and
        // then neither 6 nor 8 matches.
        int pop = InterfaceManager.current.Male_num + InterfaceManager.current.Female_num;
        if (pop >= 1)
        {
            CheckAction(1);
        }

        if (pop >= 17)
        {
            CheckAction(6);
        }

        if (pop >= 30)
        {
            CheckAction(8);
        }
    }

    public int CurAction
    {
        set
        {
            curaction = value;
        }
        get
        {
            return curaction;
        }
    }

    public void CheckAction(int action)
    {
        if (!ifTutorial)
        {
            return;
        }

        // A step reported out of order is ignored: with curaction 3, CheckAction(4) does nothing
        // and CheckAction(3) moves it to 4.
        if(action == curaction)
        {
            curaction++;
            TutorialPlot_PlayScene.current.Act();
        }
    }

}
