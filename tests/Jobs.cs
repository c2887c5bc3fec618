/*
 * Shared test base and menu tests. Each test resets saved preferences, time scale, random seed and
 * language, captures console output and opens the program, then drives it with text commands and
 * reads the scene back. Lookups search the static object list by name, so they see whatever the
 * last command left. Because tests share this static engine state, parallel runs are turned off
 * for the whole assembly.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the program afresh at the menu and plays it with the start's commands.</summary>
public abstract class Play {
	/// <summary>
	/// Collects everything written to the console, so tests can check printed lines such as ad or
	/// game-over messages.
	/// </summary>
	protected readonly StringWriter output = new StringWriter();

	/// <summary>
	/// Every reset runs before Program.Open, so the program starts with known preferences, seed and
	/// language; the fixed seed makes random choices repeat from run to run.
	/// </summary>
	protected Play() {
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		UnityEngine.Random.seed = 7;
		Localization.instance.currentLanguage = "English";
		Console.SetOut(output);
		Program.Open();
	}
	protected static void Do(params string[] lines) {
		foreach (string line in lines) Program.Do(line);
	}
	/// <summary>
	/// Returns the first object with that name, or null when there is none, in which case Get
	/// throws.
	/// </summary>
	protected static GameObject Find(string name) { return Engine.objects.FirstOrDefault(g => g.name == name); }
	protected static T Get<T>(string name) where T : Component { return Find(name).GetComponent<T>(); }
	/// <summary>
	/// Shells are told apart by their BulletListener's player_id: the battle tests use 1 for the
	/// Player's shells and 2 for the Enemy's.
	/// </summary>
	protected static GameObject[] Shells(int player_id) {
		return Engine.objects.Where(g => g.GetComponent<BulletListener>() != null && g.GetComponent<BulletListener>().player_id == player_id).ToArray();
	}
	protected static int Life(string vehicle) { return Get<VehicleStatus>(vehicle).getCurrentLife(); }
	protected static float Alpha(string panel) { return Get<UIPanel>(panel).alpha; }
}

public class MenuJobs : Play {
	[Fact]
	public void MenuOpensWithMainPanelClearedChoicesAndCoins() {
		Assert.Equal(1, Alpha("Main"));
		Assert.Equal("you have [EF0000]0[-] coins", Get<UILabel>("Coins").text);
		Assert.True(GameBillingManagerExample.isInited);
		Assert.DoesNotContain("AdMob", output.ToString());
		// The menu is reloaded after these changes. It must clear the level choice to 0 and show
		// 30 coins in Russian. Seed 1 shows no interstitial ad, while seed 0 does.
		PlayerPrefs.SetInt("selected_level", 4);
		PlayerPrefs.SetInt("coins", 30);
		Localization.instance.currentLanguage = "Russian";
		UnityEngine.Random.seed = 1;
		Do("load 0");
		Assert.Equal(0, PlayerPrefs.GetInt("selected_level", -1));
		Assert.Equal("у вас [EF0000]30[-] монет", Get<UILabel>("Coins").text);
		Assert.True(SA_Singleton<AndroidAdMobController>.instance.IsInited);
		Assert.DoesNotContain("interstitial", output.ToString());
		UnityEngine.Random.seed = 0;
		Do("load 0");
		Assert.Contains("AdMob: interstitial shown", output.ToString());
	}

	[Fact]
	public void PanelButtonsSwapPanelsAndThePurchasePanelCloses() {
		Do("click PlayButton");
		Assert.Equal(0, Alpha("Main"));
		Assert.Equal(1, Alpha("ChooseMode"));
		Assert.True(Get<AudioSource>("PlayButton").isPlaying);
		Do("click ShopButton", "click ClosePurchase");
		Assert.Equal(0, Alpha("Purchase"));
	}

	[Fact]
	public void EscapeGoesOnePanelBackAndClearsTheChoices() {
		Do("click PlayButton", "click Mode1");
		// The vehicle choice and the Purchase panel are set by hand, so a single Escape can be
		// seen both to clear them and to go back one panel.
		PlayerPrefs.SetInt("p1_vehicle", 3);
		Get<UIPanel>("Purchase").alpha = 1;
		Do("key Escape");
		Assert.Equal(new float[] { 0, 1, 0, 0 }, new[] { Alpha("Main"), Alpha("ChooseMode"), Alpha("ChooseLevel"), Alpha("Purchase") });
		Assert.Equal(0, PlayerPrefs.GetInt("p1_vehicle"));
		Assert.False(Get<UITexture>("SelectedP1").enabled);
		Do("key Escape");
		Assert.Equal(1, Alpha("Main"));
		Do("click OptionsButton", "key Escape");
		Assert.Equal(new float[] { 1, 0 }, new[] { Alpha("Main"), Alpha("Options") });
		Get<UIPanel>("ChooseVehicle").alpha = 1;
		Do("key Escape");
		Assert.Equal(new float[] { 1, 0 }, new[] { Alpha("ChooseLevel"), Alpha("ChooseVehicle") });
	}

	[Fact]
	public void ModeButtonSavesTheModeThatTheBattlePlays() {
		Do("click PlayButton", "click Mode2");
		Assert.Equal(2, PlayerPrefs.GetInt("game_mode"));
		Do("load 1", "hold Player 1", "wait 2");
		Assert.True(Get<VehicleController>("Enemy").fireEnabled);
	}

	[Fact]
	public void LevelTablePagesTenButtonsAndWrapsAtBothEnds() {
		Get<UITexture>("SelectedLevel").enabled = true;
		// Levels show ten at a time: Right moves to 11 to 20, three Rights wrap back to 1 to 10,
		// and Left from there wraps to 21 to 30.
		Do("click Right");
		Assert.True(Get<UITexture>("Level11").enabled && Get<UIButton>("Level20").enabled);
		Assert.False(Get<UITexture>("Level1").enabled || Get<UIButton>("Level10").enabled || Get<UITexture>("Level21").enabled);
		Assert.Equal(0, Get<UITexture>("Level1").depth);
		Assert.False(Get<UITexture>("SelectedLevel").enabled);
		Do("click Right", "click Right");
		Assert.True(Get<UITexture>("Level1").enabled);
		Assert.Equal(2, Get<UITexture>("Level10").depth);
		Do("click Left");
		Assert.True(Get<UITexture>("Level30").enabled);
		Assert.False(Get<UITexture>("Level1").enabled);
	}

	[Fact]
	public void PurchaseRewardAddsCoinsAndClosesThePanel() {
		Do("click ShopButton");
		// Starting from the reset total of 0, the reward gives 5000 coins, updates the label and
		// closes the shop.
		Get<ExitButton>("Exit").AddCoins();
		Assert.Equal(5000, PlayerPrefs.GetInt("coins"));
		Assert.Contains("5000", Get<UILabel>("Coins").text);
		Assert.Equal(0, Alpha("Purchase"));
	}

	[Fact]
	public void ExitForgetsTheFirstStartAndQuits() {
		// The fstart key is deleted, so reading it gives the default -1, and the engine's quit
		// flag is set.
		Do("click Exit");
		Assert.Equal(-1, PlayerPrefs.GetInt("fstart", -1));
		Assert.True(Engine.quit);
	}
}
