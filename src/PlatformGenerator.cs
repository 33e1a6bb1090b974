/*
 * Spawns the next platform from the ObjectPooler whenever this object climbs to pointGenerator,
 * then raises that point for the following platform. It also places a star at x 0 beside each
 * platform and may place a color-change item below it. The item chosen depends on the platform's
 * prefab name, which carries the "(Clone)" suffix that Instantiate adds.
 */
using UnityEngine;

public class PlatformGenerator : MonoBehaviour {

	// Use this for initialization
	void Start () {
		pool = FindObjectOfType<ObjectPooler> ();
	}
	
	// Update is called once per frame
	void Update () {
		// Generates at most one platform per frame.
		if (transform.position.y >= pointGenerator.position.y) {
			GenPlatform ();
		}
	}


	private void GenPlatform() {
		GameObject platform = pool.getPoolObject ();
		float platformHeight = platform.GetComponent<PlatformDestroyer> ().height;
		// Next point = last point + this height + spacing (half the last height, starting at 1): last
		// height 4 and new height 3 raise it by 5.
		pointGenerator.position = new Vector3 (platform.transform.position.x, pointGenerator.transform.position.y + platformHeight + spacing, 0);
		platform.transform.position = pointGenerator.position;
		platform.transform.rotation = Quaternion.identity;
		platform.SetActive (true);

		// This spacing only takes effect for the next platform, because the position above already
		// used the old value.
		spacing = platformHeight / 2;
		GameObject star1 = Instantiate (star);
		star1.transform.position = new Vector3 (0, platform.transform.position.y, platform.transform.position.z);
		// Line_4 appears in both name lists, so it gets both the extra spacing and the raised
		// star.
		if (platform.gameObject.name.Equals ("Circle_3(Clone)") || platform.gameObject.name.Equals ("Line_4(Clone)") || platform.gameObject.name.Equals ("Triangle_1(Clone)")
			|| platform.gameObject.name.Equals ("Circle_6_1(Clone)")) {
			spacing += 0.5f;
		}
		if (platform.gameObject.name.Equals ("Circle_5(Clone)") || platform.gameObject.name.Equals ("Circle_5_1(Clone)") || platform.gameObject.name.Equals ("Line(Clone)")
			|| platform.gameObject.name.Equals ("Line_3(Clone)") || platform.gameObject.name.Equals ("Line_4(Clone)") || platform.gameObject.name.Equals ("Plus(Clone)")
			|| platform.gameObject.name.Equals ("Plus_3(Clone)") || platform.gameObject.name.Equals ("Circle_6(Clone)")) {
			star1.transform.position += new Vector3 (0, 0.5f, 0);
		}
		if (platform.gameObject.name.Equals ("Triangle_Circle(Clone)")) {
			Debug.Log ("Triangle_Circle");
			GameObject colorItem = Instantiate (changeColorItems [0]);
			// Subtracting the platform's x puts the item at x 0. For a platform at y 20 with
			// height 4, the item lands at y 17.5.
			colorItem.transform.position = platform.transform.position - new Vector3 (platform.transform.position.x, platformHeight / 2 + 0.5f, 0);
		} else if (platform.gameObject.name.Equals ("Triangle_1(Clone)")) {
			Debug.Log ("Triangle_1");
			GameObject colorItem = Instantiate (changeColorItems [2]);
			colorItem.transform.position = platform.transform.position - new Vector3 (platform.transform.position.x, platformHeight / 2 + 0.5f, 0);
		} else if (platform.gameObject.name.Equals ("Triangle_2(Clone)")) {
			Debug.Log ("Triangle_2");
			GameObject colorItem = Instantiate (changeColorItems [1]);
			colorItem.transform.position = platform.transform.position - new Vector3 (platform.transform.position.x, platformHeight / 2 + 0.5f, 0);
		} else {
			// Random.Range with ints excludes 4, so values 0–3 give a generic item three times in
			// four. With height 4 and spacing 2, the item sits 3 below the platform.
			int random = Random.Range (0, 4);
			if (random != 1) {
				GameObject colorItem = Instantiate (changeColorItems [3]);
				colorItem.transform.position = platform.transform.position - new Vector3 (platform.transform.position.x, (platformHeight + spacing) / 2, 0);
			}
		}
	}

	public Transform pointGenerator;
	private ObjectPooler pool;
	public GameObject[] changeColorItems;
	public GameObject star;
	private float spacing = 1;
}
