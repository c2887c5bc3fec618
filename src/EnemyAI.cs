/*
 * Runs one enemy turn: Move starts Moving, which sets a target x and timeToMove so FixedUpdate
 * drives the body there, then turns the cannon, fills the enemy power bar and fires at the player.
 * Update keeps that bullet facing along its velocity.
 */
using UnityEngine;
using System.Collections;

public class EnemyAI : MonoBehaviour
{
  public Transform cannon;
  private GameObject bullet;
  private Gameplay gameplay;
  private Transform player;
  private bool timeToMove;
  private float nextPosition;
  
  public bool fireEnabled;
  public Vector2 moveRange = new Vector2(3.0f, 5.85f);
  public Vector2 angleRange = new Vector2(1.0f, 50.0f);
  public float moving_speed = 1.0f;
  public float rotation_speed = 1.0f;
  public int bullet_type = 1;
  
  private float eps = 0.1f;



  void Start()
  {    
    player = GameObject.FindGameObjectWithTag("Player").transform;
    gameplay = Object.FindObjectOfType<Gameplay>();
  }
  
  void Update()
  {
    if(bullet != null)
    {
      // Atan2 gives the heading from the +x axis, so a velocity of (1, 1) faces 45 degrees.
      Vector2 dir = bullet.rigidbody2D.velocity;
      float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
      bullet.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
    }
  }
    
  /// <summary>
  /// Solves the projectile range formula v = sqrt(R g / sin 2θ) at a fixed launch angle; x keeps
  /// the sign of the target offset so the shot heads toward it.
  /// </summary>
  Vector2 getVelocity(Transform target, float angle)
  {
    Vector2 direction = new Vector2(target.position.x - transform.position.x, target.position.y - transform.position.y);
    float yOffset = direction.y;
    direction.y = 0;
    float xOffset = direction.magnitude;	
    float angleInRads = angle * Mathf.Deg2Rad;
    direction.y = xOffset * Mathf.Tan(angleInRads);
    // Height difference shifts the effective range, and a negative root yields NaN, which is
    // replaced by speed 10. Example: a target 10 units away on level ground at 45 degrees, with g
    // = 9.81, gives sqrt(10 × 9.81) ≈ 9.9.
    xOffset += yOffset / Mathf.Tan(angleInRads);
    float velocity = Mathf.Sqrt(xOffset * Physics.gravity.magnitude / Mathf.Sin(2 * angleInRads));
    if(float.IsNaN(velocity))
    {
      velocity = 10.0f;
    }
    return velocity * direction.normalized;   
  }
  
  float getNextPosition(float curPos, float step)
  {
    if((pointInRange(curPos + step)) && (pointInRange(curPos - step)))
    {
      // Integer Random.Range excludes its maximum, so this is a 1-or-2 coin flip.
      return (Random.Range(1, 3) == 1) ? (curPos + step) : (curPos - step);
    }
    else
    {
      // Otherwise prefers the in-range step and falls back to subtracting; with range 3 to 5.85,
      // position 5 and step 1.5, this gives 3.5.
      if(pointInRange(curPos + step))
        return curPos + step;
      else
        return curPos - step;
    }
  }
  
  bool pointInRange(float point)
  {
    return (moveRange.x <= point) && (point <= moveRange.y);
  }
  
  Vector2 getAngle(float curAngle, float curPos)
  {
    // The angle scales with position as a fraction of moveRange.y, so 4.5 / 5.85 × 49 ≈ 37.7
    // degrees; the returned y component is the rotation direction.
    float n_prop = curPos / moveRange.y;
    float next_angle = (angleRange.y - angleRange.x) * n_prop;
    Debug.Log(n_prop);
    Debug.Log(next_angle);
    if(next_angle >= curAngle)
      return new Vector2(next_angle, 1.0f);
    else
      return new Vector2(next_angle, -1.0f);
  }
  
  public void Move()
  {
    StartCoroutine(Moving());
  }
  
  
  IEnumerator Moving() {
    // Wait untill player fires
    yield return new WaitForSeconds(2.0f);    
    // Choose next position
    nextPosition = getNextPosition(transform.position.x, Random.Range(1.0f, 2.0f));
    // Start moving
    timeToMove = true;
    // FixedUpdate may clear timeToMove earlier if the body tilts.
    yield return new WaitForSeconds(3.0f);
    timeToMove = false;
    Vector2 angle = getAngle(cannon.localEulerAngles.z, nextPosition);
    if(angle.y == 1.0f)
    {
      // Steps rotation_speed degrees every 0.01 s until the target angle is passed.
      while(cannon.localEulerAngles.z <= angle.x)
      {
        cannon.Rotate(0.0f, 0.0f, rotation_speed);     
        yield return new WaitForSeconds(0.01f);
      }
    }
    else
    {
      while(cannon.localEulerAngles.z > angle.x)
      {
        cannon.Rotate(0.0f, 0.0f, -rotation_speed);
        yield return new WaitForSeconds(0.01f);
      }
    }
    
    
   // Power line init
   gameplay.ShowPowerLine(2, true);
   int platform_n = 3;
   // 3 × 3.6 = 10.8, so the bar fills to about 0.98, and value also scales the firing force.
   float value = platform_n * 3.6f;
   float res = value / 11.0f;
   while(gameplay.enemy_power_line.fillAmount <= res)
   {
     gameplay.enemy_power_line.fillAmount += 0.01f;
     yield return new WaitForSeconds(0.005f);
   }
   gameplay.ShowPowerLine(2, false);
   
   gameplay.isFireStarted = true;
   
   BulletPosition bullet_pos = GetComponentInChildren<BulletPosition>();
   Vector3 euler = bullet_pos.transform.localEulerAngles;
   Vector2 veloc = getVelocity(player, bullet_pos.transform.eulerAngles.z);
   // The prefab path follows bullet_type, for example Bullets/Bullet1.
   bullet = Instantiate(Resources.Load("Bullets/Bullet" + bullet_type.ToString(), typeof(GameObject)), bullet_pos.transform.position, Quaternion.Euler(euler)) as GameObject;
   bullet.layer = LayerMask.NameToLayer("EnemyBullet");
   // player_id 2 marks the shot as the enemy's.
   bullet.GetComponent<BulletListener>().player_id = 2;
   bullet.rigidbody2D.AddForce(veloc * value);
    
   // When enemy fires - let player fire
   if (PlayerPrefs.GetInt("sound", 1) == 1) audio.Play();
    gameplay.isFiring = true;   
  }
  
  void FixedUpdate()
  {
    if(timeToMove)
    {
      // The 0.1 tolerance stops the cannon hunting around the target. Inside it, the vehicle
      // stops.
      if(Mathf.Abs(transform.position.x - nextPosition) > eps)
      {
        if(transform.position.x > nextPosition)
        {
          rigidbody2D.velocity = new Vector2(-(moving_speed), 0.0f);
        }
        else
        {
          rigidbody2D.velocity = new Vector2(moving_speed, 0.0f);      
        }
        // Folds the 0–360 z angle into a tilt magnitude, so 350 becomes 10; more than 10 degrees
        // ends movement.
        float curr_angle = (transform.eulerAngles.z <= 180.0f ? transform.eulerAngles.z : (360.0f - transform.eulerAngles.z));
        if(curr_angle > 10.0f)
          timeToMove = false;
        
      }
      else
      {
        // Within eps the body stops, but timeToMove stays set until the coroutine clears it.
        rigidbody2D.velocity = new Vector2(0.0f, 0.0f);
      }
    }
  }

    private void OnEnable()
    {

    }
}
