using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour {

	void Awake () {
		instance = this;
	}

	public int GetScore () {
		return score;
	}

	public void AddScore (int add) {
		score += add;
		scoreText.text = "" + score;
	}

	public void ScoreAddEffect (Vector3 position) {
		GameObject effect = Instantiate (scoreEffect);
		effect.transform.position = position;
	}

	public void StarEffect (Vector3 position) {
		starParticle.gameObject.transform.position = position;
		starParticle.Play ();
	}

	/// <summary>
	/// Ends the run once: the ball stops simulating, so no further trigger reaches this. Stars and
	/// the best of the current mode ("Bestscore1" classic, "Bestscore2" darkness) are stored, then
	/// the home menu loads behind the fade.
	/// </summary>
	public void PlayerDie () {
		Rigidbody2D body = ball.GetComponent<Rigidbody2D> ();
		if (!body.simulated)
			return;
		body.simulated = false;
		PlayerPrefs.SetInt ("Stars", PlayerPrefs.GetInt ("Stars", 0) + score);
		string best = "Bestscore" + PlayerPrefs.GetInt ("CurrentMode", 1);
		if (score > PlayerPrefs.GetInt (best, 0)) {
			PlayerPrefs.SetInt (best, score);
		}
		StartCoroutine (LoadHome ());
	}

	IEnumerator LoadHome () {
		float time = FindObjectOfType<ScreenFader> ().BeginFade (1) / 3;
		yield return new WaitForSeconds (time);
		SceneManager.LoadScene (0);
	}

	private static GameController instance;
	public static GameController Instance {
		get { return instance; }
	}

	public Vector3 posRespawn;
	public Text scoreText;
	public GameObject scoreEffect, ball;
	public ParticleSystem starParticle;

	private int score;
}
