/*
 * Sets the chosen skin's sprite on all four colored children, jumps on each tap, and shows only
 * the child that matches colorState. PlatformController compares colorState with each segment's
 * color.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerController : MonoBehaviour {

	// Use this for initialization
	void Awake() {
		currentPlayer = PlayerPrefs.GetInt ("CurrentPlayer", 1);
		// CurrentPlayer is 1-based, so skin 1 uses index 0.
		player1.GetComponent<SpriteRenderer> ().sprite = listSpritePlayer [currentPlayer - 1];
		player2.GetComponent<SpriteRenderer> ().sprite = listSpritePlayer [currentPlayer - 1];
		player3.GetComponent<SpriteRenderer> ().sprite = listSpritePlayer [currentPlayer - 1];
		player4.GetComponent<SpriteRenderer> ().sprite = listSpritePlayer [currentPlayer - 1];
	}

	void Start () {
		myRigidbody = GetComponent<Rigidbody2D> ();

		// Yellow = 3
		colorState = 3;
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown (0)) {
			myRigidbody.gravityScale = 1;
			AudioController.Instance.PlayerJump ();
			// Velocity is set rather than added, so every jump starts at the same speed however
			// fast the player was falling.
			myRigidbody.velocity = new Vector2 (0, jumpforce);
		}
	}

	public void ChangeColor(List<int> numberColor) {
		// The list must be non-empty. A value of 1–4 activates exactly one child, and any other
		// value hides all four.
		colorState = numberColor [Random.Range (0, numberColor.Count)];

		if (colorState == 1) {
			player1.SetActive (true);
		} else {
			player1.SetActive (false);
		}
		if (colorState == 2) {
			player2.SetActive (true);
		} else {
			player2.SetActive (false);
		}
		if (colorState == 3) {
			player3.SetActive (true);
		} else {
			player3.SetActive (false);
		}
		if (colorState == 4) {
			player4.SetActive (true);
		} else {
			player4.SetActive (false);
		}
	}

	public float jumpforce;
	private Rigidbody2D myRigidbody;
	public int colorState;

	public GameObject player1, player2, player3, player4;
	private int currentPlayer;
	public Sprite[] listSpritePlayer;

}
