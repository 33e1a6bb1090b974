/*
 * Holds the per-button data that ShopManager fills in for each skin.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerButton : MonoBehaviour {
	public Text starText;
	public int playerID;
	public int unLock;
	public GameObject lockPlayer, unlockPlayer;
}
