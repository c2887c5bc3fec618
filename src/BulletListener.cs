/*
 * Follows a fired shell until it leaves the screen or hits something, then passes the turn through
 * Gameplay.ChangeActivePlayer unless the game is over. isAlive ensures each shell is handled only
 * once, so later frames and contacts are ignored. The shooter's reward depends on what was hit: 10
 * coins for a building, enemy_status.cost plus damage for the opposing vehicle, and 100 coins for
 * an aircraft, which also gets a Rigidbody2D so it falls.
 */
using UnityEngine;

public class BulletListener : MonoBehaviour {
	private float borderX = 7.4f;
	public int player_id;
	public bool isAlive = true;
	void Start () {
	
	}
	
	void Update () {
		if(isAlive){
			// A shell past ±7.4 in x counts as a miss, but the turn still passes.
			if(transform.position.x < -borderX || transform.position.x > borderX){
				isAlive = false;
				Gameplay gameplay = GameObject.FindGameObjectWithTag("GameController").GetComponent<Gameplay>();
				if(!gameplay.isGameOver){
					gameplay.ChangeActivePlayer(player_id);
				}
				Object.Destroy(this.gameObject, 0.1f);
			}
		}
	}
	void OnCollisionEnter2D(Collision2D coll){
		if(isAlive){
			// The sprite and trail are hidden rather than the object destroyed at once, so this
			// object's AudioSource can still play the explosion sound.
			renderer.enabled = false;
			GetComponent<TrailRenderer>().enabled = false;
			Gameplay gameplay = GameObject.FindGameObjectWithTag("GameController").GetComponent<Gameplay>();
			if(coll.gameObject.layer == LayerMask.NameToLayer("Building") || coll.gameObject.layer == LayerMask.NameToLayer("BuildingPart")){
				gameplay.AddCoinsToPlayer(player_id, 10);
				GameObject explosion_building = Instantiate(Resources.Load("Explosions/ExplodeB", typeof(GameObject)), new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity) as GameObject;
				Destroy(explosion_building, 6f);
				ChangeExplosionLayer(explosion_building);
				PlaySound("Explosion2", 0.5f);
			}else if((player_id == 2 && coll.gameObject.layer == LayerMask.NameToLayer("PlayerVehicle")) || (player_id == 1 && coll.gameObject.layer == LayerMask.NameToLayer("EnemyVehicle"))){
				gameplay.AddCoinsToPlayer(player_id, gameplay.enemy_status.cost);
				gameplay.AddDamageToPlayer(player_id);
				GameObject explosion_vehicle = Instantiate(Resources.Load("Explosions/ExplodeV", typeof(GameObject)), new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity) as GameObject;
				Destroy(explosion_vehicle, 6f);
				ChangeExplosionLayer(explosion_vehicle);
				PlaySound("Explosion1", 0.5f);
			}else if(coll.gameObject.tag == "Aviation"){
				coll.gameObject.AddComponent<Rigidbody2D>();
				GameObject explosion_vehicle = Instantiate(Resources.Load("Explosions/ExplodeV", typeof(GameObject)), new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity) as GameObject;
				Destroy(explosion_vehicle, 6f);
				ChangeExplosionLayer(explosion_vehicle);
				gameplay.AddCoinsToPlayer(player_id, 100);
				PlaySound("Explosion1", 0.5f);
			}
			if(!gameplay.isGameOver) {
				gameplay.ChangeActivePlayer(player_id);
			}
			isAlive = false;
			// A wall hit removes the shell at once; any other hit keeps it for 5 seconds so its
			// sound can finish.
			if(coll.gameObject.tag == "Wall"){
				Object.Destroy(this.gameObject);
			} else {
				Object.Destroy(this.gameObject, 5f);
			}
		}
	}
	/// <summary>
	/// GetComponentsInChildren also returns the root's own system, so every particle system, the
	/// root included, ends on the foreground layer with order 5.
	/// </summary>
	private void ChangeExplosionLayer(GameObject explosion){
		explosion.particleSystem.renderer.sortingLayerName = "foreground";
		explosion.particleSystem.renderer.sortingOrder = 1;
		foreach(ParticleSystem particle in explosion.GetComponentsInChildren<ParticleSystem>()){
			particle.renderer.sortingLayerName = "foreground";
			particle.renderer.sortingOrder = 5;
			Debug.Log(particle.gameObject.name);
		}
	}
	/// <summary>
	/// The sound setting defaults to 1 when it was never saved, so sound is on unless it was turned
	/// off.
	/// </summary>
	void PlaySound(string name, float volume){
		if(PlayerPrefs.GetInt("sound",1) == 1){
			audio.clip = Resources.Load("Sounds/"+name, typeof(AudioClip)) as AudioClip;
			audio.volume = volume;
			audio.Play();
		}
	}
}
