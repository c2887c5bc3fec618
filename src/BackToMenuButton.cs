/*
 * Restores the time scale to 1 and loads scene 0, the first scene in the build.
 */
using UnityEngine;

public class BackToMenuButton : MonoBehaviour {
	void OnClick () {
		Time.timeScale = 1.0f;
		Application.LoadLevel(0);
	}
}
