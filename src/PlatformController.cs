/*
 * Ends the game when the player touches this segment while the player's colorState differs from
 * color.
 */
using UnityEngine;

public class PlatformController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.gameObject.CompareTag ("Player") && other.gameObject.GetComponent<PlayerController> ().colorState != color) {
			GameController.Instance.PlayerDie ();
		}
	}

	public int color;
}
