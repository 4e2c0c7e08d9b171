// The example host: builds the game's three levels from its scripts, as the inspector would set them, and runs
// frames of 0.02 s on input read from standard input.
using System;
using UnityEngine;

public static class Program {
	public static void Main() {
		// Level 0 is Menu, because Open registers Menu, GameOver and MainScene in that order;
		// after that each input line is one Play command until input ends.
		Open(0);
		string line;
		while ((line = Console.ReadLine()) != null) Play(line);
	}

	// Registers the levels in build order and loads one.
	public static void Open(int level) {
		// Reset empties the level list too, so a second Open rebuilds indices 0 to 2 instead of
		// appending a second set after them.
		Engine.Reset();
		Engine.AddLevel("Menu", Menu);
		Engine.AddLevel("GameOver", () => new GameObject("GameOver").AddComponent<GUIButtons>());
		Engine.AddLevel("MainScene", MainScene);
		// LoadLevel only records the index; the level is built at the end of this Frame, after
		// that frame's physics and messages have run on the old objects.
		Application.LoadLevel(level);
		Engine.Frame();
	}

	// FRAMES [NAME | NAME=VALUE | click=X,Y]...: buttons held and axes set for FRAMES frames, a click on the first.
	public static void Play(string line) {
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		// Buttons and axes never carry over between commands, but Input.previous does, so a button
		// held in two commands in a row is not a new press in the second.
		Input.buttons.Clear();
		Input.axes.Clear();
		for (int i = 1; i < words.Length; i++) {
			var pair = words[i].Split('=');
			if (pair.Length == 1) {
				Input.buttons.Add(pair[0]);
			} else if (pair[0] == "click") {
				var point = pair[1].Split(',');
				// Engine.Frame clears the click after each frame, so only the first of the frames
				// sees it.
				Input.click = new Vector2(float.Parse(point[0]), float.Parse(point[1]));
			} else {
				// A malformed number makes float.Parse throw, and Main catches nothing, so the
				// host stops.
				Input.axes[pair[0]] = float.Parse(pair[1]);
			}
		}
		// A count of 0 or less runs no frame but still leaves the new input set.
		for (int frame = int.Parse(words[0]); frame > 0; frame--) Engine.Frame();
	}

	static void Menu() {
		new GameObject("SplashImage");
		new GameObject("Menu").AddComponent<MenuScript>();
	}

	static void MainScene() {
		var manager = Add<GameManangerScript>("GameManager", 0, 0);
		manager.gameObject.AddComponent<AudioSource>();
		manager.player1 = Player("player1", "playerOne", -6);
		manager.player2 = Player("player2", "playerTwo", 6);

		var grenade = Bullet("Grenade", 1, 40, 300, 1, false, false);
		var explosion = grenade.AddComponent<Grenade>();
		explosion.damageDistance = 3;
		explosion.particles = grenade.AddComponent<ParticleSystem>();
		var laser = Bullet("Laser", 0.5f, 15, 0, 0.1f, true, false);
		laser.AddComponent<LaserGun>();
		laser.AddComponent<LineRenderer>();
		// Entries 0 to 2 follow WeaponSelection's order, BASE_GUN, GRENADE_LAUNCHER, LASER_RIFLE,
		// and the tests read bullets[0] and bullets[1] as the base bullet and the grenade.
		manager.bullets = new[] {
			Bullet("Bullet", 0.25f, 10, 500, 2, true, false), grenade, laser,
			Bullet("Rapid", 0.1f, 5, 800, 1, true, true), Bullet("Heavy", 0.5f, 25, 300, 2, true, false),
			Bullet("Bouncer", 0.3f, 10, 500, 3, false, true), Bullet("Sniper", 1, 40, 1500, 1, true, false)
		};
		// The orb prefab is inactive, so Find, physics and messages skip it, while each clone that
		// Instantiate makes starts active.
		manager.OrbPrefab = Inactive("Orb", "Orb");
		manager.OrbPrefab.AddComponent<Collider>();
		manager.orbSpawnSpots = new[] { new GameObject("OrbSpot"), new GameObject("OrbSpot"), new GameObject("OrbSpot") };
		manager.takenOrbSpots = new bool[3];
		manager.requiredOrbs = 3;
		manager.changeWeaponTime = 3;
		manager.allBullets = new GameObject("AllBullets");
		manager.powerBar = Add<Power>("PowerBar", 0, 0);
		// width is per orb: two orbs make the bar 20 × 2 = 40 wide by 10, as the orb test expects.
		manager.powerBar.width = 20;
		manager.powerBar.height = 10;
		manager.powerBar.posX = 300;
		manager.healthPlayerOne = HealthBar(10);
		manager.healthPlayerTwo = HealthBar(590);

		Add<CameraScript>("Main Camera", 0, 0).gameObject.AddComponent<AudioSource>();
		Add<SpaceShip>("SpaceShiptAsset", 0, 0).active = true;
		// Box's first argument is the tag; the inner faces of these four walls bound play to x
		// from -10.5 to 9.5 and y from -0.5 to 10.5.
		Box("Environment", "Wall", -11, 5, new Vector3(1, 14, 1));
		Box("Environment", "Wall", 10, 5, new Vector3(1, 14, 1));
		Box("Environment", "Wall", -0.5f, -1, new Vector3(22, 1, 1));
		Box("Environment", "Wall", -0.5f, 11, new Vector3(22, 1, 1));
		Box("platform", "Platform1", 0, 8, new Vector3(2, 1, 1)).AddComponent<PlatformScript>().hitPoints = 2;
		Box("platform", "Platform2", 0, 2, new Vector3(2, 1, 1)).AddComponent<PlatformScript>().hitPoints = 3;
	}

	/// <summary>
	/// Collider.Overlaps compares z as well, so putting every object at z -20 lets boxes meet by x
	/// and y alone.
	/// </summary>
	static T Add<T>(string name, float x, float y) where T : Component {
		var o = new GameObject(name);
		o.transform.position = new Vector3(x, y, -20);
		return o.AddComponent<T>();
	}

	static GameObject Player(string name, string tag, float x) {
		var player = Add<PlayerMovement>(name, x, 5).gameObject;
		player.tag = tag;
		player.AddComponent<Rigidbody>().useGravity = false;
		player.AddComponent<Collider>();
		return player;
	}

	static GameObject Inactive(string name, string tag) {
		var o = new GameObject(name) { tag = tag };
		o.SetActive(false);
		return o;
	}

	// A prefab; those that fly get a rigidbody without gravity and a small collider.
	static GameObject Bullet(string name, float delay, float damage, float speed, float duration, bool isDestroyedOnHitWall, bool supportsFF) {
		var bullet = Inactive(name, "Bullet");
		var information = bullet.AddComponent<BulletInformation>();
		information.name = name;
		information.delay = delay;
		information.damage = damage;
		information.speed = speed;
		information.duration = duration;
		information.isDestroyedOnHitWall = isDestroyedOnHitWall;
		information.supportsFF = supportsFF;
		// A speed of 0, as Laser's, adds neither component, so the prefab's rigidbody and collider
		// properties give null.
		if (speed > 0) {
			bullet.AddComponent<Rigidbody>().useGravity = false;
			bullet.AddComponent<Collider>().size = new Vector3(0.25f, 0.25f, 0.25f);
		}
		return bullet;
	}

	static Health HealthBar(float posX) {
		var health = Add<Health>("Health", 0, 0);
		health.width = 200;
		health.height = 20;
		health.posX = posX;
		return health;
	}

	static GameObject Box(string tag, string name, float x, float y, Vector3 size) {
		var box = Add<Collider>(name, x, y);
		box.size = size;
		box.gameObject.tag = tag;
		return box.gameObject;
	}
}
