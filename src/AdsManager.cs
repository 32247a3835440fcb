/*
 * Shows the rewarded ad that the ending panel offers to players who caught a golden spirit. When
 * the ad is watched to the end, seeAd lets DataManager_PlayScene.Save pay the bonus and the
 * result panel opens.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour {
	public static AdsManager current;
	public bool seeAd = false;

	void Awake() {
		current = this;
	}

	public void ShowRewardedAd() {
		Advertisement.Show("rewardedVideo", HandleShowResult);
	}

	void HandleShowResult(ShowResult result) {
		if (result == ShowResult.Finished) {
			seeAd = true;
			UIManager_PlayScene.current.Reveal_adsPanel();
		}
	}
}
