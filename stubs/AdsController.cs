// Stands in for the ad service: no ad is loaded or shown; it keeps and prints whether the banner
// would show.
using UnityEngine;

public class AdsController : MonoBehaviour {

	void Awake () {
		instance = this;
	}

	public void ShowBanner () {
		bannerShown = true;
		Debug.Log ("Banner shown");
	}

	public void HideBanner () {
		bannerShown = false;
		Debug.Log ("Banner hidden");
	}

	public bool bannerShown;

	private static AdsController instance;
	public static AdsController Instance {
		get { return instance; }
	}
}
