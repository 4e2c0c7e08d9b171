/*
 * Moves one player each frame from input names that carry its number, id + 1: the two axes set its
 * velocity at 5 units per second, and while Fire is held it asks GameManager for a bullet one
 * collider diagonal (about 1.73 for a unit box) ahead along its aim. It also counts a power-up
 * down and reports its end, and hands each orb it touches to GameManager.
 */
using UnityEngine;

public class PlayerMovement : BasicGameObject {
	public int id;
	public float health = 100;
	public float lastShot;
	public float delay;
	public WeaponSelection weapon;
	private Vector3 aim;
	private float powerupTimer;
	private bool isPowerupRunning;

	void Update () {
		string n = (id + 1).ToString();
		Vector3 move = new Vector3(Input.GetAxis("Horizontal_" + n), Input.GetAxis("Vertical_" + n), 0);
		rigidbody.velocity = move * 5;
		// The player aims the way it last moved, at first toward the other player.
		if (move.magnitude > 0) {
			aim = move.normalized;
		} else if (aim.magnitude == 0) {
			aim = ((id == 0 ? GameManager.player2 : GameManager.player1).transform.position - transform.position).normalized;
		}
		if (Input.GetButton("Fire_" + n)) {
			GameManager.SpawnBullet(id, weapon, transform.position + aim * collider.bounds.size.magnitude, aim);
		}
		if (isPowerupRunning) {
			powerupTimer -= Time.deltaTime;
			if (powerupTimer <= 0) {
				isPowerupRunning = false;
				powerupTimer = 0;
				GameManager.onPlayerPowerupIsFinished(id + 1);
			}
		}
	}

	void OnTriggerEnter (Collider other) {
		if (other.tag == "Orb") {
			GameManager.updateTotalOrbs(id + 1, other.gameObject);
		}
	}

	public void ChangeWeapon (WeaponSelection weapon) {
		this.weapon = weapon;
	}

	public void AddPowerupTimer (float seconds) {
		powerupTimer += seconds;
		isPowerupRunning = true;
	}
}
