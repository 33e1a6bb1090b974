/*
 * Moves this object sideways at 1.5 units per second in the sign of direction, wrapping it to the
 * opposite end once it passes startPoint or endPoint.
 */
using UnityEngine;

public class LinePlatform : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void FixedUpdate() {
		transform.position = new Vector3 (Mathf.Clamp(transform.position.x, startPoint.x, endPoint.x), transform.position.y, transform.position.z);
		transform.Translate (new Vector2 (1.5f * Time.deltaTime * direction, 0));
		if (direction == 1) {
			if (transform.localPosition.x >= endPoint.x) {
				transform.localPosition = startPoint;
			}
		} else {
			if (transform.localPosition.x <= startPoint.x) {
				transform.localPosition = endPoint;
			}
		}
	}

	public Vector3 startPoint, endPoint;
	public int direction;

}
