/*
 * Start makes one inactive copy of each prefab. getPoolObject picks a random entry from the first
 * part of that list, and how much of the list it may use grows with the score.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPooler : MonoBehaviour {

	// Use this for initialization
	void Start () {
		poolAmount = poolObjects.Length;
		listPools = new List<GameObject> ();
		for (int i = 0; i < poolAmount; i++) {
			GameObject obj = Instantiate (poolObjects[i]);
			obj.SetActive (false);
			listPools.Add (obj);
		}
	}

	public GameObject getPoolObject() {
		int posRandom;
		// Score 12 gives Random.Range(0, 15), indices 0–14. If the chosen entry is in use, a fresh
		// random prefab is made and appended, so the list grows.
		if (GameController.Instance.GetScore () <= 10) {
			posRandom = 10;
		} else {
			if (GameController.Instance.GetScore () <= 15) {
				posRandom = 15;
			} else {
				posRandom = listPools.Count;
			}	
		}

		int posList = Random.Range (0, posRandom);
		if (!listPools[posList].activeInHierarchy) {
			return listPools [posList];
		} else {
			GameObject temp = Instantiate(poolObjects[Random.Range(0, poolObjects.Length)]);
			temp.SetActive (false);
			listPools.Add(temp);
			return temp;
		}
	}

	public GameObject[] poolObjects;
	private int poolAmount;
	private List<GameObject> listPools;
}
