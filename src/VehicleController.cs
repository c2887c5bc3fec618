/*
 * Drives one player's vehicle from touch gestures. Left and right swipes set its horizontal
 * velocity, up and down swipes tilt the cannon between minAngle and maxAngle, and a long tap
 * charges and fires a shell. Firing works only while fireEnabled is set; Fire clears it and sets
 * Gameplay.isFiring. While the last shell is alive, Update turns it to face along its velocity.
 */
using UnityEngine;

public class VehicleController : MonoBehaviour {
	public Transform cannon;
	private float moving_speed = 2f;
	public float rotation_speed = 2f;
	public float minAngle = -50f;
	public float maxAngle = 50f;
	private GameObject bullet;
	public int bullet_type = 1;
	public int player_id = 1;
	private Gameplay gameplay;
	public bool fireEnabled = false;

	private float t; //Fire start time
	private float power;

	void Start () {
		gameplay = FindObjectOfType<Gameplay>();
		moving_speed = GetComponent<VehicleStatus>().moveSpeed;
	}
	void Update(){
		if(bullet != null && bullet.GetComponent<BulletListener>().isAlive){
			Vector2 v = bullet.rigidbody2D.velocity;
			float angle = Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
			bullet.transform.rotation = Quaternion.AngleAxis (angle, Vector3.forward);
		}
	}
	void On_Swipe(Gesture gesture){
		if(gesture.swipe == EasyTouch.SwipeType.Left) rigidbody2D.velocity = new Vector2(-moving_speed, 0);
		else if(gesture.swipe == EasyTouch.SwipeType.Right) rigidbody2D.velocity = new Vector2(moving_speed, 0);
		else if(gesture.swipe == EasyTouch.SwipeType.Up) {
			if(isRotationAvailable(cannon.localEulerAngles.z+rotation_speed)) cannon.Rotate(0,0,rotation_speed);
		}
		else if(gesture.swipe == EasyTouch.SwipeType.Down) {
			if(isRotationAvailable(cannon.localEulerAngles.z-rotation_speed)) cannon.Rotate(0,0,-rotation_speed);
		}
	}
	private bool isRotationAvailable(float z){
		// localEulerAngles.z runs from 0 to 360, so values above 180 become negative; for example,
		// 350 becomes -10, which is inside the default ±50.
		float ang = (z <= 180)? z : z-360;
		if(minAngle <= ang && ang <= maxAngle) return true;
		return false;
	}
	void On_LongTapStart(Gesture gesture){
		if(fireEnabled){
			gameplay.isFireStarted = true;
			gameplay.ShowPowerLine(player_id, true);
			t = Time.time;
		}
	}
	void On_LongTap(Gesture gesture){
		if(fireEnabled){
			if(player_id == 1){ 
				AddPower(gameplay.player_power_line);
			}else { 
				AddPower(gameplay.enemy_power_line);
			}
		}
	}

	private void AddPower(UISprite powerLine){
		if(powerLine.fillAmount < 1){ 
			// Each call adds at most 0.01 fill, and only once 0.005 seconds have passed since the
			// last step or the tap start; when the bar is full, the shell fires without waiting
			// for release.
			if(t+0.005f <= Time.time){
				powerLine.fillAmount += 0.01f;
				t = Time.time;
			}
		} else Fire ();
	}
	void On_LongTapEnd(Gesture gesture){
		if(fireEnabled) Fire();
	}
	private void Fire(){
		// Launch force is minForce plus fill times 120; for example, minForce 50 at half fill
		// gives 50 + 60 = 110.
		if(player_id == 1) power = GetComponent<VehicleStatus>().minForce + gameplay.player_power_line.fillAmount * 120; 
		else power = GetComponent<VehicleStatus>().minForce + gameplay.enemy_power_line.fillAmount * 120;
		gameplay.ShowPowerLine(player_id, false);

		bullet = (GameObject)Instantiate(Resources.Load("Bullets/Bullet"+bullet_type.ToString(), typeof(GameObject)), GetComponentInChildren<BulletPosition>().transform.position, Quaternion.Euler(GetComponentInChildren<BulletPosition>().transform.eulerAngles));
		if(player_id == 1) bullet.layer = LayerMask.NameToLayer("PlayerBullet");
		else bullet.layer = LayerMask.NameToLayer("EnemyBullet");
		bullet.GetComponent<BulletListener>().player_id = player_id;
		bullet.rigidbody2D.AddForce(bullet.transform.right*power);
		if(PlayerPrefs.GetInt("sound",1) == 1) audio.Play();
		fireEnabled = false;
		gameplay.isFiring = true;
		
	}
}
