/*
 * Hides the pause panel and sets the time scale back to 1.
 */
using UnityEngine;

public class ResumeButton : MonoBehaviour {
	public UIPanel pause_panel;
	void OnClick () {
		pause_panel.alpha = 0;
		Time.timeScale = 1.0f;
	}
}
