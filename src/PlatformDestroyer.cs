using UnityEngine;

public class PlatformDestroyer : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Deactivated rather than destroyed 6 units below the camera, so the pooler can reuse it.
		// PlatformGenerator reads height for spacing.
		if (transform.position.y < Camera.main.transform.position.y - 6) {
			this.gameObject.SetActive (false);
		}
	}

	public float height;
}
