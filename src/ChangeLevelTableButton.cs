/*
 * Pages through three tables of ten level buttons each, wrapping around: Right goes 1, 2, 3, 1 and
 * Left goes the other way. Both arrow buttons share the current table through the current_table
 * key in PlayerPrefs, which Start resets to 1. Each click clears the selected level, hides the
 * current table's buttons and shows the next table's.
 */
using UnityEngine;

public class ChangeLevelTableButton : MonoBehaviour {
	public enum Direction{
		Left,
		Right
	}
	public Direction direction;
	public GameObject[] levels;
	private int current_table;
	public UITexture selected_texture;

	void Start(){
		PlayerPrefs.SetInt("current_table",1);
	}
	void OnClick () {
		UnselectLevel();
		if(PlayerPrefs.GetInt("sound",1) == 1) audio.Play();
		current_table = PlayerPrefs.GetInt("current_table",1);
		switch(current_table){
		case 1: SetButtonsEnabled(1,10,false);
			if(direction == Direction.Left) {
				PlayerPrefs.SetInt("current_table",3);
				SetButtonsEnabled(21,30,true);
			}else {
				PlayerPrefs.SetInt("current_table",2);
				SetButtonsEnabled(11,20,true);
			}
			break;
		case 2: SetButtonsEnabled(11,20,false);
			if(direction == Direction.Left) {
				PlayerPrefs.SetInt("current_table",1);
				SetButtonsEnabled(1,10,true);
			}else {
				PlayerPrefs.SetInt("current_table",3);
				SetButtonsEnabled(21,30,true);
			}
			break;
		case 3: SetButtonsEnabled(21,30,false);
			if(direction == Direction.Left) {
				PlayerPrefs.SetInt("current_table",2);
				SetButtonsEnabled(11,20,true);
			}else {
				PlayerPrefs.SetInt("current_table",1);
				SetButtonsEnabled(1,10,true);
			}
			break;
		}
	}
	void UnselectLevel(){
		selected_texture.enabled = false;
		PlayerPrefs.SetInt("selected_level",0);
	}
	/// <summary>
	/// from and to are 1-based and inclusive, so (11,20) affects levels[10] through levels[19];
	/// levels must hold at least 30 entries.
	/// </summary>
	void SetButtonsEnabled(int from, int to, bool enabled){
		for(int i = from-1; i < to; i++){
			levels[i].GetComponent<UITexture>().depth = enabled ? 2 : 0;
			levels[i].GetComponent<UITexture>().enabled = enabled;
			levels[i].GetComponent<UIButton>().enabled = enabled;
		}
	}
}
