/*
 * Spawns one item from a flying aircraft: a fighter drops a bomb, a war helicopter fires a rocket,
 * and a medical helicopter drops a med kit. Init must run before Update does anything, because it
 * finds the Gameplay controller, sets isAlive and picks the target x. After that, Update checks
 * each frame whether the aircraft is within 0.05 units of its target horizontally, and itemDropped
 * ensures the item is spawned only once.
 */
using UnityEngine;

public class Aviation : MonoBehaviour {
	public enum Type{
		Fighter,
		WarHeli,
		MedicalHeli
	}
	public Type type;
	public Transform item_pos;
	public bool isAlive;
	private bool itemDropped;
	private Gameplay gameplay;
	private float targetX;

	public void Init(){
		if (type == Type.Fighter) {
			if(PlayerPrefs.GetInt("sound",1) == 1) audio.Play(30000);
		} else if(type == Type.MedicalHeli){
			if(PlayerPrefs.GetInt("sound",1) == 1) audio.Play();
		}
		gameplay = GameObject.FindGameObjectWithTag ("GameController").GetComponent<Gameplay> ();
		isAlive = true;
		if (type == Type.Fighter || type == Type.WarHeli) {
			// Fighters and war helicopters aim at a random x in [-4, 4); for example, a roll of
			// 5.2 gives a target of 1.2.
			targetX = -4 + Random.Range (0f, 8f);
		}
	}
	void Update(){
		if(isAlive && !itemDropped){
			if(type == Type.MedicalHeli){
				// The medical helicopter has no fixed target and drops the kit over whichever
				// vehicle it reaches first.
				if (isNearPlayer(gameplay.player) || isNearPlayer(gameplay.enemy)){
					Instantiate(Resources.Load("Other/MedKit", typeof(GameObject)), item_pos.position, Quaternion.identity);
					itemDropped = true;
				}
			} else if(type == Type.Fighter){
				if (isNearTarget(targetX)){
					Instantiate(Resources.Load("Other/FighterBomb", typeof(GameObject)), item_pos.position, Quaternion.identity);
					itemDropped = true;
				}
			} else if (type == Type.WarHeli){
				if (isNearTarget(targetX)){
					GameObject rocket = (GameObject)Instantiate(Resources.Load("Other/HeliRocket", typeof(GameObject)), item_pos.position, Quaternion.identity);
					// A positive quaternion y component means the aircraft is turned about the Y
					// axis, so the rocket is flipped 180 degrees to fly the same way.
					if(transform.rotation.y > 0){
						rocket.transform.rotation = Quaternion.Euler(0, 180, 0) * rocket.transform.rotation;
					}
					itemDropped = true;
				}
			}
		}
	}
	private bool isNearPlayer(GameObject player){
		float epsilon = 0.05f;
		if(Mathf.Abs(player.transform.position.x - transform.position.x) <= epsilon) return true;
		return false;
	}
	private bool isNearTarget(float x){
		float epsilon = 0.05f;
		if(Mathf.Abs(x - transform.position.x) <= epsilon) return true;
		return false;
	}
}
