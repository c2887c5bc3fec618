/*
 * Saves this button's mode number under game_mode in PlayerPrefs when clicked.
 */
using UnityEngine;

public class ChooseModeButton : MonoBehaviour {
	public int mode;
	void OnClick () {
		PlayerPrefs.SetInt("game_mode", mode);
	}
}
