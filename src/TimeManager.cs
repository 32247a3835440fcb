/*
 * Pauses and resumes the game by setting Time.timeScale to 0 or 1 and pausing or resuming the
 * background music.
 */
using UnityEngine;

public class TimeManager : MonoBehaviour {

	public static TimeManager current;

	void Awake() {
		TimeManager.current = this;
	}

	public void Time_pause() {
		Time.timeScale = 0;
		SoundManager.current.Sound_bgm_pause();
	}

	public void Time_unpause() {
		Time.timeScale = 1;
		SoundManager.current.Sound_bgm_unPause();
	}

}
