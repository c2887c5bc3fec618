/*
 * Handles a dropped item's first collision. A med kit heals whichever vehicle catches it, and a
 * bomb explodes on anything and damages a vehicle it lands on. isUsed makes the effect happen only
 * once. After use, the sprite and collider are disabled and the object is destroyed 3 seconds
 * later, so its sound can play out.
 */
using UnityEngine;

public class DroppingItem : MonoBehaviour {
	public enum ItemType{
		MedKit,
		Bomb
	}
	public ItemType itemType;
	private bool isUsed;
	void OnCollisionEnter2D(Collision2D coll){
		if(!isUsed){
			// A med kit that touches anything other than a vehicle does nothing and stays live for
			// a later contact.
			if(itemType == ItemType.MedKit){
				if(coll.gameObject.layer == LayerMask.NameToLayer("PlayerVehicle")){
					GameObject.FindObjectOfType<Gameplay>().AddLifeToPlayer (1);
					renderer.enabled = false;
					collider2D.enabled = false;
					Object.Destroy(this.gameObject, 3f);
					if(PlayerPrefs.GetInt("sound",1) == 1) audio.Play();
					isUsed = true;
				} else if(coll.gameObject.layer == LayerMask.NameToLayer("EnemyVehicle")){
					GameObject.FindObjectOfType<Gameplay>().AddLifeToPlayer (2);
					renderer.enabled = false;
					collider2D.enabled = false;
					Object.Destroy(this.gameObject, 3f);
					if(PlayerPrefs.GetInt("sound",1) == 1) audio.Play();
					isUsed = true;
				}
			} else if(itemType == ItemType.Bomb){
				if(coll.gameObject.layer == LayerMask.NameToLayer("PlayerVehicle")){
					// The argument follows the same convention as in BulletListener, where the
					// shooter's id is passed: a hit on PlayerVehicle passes 2 and a hit on
					// EnemyVehicle passes 1.
					GameObject.FindObjectOfType<Gameplay>().AddDamageToPlayer(2);
					GameObject explosion_vehicle = Instantiate(Resources.Load("Explosions/ExplodeV", typeof(GameObject)), new Vector3(transform.position.x, transform.position.y, -10), Quaternion.identity) as GameObject;
					ChangeExplosionLayer(explosion_vehicle);
					Destroy(explosion_vehicle, 6f);
					renderer.enabled = false;
					collider2D.enabled = false;
					Object.Destroy(this.gameObject, 3f);
					PlaySound("explosion1", 0.5f);
					isUsed = true;
				} else if(coll.gameObject.layer == LayerMask.NameToLayer("EnemyVehicle")){
					GameObject.FindObjectOfType<Gameplay>().AddDamageToPlayer(1);
					GameObject explosion_vehicle = Instantiate(Resources.Load("Explosions/ExplodeV", typeof(GameObject)), new Vector3(transform.position.x, transform.position.y, -10), Quaternion.identity) as GameObject;
					ChangeExplosionLayer(explosion_vehicle);
					Destroy(explosion_vehicle, 6f);
					renderer.enabled = false;
					collider2D.enabled = false;
					Object.Destroy(this.gameObject, 3f);
					PlaySound("explosion1", 0.5f);
					isUsed = true;
				} else if(coll.gameObject.layer == LayerMask.NameToLayer("Building") || coll.gameObject.layer == LayerMask.NameToLayer("BuildingPart")){
					GameObject explosion_building = Instantiate(Resources.Load("Explosions/ExplodeB", typeof(GameObject)), new Vector3(transform.position.x, transform.position.y, -10), Quaternion.identity) as GameObject;
					ChangeExplosionLayer(explosion_building);
					Destroy(explosion_building, 6f);
					renderer.enabled = false;
					collider2D.enabled = false;
					Object.Destroy(this.gameObject, 3f);
					PlaySound("explosion2", 0.5f);
					isUsed = true;
				} else {
					GameObject explosion_building = Instantiate(Resources.Load("Explosions/ExplodeB", typeof(GameObject)), new Vector3(transform.position.x, transform.position.y, -10), Quaternion.identity) as GameObject;
					ChangeExplosionLayer(explosion_building);
					Destroy(explosion_building, 6f);
					renderer.enabled = false;
					collider2D.enabled = false;
					Object.Destroy(this.gameObject, 3f);
					PlaySound("explosion1", 0.5f);
					isUsed = true;
				}
			}
		}
	}
	/// <summary>
	/// Loads the clip from Resources/Sounds when needed and plays it only when the sound setting is
	/// on or was never saved.
	/// </summary>
	void PlaySound(string name, float vol){
		if(PlayerPrefs.GetInt("sound",1) == 1){
			audio.clip = Resources.Load("Sounds/"+name, typeof(AudioClip)) as AudioClip;
			audio.volume = vol;
			audio.Play();
		}
	}
	/// <summary>
	/// Puts the root and every child particle system on the foreground sorting layer at order 2.
	/// </summary>
	void ChangeExplosionLayer(GameObject explosion){
		explosion.particleSystem.renderer.sortingLayerName = "foreground";
		explosion.particleSystem.renderer.sortingOrder = 2;
		foreach(ParticleSystem particle in explosion.GetComponentsInChildren<ParticleSystem>()){
			particle.renderer.sortingLayerName = "foreground";
			particle.renderer.sortingOrder = 2;
		}
	}
}
