/*
 * Moves background decorations. A balloon starts low at a random x and rises at 0.3 units per
 * second until it passes y 5. A parachute starts high and falls at 0.25 units per second until it
 * drops below y -5. A dirigible is only scheduled for destruction after 25 seconds. Start calls
 * Init, which sets instantiated, and that flag gates the movement each frame.
 */
using UnityEngine;

public class BackAviation : MonoBehaviour {
	public enum Type{
		Baloon,
		Dirigable,
		Parashute
	}
	public Type type;
	private bool instantiated;
	void Start(){
		Init ();
	}
	public void Init(){
		if (type == Type.Baloon) {
			transform.position = new Vector3 (Random.Range (-6f, 6f), Random.Range (-6, -4.5f));
		} else if(type == Type.Dirigable){
			Destroy(this.gameObject, 25);
		} else if(type == Type.Parashute){
			transform.position = new Vector3 (Random.Range (-6f, 6f), Random.Range (4.5f, 6));
		}
		instantiated = true;
	}
	void Update(){
		if(instantiated){
			if(type == Type.Baloon){
				if(transform.position.y <= 5)
					transform.position += new Vector3(0, 0.3f*Time.deltaTime, 0);
				else {
					instantiated = false;
					Destroy(this.gameObject);
				}
			} else if(type == Type.Parashute){
				if(transform.position.y >= -5)
					transform.position += new Vector3(0, -0.25f*Time.deltaTime, 0);
				else {
					instantiated = false;
					Destroy(this.gameObject);
				}
			}
		}
	}
}
