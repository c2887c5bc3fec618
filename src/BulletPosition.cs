/*
 * Empty marker behaviour; EnemyAI reads its transform as bullet spawn pose.
 */
using UnityEngine;

public class BulletPosition : MonoBehaviour {
  void Start () {
	
	}
  void Update () {
	
	}
}
