/*
 * Controls the tutorial dialogue overlay, reading messages strictly in order from a list set
 * through MSGList. Show freezes time, sets the reaper's WhereToGo to its current position and
 * shows the next message. Out_TimeChange also restores time and the move and effect visuals, while
 * Out_TimeNotChange only hides the canvas.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIManager_Tutorial_PlayScene : MonoBehaviour {
    public static UIManager_Tutorial_PlayScene current;

    public Canvas UI_Tutorial_Canvas;
    public Text UI_Tutorial_Text;

    public Canvas EffectCanvas;
    public Image Reaper_Move;

    public Image EventChecker;

    /// <summary>
    /// Pre-incremented, so the first NextText reads element 0 and the list needs one message per
    /// call.
    /// </summary>
    int cur_msg_index = -1;
    List<string> msglist = new List<string>();

    public List<string> MSGList {
        set { msglist = value; }
    }

    void Awake() {
        current = this;
        LanguageManager.Apply_Tutorial_PlayScene();
    }
    void Start() {
        if (!TutorialManager_PlayScene.ifTutorial) Destroy(this);
    }

    public void Show() {
        Time.timeScale = 0;

        EffectCanvas.enabled = false;
        Reaper_Move.enabled = false;
        ReaperManager.current.getReaper.WhereToGo = ReaperManager.current.getReaper.transform.position;
        NextText();

        UI_Tutorial_Canvas.enabled = true;
    }

    public void Out_TimeChange() {
        Time.timeScale = 1;

        Reaper_Move.enabled = true;
        EffectCanvas.enabled = true;
        UI_Tutorial_Canvas.enabled = false;
    }

    public void Out_TimeNotChange() {
        UI_Tutorial_Canvas.enabled = false;
    }

    public void NextText() {
        // EventChecker stays disabled until DelayText re-enables it.
        EventChecker.enabled = false;
        UI_Tutorial_Text.text = msglist[++cur_msg_index];
        StartCoroutine(DelayText());
    }

    /// <summary>
    /// Waits 30 rendered frames, which still pass while timeScale is 0.
    /// </summary>
    IEnumerator DelayText() {
        for (int i = 0; i < 30; i++) yield return null;
        EventChecker.enabled = true;
    }
}
