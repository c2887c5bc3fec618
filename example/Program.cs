// The start: plays Unity's part. It builds the menu (level 0) and a battle (level 1) in code, as
// their scenes would hold them, and hands the scripts the commands typed on standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program {
	public static void Main() {
		Open();
		// Commands are read until standard input ends or a script calls Application.Quit, which
		// sets Engine.quit.
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) Do(line);
	}

	/// <summary>Starts at level 0, as Unity starts at scene 0, and runs its first frame.</summary>
	public static void Open() {
		// The keys are the numbers that Application.LoadLevel takes, so the load command can reach
		// only level 0 or level 1.
		Engine.levels[0] = Menu;
		Engine.levels[1] = Battle;
		Engine.Load(0);
		// Load wakes scripts only with Awake, so this frame runs their Start before the first
		// command is read.
		Engine.Frame();
	}

	/// <summary>Runs one command, then at least one frame.</summary>
	public static void Do(string line) {
		// Runs of spaces count as one, so "  click  Exit " gives [click, Exit]. A blank line gives
		// no words and does nothing, not even a frame.
		string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		// If two objects share a name, the first one in Engine.objects wins. The second word of
		// key or wait is looked up too, but the result is not used.
		GameObject target = w.Length > 1 ? Engine.objects.FirstOrDefault(g => g.name == w[1]) : null;
		// Only commands that send a message need an object, so "key Escape" or "wait 1" is not
		// rejected here.
		if (w.Length > 1 && target == null && new[] { "click", "swipe", "hold" }.Contains(w[0])) {
			Console.WriteLine("no object named " + w[1]);
			return;
		}
		try {
			// The case is chosen by verb and word count, so "click Exit now" becomes click/3 and
			// is reported as unknown.
			switch (w[0] + "/" + w.Length) {
			case "click/2": target.SendMessage("OnClick", null); break;
			// Key names are matched ignoring case, so "key escape" presses Escape for the next
			// frame.
			case "key/2": Engine.Press((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); break;
			case "swipe/3":
				target.SendMessage("On_Swipe", new Gesture { swipe = (EasyTouch.SwipeType)Enum.Parse(typeof(EasyTouch.SwipeType), w[2], true) });
				break;
			case "hold/3":
				// The same Gesture goes to the start, to every frame and to the end of the long
				// tap. With "hold Exit 0.5", Frames gives 25, so On_LongTap arrives 25 times, each
				// after its own frame.
				Gesture tap = new Gesture();
				target.SendMessage("On_LongTapStart", tap);
				for (int i = Frames(w[2]); i > 0; i--) {
					Engine.Frame();
					target.SendMessage("On_LongTap", tap);
				}
				target.SendMessage("On_LongTapEnd", tap);
				break;
			// The loop stops at 1 because the frame after the switch completes the count. "wait 1"
			// runs 49 frames here and one below, 50 in all, and "wait 0" still runs that one.
			case "wait/2": for (int i = Frames(w[1]); i > 1; i--) Engine.Frame(); break;
			// This only schedules the load; it happens at the end of the frame run below.
			case "load/2": Application.LoadLevel(int.Parse(w[1])); break;
			case "show/1": Show(); break;
			default: Console.WriteLine("unknown command: " + line); return;
			}
		} catch (Exception e) when (e is ArgumentException || e is FormatException) {
			Console.WriteLine("unknown value in: " + line);
			return;
		}
		// A level loads after the frame, and its scripts start in the next.
		if (Engine.Frame()) Engine.Frame();
	}

	static int Frames(string seconds) {
		// Seconds are read with a dot whatever the machine's culture, then rounded to the nearest
		// 0.02 s frame: 1 gives 50 and 0.5 gives 25.
		return (int)Math.Round(float.Parse(seconds, CultureInfo.InvariantCulture) / Engine.frameLength);
	}

	static void Show() {
		// Each live object is printed with its world position and the state of the components that
		// Describe knows. Prefabs are not in this list.
		foreach (GameObject g in Engine.objects) {
			string state = string.Join("", g.GetComponents<Component>().Select(Describe));
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} at {1}{2}", g.name, g.transform.position, state));
		}
		// prefs is sorted by key, so the saved values print in alphabetical order.
		Console.WriteLine("prefs: " + string.Join(", ", Engine.prefs.Select(p => p.Key + "=" + p.Value)));
	}

	static string Describe(Component c) {
		// Only the first matching check is used. Types that are not listed, such as Transform, add
		// nothing to the line.
		if (c is UIPanel) return " alpha=" + ((UIPanel)c).alpha;
		if (c is UILabel) return " text=\"" + ((UILabel)c).text + "\"";
		if (c is UITexture) return " texture=" + ((UITexture)c).enabled + " depth=" + ((UITexture)c).depth;
		if (c is UIButton) return " button=" + ((UIButton)c).enabled;
		if (c is UISprite) return " shown=" + ((UISprite)c).enabled + " fill=" + ((UISprite)c).fillAmount.ToString("F2");
		if (c is VehicleStatus) return " life=" + ((VehicleStatus)c).getCurrentLife();
		if (c is VehicleController) return " fireEnabled=" + ((VehicleController)c).fireEnabled;
		if (c is Gameplay) {
			Gameplay p = (Gameplay)c;
			return " isGameOver=" + p.isGameOver + " isFireStarted=" + p.isFireStarted + " isFiring=" + p.isFiring;
		}
		if (c is Camera) return " rect=" + ((Camera)c).rect + " size=" + ((Camera)c).orthographicSize.ToString("F2");
		return "";
	}

	/// <summary>
	/// The parent is set before the local position, so x and y are relative to the parent. The
	/// constructor has already added the object to Engine.objects.
	/// </summary>
	static GameObject Make(string name, float x, float y, Transform parent = null) {
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y);
		return g;
	}

	/// <summary>
	/// Each call makes a new object that holds just this one component besides its Transform.
	/// </summary>
	static T Add<T>(string name, float x = 0, float y = 0, Transform parent = null) where T : Component, new() {
		return Make(name, x, y, parent).AddComponent<T>();
	}

	/// <summary>
	/// The collider is a box of width by height centred on the object. An unknown layer name gives
	/// -1 from NameToLayer.
	/// </summary>
	static GameObject Box(string name, float x, float y, float width, float height, string layer = "Default") {
		GameObject g = Make(name, x, y);
		g.AddComponent<Collider2D>().size = new Vector2(width, height);
		g.layer = LayerMask.NameToLayer(layer);
		return g;
	}

	static Rigidbody2D Body(GameObject g, float mass, float drag, float gravityScale) {
		Rigidbody2D body = g.AddComponent<Rigidbody2D>();
		body.mass = mass;
		body.drag = drag;
		body.gravityScale = gravityScale;
		return body;
	}

	/// <summary>
	/// The clips showpanel and hidepanel set the panel's alpha to 1 or 0 at once.
	/// </summary>
	static UIPanel Panel(string name, float alpha) {
		UIPanel panel = Add<UIPanel>(name);
		panel.alpha = alpha;
		Animation clips = panel.gameObject.AddComponent<Animation>();
		clips.clips["showpanel"] = () => panel.alpha = 1;
		clips.clips["hidepanel"] = () => panel.alpha = 0;
		return panel;
	}

	static Dorrezo.ChangePanelButton PanelButton(string name, UIPanel out_panel, UIPanel in_panel) {
		Dorrezo.ChangePanelButton button = Add<Dorrezo.ChangePanelButton>(name);
		button.out_panel = out_panel;
		button.in_panel = in_panel;
		button.gameObject.AddComponent<AudioSource>();
		return button;
	}

	static void Menu() {
		ExitButton exit = Add<ExitButton>("Exit");
		// Only Main starts visible at alpha 1; the other five panels start at 0.
		exit.main_panel = Panel("Main", 1);
		exit.options_panel = Panel("Options", 0);
		exit.choose_mode_panel = Panel("ChooseMode", 0);
		exit.choose_level_panel = Panel("ChooseLevel", 0);
		exit.choose_vehicle_panel = Panel("ChooseVehicle", 0);
		exit.purchase_panel = Panel("Purchase", 0);
		exit.selected_level_texture = Add<UITexture>("SelectedLevel");
		exit.selected_texture_p1 = Add<UITexture>("SelectedP1");
		exit.selected_texture_p2 = Add<UITexture>("SelectedP2");
		exit.selected_texture_both = Add<UITexture>("SelectedBoth");
		Add<UILabel>("Coins").gameObject.tag = "Coins";
		PanelButton("OptionsButton", exit.main_panel, exit.options_panel);
		PanelButton("PlayButton", exit.main_panel, exit.choose_mode_panel);
		// The shop opens over the main panel: the panel it hides is one already hidden.
		PanelButton("ShopButton", exit.options_panel, exit.purchase_panel);
		Add<ClosePanelButton>("ClosePurchase").panel = exit.purchase_panel;
		for (int mode = 1; mode <= 2; mode++) {
			PanelButton("Mode" + mode, exit.choose_mode_panel, exit.choose_level_panel).gameObject.AddComponent<ChooseModeButton>().mode = mode;
		}
		// Thirty level tiles are made. The first ten, Level1 to Level10, get depth 2 and an
		// enabled texture and button; the rest get depth 0 with both disabled.
		GameObject[] levels = new GameObject[30];
		for (int i = 0; i < levels.Length; i++) {
			levels[i] = Make("Level" + (i + 1), 0, 0);
			levels[i].AddComponent<UITexture>().depth = i < 10 ? 2 : 0;
			levels[i].GetComponent<UITexture>().enabled = i < 10;
			levels[i].AddComponent<UIButton>().enabled = i < 10;
		}
		// The Left and Right buttons, named by ToString of their direction, share one levels array
		// and the selected texture.
		foreach (ChangeLevelTableButton.Direction direction in new[] { ChangeLevelTableButton.Direction.Left, ChangeLevelTableButton.Direction.Right }) {
			ChangeLevelTableButton table = Add<ChangeLevelTableButton>(direction.ToString());
			table.direction = direction;
			table.levels = levels;
			table.selected_texture = exit.selected_level_texture;
			table.gameObject.AddComponent<AudioSource>();
		}
	}

	/// <summary>A vehicle on the ground with its cannon and, at the cannon's mouth, where shells start.</summary>
	static GameObject Vehicle(string name, float x, string layer, int player_id) {
		// Gravity scale 0 keeps the vehicle where it is placed. Its bottom at -2.4 sits just above
		// the ground's top at -2.5, so the two never overlap.
		GameObject v = Box(name, x, -2, 1.2f, 0.8f, layer);
		Body(v, 1, 2, 0);
		v.AddComponent<VehicleStatus>();
		v.AddComponent<AudioSource>();
		Transform cannon = Make(name + "Cannon", 0.3f, 0.3f, v.transform).transform;
		cannon.localEulerAngles = new Vector3(0, 0, 30);
		// The muzzle lies 0.9 along the cannon, which is turned 30°. For the player at x -4.5, the
		// cannon is at (-4.2, -1.7) and the muzzle near (-3.42, -1.25).
		Add<BulletPosition>(name + "Muzzle", 0.9f, 0, cannon);
		VehicleController controller = v.AddComponent<VehicleController>();
		controller.cannon = cannon;
		controller.player_id = player_id;
		return v;
	}

	static void Aircraft(string name, Aviation.Type type, float x, float y) {
		// This is a 1.5 by 0.5 box on the Default layer, tagged so that Gameplay.Start finds it
		// and calls Init.
		GameObject a = Box(name, x, y, 1.5f, 0.5f);
		a.tag = "Aviation";
		a.AddComponent<AudioSource>();
		Aviation aviation = a.AddComponent<Aviation>();
		aviation.type = type;
		aviation.item_pos = Make(name + "Hatch", 0, -0.6f, a.transform).transform;
		Parallax flight = a.AddComponent<Parallax>();
		flight.speed = 2;
		flight.startPos = 14;
		flight.endPos = -14;
	}

	static void Prefabs() {
		// The shell has mass 0.24 and gravity scale 1, so Physics2D makes it fall at 9.81 per
		// second squared.
		GameObject bullet = Box("Bullet1", 0, 0, 0.2f, 0.2f);
		Body(bullet, 0.24f, 0, 1);
		bullet.AddComponent<AudioSource>();
		bullet.AddComponent<Renderer>();
		bullet.AddComponent<TrailRenderer>();
		bullet.AddComponent<BulletListener>();
		Engine.AddPrefab("Bullets/Bullet1", bullet);
		foreach (string name in new[] { "ExplodeB", "ExplodeV" }) {
			GameObject explosion = Make(name, 0, 0);
			// The root and its two children, Sparks and Smoke, each get a particle system and a
			// renderer.
			foreach (GameObject part in new[] { explosion, Make("Sparks", 0, 0, explosion.transform), Make("Smoke", 0, 0, explosion.transform) }) {
				part.AddComponent<ParticleSystem>();
				part.AddComponent<Renderer>();
			}
			Engine.AddPrefab("Explosions/" + name, explosion);
		}
		foreach (string name in new[] { "MedKit", "FighterBomb", "HeliRocket" }) {
			GameObject item = Box(name, 0, 0, 0.3f, 0.3f);
			Body(item, 1, 0, 1);
			item.AddComponent<AudioSource>();
			item.AddComponent<Renderer>();
			// MedKit gets the MedKit type; FighterBomb and HeliRocket both get Bomb.
			item.AddComponent<DroppingItem>().itemType = name == "MedKit" ? DroppingItem.ItemType.MedKit : DroppingItem.ItemType.Bomb;
			Engine.AddPrefab("Other/" + name, item);
		}
	}

	static void Battle() {
		// Prefabs are built first so that AddPrefab takes them out of Engine.objects before Load
		// wakes the level. Only their copies made by Instantiate are ever live.
		Prefabs();
		Gameplay gameplay = Add<Gameplay>("GameController");
		gameplay.gameObject.tag = "GameController";
		gameplay.player = Vehicle("Player", -4.5f, "PlayerVehicle", 1);
		gameplay.player.tag = "Player";
		gameplay.enemy = Vehicle("Enemy", 4.5f, "EnemyVehicle", 2);
		// Turning 180° about y mirrors the enemy, so its cannon points left and its muzzle lands
		// near (3.42, -1.25).
		gameplay.enemy.transform.localEulerAngles = new Vector3(0, 180, 0);
		// EnemyAI gets the same cannon transform that the controller holds.
		gameplay.enemy.AddComponent<EnemyAI>().cannon = gameplay.enemy.GetComponent<VehicleController>().cannon;
		gameplay.enemy_status = gameplay.enemy.GetComponent<VehicleStatus>();
		gameplay.player_power_line = Add<UISprite>("PlayerPower", -4.5f, 4);
		gameplay.enemy_power_line = Add<UISprite>("EnemyPower", 4.5f, 4);
		Box("Ground", 0, -3.5f, 30, 2);
		// Neither Ground nor Building has a body, and Physics2D skips pairs without one, so these
		// two are never tested against each other.
		Box("Building", 1.5f, -2, 1, 1, "Building");
		Aircraft("Fighter", Aviation.Type.Fighter, 10, 3.5f);
		Aircraft("WarHeli", Aviation.Type.WarHeli, 13, 3);
		Aircraft("MedicalHeli", Aviation.Type.MedicalHeli, 8, 2.5f);
		Train train = Add<Train>("Train", -16, -2.8f);
		train.sound = new AudioClip { name = "Train" };
		train.gameObject.AddComponent<AudioSource>();
		BackAviation.Type[] scenery = { BackAviation.Type.Baloon, BackAviation.Type.Dirigable, BackAviation.Type.Parashute };
		// Each scenery object is named after its type and placed at (0, 1).
		foreach (BackAviation.Type type in scenery) Add<BackAviation>(type.ToString(), 0, 1).type = type;
		Add<Parallax>("Cloud", 5, 3.8f).speed = 0.5f;
		Add<Camera>("MainCamera").gameObject.tag = "MainCamera";
		UIViewport minimap = Add<UIViewport>("Minimap");
		minimap.gameObject.AddComponent<Camera>();
		// The minimap corners span x from 3 to 7 and y from 2.5 to 4.5.
		minimap.topLeft = Make("MinimapTopLeft", 3, 4.5f).transform;
		minimap.bottomRight = Make("MinimapBottomRight", 7, 2.5f).transform;
		// The pause panel starts hidden, and Pause and Resume hold the same panel.
		UIPanel pause_panel = Add<UIPanel>("PausePanel");
		pause_panel.alpha = 0;
		Add<PauseButton>("Pause").pause_panel = pause_panel;
		Add<ResumeButton>("Resume").pause_panel = pause_panel;
		Add<RestartButton>("Restart");
		Add<BackToMenuButton>("Menu");
	}
}
