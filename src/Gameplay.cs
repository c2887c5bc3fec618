using UnityEngine;

/// <summary>
/// The battle's controller: hands the turn between the two vehicles, shows their power bars and
/// keeps their life, the player's coins and game over.
/// </summary>
public class Gameplay : MonoBehaviour {
	public GameObject player;
	public GameObject enemy;
	public VehicleStatus enemy_status;
	public UISprite player_power_line;
	public UISprite enemy_power_line;
	public bool isGameOver;
	public bool isFireStarted;
	public bool isFiring;
	private int game_mode;

	void Start () {
		// 1: against the computer, which EnemyAI drives; 2: two players on the same device.
		game_mode = PlayerPrefs.GetInt("game_mode", 1);
		ShowPowerLine(1, false);
		ShowPowerLine(2, false);
		player.GetComponent<VehicleController>().fireEnabled = true;
		foreach(GameObject aviation in GameObject.FindGameObjectsWithTag("Aviation")){
			aviation.GetComponent<Aviation>().Init();
		}
	}
	/// <summary>
	/// Called when player_id's shell is over: the other side gets the turn.
	/// </summary>
	public void ChangeActivePlayer(int player_id){
		isFireStarted = false;
		isFiring = false;
		if(player_id == 2) player.GetComponent<VehicleController>().fireEnabled = true;
		else if(game_mode == 1) enemy.GetComponent<EnemyAI>().Move();
		else enemy.GetComponent<VehicleController>().fireEnabled = true;
	}
	public void ShowPowerLine(int player_id, bool show){
		UISprite power_line = (player_id == 1) ? player_power_line : enemy_power_line;
		if(show) power_line.fillAmount = 0;
		power_line.enabled = show;
	}
	/// <summary>
	/// player_id is credited with the hit: the other vehicle loses as much life as its power.
	/// </summary>
	public void AddDamageToPlayer(int player_id){
		VehicleStatus target = GetStatus(3 - player_id);
		target.DecreaseLife(GetStatus(player_id).power);
		if(target.getCurrentLife() == 0 && !isGameOver){
			isGameOver = true;
			Debug.Log("Game over: player " + player_id + " wins");
		}
	}
	public void AddLifeToPlayer(int player_id){
		GetStatus(player_id).IncreaseLife(1);
	}
	/// <summary>
	/// Only player 1's coins go to the saved wallet that the menu shows.
	/// </summary>
	public void AddCoinsToPlayer(int player_id, int coins){
		if(player_id == 1) PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins", 0) + coins);
	}
	private VehicleStatus GetStatus(int player_id){
		return ((player_id == 1) ? player : enemy).GetComponent<VehicleStatus>();
	}
}
