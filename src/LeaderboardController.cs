/*
 * Once an HTTP request comes back without error, signs the local user in to the platform's social
 * service and reports both stored best scores. showLeaderBoardsUI reports them again before
 * opening the leaderboard screen, so the boards reflect PlayerPrefs each time they are shown.
 */
using UnityEngine;
using System.Collections;

public class LeaderboardController : MonoBehaviour {
	
	void Awake() {
		instance = this;
		StartCoroutine (checkInternetConnection ((isConnected) => {
			// handle connection status here
			if (isConnected) {
				Connect ();
				// A missing key reads as 0, so 0 is reported when no game has been played yet.
				submitScoreClassic(PlayerPrefs.GetInt("Bestscore1"));
				submitScoreCave(PlayerPrefs.GetInt("Bestscore2"));
			}
		}));
	}

	// Use this for initialization
	void Start () {
	}

	private IEnumerator checkInternetConnection(System.Action<bool> action){
		WWW www = new WWW("http://google.com");
		yield return www;
		if (www.error != null) {
			action(false);
		} else {
			action(true);
		}
	}

	void Connect() {
		Social.localUser.Authenticate ((success) => {});
	}

	public void showLeaderBoardsUI(){
		submitScoreClassic(PlayerPrefs.GetInt("Bestscore1"));
		submitScoreCave(PlayerPrefs.GetInt("Bestscore2"));
		Debug.Log (PlayerPrefs.GetInt ("Bestscore1") + "aee" + PlayerPrefs.GetInt ("Bestscore2"));
		Social.ShowLeaderboardUI ();

	}

	public void submitScoreClassic(int score){
		Social.ReportScore (score, LEADERBOARD_SCORE_ID_CLASSIC, (success) => {});
	}

	public void submitScoreCave(int score){
		Social.ReportScore (score, LEADERBOARD_SCORE_ID_CAVE, (success) => {});
	}

	private const string LEADERBOARD_SCORE_ID_CLASSIC = "YOUR_LEADERBOARD_ID_CLASSIC";
	private const string LEADERBOARD_SCORE_ID_CAVE = "YOUR_LEADERBOARD_ID_CAVE";

	private static LeaderboardController instance;
	public static LeaderboardController Instance {
		get { return instance; }
	}
}
