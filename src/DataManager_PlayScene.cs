/*
 * Connects the binary save file data.dat in persistentDataPath with the play scene. Start loads
 * the saved bottle, skin, skill and item into the managers, then initialises buffs and builds the
 * map. Save rereads the file, folds this run's results into the loaded records and rewrites the
 * whole file through Overwrite. Load and Save both do nothing when the file is absent, so this
 * class never creates it through its public calls.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class DataManager_PlayScene : MonoBehaviour
{

    public static DataManager_PlayScene current;

    private SoulBottle soulBottle_current;
    private SoulBall soulBall_current;
    private Inventory inventory_current;
    private CharacterSkin characterSkin_current;
    private Skill skill_current;
    private HighScores highScores_current;
    private Challenge challenges_current;

    void Awake()
    {
        current = this;
    }
    // Use this for initialization
    void Start()
    {
        // Load runs before BuffManager.Initialize and FirstCreateMap, so item effects such as
        // MapManager.ApplyItem are already set when the map is built.
        Load();
        BuffManager.current.Initialize();
        MapManager.current.FirstCreateMap();
    }

    public void Load()
    {
        if (File.Exists(Application.persistentDataPath + "/data.dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            using FileStream file = File.Open(Application.persistentDataPath + "/data.dat", FileMode.Open);
            SaveData data = (SaveData)bf.Deserialize(file);
            
            SoulBottle bottle = data.soulBottle_saveData;
            InterfaceManager.current.Init_soulBottle(bottle.soulBottle_level, bottle.soulBottle_stack, bottle.soulBottle_max);
            CharacterSkin skin = data.characterSkin_saveData;
            ReaperManager.current.Init_skin(skin.nowAppliedSkin);
            Skill skill = data.skill_saveData;
            // Only the level of the currently applied active skill is passed, looked up by that
            // skill's index in activeSkill_level.
            ReaperManager.current.Init_skill(skill.passiveSkill_level, skill.nowAppliedActiveSkill, skill.activeSkill_level[skill.nowAppliedActiveSkill]);
            Inventory item = data.inventory_saveData;
            // Items 0 to 2 go to the Reaper, 3 to InterfaceManager and 4 to MapManager. Any other
            // value, including the 5 that Save writes, applies nothing.
            switch(item.nowAppliedItem)
            {
                case 0:         //검
                    ReaperManager.current.ApplyItem(item.nowAppliedItem);
                    break;
                case 1:         //허수아비
                    ReaperManager.current.ApplyItem(item.nowAppliedItem);
                    break;
                case 2:         //소환부적
                    ReaperManager.current.ApplyItem(item.nowAppliedItem);
                    break;
                case 3:         //인형
                    InterfaceManager.current.ApplyItem();
                    break;
                case 4:         //처용무면
                    MapManager.current.ApplyItem();
                    break;
            }
            file.Close();
        }
    }

    public void Save()
    {
        if (File.Exists(Application.persistentDataPath + "/data.dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            using FileStream file = File.Open(Application.persistentDataPath + "/data.dat", FileMode.Open);
            // Records are reread from disk so that data this scene never changes, such as skins
            // and skills, is written back as it was.
            SaveData data = (SaveData)bf.Deserialize(file);
            this.soulBottle_current = data.soulBottle_saveData;
            this.soulBall_current = data.soulBall_saveData;
            this.inventory_current = data.inventory_saveData;
            this.characterSkin_current = data.characterSkin_saveData;
            this.skill_current = data.skill_saveData;
            this.highScores_current = data.highScores_saveData;
            this.challenges_current = data.challenge_saveData;

            // The applied item becomes 5, which Load's switch has no case for, so an applied item
            // affects a single run.
            inventory_current.nowAppliedItem = 5;
            Debug.Log(soulBall_current.soulBall_num + " 1st");
		    // Caught gold is added to the soul ball count only when AdsManager reports seeAd.
		    if(AdsManager.current.seeAd){soulBall_current.soulBall_num += EndingManager.current.gold_catch;}
            highScores_current.setNewRecord(EndingManager.current.score, EndingManager.current.date);
            // The stored stack is replaced with the in-game value, which InterfaceManager keeps
            // capped at the bottle maximum.
            soulBottle_current.soulBottle_stack = InterfaceManager.current.SoulBottle_stack;
            ChallengeManager.current.Synchronize_data(this.challenges_current);
            file.Close();

            Overwrite();
        }
    }
    
    private void Overwrite()
    {
        BinaryFormatter bf = new BinaryFormatter();
        // File.Create truncates the existing file, so every SaveData field must be assigned here
        // or it is lost. languageCode comes from LanguageManager, not from the old file.
        FileStream file = File.Create(Application.persistentDataPath + "/data.dat");
        SaveData data = new SaveData();
        data.soulBottle_saveData = this.soulBottle_current;
        data.soulBall_saveData = this.soulBall_current;
        data.inventory_saveData = this.inventory_current;
        data.characterSkin_saveData = this.characterSkin_current;
        data.skill_saveData = this.skill_current;
        data.highScores_saveData = this.highScores_current;
        data.challenge_saveData = this.challenges_current;
        data.languageCode = LanguageManager.languagecode;
        bf.Serialize(file, data);
        file.Close();
    }
}
