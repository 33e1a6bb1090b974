/*
 * Pickup that, on touching the player, plays a sound, gives the player a random color from
 * numberColor, then destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangeColor : MonoBehaviour {

	void Start () {
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.gameObject.CompareTag ("Player")) {
			AudioController.Instance.ChangeColor ();
			other.gameObject.GetComponent<PlayerController> ().ChangeColor (numberColor);
			Destroy (this.gameObject);
		}
	}

	public List<int> numberColor;
}
