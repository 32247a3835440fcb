/*
 * Runs the play-scene tutorial as a fixed script of numbered steps, one step per call to Act. Each
 * step pairs a dialogue action on UIManager_Tutorial_PlayScene with UI locks, guide arrows and map
 * changes such as opening cracks or halting human creation on building tiles. Show pauses time and
 * shows text, NextText advances the text, and the Out methods hide the dialogue. The step counter
 * is the only state, so calls must arrive in the order the script expects. The final step clears
 * the tutorial flag and loads another scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TutorialPlot_PlayScene : MonoBehaviour {
    /// <summary>
    /// Set in Awake; the last instance to wake is the one reachable here.
    /// </summary>
    public static TutorialPlot_PlayScene current;

    /// <summary>
    /// Steps use indices 0 to 10, so the array needs at least eleven entries.
    /// </summary>
    public GameObject[] Arrows;
    /// <summary>
    /// Index 0 is the visible pause image with a child object; index 1 only has its raycast target
    /// toggled.
    /// </summary>
    public Image[] PauseButton;
    public Image GiveUp;

    public Image SkillButton;
    public Image SkillImage;
    public Text SkillText;

    public Image[] UnusedArtifacts;

    public CircleCollider2D ReaperConsume;

    public Crack FirstCrack;
    public Crack SecondCrack;
    public Crack[] UnopenCracks;

    public Image artifact;

    /// <summary>
    /// Index of the last step run, where -1 means none. Act pre-increments it, so the first call
    /// runs step 0, and values past 38 match no case, so extra calls do nothing.
    /// </summary>
    int order = -1;

    void Awake() {
        current = this;
    }
    void Start() {
        // Act checks the same flag, which covers calls made before this removal takes effect.
        if (!TutorialManager_PlayScene.ifTutorial) Destroy(this);
    }
    /// <summary>
    /// Each call performs exactly one step. Steps that end with Out_TimeNotChange leave time paused
    /// from the previous Show. For example, steps 7 to 10 run with the game frozen until step 11
    /// resumes it.
    /// </summary>
    public void Act() {
        if (!TutorialManager_PlayScene.ifTutorial) return;

        switch (++order) {
            // Hides the normal canvas and the pause, give-up, unused-artifact and skill controls,
            // and disables ReaperConsume before the first message appears.
            case 0:
                MapManager.current.Canvas_Normal.enabled = false;
                PauseButton[0].enabled = false;
                PauseButton[0].transform.GetChild(0).gameObject.SetActive(false);
                PauseButton[1].raycastTarget = false;
                GiveUp.enabled = false;
                UnusedArtifacts[0].enabled = false;
                UnusedArtifacts[1].enabled = false;

                setSkillButton(false);
                ReaperConsume.enabled = false;

                UIManager_Tutorial_PlayScene.current.Show();

                break;
            // Steps 1 to 4 only page through messages while time stays paused from step 0.
            case 1:
                UIManager_Tutorial_PlayScene.current.NextText();
                break;
            case 2:
                UIManager_Tutorial_PlayScene.current.NextText();
                break;
            case 3:
                UIManager_Tutorial_PlayScene.current.NextText();
                break;
            case 4:
                UIManager_Tutorial_PlayScene.current.NextText();
                break;
            case 5:
                UIManager_Tutorial_PlayScene.current.Out_TimeChange();

                FirstCrack.InitOpen();
                break;
            case 6:
                setOtherCrackUnopened();
                UIManager_Tutorial_PlayScene.current.Show();
                break;
            case 7:
                UIManager_Tutorial_PlayScene.current.Out_TimeNotChange();
                Arrows[0].SetActive(true);
                break;
            case 8:
                // The artifact stops receiving raycasts and the guide moves from arrow 0 to arrow
                // 1. Steps 30 and 31 repeat this pattern.
                artifact.raycastTarget = false;
                Arrows[0].SetActive(false);
                Arrows[1].SetActive(true);
                break;
            case 9:
                Arrows[1].SetActive(false);
                break;
            case 10:
                UIManager_Tutorial_PlayScene.current.Show();
                break;
            case 11:
                UIManager_Tutorial_PlayScene.current.Out_TimeChange();
                break;
            case 12:
                UIManager_Tutorial_PlayScene.current.Show();
                break;
            case 13:
                UIManager_Tutorial_PlayScene.current.NextText();
                break;
            case 14:
                UIManager_Tutorial_PlayScene.current.NextText();
                Arrows[2].SetActive(true);
                break;
            case 15:
                UIManager_Tutorial_PlayScene.current.NextText();
                Arrows[2].SetActive(false);

                // The pause image returns here but stays unclickable until step 17 restores its
                // raycast target.
                PauseButton[0].enabled = true;
                PauseButton[0].raycastTarget = false;
                PauseButton[0].transform.GetChild(0).gameObject.SetActive(true);
                break;
            case 16:
                UIManager_Tutorial_PlayScene.current.NextText();
                Arrows[3].SetActive(true);
                break;
            case 17:
                UIManager_Tutorial_PlayScene.current.Out_TimeNotChange();
                PauseButton[0].raycastTarget = true;
                break;
            case 18:
                UIManager_Tutorial_PlayScene.current.Show();
                Arrows[3].SetActive(false);
                Arrows[4].SetActive(true);
                break;
            case 19:
                UIManager_Tutorial_PlayScene.current.Out_TimeNotChange();
                Arrows[4].SetActive(false);
                Arrows[5].SetActive(true);
                PauseButton[1].raycastTarget = true;
                break;
            case 20:
                Arrows[5].SetActive(false);

                // The pause button is unclickable again while the dialogue shows, and step 21
                // restores it.
                PauseButton[0].raycastTarget = false;
                UIManager_Tutorial_PlayScene.current.Show();
                break;
            case 21:
                UIManager_Tutorial_PlayScene.current.Out_TimeChange();
                // ReaperConsume comes back, and human creation stops until step 23 restarts it.
                ReaperConsume.enabled = true;
                PauseButton[0].raycastTarget = true;

                StopCreateHuman();
                break;
            case 22:
                UIManager_Tutorial_PlayScene.current.Show();
                Arrows[6].SetActive(true);
                break;
            case 23:
                UIManager_Tutorial_PlayScene.current.Out_TimeChange();
                Arrows[6].SetActive(false);

                CreateHumanAgain();
                break;
            case 24:
                UIManager_Tutorial_PlayScene.current.Show();
                break;
            case 25:
                UIManager_Tutorial_PlayScene.current.NextText();
                Arrows[7].SetActive(true);
                break;
            case 26:
                UIManager_Tutorial_PlayScene.current.NextText();
                Arrows[7].SetActive(false);
                break;
            case 27:
                UIManager_Tutorial_PlayScene.current.Out_TimeChange();

                // Lets the second crack be opened and starts aiming arrow 8 at it. Hiding that
                // arrow at step 28 ends the coroutine.
                StopCreateHuman();
                SecondCrack.toOpenAble();
                Arrows[8].SetActive(true);

                StartCoroutine(Arrow3Move());
                break;
            case 28:
                UIManager_Tutorial_PlayScene.current.Show();
                Arrows[8].SetActive(false);
                break;
            case 29:
                UIManager_Tutorial_PlayScene.current.NextText();
                Arrows[9].SetActive(true);
                break;
            case 30:
                UIManager_Tutorial_PlayScene.current.Out_TimeNotChange();
                artifact.raycastTarget = true;
                Arrows[9].SetActive(false);
                Arrows[0].SetActive(true);
                break;
            case 31:
                artifact.raycastTarget = false;
                Arrows[0].SetActive(false);
                Arrows[1].SetActive(true);

                CreateHumanAgain();
                break;
            case 32:
                UIManager_Tutorial_PlayScene.current.Show();
                Arrows[1].SetActive(false);
                break;
            case 33:
                UIManager_Tutorial_PlayScene.current.NextText();

                // The skill controls have been hidden since step 0.
                setSkillButton(true);
                break;
            case 34:
                UIManager_Tutorial_PlayScene.current.NextText();
                Arrows[10].SetActive(true);
                break;
            case 35:
                UIManager_Tutorial_PlayScene.current.Out_TimeChange();
                break;
            case 36:
                UIManager_Tutorial_PlayScene.current.Show();
                break;
            case 37:
                UIManager_Tutorial_PlayScene.current.NextText();
                break;
            case 38:
                UIManager_Tutorial_PlayScene.current.Out_TimeChange();

                // Sets LoadingManager.sceneNum to 2, clears the tutorial flag and loads the scene
                // at build index 1.
                Time.timeScale = 1;
                LoadingManager.sceneNum = 2;
                TutorialManager_PlayScene.ifTutorial = false;
                SceneManager.LoadScene(1);
                break;
        }
    }

    /// <summary>
    /// Sets CoupleProb to 0 and calls Stop on the tile at every point in Tiles_buildingTiles.
    /// CreateHumanAgain mirrors this with 100 and StartMakingHuman.
    /// </summary>
    void StopCreateHuman() {
        HGManager.current.CoupleProb = 0;

        for (int i = 0; i < SpiritManager.current.Tiles_buildingTiles.Count; i++) {
            Point p = SpiritManager.current.Tiles_buildingTiles[i];

            MapManager.current.getTiles[p.X, p.Y].Stop();
        }
    }
    void CreateHumanAgain() {
        HGManager.current.CoupleProb = 100;

        for (int i = 0; i < SpiritManager.current.Tiles_buildingTiles.Count; i++) {
            Point p = SpiritManager.current.Tiles_buildingTiles[i];
            MapManager.current.getTiles[p.X, p.Y].StartMakingHuman();
        }
    }
    void setSkillButton(bool enabled) {
        SkillButton.enabled = enabled;
        SkillImage.enabled = enabled;
        SkillText.enabled = enabled;
    }
    void setOtherCrackUnopened() {
        for (int i = 0; i < UnopenCracks.Length; i++) {
            UnopenCracks[i].toNoOpenAble();
        }
    }
    /// <summary>
    /// Each frame while arrow 8 is active, places it 35 units from its parent's origin along the
    /// unit direction from the reaper to the second crack, and turns its up axis onto that
    /// direction. With the crack directly right of the reaper, dir is (1,0,0), so the arrow sits at
    /// (35,0,0) pointing right. Because yield return null waits one frame, it keeps running even at
    /// timeScale 0.
    /// </summary>
    IEnumerator Arrow3Move() {
        RectTransform rect = Arrows[8].GetComponent<RectTransform>();
        Vector3 dir;

        while (Arrows[8].activeSelf) {
            dir = (SecondCrack.transform.position - ReaperManager.current.getReaper.transform.position).normalized;

            rect.localPosition = (dir * 35f);
            rect.rotation = Quaternion.FromToRotation(Vector3.up, dir);
            yield return null;
        }
    }
}
