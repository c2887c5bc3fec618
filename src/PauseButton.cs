/*
 * Shows the pause panel and sets the time scale to 0. Escape skips the game-over check that a
 * click makes.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour {
	public UIPanel pause_panel;
	void OnClick () {
		if(!GameObject.FindObjectOfType<Gameplay>().isGameOver) {
			PauseGame(); 
		}
	}
	void Update(){
		if(Input.GetKeyDown(KeyCode.Escape)){
			PauseGame();
		}
	}
	void PauseGame(){
		// The alpha check stops repeated presses from doing anything.
		if(pause_panel.alpha != 1) {
			pause_panel.alpha = 1;
			Time.timeScale = 0;
		}
	}
}
