// Stand-in for the ad service: how a shown ad ended.
namespace UnityEngine.Advertisements {
	public enum ShowResult { Finished }
}
