// Stand-in for the ad service (GoogleMobileAds.Api): no network; LoadAd makes the ad loaded and
// Show writes the line "ad: shown".
namespace GoogleMobileAds.Api {
	public class AdRequest {
		public class Builder {
			public AdRequest Build () => new AdRequest ();
		}
	}

	public class InterstitialAd {
		bool loaded;
		public InterstitialAd (string adUnitId) {}
		public void LoadAd (AdRequest request) => loaded = true;
		public bool IsLoaded () => loaded;
		public void Show () => UnityEngine.Engine.Print ("ad: shown");
		public void Destroy () => loaded = false;
	}
}
