using UnityEngine;

public class ShadowController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Trails the player every frame, 0.4 units above it on the same x and z.
		transform.position = new Vector3 (player.transform.position.x, player.transform.position.y + 0.4f, player.transform.position.z);
	}

	public GameObject player;
}
