/*
 * Draws a full-screen texture whose alpha moves toward 0 or 1 each GUI pass. The screen starts
 * opaque and fades in, and it fades in again after each level load.
 */
using UnityEngine;
using UnityEngine.SceneManagement; 

public class ScreenFader : MonoBehaviour
{
	private int drawDepth = -1000;
	private float alpha = 1.0f;
	/// <summary>
	/// With -1 the alpha falls and the scene shows through. Depth -1000 keeps the texture in front
	/// of other GUI.
	/// </summary>
	private int fadeDir = -1;
	public float fadeSpeed = 2f;
	public Texture2D fadeOutTexture;

	void OnGUI(){
		alpha += fadeDir * fadeSpeed * Time.deltaTime * 2;
		alpha = Mathf.Clamp01 (alpha);
		GUI.color = new Color (GUI.color.r, GUI.color.g, GUI.color.b, alpha);
		GUI.depth = drawDepth;
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeOutTexture);
	}

	public float BeginFade(int direction){
		fadeDir = direction;
		return fadeSpeed;
	}

	void OnLevelWasLoaded(){
		BeginFade (-1);
	}
}
