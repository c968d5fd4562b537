// Stand-in for the Immersv ad SDK, which no registry serves: no network and no ad shown. Each call raises
// at once the event that the SDK raises when that step is done.
using System;

namespace Immersv {
	public class AdViewResult {
	}

	public static class ImmersvSDK {
		public static event Action OnInitSuccess;
		public static ImmersvUnityIntegration.ImmersvAds Ads { get; } = new ImmersvUnityIntegration.ImmersvAds ();

		public static void Init (string appId) { OnInitSuccess?.Invoke (); }
	}
}

namespace ImmersvUnityIntegration {
	/// <summary>The type of ImmersvSDK.Ads.</summary>
	public class ImmersvAds {
		public event Action OnAdReady;
		public event Action<Immersv.AdViewResult> OnAdComplete;

		public void LoadAd (string placementId) { OnAdReady?.Invoke (); }
		public void StartAd () { OnAdComplete?.Invoke (new Immersv.AdViewResult ()); }
	}
}
