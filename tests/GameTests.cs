/*
 * Drives the example host as standard input would: each test opens a level with Program.Open,
 * feeds Program.Play commands, then checks object state and the lines the stubs print. Open sends
 * Console to a fresh StringWriter, so Count sees only that test's output, and the number of
 * printed lines such as an Instantiate or a sprite size tells how often each happened.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The engine's state is shared.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	StringWriter output;
	GameManangerScript game;
	PlayerMovement one, two;

	// Opens a level through the example host; its objects are built and get their first messages on the next frame.
	void Open(int level) {
		Console.SetOut(output = new StringWriter());
		Program.Open(level);
		// The menu and game-over levels have no GameManager object, so game, one and two stay null
		// there.
		game = GameObject.Find("GameManager")?.GetComponent<GameManangerScript>();
		one = game?.player1.GetComponent<PlayerMovement>();
		two = game?.player2.GetComponent<PlayerMovement>();
	}

	/// <summary>
	/// Escaping makes the parentheses in "Bullet(Clone)" match literally.
	/// </summary>
	int Count(string text) { return Regex.Matches(output.ToString(), Regex.Escape(text)).Count; }
	static Vector3 At(float x, float y) { return new Vector3(x, y, -20); }

	[Theory, InlineData("JoyX_1"), InlineData("JoyX_2"), InlineData(null)]
	public void MenuShowsSplashThenOpensMainScene(string button) {
		Open(0);
		Program.Play("145");
		var splash = GameObject.Find("SplashImage");
		Assert.Equal(new Vector3(800, 600, 0), splash.transform.localScale);
		Program.Play("10");
		Assert.False(splash.activeSelf);
		// With no button the test calls OnClickPlay itself, and "1 " then runs one frame with no
		// input, since Play drops the empty word.
		if (button == null) GameObject.Find("Menu").GetComponent<MenuScript>().OnClickPlay();
		Program.Play("1 " + button);
		Assert.Equal(1, Count("Level MainScene"));
	}

	[Fact]
	public void MainSceneOpens() {
		Open(2);
		var camera = GameObject.Find("Main Camera");
		Program.Play("2");
		Assert.Equal((0, 1), (one.id, two.id));
		Assert.Equal(WeaponSelection.BASE_GUN, two.weapon);
		Assert.True(camera.audio.isPlaying);
		Assert.Equal(4.9f, camera.audio.time);
		Assert.Equal(1, Count("red.png at (10, 0) size 200x20"));
		Assert.Equal(1, Count("red.png at (590, 0) size 200x20"));
		Assert.NotEqual(At(0, 0), camera.transform.position);
		Program.Play("100");
		Assert.Equal(At(0, 0), camera.transform.position);
	}

	[Fact]
	public void PlayerMovesWithItsAxes() {
		Open(2);
		Program.Play("11 Horizontal_1=1 Vertical_1=-0.5");
		// Frame 1 moves nothing and its Update sets velocity to 5 × (1, -0.5) = (5, -2.5); the
		// other ten frames each add 0.02 of it, (1, -0.5) in all, so (-6, 5) becomes (-5, 4.5).
		// ToString rounds to one decimal, which hides the float error.
		Assert.Equal(At(-5, 4.5f).ToString(), one.transform.position.ToString());
		Assert.Equal(At(6, 5), two.transform.position);
	}

	[Fact]
	public void FiringSpawnsOneBulletPerDelayTheWayThePlayerAims() {
		Open(2);
		Program.Play("1");
		Program.Play("1 Fire_2");
		var bullet = GameObject.Find("Bullet(Clone)");
		Assert.Equal(game.allBullets.transform, bullet.transform.parent);
		Assert.Equal(new Vector3(-10, 0, 0), bullet.rigidbody.velocity);
		Assert.True(game.audio.isPlaying);
		// Eleven frames of holding Fire last 0.22 s, under the base bullet's 0.25 s delay, so only
		// one Instantiate line appears.
		Program.Play("10 Fire_2");
		Assert.Equal(1, Count("Bullet(Clone)"));
	}

	[Fact]
	public void BulletHurtsTheOtherPlayerButNotItsShooter() {
		Open(2);
		Program.Play("1 Fire_1");
		// Places the shooter on its own bullet's path, so the bullet overlaps it before reaching
		// player two.
		one.transform.position = At(0, 5);
		Program.Play("100");
		Assert.Equal((100f, 90f), (one.health, two.health));
		// The right bar shrinks from 200 to 180 as player two's health drops from 100 to 90.
		Assert.Equal(1, Count("red.png at (590, 0) size 180x20"));
		Assert.False(GameObject.Find("Bullet(Clone)"));
	}

	[Fact]
	public void WallDestroysOrStopsABulletWhichGoesAfterItsDuration() {
		Open(2);
		// One frame of moving left turns player one's aim to (-1, 0, 0), toward the wall at x -11,
		// and the aim stays once the axis is released.
		Program.Play("1 Horizontal_1=-1");
		Program.Play("1 Fire_1");
		Program.Play("30");
		Assert.False(GameObject.Find("Bullet(Clone)"));
		var information = game.bullets[0].GetComponent<BulletInformation>();
		information.isDestroyedOnHitWall = false;
		// Set on the prefab so the clone's copied Rigidbody starts with gravity on, which the
		// later assert shows turned off.
		game.bullets[0].rigidbody.useGravity = true;
		Program.Play("1 Fire_1");
		Program.Play("30");
		var bullet = GameObject.Find("Bullet(Clone)");
		Assert.Equal(Vector3.zero, bullet.rigidbody.velocity);
		Assert.False(bullet.rigidbody.useGravity);
		Program.Play("80");
		Assert.False(bullet);
	}

	[Fact]
	public void BulletWearsDownAPlatform() {
		Open(2);
		one.transform.position = At(-6, 8);
		two.transform.position = At(6, 8);
		var platform = GameObject.Find("Platform1");
		Program.Play("1 Fire_1");
		Program.Play("40");
		Assert.Equal(1, platform.GetComponent<PlatformScript>().hitPoints);
		Assert.False(GameObject.Find("Bullet(Clone)"));
		Program.Play("1 Fire_1");
		Program.Play("40");
		Assert.False(platform);
		Assert.Equal(100, two.health);
	}

	[Fact]
	public void GrenadeHurtsEachPlayerNearItByDamageOverDistance() {
		Open(2);
		Program.Play("1");
		game.player1.transform.position = At(-2, 5);
		game.player2.transform.position = At(4, 5);
		one.ChangeWeapon(WeaponSelection.GRENADE_LAUNCHER);
		// From the grenade at (0, 5), player one is 2 away and player two 4, both inside 5; the
		// expected losses of 20 and 10 equal the damage 40 divided by 2 and by 4.
		game.bullets[1].GetComponent<Grenade>().damageDistance = 5;
		Program.Play("1 Fire_1");
		var grenade = GameObject.Find("Grenade(Clone)");
		Assert.False(game.audio.isPlaying);
		Program.Play("1");
		Assert.Equal(new Vector3(6, 0, 0), grenade.rigidbody.velocity);
		grenade.transform.position = At(0, 5);
		grenade.rigidbody.velocity = Vector3.zero;
		Program.Play("55");
		Assert.True(grenade.GetComponent<ParticleSystem>().enableEmission);
		Assert.Equal(100, one.health);
		Program.Play("10");
		Assert.Equal((80f, 90f), (one.health, two.health));
		Assert.False(grenade);
	}

	[Fact]
	public void LaserShowsItsBeamForOneFrameAndHurtsThePlayerItHits() {
		Open(2);
		Program.Play("1");
		one.ChangeWeapon(WeaponSelection.LASER_RIFLE);
		Program.Play("1 Fire_1");
		var beam = GameObject.Find("Laser(Clone)").GetComponent<LineRenderer>();
		Assert.True(beam.enabled);
		// Laser damage is 15, so one shot leaves 100 - 15 = 85.
		Assert.Equal(85, two.health);
		Program.Play("1");
		Assert.False(beam.enabled);
	}

	[Fact]
	public void OrbsFillThePowerBarAndStartAPowerUp() {
		Open(2);
		game.requiredOrbs = 2;
		two.transform.position = At(20, 20);
		for (int orb = 1; orb <= 2; orb++) {
			Program.Play("201");
			Assert.Equal(orb, Count("Instantiate Orb(Clone)"));
			one.transform.position = GameObject.Find("Orb(Clone)").transform.position;
			Program.Play("1");
		}
		Assert.Equal(1, Count("blue.png at (300, 0) size 40x10"));
		Assert.NotEqual(WeaponSelection.BASE_GUN, one.weapon);
		Assert.Equal(WeaponSelection.BASE_GUN, two.weapon);
		output.GetStringBuilder().Clear();
		Program.Play("510");
		Assert.Equal(1, Count("blue.png at (300, 0) size 0x10"));
		Assert.NotEqual(WeaponSelection.BASE_GUN, one.weapon);
		Program.Play("700");
		Assert.Equal(WeaponSelection.BASE_GUN, one.weapon);
		Assert.Equal(2, Count("blue.png at (300, 0) size 0x10"));
		Assert.Equal(1, Count("Instantiate Orb(Clone)"));
		game.takenOrbSpots[1] = true;
		game.setOrbArray(1);
		Assert.False(game.takenOrbSpots[1]);
	}

	[Theory, InlineData(0, "Player 2 wins"), InlineData(1, "Player 1 wins")]
	public void ZeroHealthEndsTheGameOnTheOtherPlayersWin(int loser, string label) {
		Open(2);
		(loser == 0 ? one : two).health = 10;
		// The other player fires: a loser of 0 gives Fire_2, a loser of 1 gives Fire_1.
		Program.Play("1 Fire_" + (2 - loser));
		Program.Play("100");
		Assert.Equal(loser, GameScore.losingPlayer);
		Assert.Equal(1, Count("Level GameOver"));
		Assert.Equal(1, Count("Label \"" + label + "\""));
		Assert.Equal(1, Count("Label"));
		Program.Play("1 click=400,60");
		Assert.Equal(2, Count("Level MainScene"));
		Open(1);
		Program.Play("1 click=400,90");
		Assert.Equal(1, Count("Level Menu"));
	}
}
