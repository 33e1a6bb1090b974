using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour {

	[System.Serializable]
	public class Player {
		public string playerText;
		public int stars;
		public int unlock;
		public GameObject playerUnlocked;
	}
	public List<Player> playerList;
	public GameObject[] buttonPlayerList;
	public Text starsText;
	private int totalStars;
	// Stars of bought skins that SubStar hasn't taken off yet.
	private int starsToSub;
	public ParticleSystem starParticle;

	// Use this for initialization
	void Start () {
		// Skin 1 is always owned, so at least one skin can be selected.
		PlayerPrefs.SetInt ("Player1", 1);
		FillList ();
		// Read after FillList; the animated deduction starts from this cached total.
		totalStars = PlayerPrefs.GetInt ("Stars");
	}

	public void FillList () {
		// Both lists are indexed in parallel. playerText must parse as an integer equal to its
		// 1-based position, since PlayerClick indexes playerList[playerID - 1].
		for (int i = 0; i < buttonPlayerList.Length; i++) {
			PlayerButton playerButton = buttonPlayerList [i].GetComponent<PlayerButton> ();
			playerButton.starText.text = "" + playerList [i].stars;
			playerButton.playerID = int.Parse (playerList [i].playerText);
			if (PlayerPrefs.GetInt ("Player" + playerList [i].playerText) == 1) {
				playerList [i].unlock = 1;
				playerButton.unlockPlayer.SetActive (true);
				playerButton.lockPlayer.SetActive (false);
			} else {
				playerButton.lockPlayer.SetActive (true);
				playerButton.unlockPlayer.SetActive (false);
			}
			playerButton.unLock = playerList [i].unlock;
			// The lambda captures the loop-local playerButton, so each button keeps its own ID.
			// Calling FillList again adds a second listener.
			buttonPlayerList [i].GetComponent<Button>().onClick.AddListener(() => PlayerClick(playerButton.playerID));
		}
	}

	public void PlayerClick(int playerID) {
		Debug.Log (playerID + " star:" + playerList[playerID-1].stars + " unlock:" + PlayerPrefs.GetInt("Player" + playerID));
		// An owned skin is selected and the shop closes; otherwise it is bought if the stored
		// stars, less those still being deducted, cover the price, and nothing happens if they don't.
		if (PlayerPrefs.GetInt ("Player" + playerID) == 1) {
			PlayerPrefs.SetInt ("CurrentPlayer", playerID);
			starParticle.Stop ();
			HomeController.Instance.BackClick ();
		} else if (PlayerPrefs.GetInt ("Stars") - starsToSub >= playerList [playerID - 1].stars) {
			UnlockPlayer (playerID);
		}
			
	}

	void UnlockPlayer(int playerID) {
		AudioController.Instance.CollectStar ();
		buttonPlayerList [playerID - 1].GetComponent<PlayerButton>().unlockPlayer.SetActive(true);
		buttonPlayerList [playerID - 1].GetComponent<PlayerButton>().lockPlayer.SetActive (false);
		PlayerPrefs.SetInt ("Player" + playerID, 1);
		starParticle.gameObject.transform.position = buttonPlayerList [playerID - 1].gameObject.transform.position;
		starParticle.Play ();
		int starSub = playerList [playerID - 1].stars;

		// Deducts in tenths, rounded up: a price of 250 removes 25 per step over 10 steps, about 1 s.
		starsToSub += starSub;
		StartCoroutine (SubStar (starSub, (starSub + 9)/10));
	}

	/// <summary>
	/// Each step shows the total, waits 0.1 s, then subtracts and saves, at most what is left of
	/// starSub. The last call, with starSub at 0, only shows the final total.
	/// </summary>
	IEnumerator SubStar(int starSub, int sub) {
		starsText.text = "" + totalStars;
		yield return new WaitForSeconds (0.1f);
		if (starSub > 0) {
			sub = Mathf.Min (sub, starSub);
			totalStars -= sub;
			starsToSub -= sub;
			PlayerPrefs.SetInt ("Stars", totalStars);
			StartCoroutine(SubStar (starSub - sub, sub));
		}
	}
}
