/*
 * Brings one boss at each seal from the second on (none in the tutorial), chosen by relative odds,
 * at a random walkable place of the town, and shuts the other seals while it lives; catching it
 * lights them again unless the disaster has begun. Boss types: 0 fire, 1 water, 2 plague, 3 evil,
 * the order of UIManager_PlayScene.Synchronize_boss_appear and of the message pairs 2t, 2t + 1.
 * The boss_* fields are filled by ObjectPoolManager.
 */
using UnityEngine;

public class BossManager : MonoBehaviour {
    public static BossManager current;

    public Boss_Evil boss_evil;
    public Boss_Fire boss_fire;
    public Boss_Plague boss_plague;
    public Boss_Water boss_water;

    /// <summary>
    /// Levels add to the town's level when a boss comes; odds are relative weights. Artifacts 13
    /// to 16 raise both.
    /// </summary>
    private int boss_fire_level = 1, boss_water_level = 1, boss_plague_level = 1, boss_evil_level = 1;
    private int boss_fire_prob = 25, boss_water_prob = 25, boss_plague_prob = 25, boss_evil_prob = 25;

    /// <summary>
    /// The type of the boss now out; there is one at a time, since the seals stay shut until it
    /// is caught.
    /// </summary>
    private int boss_type;

    void Awake()
    {
        current = this;
    }

    #region Accesors
    public int Boss_Fire_Level { get { return boss_fire_level; } set { boss_fire_level = value; } }
    public int Boss_Water_Level { get { return boss_water_level; } set { boss_water_level = value; } }
    public int Boss_Plague_Level { get { return boss_plague_level; } set { boss_plague_level = value; } }
    public int Boss_Evil_Level { get { return boss_evil_level; } set { boss_evil_level = value; } }
    public int Boss_Fire_Prob { get { return boss_fire_prob; } set { boss_fire_prob = value; } }
    public int Boss_Water_Prob { get { return boss_water_prob; } set { boss_water_prob = value; } }
    public int Boss_Plague_Prob { get { return boss_plague_prob; } set { boss_plague_prob = value; } }
    public int Boss_Evil_Prob { get { return boss_evil_prob; } set { boss_evil_prob = value; } }
    #endregion

    int decide_whichBoss()
    {
        int r = Random.Range(0, boss_fire_prob + boss_water_prob + boss_plague_prob + boss_evil_prob);
        if (r < boss_fire_prob) return 0;
        else if (r < boss_fire_prob + boss_water_prob) return 1;
        else if (r < boss_fire_prob + boss_water_prob + boss_plague_prob) return 2;
        else return 3;
    }

    /// <summary>
    /// The larger the town, the stronger the boss: its level is the town's level plus what
    /// artifacts added to that type.
    /// </summary>
    public void Boss_spawn(int crack_num)
    {
        if (MapManager.current.Society_level < 2 || TutorialManager_PlayScene.ifTutorial)
        {
            return;
        }
        boss_type = decide_whichBoss();
        int layer = (int)LAYERS.BOSS_FIRE, level = boss_fire_level;
        switch (boss_type)
        {
            case 1:
                layer = (int)LAYERS.BOSS_WATER; level = boss_water_level;
                break;
            case 2:
                layer = (int)LAYERS.BOSS_PLAGUE; level = boss_plague_level;
                break;
            case 3:
                layer = (int)LAYERS.BOSS_EVIL; level = boss_evil_level;
                break;
        }
        GameObject boss = ObjectPoolManager.current.GetObject(layer);
        boss.transform.position = AstarManager.current.getRandomNode().WorldPosition;
        boss.SetActive(true);
        boss.GetComponent<Boss>().Activate(MapManager.current.Society_level + level - 1);

        CrackDeactivate();
        UIManager_PlayScene.current.Synchronize_boss_appear(boss_type);
        UIManager_PlayScene.current.Print_message(2 * boss_type);
        UIManager_PlayScene.current.Print_message(2 * boss_type + 1);
    }

    public void CrackDeactivate()
    {
        Crack[] cracks = MapManager.current.getCracks;
        for (int i = 0; i < cracks.Length; i++)
        {
            cracks[i].toNoOpenAble();
        }
    }

    /// <summary>
    /// Called by each boss's Deactivate when the reaper catches it.
    /// </summary>
    public void CrackReactivate()
    {
        if (EndingManager.current.notend)
        {
            Crack[] cracks = MapManager.current.getCracks;
            foreach (int opened in MapManager.current.Cracks_opened)
            {
                foreach (int next in cracks[opened].ConnectedCracks)
                {
                    cracks[next].toOpenAble();
                }
            }
        }
        switch (boss_type)
        {
            case 0:
                ChallengeManager.current.Add_fire_challenge();
                break;
            case 1:
                ChallengeManager.current.Add_water_challenge();
                break;
            case 2:
                ChallengeManager.current.Add_plague_challenge();
                break;
            case 3:
                ChallengeManager.current.Add_evil_challenge();
                break;
        }
    }
}
