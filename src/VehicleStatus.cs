/*
 * Holds a vehicle's stats and its life, which Start sets to 8. IncreaseLife never raises it above
 * 8 and DecreaseLife never lowers it below 0; for example, life 7 healed by 3 becomes 8.
 */
using UnityEngine;

public class VehicleStatus : MonoBehaviour {
	private const int maxLife = 8;
	private int life;
	public int power = 1;
	public float moveSpeed = 2f;
	public float minForce = 50;
	public int cost = 20; //Цена за разрушение в монетах
	//LifeState
	void Start () {
		life = maxLife;
	}
	public void IncreaseLife(int heal){
		if(life + heal <= maxLife) life += heal;
		else life = maxLife;
	}
	public void DecreaseLife(int hurt){
		if(life - hurt > 0) life -= hurt;
		else life = 0;
	}
	public int getCurrentLife(){
		return life;
	}
}
