/*
 * Chooses which artifacts to offer and applies the permanent effect of a chosen one to the game's
 * stat managers. ArtifactsToReveal returns three artifact numbers: fixed ones during the tutorial,
 * otherwise three distinct random picks from 0 to 16. Apply_artifact_effect raises a stat through
 * its BuffManager buff object and writes the recomputed value back to the live stat. For spirit
 * and boss odds it adds to the field directly instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArtifactManager : MonoBehaviour
{
    public static ArtifactManager current;
    /// <summary>
    /// Lets the first tutorial reveal differ from later ones.
    /// </summary>
    private bool first_open = true;

    void Awake()
    {
        current = this;
    }

    public int[] ArtifactsToReveal()
    {
        // Unset slots stay 0, so in the tutorial slots 0 and 2 always hold artifact 0.
        int[] reveal_num = new int[3];
        if (TutorialManager_PlayScene.ifTutorial == true)
        {
            if (first_open == true)
            {
                first_open = false;
                reveal_num[1] = 7;
            }
            else
            {
                reveal_num[1] = 3;
            }
        }
        else
        {
            List<int> alldata = new List<int>();
            // The candidates are 0 to 16, matching the artifact branches in Apply_artifact_effect.
            for (int i = 0; i < 17; i++)
            {
                alldata.Add(i);
            }

            for (int i = 0; i < 3; i++)
            {
                // The upper bound shrinks along with the list, so x is always a valid index and no
                // number is drawn twice. Example: if x is 4 on the first pass, 4 is removed and
                // the second pass picks from the 16 values that remain.
                int x = Random.Range(0, 17 - i);
                reveal_num[i] = alldata[x];
                // Remove works by value, which finds the right entry because the list holds
                // distinct numbers.
                alldata.Remove(reveal_num[i]);
            }
        }

        return reveal_num;
    }

    /// <summary>
    /// Numbers outside 0 to 16 change nothing. EternalMod stores its change, so applying the same
    /// artifact again stacks: an origin of 50 with artifact 0 twice gives 55, then 60.
    /// BuffManager.Initialize must set the origins first; otherwise the original is 0, and artifact
    /// 0 would set GenderProb to 5.
    /// </summary>
    public void Apply_artifact_effect(int artifact_num)
    {
        #region human artifacts

        if (artifact_num == 0)//the best human
        {
            HGManager.current.GenderProb = BuffManager.current.Human_GenderProb.EternalMod(5);
        }
        else if (artifact_num == 1)//herogirl artifact
        {
            HGManager.current.GenderProb = BuffManager.current.Human_GenderProb.EternalMod(-5);
        }
        else if (artifact_num == 2)//sadman
        {
            HGManager.current.Resist_Plague = BuffManager.current.Human_ResistPlague.EternalMod(10);
            HGManager.current.Resist_Evil = BuffManager.current.Human_ResistEvil.EternalMod(10);
            // SpawnTime is an integer buff, so the 0.9 ratio is applied before truncating, and 5
            // becomes 4.
            SpiritManager.current.SpawnTime = BuffManager.current.Spirit_SpawnTime.EternalMod(0, 0.9f);
        }
        else if (artifact_num == 3)//happydog
        {
            // Ratios multiply across applications, so two of these artifacts give 1.44 times the
            // base speed.
            HGManager.current.Speed = BuffManager.current.Human_Speed.EternalMod(0, 1.2f);
        }

        #endregion

        #region manyhuman artifacts

        else if (artifact_num == 4)//light
        {
            Crack.OpenTime = BuffManager.current.Crack_OpenTime.EternalMod(0, 0.9f);
            Tile.RuinTime = BuffManager.current.Tiles_RuinTime.EternalMod(0, 1.1f);
        }
        else if (artifact_num == 5)//baewon
        {
            SpiritManager.current.WaitingTime = BuffManager.current.Spirit_WaitingTime.EternalMod(0, 0.9f);
        }
        else if (artifact_num == 6)//death
        {
            SpiritManager.current.Plague_InfectProb = BuffManager.current.Spirit_Plague_InfectProb.EternalMod(10);
            SpiritManager.current.Evil_KillProb = BuffManager.current.Spirit_Evil_KillProb.EternalMod(10);
            Tile.MakeChildSpan = BuffManager.current.Tiles_ChildSpan.EternalMod(0, 0.9f);
        }
        else if (artifact_num == 7)//song
        {
            Tile.MakeChildCount = BuffManager.current.Tiles_ChildCount.EternalMod(1);
        }
        else if (artifact_num == 8)//dream
        {
            HGManager.current.CoupleProb = BuffManager.current.Human_CoupleProb.EternalMod(0, 1.1f);
        }

        #endregion

        #region spirits artifacts and boss artifacts

        else if (artifact_num == 9)//fire
        {
            // These odds bypass BuffManager, so no buff object tracks them.
            SpiritManager.current.Fire_Prob += 10;
        }
        else if (artifact_num == 10)//water
        {
            SpiritManager.current.Water_Prob += 10;
        }
        else if (artifact_num == 11)//virus
        {
            SpiritManager.current.Plague_Prob += 10;
        }
        else if (artifact_num == 12)//ruin
        {
            SpiritManager.current.Evil_Prob += 10;
        }
        else if (artifact_num == 13)
        {
            BossManager.current.Boss_Fire_Level++;
            BossManager.current.Boss_Fire_Prob += 5;
        }
        else if (artifact_num == 14)//blue mana
        {
            BossManager.current.Boss_Water_Level++;
            BossManager.current.Boss_Water_Prob += 5;
        }
        else if (artifact_num == 15)//lonely black
        {
            BossManager.current.Boss_Plague_Level++;
            BossManager.current.Boss_Plague_Prob += 5;
        }
        else if (artifact_num == 16)//red heart
        {
            BossManager.current.Boss_Evil_Level++;
            BossManager.current.Boss_Evil_Prob += 5;
        }
        #endregion
    }
}
