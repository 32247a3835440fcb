/*
 * Runs the title scene. It sets the language code, picks a tip index for the main scene, shows the
 * logo canvas for six seconds, and then shows the title canvas with a fade-in and an endless
 * scrolling fog. A click counts only after the fade-in ends, and it fades the screen back to
 * opaque before the next scene is chosen. Whether the save file exists decides both where the
 * language comes from and whether the tutorial runs. In both cases scene 1 is loaded, and
 * LoadingManager.sceneNum carries the target.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TitleManager : MonoBehaviour {
    public GameObject canvas_logo;
    public GameObject canvas_title;
    public Image title_block;
    public RectTransform fogs;
    public RectTransform[] fog_rect;
    /// <summary>
    /// Set only when effect_brighten finishes and cleared first thing in effect_fadeOut, so clicks
    /// during either fade are ignored.
    /// </summary>
    private bool isMoveAble=false;
    public AudioClip efx_wind;

    private void Start()
    {
        ////Load language setting
        if (File.Exists(Application.persistentDataPath + "/data.dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            using FileStream file = File.Open(Application.persistentDataPath + "/data.dat", FileMode.Open);
            
            // Only languageCode is read from the deserialized SaveData.
            SaveData data = (SaveData)bf.Deserialize(file);
            LanguageManager.languagecode = data.languageCode;

            file.Close();
        }
        else
        {
            // English is the default, and the switch replaces it only for the four system
            // languages it lists.
            LanguageManager.languagecode = (int)LANGUAGECODE.ENG;
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Korean:
                    LanguageManager.languagecode = (int)LANGUAGECODE.KOR;
                    break;
                case SystemLanguage.English:
                    LanguageManager.languagecode = (int)LANGUAGECODE.ENG;
                    break;
                case SystemLanguage.ChineseSimplified:
                    LanguageManager.languagecode = (int)LANGUAGECODE.ZH_CN;
                    break;
                case SystemLanguage.ChineseTraditional:
                    LanguageManager.languagecode = (int)LANGUAGECODE.ZH_TW;
                    break;
                default:
                    break;
            }
        }

        ////Get tip for main scene
        UIManager_MainScene.advice_num = Random.Range(0, 42);

        ////Automatic change_scene timer
        Invoke("Change_canvas", 6);
    }

    private void Change_canvas()
    {
        // Looks up an object named Sound when this runs; it must exist and carry an AudioSource.
        AudioSource aud = GameObject.Find("Sound").GetComponent<AudioSource>();
        aud.clip = efx_wind;
        aud.Play();

        canvas_logo.SetActive(false);
        canvas_title.SetActive(true);
        StartCoroutine(effect_brighten());
        StartCoroutine(fogs_move());
    }

    private IEnumerator effect_brighten()
    {
        // Alpha drops by half of deltaTime each frame, so the block goes from opaque to clear in
        // about two seconds.
        Color col = title_block.color;
        float alpha = 1;

        while (alpha > 0)
        {
            alpha -= Time.deltaTime / 2;
            col.a = alpha;
            title_block.color = col;
            yield return null;
        }
        isMoveAble = true;
    }

    private IEnumerator effect_fadeOut()
    {
        isMoveAble = false;
        
        Color col = title_block.color;
        float alpha = 0;

        while (alpha < 1)
        {
            alpha += Time.deltaTime / 2;
            col.a = alpha;
            title_block.color = col;
            yield return null;
        }

        SceneMove();
    }

    private IEnumerator fogs_move()
    {
        int count = 0;
        float yPos=0;
        while (true)
        {
            Vector3 ori = fogs.localPosition;
            fogs.Translate(Vector3.down * Time.deltaTime * 50);
            // ori becomes the old position minus the new one, so yPos adds up how far the fog
            // group has moved down in local units.
            ori -= fogs.localPosition;
            yPos += ori.y;

            // After each 900 units of travel, the next panel in turn is lifted by 3600, four times
            // 900. With count cycling 0, 1, 2, 3, 0, the first lift moves fog_rect[0] and the
            // fifth moves it again, so fog_rect needs at least four entries.
            if (yPos >= 900)
            {
                fog_rect[count].localPosition += Vector3.up * 3600;
                if (count < 3)
                {
                    count++;
                }
                else
                {
                    count = 0;
                }
                // Reset to 0 instead of having 900 subtracted, so any overshoot from that frame is
                // dropped.
                yPos = 0;
            }

            yield return null;
        }
    }

    public void MoveToNextScene()
    {
        StartCoroutine(effect_fadeOut());
    }

    private void SceneMove()
    {
        if (File.Exists(Application.persistentDataPath + "/data.dat"))
        {
            TutorialManager_PlayScene.ifTutorial = false;
            LoadingManager.sceneNum = 2;
        }
        else
        {
            TutorialManager_PlayScene.ifTutorial = true;
            LoadingManager.sceneNum = 3;
        }
        SceneManager.LoadScene(1);
    }

    private void Update()
    {
        if (isMoveAble)
        {
            // Only one fade can start, because effect_fadeOut clears isMoveAble in its first step.
            if (Input.GetMouseButtonDown(0))
            {
                MoveToNextScene();
            }
        }
    }
}
