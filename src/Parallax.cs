/*
 * Scrolls the object left at speed units per second and moves it back to startPos once it passes
 * endPos, so it loops without end.
 */
using UnityEngine;

public class Parallax : MonoBehaviour {
	public float speed = 0.05f;
	public float startPos = 22.0f;
	public float endPos = -7.5f;
	void Update(){
		if (transform.position.x < endPos) {
			transform.position = new Vector3(startPos, transform.position.y);		
		}
		transform.position = new Vector3 (transform.position.x - Time.deltaTime * speed, transform.position.y);		
	}
}
