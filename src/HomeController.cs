/*
 * Drives the home screen: it restores the mute icons and the chosen mode from PlayerPrefs, shows
 * the banner and handles the menu buttons. Mode 1 (CLASSIC) or 2 (DARKNESS) is saved under
 * CurrentMode and is also the scene build index that PlayGame loads. Each screen change goes
 * through the scene's ScreenFader: a coroutine fades to opaque, waits fadeSpeed/3 seconds, loads
 * the scene or swaps the home and shop panels, then fades back in. ShopManager returns here
 * through Instance.BackClick once a skin is chosen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HomeController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Instance is only set when Start runs, so other scripts reading it earlier find it null.
		instance = this;
		mute = PlayerPrefs.GetInt ("Mute", 0);
		if (mute == 1) {
			soundOn.SetActive (false);
			soundOff.SetActive (true);
		} else {
			soundOn.SetActive (true);
			soundOff.SetActive (false);
		}
		// The cast avoids integer division, which would give 0. A 3:4 screen (0.75) passes this
		// test and gets a smaller, lowered panel.
		if ((float)Screen.width / Screen.height >= 0.74f) {
			RectTransform rect = layer.GetComponent<RectTransform> ();
			rect.sizeDelta = new Vector2 (400, 700);
			rect.localPosition = new Vector3 (-3, -85, 0);
		}

		//Current mode
		mode = PlayerPrefs.GetInt ("CurrentMode", 1);
		if (mode == 1) {
			modeText.text = "CLASSIC";
		} else {
			modeText.text = "DARKNESS";
		}
		AdsController.Instance.ShowBanner ();
	}
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape))
			exitMenu.SetActive (true);
	}

	public void ExitClick() {
		Application.Quit ();
	}

	public void NoExitClick() {
		exitMenu.SetActive (false);
	}

	public void PlayGame() {
		PlayerPrefs.SetInt ("CurrentMode", mode);
		StartCoroutine (StartLevel(mode));
	}

	private IEnumerator StartLevel(int mode) {
		// BeginFade returns fadeSpeed, so with 2 the wait is about 0.67 s before scene index mode
		// (1 or 2) loads.
		float time = FindObjectOfType<ScreenFader> ().BeginFade (1) / 3;
		yield return new WaitForSeconds (time);
		SceneManager.LoadScene (mode);
	}

	public void ChangeSound() {
		// The new state is the opposite of the stored Mute flag, which this method never writes.
		// AudioController.Mute receives it and the icons follow it.
		mute = PlayerPrefs.GetInt ("Mute", 0);
		if (mute == 1) {
			isMute = false;
		} else {
			isMute = true;
		}
		AudioController.Instance.Mute (isMute);

		if (isMute) {
			soundOn.SetActive (false);
			soundOff.SetActive (true);
		} else {
			soundOn.SetActive (true);
			soundOff.SetActive (false);
		}
	}

	public void BackClick() {
		AdsController.Instance.ShowBanner ();
		StartCoroutine (LoadHome ());
	}

	public void ShopClick() {
		AdsController.Instance.HideBanner();
		totalStarText.text = "" + PlayerPrefs.GetInt ("Stars", 0);
		StartCoroutine (LoadShop ());
	}

	IEnumerator LoadShop() {
		float time = FindObjectOfType<ScreenFader> ().BeginFade (1) / 3;
		yield return new WaitForSeconds (time);
		homeMenu.SetActive (false);
		ShopShow ();
		time = FindObjectOfType<ScreenFader> ().BeginFade (-1) / 3;
		yield return new WaitForSeconds (time);
	}

	IEnumerator LoadHome() {
		float time = FindObjectOfType<ScreenFader> ().BeginFade (1) / 3;
		yield return new WaitForSeconds (time);
		homeMenu.SetActive (true);
		ShopHide ();
		time = FindObjectOfType<ScreenFader> ().BeginFade (-1) / 3;
		yield return new WaitForSeconds (time);
	}

	void ShopShow() {
		scrollView.SetActive (true);
		bgShop.SetActive (true);
		buttonBack.SetActive (true);
		shopText.SetActive (true);
		starText.SetActive (true);
		starIcon.SetActive (true);
	}

	void ShopHide() {
		scrollView.SetActive (false);
		bgShop.SetActive (false);
		buttonBack.SetActive (false);
		shopText.SetActive (false);
		starText.SetActive (false);
		starIcon.SetActive (false);
	}

	public void ChangeMode() {
		// The choice is saved at once, so PlayGame and the next Start both see it.
		if (mode == 1) {
			mode = 2;
			modeText.text = "DARKNESS"; 
		} else {
			mode = 1;
			modeText.text = "CLASSIC";
		}
		PlayerPrefs.SetInt ("CurrentMode", mode);
	}
		
	public void RateClick() {
		Application.OpenURL ("https://play.google.com/store/apps/details?id=YOUR_PACKAGE_ID");
	}

	private static HomeController instance;
	public static HomeController Instance {
		get { return instance; }
	}

	public GameObject soundOn, soundOff;
	public GameObject homeMenu, exitMenu, scrollView, bgShop, buttonBack, shopText, starText, starIcon;
	public Image layer;
	public Text totalStarText, modeText;

	private int mute;
	private bool isMute;
	private int mode;
}
