/*
 * Plays battles in level 1 through text commands and checks the results in scene objects, saved
 * preferences and console output. xUnit creates a fresh instance for each test. The base
 * constructor resets state and opens the program, then this constructor loads level 1 and keeps
 * its Gameplay. Two-player tests set game_mode and then load level 1 again, because the first load
 * ran with the reset preferences.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleJobs : Play {
	Gameplay gameplay;

	public BattleJobs() {
		Do("load 1");
		gameplay = Get<Gameplay>("GameController");
	}
	/// <summary>
	/// Turns the cannon's local z rotation into a signed angle: values above 180 count as negative,
	/// so 330 gives -30 and 32 stays 32, which is the form the limit checks use.
	/// </summary>
	static float CannonAngle(string vehicle) {
		float z = Get<VehicleController>(vehicle).cannon.localEulerAngles.z;
		return z > 180 ? z - 360 : z;
	}

	[Fact]
	public void PlayerMovesAimsChargesAndFires() {
		Do("swipe Player Right", "wait 1");
		Assert.True(Find("Player").transform.position.x > -4);
		Do("swipe Player Up");
		Assert.Equal(32, CannonAngle("Player"), 3);
		Do("hold Enemy 1");
		// The Enemy cannot fire during the Player's turn, so holding it leaves no player-2 shell.
		Assert.Empty(Shells(2));
		Do("hold Player 1");
		Assert.Single(Shells(1));
		// A one-second hold is expected to leave the bar half full; once the shell is out the bar
		// is hidden and firing stays locked.
		Assert.Equal(0.5f, gameplay.player_power_line.fillAmount, 2);
		Assert.False(gameplay.player_power_line.enabled);
		Assert.False(Get<VehicleController>("Player").fireEnabled);
	}

	[Fact]
	public void CannonStaysWithinItsAngleLimits() {
		for (int i = 0; i < 15; i++) Do("swipe Player Up");
		// Fifteen upward swipes would overshoot, so the angle must stop between 48 and 50; sixty
		// downward swipes must likewise stop the Enemy between -50 and -48.
		Assert.InRange(CannonAngle("Player"), 48, 50.001f);
		for (int i = 0; i < 60; i++) Do("swipe Enemy Down");
		Assert.InRange(CannonAngle("Enemy"), -50.001f, -48);
	}

	[Fact]
	public void FullPowerBarFiresBeforeRelease() {
		// The hold outlasts a full bar, so the shell must leave without a release, with the fill
		// held near 1.
		Do("hold Player 2.2");
		Assert.InRange(gameplay.player_power_line.fillAmount, 1, 1.02f);
		Assert.Single(Shells(1));
	}

	[Fact]
	public void ShellOnTheEnemyEarnsItsCostAndCountsOnlyItsFirstContact() {
		Do("hold Player 1", "wait 1.2");
		// One hit takes the Enemy from 8 lives to 7 and earns 20 coins.
		Assert.Equal(7, Life("Enemy"));
		Assert.Equal(20, PlayerPrefs.GetInt("coins"));
		Assert.NotNull(Find("ExplodeV(Clone)"));
		// Over nine more seconds the coins stay at 20, so later contacts earn nothing, and one
		// player-2 shell shows that the turn passed to the computer.
		Do("wait 9");
		Assert.Equal(20, PlayerPrefs.GetInt("coins"));
		Assert.Single(Shells(2));
	}

	[Fact]
	public void ShellOnBuildingGroundOrPastTheBorderEndsTheTurn() {
		PlayerPrefs.SetInt("game_mode", 2);
		// Each load starts the level in two-player mode; a weak shot lands short without a hit and
		// the Enemy gets the turn.
		Do("load 1", "hold Player 0.6", "wait 2");
		Assert.Equal(10, PlayerPrefs.GetInt("coins"));
		Assert.True(Get<VehicleController>("Enemy").fireEnabled);
		Do("load 1", "hold Player 0.1", "wait 2");
		Assert.Equal(10, PlayerPrefs.GetInt("coins"));
		Assert.True(Get<VehicleController>("Enemy").fireEnabled);
		// Aiming down at full power sends the shell past the border: no hit, no shell left, and
		// the turn passes.
		Do("load 1", "swipe Player Down", "hold Player 2", "wait 1.4");
		Assert.Equal(8, Life("Enemy"));
		Assert.Empty(Shells(1));
		Assert.True(Get<VehicleController>("Enemy").fireEnabled);
	}

	[Fact]
	public void ShellOnAnAircraftEarnsAHundredAndDownsIt() {
		Do("hold Player 1");
		GameObject fighter = Find("Fighter");
		// Puts the fighter just ahead of the shell so that the next short wait brings them into
		// contact.
		fighter.transform.position = Shells(1)[0].transform.position + new Vector3(0.5f, 0.3f);
		Do("wait 0.1");
		Assert.Equal(100, PlayerPrefs.GetInt("coins"));
		// A downed aircraft must carry a Rigidbody2D and fall more than half a unit in half a
		// second.
		Assert.NotNull(fighter.rigidbody2D);
		float y = fighter.transform.position.y;
		Do("wait 0.5");
		Assert.True(fighter.transform.position.y < y - 0.5f);
	}

	[Fact]
	public void ComputerMovesAimsChargesAndFiresThenThePlayerPlays() {
		Do("hold Player 1", "wait 1.5");
		Assert.False(Get<VehicleController>("Player").fireEnabled);
		Do("wait 3.5");
		// The computer's vehicle must be standing still while it charges, so its x is sampled and
		// compared four seconds later.
		float x = Find("Enemy").transform.position.x;
		Do("wait 4");
		Assert.Equal(x, Find("Enemy").transform.position.x);
		Assert.InRange(x, 1.5f, 7);
		Assert.True(gameplay.enemy_power_line.fillAmount > 0.97f);
		Assert.Single(Shells(2));
		Do("wait 3");
		Assert.True(Get<VehicleController>("Player").fireEnabled);
	}

	[Fact]
	public void TwoPlayersTakeTurns() {
		PlayerPrefs.SetInt("game_mode", 2);
		Do("load 1", "hold Player 1", "wait 2");
		Assert.True(Get<VehicleController>("Enemy").fireEnabled);
		Do("hold Enemy 1", "wait 2");
		Assert.Single(Shells(2));
		Assert.True(Get<VehicleController>("Player").fireEnabled);
		Assert.False(Get<VehicleController>("Enemy").fireEnabled);
	}

	[Fact]
	public void LifeStaysWithinZeroToEight() {
		VehicleStatus status = Get<VehicleStatus>("Player");
		// Life is clamped: adding 3 stays at 8, then 8 - 5 + 2 gives 5, and removing 9 from 5
		// stops at 0.
		status.IncreaseLife(3);
		Assert.Equal(8, status.getCurrentLife());
		status.DecreaseLife(5);
		status.IncreaseLife(2);
		Assert.Equal(5, status.getCurrentLife());
		status.DecreaseLife(9);
		Assert.Equal(0, status.getCurrentLife());
	}

	[Fact]
	public void LastHitEndsTheGameAndStopsTheTurns() {
		for (int i = 0; i < 7; i++) gameplay.AddDamageToPlayer(1);
		gameplay.AddLifeToPlayer(2);
		Assert.Equal(2, Life("Enemy"));
		gameplay.AddDamageToPlayer(1);
		Do("hold Player 1", "wait 1.2");
		Assert.Equal(0, Life("Enemy"));
		Assert.True(gameplay.isGameOver);
		// The game-over line reaches the captured console; afterwards no turn passes to the
		// computer.
		Assert.Contains("Game over: player 1 wins", output.ToString());
		Do("wait 8");
		Assert.Empty(Shells(2));
		Assert.False(Get<VehicleController>("Player").fireEnabled);
	}

	[Fact]
	public void AircraftDropTheirItems() {
		gameplay.AddDamageToPlayer(1);
		bool bomb = false, rocket = false;
		// Polls every 0.02 seconds for twelve seconds in all, so an item present at any single
		// step is counted.
		for (int i = 0; i < 600; i++) {
			Do("wait 0.02");
			bomb |= Find("FighterBomb(Clone)") != null;
			rocket |= Find("HeliRocket(Clone)") != null;
		}
		Assert.Equal(8, Life("Enemy"));
		Assert.True(bomb && rocket);
	}

	[Fact]
	public void BombHurtsTheVehicleItTouchesOrExplodesElsewhere() {
		Object bomb = Resources.Load("Other/FighterBomb", typeof(GameObject));
		// One bomb lands on the Player at its start x of -4.5 and one on open ground at -2; only
		// the Player loses a life.
		Object.Instantiate(bomb, new Vector3(-4.5f, -1), Quaternion.identity);
		Object.Instantiate(bomb, new Vector3(-2, -1), Quaternion.identity);
		Do("wait 1");
		Assert.Equal(7, Life("Player"));
		Assert.Equal(8, Life("Enemy"));
		Assert.NotNull(Find("ExplodeV(Clone)"));
		Assert.NotNull(Find("ExplodeB(Clone)"));
	}

	[Fact]
	public void PauseResumeRestartAndBackToMenu() {
		Do("swipe Player Right", "click Pause");
		Assert.Equal(1, Get<UIPanel>("PausePanel").alpha);
		float x = Find("Player").transform.position.x;
		Do("wait 1");
		Assert.Equal(x, Find("Player").transform.position.x);
		Do("click Resume", "wait 1");
		Assert.Equal(0, Get<UIPanel>("PausePanel").alpha);
		Assert.NotEqual(x, Find("Player").transform.position.x);
		// Restart and Menu both restore normal time speed; Restart puts the Player back at -4.5.
		Do("key Escape", "click Restart");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(-4.5f, Find("Player").transform.position.x);
		Do("key Escape", "click Menu");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0, Application.loadedLevel);
		Assert.NotNull(Find("Exit"));
	}

	[Fact]
	public void PauseButtonIsIgnoredAfterGameOverButEscapeIsNot() {
		gameplay.isGameOver = true;
		Do("click Pause");
		Assert.Equal(0, Get<UIPanel>("PausePanel").alpha);
		Do("key Escape");
		Assert.Equal(1, Get<UIPanel>("PausePanel").alpha);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void SceneryDriftsAndGoes() {
		float balloon = Find("Baloon").transform.position.y, parachute = Find("Parashute").transform.position.y;
		Do("key Space", "wait 2");
		Assert.True(Find("Baloon").transform.position.y > balloon);
		Assert.True(Find("Parashute").transform.position.y < parachute);
		Assert.True(Find("Train").transform.position.x > -16);
		Assert.True(Find("Cloud").transform.position.x < 5);
		Do("wait 24");
		Assert.Null(Find("Dirigable"));
		Do("wait 20");
		Assert.Null(Find("Baloon"));
		Assert.Null(Find("Parashute"));
		Assert.True(Find("Cloud").transform.position.x > 5);
	}

	[Fact]
	public void MinimapFollowsItsCorners() {
		// Moving the bottom-right corner must lower rect.y from 0.75 to 0.55 and double the size
		// to 0.4 within one step.
		Camera minimap = Get<Camera>("Minimap");
		Assert.Equal(0.669f, minimap.rect.x, 3);
		Assert.Equal(0.75f, minimap.rect.y, 3);
		Assert.Equal(0.225f, minimap.rect.width, 3);
		Assert.Equal(0.2f, minimap.orthographicSize, 3);
		Find("MinimapBottomRight").transform.position = new Vector3(7, 0.5f);
		Do("wait 0.02");
		Assert.Equal(0.55f, minimap.rect.y, 3);
		Assert.Equal(0.4f, minimap.orthographicSize, 3);
	}
}
