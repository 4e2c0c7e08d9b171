/*
 * Central match controller that the players and projectiles call back into. Start gives the two
 * players ids 0 and 1 and hands them this manager. SpawnBullet builds projectiles from the bullets
 * prefab array indexed by weapon, and OnBulletHitPlayer applies their damage, updates the health
 * bars and loads the end scene on a kill. Update spawns orbs on a four-second clock. Collected
 * orbs fill the power bar until requiredOrbs starts a shared power-up, with two coroutines that
 * run until every powered player has reported finishing.
 */
using UnityEngine;
using System.Collections;
using System.Reflection;

public class GameManangerScript : MonoBehaviour {
	
	public GameObject[] bullets;
	public GameObject[] orbSpawnSpots;
	public Health healthPlayerOne, healthPlayerTwo;
	public GameObject player1, player2;
	public GameObject OrbPrefab;
	public bool[] takenOrbSpots;
	public float p1Orbs, p2Orbs, totalOrbs;
	public float requiredOrbs;
	public GameObject allBullets;
	
	private GameObject[] players;
	private System.Collections.Generic.List<GameObject> _orbs;
	
	public float changeWeaponTime;
	public float totalShootingTime;
	private float orbSpawnTime = 4;
	private bool isPowerUpActivated;
	private float distance1;
	private float distance2;
	private float loopCounter;
	private Transform newOrb;
	
	public Power powerBar;
	
	int numberOfPlayersOnPowerUp;
	
	bool playerOnePowerUp;
	bool playerTwoPowerUp;
	
	// Use this for initialization
	void Start () {
		totalOrbs = 0;
		
		players = new GameObject[] {
			player1,
			player2
		};
		
		// Keeps the two players from pushing each other.
		Physics.IgnoreCollision(player1.collider, player2.collider);
		_orbs = new System.Collections.Generic.List<GameObject>();

		
		for (int i=0; i < players.Length; i++) {
			var player = players [i].GetComponent<PlayerMovement> ();
			// Ids follow array order, so player1 is 0 and player2 is 1. These ids index players
			// and the health-bar switch.
			player.id = i;
			player.GameManager = this;
			player.ChangeWeapon(WeaponSelection.BASE_GUN) ;
		}
	}

	public GameObject addBulletInformation(GameObject bulletGameObject, BulletInformation information)
	{
		// Copies every public field of information onto a new component of the same type, after
		// removing the old BulletInformation. Fields that are not public are not copied.
		Destroy(bulletGameObject.GetComponent<BulletInformation>());

		var copy = bulletGameObject.AddComponent(information.GetType());
		
		var fields = information.GetType().GetFields();
		foreach(var field in fields)
		{
    		field.SetValue(copy, field.GetValue(information));
		}
		return bulletGameObject;
	}
	
	public void SpawnBullet(int playerId, WeaponSelection selection, Vector3 position, Vector3 direction)
	{
		var player = players [playerId].GetComponent<PlayerMovement> ();
		// Fire-rate gate: a shot is allowed only when the weapon delay recorded at the previous
		// shot has elapsed.
		if (Time.time - player.lastShot >= player.delay) {
			audio.Stop();
			try{
				var bullet = bullets[(int)selection];
				
				GameObject bulletObject = Instantiate(bullet, position, bullet.transform.rotation) as GameObject;
				BulletInformation information = bullet.GetComponent<BulletInformation>();
				bulletObject.transform.parent = allBullets.transform;
				player.delay = information.delay;
				player.lastShot = Time.time;
				// These values are written to the prefab's component and then carried onto the
				// spawned projectile by the field copy below.
				information.playerId = playerId;
				information.GameManager = this;
				addBulletInformation(bulletObject, information);
				if(selection == WeaponSelection.GRENADE_LAUNCHER)
				{
					bulletObject.GetComponent<Grenade>().LaunchGrenade(direction, information.speed);
					// This return skips the audio.Play below, so grenades are silent after the
					// Stop above.
					return;
				}
				else if(selection == WeaponSelection.LASER_RIFLE)
				{
					
					bulletObject.GetComponent<LaserGun>().direction = direction;
					bulletObject.GetComponent<LaserGun>().FireLaser(this, playerId, direction);
				}
				else
				{
					bulletObject.rigidbody.AddForce(direction * information.speed);
				}

				audio.Play();
			}
			catch (System.Exception e)
			{
				// Any failure while building the shot, such as an index outside the bullets array
				// or a missing component, is logged with the weapon instead of being raised.
				Debug.Log(selection + ": " + e);
			}
		}
	}
	
	
	public void onPlayerPowerupIsFinished(int playerId)
	{
		numberOfPlayersOnPowerUp--;
		if(playerId == 1)
		{
			Debug.Log("stop for player one");
			player1.GetComponent<PlayerMovement>().ChangeWeapon(WeaponSelection.BASE_GUN);
			playerOnePowerUp = false;
		}else if(playerId == 2)
		{
			Debug.Log("stop for player two");
			playerTwoPowerUp = false;
			player2.GetComponent<PlayerMovement>().ChangeWeapon(WeaponSelection.BASE_GUN);
		}
		
		if(numberOfPlayersOnPowerUp == 0)
		{
			powerBar.reset();
			isPowerUpActivated = false;
			// Stopping by name only works because both coroutines were started with their string
			// names.
			StopCoroutine("changeWeapon");
			StopCoroutine("decreaseBar");
		}
	}
	
	IEnumerator decreaseBar()
	{
		while(true)
		{
			// Both calls use a second argument of 1, against 0 in updateTotalOrbs. They repeat
			// every ten seconds while the power-up lasts.
			powerBar.UpdatePowerBar(1,1);
			powerBar.UpdatePowerBar(2,1);
			
			yield return new WaitForSeconds(10);
		}
	}
	
	IEnumerator changeWeapon()
	{
		while(true)
		{
			// The integer Range excludes its upper bound, so each draw is 1 to 6.
			int number1 = UnityEngine.Random.Range(1,7);
			int number2	= UnityEngine.Random.Range(1,7);
			
			if(number1 == number2)
			{
				// This makes the two players get different weapons. For example, 3 and 3 becomes 3
				// and 4, and 6 and 6 wraps through 0 to 6 and 1.
				number2 = (number2 + 1) % 7;
				if(number2 == 0)
				{
					number2 = 1;
				}
			}
			
			if(playerOnePowerUp)
			{
				player1.GetComponent<PlayerMovement>().ChangeWeapon((WeaponSelection)number1);
			}
			
			if(playerTwoPowerUp)
			{
				player2.GetComponent<PlayerMovement>().ChangeWeapon((WeaponSelection)number2);
			}
			
			yield return new WaitForSeconds(changeWeaponTime);
		}
		
	}
	
	public void OnBulletHitPlayer(int playerId, BulletInformation information) 
	{
		// A projectile only hurts its own shooter when it is a grenade. Lasers are not destroyed
		// on a hit.
		if(playerId != information.playerId || information.name == "Grenade")
		{
			if(information.name != "Laser")
			{
				Destroy(information.gameObject);
			}
			
			var player = players[playerId].GetComponent<PlayerMovement>();
			
			player.health -= information.damage;
			
			if(player.health <= 0)
			{
				// The end scene reads losingPlayer to choose the winner.
				GameScore.losingPlayer = playerId;
				Application.LoadLevel(1);
			}
			
			switch(playerId)
			{
				case 0:
					healthPlayerOne.SetHealth = player.health;
					break;
				case 1:
					healthPlayerTwo.SetHealth = player.health;
					break;

			}
		}
		else if(information.hasLeftPlayer == true && information.supportsFF == true)
		{

		}
	}

	public void updateTotalOrbs(int playerId, GameObject orb) {
		Debug.Log(playerId);
		// Once totalOrbs reaches 10, pickups are still destroyed but no longer counted.
		if (playerId == 1 && totalOrbs < 10) {
			p1Orbs++;
			powerBar.UpdatePowerBar(1,0);
		}
			
		if(playerId == 2 && totalOrbs < 10) {
			p2Orbs++;
			powerBar.UpdatePowerBar(2,0);
		}

		totalOrbs = p1Orbs + p2Orbs;

		int index = _orbs.IndexOf(orb);
		
		if(index > 0)
		{
			_orbs.RemoveAt(index);
		}

		Destroy (orb);

		if (totalOrbs >= requiredOrbs) {
			// Each player's power-up time is ten per orb collected, so 3 and 2 orbs give 30 and
			// 20.
			player1.GetComponent<PlayerMovement>().AddPowerupTimer(p1Orbs * 10);
			player2.GetComponent<PlayerMovement>().AddPowerupTimer(p2Orbs * 10);
			isPowerUpActivated = true;
			numberOfPlayersOnPowerUp = 2;
			playerOnePowerUp = true;
			playerTwoPowerUp = true;
			totalOrbs = 0;
			
			StartCoroutine("changeWeapon");
			StartCoroutine("decreaseBar");
			
			p1Orbs = 0;
			p2Orbs = 0;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// orbSpawnTime starts at 4 and moves on by 4 each time, so orbs appear near 4, 8 and 12
		// seconds. The clock keeps advancing while SpawnOrb is skipped during a power-up.
		if (Time.time > orbSpawnTime) {
			SpawnOrb();
			orbSpawnTime += 4;
		}
		
		
		
	}
	
	void SpawnOrb()
	{
		if(!isPowerUpActivated)
		{
			// The integer Range puts x in -8 to 7 and y in 1 to 9, on the fixed plane z = -20.
			Instantiate(OrbPrefab, new Vector3(UnityEngine.Random.Range(-8, 8), UnityEngine.Random.Range(1,10), -20), Quaternion.identity);
		}
	}

	public void setOrbArray(int value) {
		takenOrbSpots[value] = false;
	}
}
