using UnityEngine;

public class AudioController : MonoBehaviour {

	void Awake () {
		instance = this;
		audioSource = GetComponent<AudioSource> ();
		// A stored "Mute" of 1 means muted, as HomeController reads it.
		audioSource.mute = PlayerPrefs.GetInt ("Mute", 0) == 1;
	}

	public void PlayerJump () {
		audioSource.PlayOneShot (jumpClip);
	}

	public void CollectStar () {
		audioSource.PlayOneShot (starClip);
	}

	public void ChangeColor () {
		audioSource.PlayOneShot (colorClip);
	}

	/// <summary>
	/// Stores "Mute", which HomeController.ChangeSound toggles from.
	/// </summary>
	public void Mute (bool isMute) {
		audioSource.mute = isMute;
		PlayerPrefs.SetInt ("Mute", isMute ? 1 : 0);
	}

	private static AudioController instance;
	public static AudioController Instance {
		get { return instance; }
	}

	public AudioClip jumpClip, starClip, colorClip;
	private AudioSource audioSource;
}
