/*
 * Star pickup that, on touching the player, plays a sound, shows score effects, adds 1 point,
 * records its position as posRespawn and destroys itself.
 */
using UnityEngine;

public class StarController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.gameObject.CompareTag ("Player")) {
			AudioController.Instance.CollectStar ();
			GameController.Instance.ScoreAddEffect (transform.position);
			GameController.Instance.AddScore (1);
			GameController.Instance.StarEffect (transform.position);
			GameController.Instance.posRespawn = transform.position;
			Destroy (this.gameObject);
		}

	}

	public ParticleSystem starParticle;
}
