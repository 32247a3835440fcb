// Stand-in for the ad service: there is no ad to show, so every ad counts as watched to the end.
using System;

namespace UnityEngine.Advertisements {
	public static class Advertisement {
		public static void Show(string placementId, Action<ShowResult> resultCallback) {
			resultCallback(ShowResult.Finished);
		}
	}
}
