/*
 * Keeps the player's progress as seven serializable objects plus a language code, held by a
 * scene-wide singleton and stored in one binary file. Awake publishes the instance, then Start
 * calls Load and initializes the UI manager. Load deserializes data.dat through a binder that
 * admits only the save classes and the collection types they contain. When no file exists, Load
 * builds defaults and saves them at once. Save packs the same references into a SaveData object
 * and overwrites the file. Challenge derives each task's objective and reward from its current
 * level, and HighScores keeps a three-place table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class DataManager_MainScene : MonoBehaviour
{
    // Singleton Instance
    public static DataManager_MainScene current;

    // 소울병, 기본스톤, 개수
    SoulBottle soulBottle_current;
    /// <summary>
    /// Getter only; within this class the object is replaced only by Load, so callers change its
    /// fields in place and Save persists those changes.
    /// </summary>
    public SoulBottle SoulBottle_current { get { return soulBottle_current; } }
    
    // 소울의 개수
    SoulBall soulBall_current;
    public SoulBall SoulBall_current { get { return soulBall_current; } }
    
    // 장비 장착
    Inventory inventory_current;
    public Inventory Inventory_current { get { return inventory_current; } }

    // 캐릭터 스킨
    CharacterSkin characterSkin_current;
    public CharacterSkin CharacterSkin_current { get { return characterSkin_current; } }

    // 스킬 장착 & 스킬 레벨
    Skill skill_current;
    public Skill Skill_current { get { return skill_current; } }

    // 기록
    HighScores highScores_current;
    public HighScores HighScores_current { get { return highScores_current; } }

    // 도전과제
    Challenge challenge_current;
    public Challenge Challenge_current { get { return challenge_current; } }

    void Awake()
    {
        // Set in Awake so other objects can reach the instance from their Start, which Unity runs
        // after the Awake calls of objects in the loaded scene.
        current = this;        
    }

    void Start()
    {
        System.GC.Collect();
        // Load runs before the UI manager's Initialize, so the seven *_current fields are set by
        // the time it is called.
        Load();
        UIManager_MainScene.current.Initialize();
    }
    
    public void Load()
    {
        // Whether this one file exists decides between reading the save and creating defaults.
        if(File.Exists(Application.persistentDataPath
                    + "/data.dat"))
        {
            BinaryFormatter bf 
                    = new BinaryFormatter();
            // Any type outside SaveDataBinder's list raises SerializationException, which
            // propagates out of Load.
            bf.Binder = new SaveDataBinder();
            using FileStream file = File.Open(Application.persistentDataPath
                            + "/data.dat", FileMode.Open);
            // BinaryFormatter restores fields directly without running constructors or field
            // initializers, so Challenge's private tables and every default value come from the
            // file.
            SaveData data = (SaveData)bf.Deserialize(file);
            soulBottle_current = data.soulBottle_saveData;        
            soulBall_current = data.soulBall_saveData;
            inventory_current = data.inventory_saveData;
            characterSkin_current = data.characterSkin_saveData;
            skill_current = data.skill_saveData;
            highScores_current = data.highScores_saveData;
            challenge_current = data.challenge_saveData;
            // The language code is a static on LanguageManager, so loading sets it for the whole
            // process, not just this scene.
            LanguageManager.languagecode = data.languageCode;            
            file.Close();
        } 
        else
        {
            soulBottle_current = new SoulBottle();
            soulBall_current = new SoulBall();
            inventory_current = new Inventory();
            characterSkin_current = new CharacterSkin();
            skill_current = new Skill();
            highScores_current = new HighScores();
            challenge_current = new Challenge();
            // Writing the defaults immediately means the next Load finds the file and takes the
            // read path.
            Save();
        }
    }

    /// <summary>
    /// File.Create truncates any existing data.dat, so each call replaces the whole save. The live
    /// objects are passed by reference into SaveData, not copied.
    /// </summary>
    public void Save()
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath
                            + "/data.dat");
        SaveData data = new SaveData();
        data.soulBottle_saveData = soulBottle_current;
        data.soulBall_saveData = soulBall_current;
        data.inventory_saveData = inventory_current;
        data.characterSkin_saveData = characterSkin_current;
        data.skill_saveData = skill_current;
        data.highScores_saveData = highScores_current;
        data.challenge_saveData = challenge_current;
        data.languageCode = LanguageManager.languagecode;        
        bf.Serialize(file, data);
        file.Close();
    }

    // 저장 데이터에 포함된 타입만 역직렬화 허용
    sealed class SaveDataBinder : SerializationBinder
    {
        /// <summary>
        /// Besides the save classes, these entries cover the field types inside them.
        /// List&lt;int&gt; is for Challenge.maxlevel, and int[] is for the skill, challenge and
        /// record arrays. bool[] is for skins and openReward, and string[] is for HighScores.date.
        /// A new field of any other type must be added here, or loading fails.
        /// </summary>
        static readonly HashSet<Type> allowedTypes = new HashSet<Type>
        {
            typeof(SaveData),
            typeof(SoulBottle),
            typeof(SoulBall),
            typeof(Inventory),
            typeof(CharacterSkin),
            typeof(Skill),
            typeof(HighScores),
            typeof(Challenge),
            typeof(List<int>),
            typeof(int[]),
            typeof(bool[]),
            typeof(string[])
        };

        public override Type BindToType(string assemblyName, string typeName)
        {
            // throwOnError is false, so an unknown name yields null and is rejected by the same
            // check as a known but unlisted type.
            Type type = Type.GetType(typeName + ", " + assemblyName, false);
            if(type == null || !allowedTypes.Contains(type))
                throw new SerializationException("Unexpected type in save data: " + typeName);
            return type;
        }
    }
}

[Serializable]
public class SoulBottle
{
    public int soulBottle_stack = 0;
    public int soulBottle_level = 1;
    public int soulBottle_max = 800;
    public int soulBottle_maxlevel = 5;
}

[Serializable]
public class SoulBall
{
    public int soulBall_num = 0;
}

[Serializable]
public class Inventory
{
    // 처음에는 포트퐁
    public int nowAppliedItem = 5;    
}

[Serializable]
public class CharacterSkin
{
    public int nowAppliedSkin = 0;
    public bool[] skins = new bool[1];
}

[Serializable]
public class Skill
{
    public int nowAppliedActiveSkill = 0;
    public int[] passiveSkill_level = new int[4];
    public int[] activeSkill_level = new int[4];

    /// <summary>
    /// Every passive and active skill starts at level 1 instead of the array default 0.
    /// </summary>
    public Skill()
    {
        for(int i = 0; i < 4; ++i)
        {
            passiveSkill_level[i] = 1; 
            activeSkill_level[i] = 1; 
        }
    }
}

[Serializable]
public class Challenge
{
    /// <summary>
    /// curlevel, curcount, objective, reward and openReward are indexed by challenge code and share
    /// the length of maxlevel.
    /// </summary>
    public int[] curlevel;
    public int[] curcount;    
    List<int> maxlevel;    
    int[] reward;
    int[] objective;
    public bool[] openReward;
        
    /// <summary>
    /// maxlevel holds one entry per challenge code, fourteen in all. Each entry is the level at
    /// which JudgeClear stops counting and isAllCleared becomes true.
    /// </summary>
    public Challenge()
    {
        maxlevel = new List<int>();
        maxlevel.Add(1);
        maxlevel.Add(1);
        maxlevel.Add(1);
        maxlevel.Add(5);
        maxlevel.Add(3);        
        // 7 ~ 10은 보스 스테이지 생존
        maxlevel.Add(5);
        maxlevel.Add(5);
        maxlevel.Add(5);
        maxlevel.Add(5);
        maxlevel.Add(5);
        maxlevel.Add(5);
        maxlevel.Add(1);
        maxlevel.Add(5);
        maxlevel.Add(4);

        // A new entry in maxlevel also needs cases in setObjective and setReward. Otherwise its
        // objective stays 0, and JudgeClear opens its reward on the first update.
        curlevel = new int[maxlevel.Count];
        curcount = new int[maxlevel.Count];
        objective = new int[maxlevel.Count];
        reward = new int[maxlevel.Count];
        openReward = new bool[maxlevel.Count];

        for(int i = 0; i < curlevel.Length; ++i)
        {
            curlevel[i] = 0;
            curcount[i] = 0;
            openReward[i] = false;
        }        

        // 출석 보상은 초기부터 활성화
        curcount[13] = 1;                
        // Runs after curlevel is zeroed, because both the objective and reward formulas read the
        // current level.
        setAll();
    }
    
    public List<int> MaxLevel { get { return maxlevel; } }
    public int[] Objective { get { return objective; } }    
    public int[] Reward { get { return reward; } }

    public void setAll()
    {
        // 목표값 설정
        setAllObjects();
        // 보상값 설정
        setAllRewards();        
    }

    private void setAllObjects()
    {
        for(int i = 0; i < maxlevel.Count; ++i)
        {
            setObjective(i);
        }
    }

    private void setAllRewards()
    {
        for(int i = 0; i < maxlevel.Count; ++i)
        {
            setReward(i);
        }        
    }

    // 클리어 확인
    public void JudgeClear(int code, int count = -1, int newcount = -1)
    {
        // 마지막 레벨일때
        if(curlevel[code] >= maxlevel[code])
            return;

        // 갱신이 필요할 때
        if(count >= 0 || newcount >= 0)
        {            
            // 잠시 0을 카운트
            if(count == 0 && newcount >= 0)
            {
                // A count of 0 with a non-negative newcount adds to the tally, e.g. a tally of 3
                // and JudgeClear(code, 0, 4) gives 7.
                curcount[code] += newcount;
            }
            else            
            {
                // Any other update replaces the tally, e.g. JudgeClear(code, 10) sets it to 10.
                curcount[code] = count;
            }
        }
        else
        {
            // With no arguments the tally grows by one.
            curcount[code]++;
        }

        // 보상 개방
        if(curcount[code] >= objective[code])
        {
            // The flag stays set until setNewObject advances the level; later calls keep changing
            // curcount until then.
            openReward[code] = true;
        }
        else if(code == 12)
        {
            // For code 12, a tally still below the objective after any update resets to 0. For
            // example, with an objective of 15, a tally of 10 drops back to 0, so only an update
            // reaching 15 at once opens the reward.
            curcount[code] = 0;
        }
    }
    
    // 클리어 보상 체크
    public void setNewObject(int code)
    {        
        // Advances one level, clears the reward flag and recomputes objective and reward for the
        // new level. curcount is left as is, so a tally already past the new objective opens the
        // reward on the next JudgeClear.
        if(curlevel[code] < maxlevel[code])
        {
            curlevel[code]++;
            openReward[code] = false;
            // 목표치 셋업
            setObjective(code);
            // 도전과제 보상 셋업
            setReward(code);
        }            
    }

    private void setObjective(int code)
    {        
        // Codes 5 to 10 take objectives from fixed per-level tables, and the rest use the base,
        // increment and ratio formula. An unlisted code changes nothing.
        switch(code)
        {
            case 0:
                setObjectiveValue(code, 1, 0, 1f);
            break;
            case 1:
                setObjectiveValue(code, 1, 0, 1f);
            break;
            case 2:
                setObjectiveValue(code, 1, 0, 1f);
            break;
            case 3:
                setObjectiveValue(code, 50, 75, 2f);
            break;
            case 4:
                setObjectiveValue(code, 5, 10, 2f);
            break;
            case 5:
                setSoulStackChallenge();
            break;
            // 보스(도전 과제와 생존 카운트는 다를 수 있음)
            case 6:
                setBossStackChallenge(code);
            break;
            case 7:
                setBossStackChallenge(code);
            break;
            case 8:
                setBossStackChallenge(code);
            break;
            case 9:
                setBossStackChallenge(code);
            break;
            case 10:
                setBottleChallenge();
            break;
            case 11:
                setObjectiveValue(code, 1, 0, 1f);
            break;
            case 12:
                setObjectiveValue(code, 15, 5, 2f);
            break;
            case 13:
                setObjectiveValue(code, 2, 1, 1f);
            break;
        }
    }

    private void setBottleChallenge()
    {
        // Only levels 0 to 4 have values, e.g. level 2 gives 9000. At level 5, reached when this
        // task is fully cleared, no case matches and the previous objective stays. The soul stack
        // and boss tables behave the same way.
        switch(curlevel[10])
        {
            case 0:
                setObjectiveValue(10, 800, 0, 1);
            break;
            case 1:
                setObjectiveValue(10, 3000, 0, 1);
            break;
            case 2:
                setObjectiveValue(10, 9000, 0, 1);
            break;
            case 3:
                setObjectiveValue(10, 15000, 0, 1);
            break;
            case 4:
                setObjectiveValue(10, 30000, 0, 1);
            break;
        }
    }

    private void setSoulStackChallenge()
    {
        switch(curlevel[5])
        {
            case 0:
                setObjectiveValue(5, 1000, 0, 1);
            break;
            case 1:
                setObjectiveValue(5, 9000, 0, 1);
            break;
            case 2:
                setObjectiveValue(5, 25000, 0, 1);
            break;
            case 3:
                setObjectiveValue(5, 55000, 0, 1);
            break;
            case 4:
                setObjectiveValue(5, 100000, 0, 1);
            break;
        }
    }

    private void setBossStackChallenge(int code)
    {
        // Codes 6 to 9 share this table, each indexed by its own level, e.g. level 3 gives 75.
        switch(curlevel[code])
        {
            case 0:
                setObjectiveValue(code, 5, 0, 1);
            break;
            case 1:
                setObjectiveValue(code, 15, 0, 1);
            break;
            case 2:
                setObjectiveValue(code, 30, 0, 1);
            break;
            case 3:
                setObjectiveValue(code, 75, 0, 1);
            break;
            case 4:
                setObjectiveValue(code, 150, 0, 1);
            break;
        }
    }

    private void setSoulBallChallenge()
    {
        switch(curlevel[12])
        {
            case 0:
                setObjectiveValue(12, 15, 0, 1);
            break;
            case 1:
                setObjectiveValue(12, 50, 0, 1);
            break;
            case 2:
                setObjectiveValue(12, 150, 0, 1);
            break;
            case 3:
                setObjectiveValue(12, 250, 0, 1);
            break;
            case 4:
                setObjectiveValue(12, 500, 0, 1);
            break;
        }
    }

    private void setReward(int code)
    {
        switch(code)
        {
            case 0:
                setRewardValue(code, 60, 0f, 1f);
            break;
            case 1:
                setRewardValue(code, 50, 0f, 1f);
            break;
            case 2:
                setRewardValue(code, 50, 0f, 1f);
            break;
            case 3:
                setRewardValue(code, 1, 2f, 1.5f);
            break;
            case 4:
                setRewardValue(code, 3, 1f, 1.5f);
            break;
            case 5:
                setRewardValue(code, 1, 1.2f, 1.4f);
            break;
            case 6:
                setRewardValue(code, 1, 0.7f, 1.4f);
            break;
            case 7:
                setRewardValue(code, 1, 0.7f, 1.4f);
            break;
            case 8:
                setRewardValue(code, 1, 0.7f, 1.4f);
            break;
            case 9:
                setRewardValue(code, 1, 0.7f, 1.4f);
            break;
            case 10:
                setRewardValue(code, 3, 0f, 1.5f);
            break;
            case 11:
                setRewardValue(code, 50, 0f, 1f);
            break;
            case 12:
                setRewardValue(code, 3, 0f, 1.5f);
            break;
            case 13:
                setRewardValue(code, 3, 2f, 1.5f);
            break;
        }
    }

    private void setObjectiveValue(int code, int basicvalue, int increment, float ratio)
    {
        // The objective is base plus increment times level, then multiplied by ratio once per
        // level, truncating each time. For code 3 at level 2: 50 + 75 * 2 = 200, then 400, then
        // 800.
        objective[code] = basicvalue + (increment * curlevel[code]);
        for(int i = 0; i < curlevel[code]; ++i)
        {
            objective[code] = (int)(objective[code] * ratio);            
        }
    }

    private void setRewardValue(int code, int basicvalue, float increment, float ratio)
    {
        // Rewards use the same scheme, and truncation can hold small values flat. For code 6 at
        // level 2: 1 + (int)1.4 = 2, then (int)2.8 = 2, twice. For code 3 at level 2: 5, then 7,
        // then 10.
        reward[code] = basicvalue + (int)(increment * curlevel[code]);
        for(int i = 0; i < curlevel[code]; ++i)
        {
            reward[code] = (int)(reward[code] * ratio);            
        }
    }

    public bool isAllCleared(int code)
    {
        // True once the level reaches the code's maxlevel entry, the same test JudgeClear uses to
        // ignore further updates.
        return maxlevel[code] <= curlevel[code];
    }
}

[Serializable]
public class HighScores
{
    // 점수
    public int[] record  = new int[3];
    // 날짜
    public string[] date  = new string[3];

    /// <summary>
    /// date entries stay null until a record fills them.
    /// </summary>
    public HighScores()
    {
        record[0] = 0;
        record[1] = 0;
        record[2] = 0;        
    }

    /// <summary>
    /// Keeps the three best scores in descending order, with their dates moved alongside. A score
    /// must be strictly higher to displace an entry. For [100, 80, 50], a 90 gives [100, 90, 80]
    /// and an 80 gives [100, 80, 80]. A 50 changes nothing and returns false.
    /// </summary>
    public bool setNewRecord(int newrecord, string newdate)
    {
        // 1등 달성
        if(record[0] < newrecord)
        {    
            // Shifts from the bottom up, so each old value is copied before it is overwritten.
            record[2] = record[1];     
            record[1] = record[0];     
            record[0] = newrecord;

            date[2] = date[1];     
            date[1] = date[0];     
            date[0] = newdate;
            return true;
        }
        else if(record[1] < newrecord)
        {    
            record[2] = record[1];     
            record[1] = newrecord;            

            date[2] = date[1];     
            date[1] = newdate;            
            return true;
        }
        else if(record[2] < newrecord)
        {
            record[2] = newrecord;
            date[2] = newdate;            
            return true;
        }
        else return false;
    }
}

/// <summary>
/// Root object written to data.dat; a new field here needs matching lines in both Load and Save.
/// </summary>
[Serializable]
class SaveData
{
    // 게임 데이터
    public SoulBottle soulBottle_saveData;
    public SoulBall soulBall_saveData;

    // 아이템 
    public Inventory inventory_saveData;

    // 스킨
    public CharacterSkin characterSkin_saveData;

    // 스킬 
    public Skill skill_saveData;

    // 기록
    public HighScores highScores_saveData;

    // 도전과제
    public Challenge challenge_saveData;

    // 언어
    public int languageCode;
}
