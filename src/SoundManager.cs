/*
 * Plays music on one shared source and sound effects on the callers' own sources, and other
 * managers reach it through the static current set in Awake. Two static on/off flags outlive any
 * one instance; Start copies them onto the paired option objects, and Update applies the music
 * flag every frame. While music is on and bgm_state is 0, a source that is not playing gets a
 * random clip queued 3 seconds ahead, and bgm_state stays 3 until an Invoke clears it.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
    public static SoundManager current;

    //Playable setting
    static bool sound_bgm_playAble = true;
    static bool sound_efx_playAble = true;

    //Sound file array
    public AudioClip[] sound_bgm;
    public AudioClip[] sound_efx_ui;
    public AudioClip[] sound_efx_inGame;

    //Audio source
    public AudioSource audio_bgm;
    public AudioSource audio_efx_ui;

    /// <summary>
    /// 0 lets Update restart music, 1 means paused by Sound_bgm_pause, and 3 means a clip is queued
    /// and waiting out its delay.
    /// </summary>
    private int bgm_state;

    /// <summary>
    /// Index 0 is shown when the channel is off and index 1 when it is on.
    /// </summary>
    public GameObject[] option_bgm = new GameObject[2];
    public GameObject[] option_efx = new GameObject[2];

    private void Awake()
    {
        current = this;
    }
    private void Start()
    {
        
        if (sound_bgm_playAble)
        {
            option_bgm[0].SetActive(false);
            option_bgm[1].SetActive(true);
        }
        else
        {
            option_bgm[1].SetActive(false);
            option_bgm[0].SetActive(true);
        }

        if (sound_efx_playAble)
        {
            option_efx[0].SetActive(false);
            option_efx[1].SetActive(true);
        }
        else
        {
            option_efx[1].SetActive(false);
            option_efx[0].SetActive(true);
        }
    }
    
    private void Update()
    {
        if (sound_bgm_playAble)
        {
            if(bgm_state == 0)
            {
                if (!audio_bgm.isPlaying)
                {
                    Sound_bgm_newPlay();
                }
            }
        }
        else
        {
            // bgm_state is left as it is, so if it is 0 when music is switched back on, Update
            // finds the source not playing and queues a new random clip instead of resuming this
            // one.
            if (audio_bgm.isPlaying)
                audio_bgm.Pause();
        }

    }

    /// <summary>
    /// Flips the music flag when bgm is true and the effects flag otherwise; the option objects are
    /// not refreshed here, because only Start sets them.
    /// </summary>
    public void Sound_playAble_control(bool bgm)
    {
        if (bgm)
        {
            sound_bgm_playAble = !sound_bgm_playAble;
        }
        else
        {
            sound_efx_playAble = !sound_efx_playAble;
        }
    }

    ////BGM

    private void Sound_bgm_newPlay()
    {
        // The int overload excludes the upper bound, so 4 clips give an index from 0 to 3.
        int rand = Random.Range(0, sound_bgm.Length);

        audio_bgm.clip = sound_bgm[rand];
        bgm_state = 3;

        audio_bgm.PlayDelayed(3);
        // Clears bgm_state after the same 3 seconds, which re-arms the idle check in Update.
        Invoke("Sound_bgm_playStart", 3f);
    }

    private void Sound_bgm_playStart()
    {
        bgm_state = 0;
    }

    public void Sound_bgm_pause()
    {
        audio_bgm.Pause();
        bgm_state = 1;
    }

    public void Sound_bgm_unPause()
    {
        audio_bgm.UnPause();
        bgm_state = 0;
    }

    ////EFX_UI

    public void Sound_efx_ui_play(int efx_ui_num)
    {
        if (sound_efx_playAble)
        {
            audio_efx_ui.clip = sound_efx_ui[efx_ui_num];
            audio_efx_ui.Play();
        }
    }

    ////EFX_inGAme

    // The reaper's sounds in sound_efx_inGame; the other callers use 0, 2, 6, 8, 9 and 15 to 17.
    public enum SoundEFX_inGameList { hit_knockback = 10, blink, speedup, feast_charge, timepause }

    /// <summary>
    /// Plays on the caller's AudioSource only when effects are on and
    /// CameraManager.current.camera_inScreen_judge returns true for that source's position; num
    /// indexes sound_efx_inGame.
    /// </summary>
    public void Sound_efx_inGame_play(AudioSource aud, int num)
    {
        if (sound_efx_playAble)
        {
            if (CameraManager.current.camera_inScreen_judge(aud.transform.position))
            {
                aud.clip = sound_efx_inGame[num];
                aud.Play();
            }
        }
    }
}
