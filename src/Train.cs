/*
 * Runs a train that waits a random 60 to 179 seconds, then crosses the screen with its sound at
 * speed units per second and starts a new wait when it arrives. The countdown drops by one for
 * each second of Time.time that passes, tracked in t, and the Space key skips it. isRighToLeft
 * sets the direction: startX to endX, or endX to startX.
 */
using UnityEngine;

public class Train : MonoBehaviour {
	private int timeToStart;
	private bool isTrainMove = false;
	private float t;
	public AudioClip sound;
	public float startX = -16;
	public float endX = 16;
	public float hornX = -5;
	public float speed = 1; //m/s
	public bool isRighToLeft = false;

	void Start () {
		timeToStart = Random.Range(60,180);
		t = Time.time;		
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Space)){
			timeToStart = 0;		
		}
		if(!isTrainMove){
			// Time.time follows the time scale, so the countdown stops while the game is paused.
			if(t + 1 <= Time.time){
				timeToStart--;
				t = Time.time;
				if(timeToStart <= 0) {
					isTrainMove = true;
					if(!isRighToLeft) transform.position = new Vector3(startX, transform.position.y);
					else transform.position = new Vector3(endX, transform.position.y);
					
					if(PlayerPrefs.GetInt("sound",1) == 1){
						audio.clip = sound;
						audio.Play (50000);
					}
				}
			}
		} else {
			if(!isRighToLeft){
				if(transform.position.x < endX) {
					transform.position += new Vector3(speed, 0)*Time.deltaTime;
				}else {
					isTrainMove = false;
					timeToStart = Random.Range(60, 180);
					t = Time.time;
					if(PlayerPrefs.GetInt("sound",1) == 1){
						audio.Stop();
					}
				}
			}
			else {
				if(transform.position.x > startX) {
					transform.position -= new Vector3(speed, 0)*Time.deltaTime;
				}else {
					isTrainMove = false;
					timeToStart = Random.Range(60, 180);
					t = Time.time;
					if(PlayerPrefs.GetInt("sound",1) == 1){
						audio.Stop();
					}
				}
			}
		}
	}
}
