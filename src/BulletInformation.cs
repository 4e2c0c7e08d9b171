/*
 * Holds a projectile's settings and handles its collisions and lifetime. A hit on either player is
 * passed to the game manager. A wall either destroys the projectile or leaves it resting there,
 * and a platform loses one hit point. Once duration seconds have passed since Start, a grenade
 * explodes and any other projectile is destroyed. Leaving the owner's collider sets hasLeftPlayer.
 */
using System;
using UnityEngine;

public class BulletInformation : BasicGameObject {
	public string name;
	private float _timeCreated;
	public float delay;
	public float damage;
	public float speed;
	public bool supportsFF;
	public bool hasLeftPlayer;
	public bool isDestroyedOnHitWall;
	public float duration;
	public int playerId;
	public GameManangerScript GameManager;
	public void OnTriggerEnter (Collider other) {
		if (other.gameObject.tag == "playerOne" || other.gameObject.tag == "playerTwo") {
			//... and if it hits the enemy,
			GameObject enemy = other.gameObject;
			
			GameManager.OnBulletHitPlayer(enemy.GetComponent<PlayerMovement>().id, this);



		} else if (other.gameObject.tag == "Environment") {
			
			if(isDestroyedOnHitWall)
			{
				Destroy(gameObject);
			}
			else
			{
				// Zeroing velocity, switching off gravity and ignoring this wall leaves the
				// projectile stuck where it touched.
				gameObject.rigidbody.velocity = new Vector3();
				gameObject.rigidbody.useGravity = false;
				Physics.IgnoreCollision(gameObject.collider, other.collider);
			}
			
			
		}
		 else if (other.gameObject.tag == "platform") {
			other.gameObject.GetComponent<PlatformScript> ().substractHP (1);
			Destroy (gameObject);
		}
	}

	void Update () {
		// This is checked every frame, so a duration of zero removes the projectile on its first
		// Update.
		if (Time.time - _timeCreated >= duration) {
			if(name == "Grenade")
			{
				gameObject.GetComponent<Grenade>().Explode(this);
			}
			else
			{
				Destroy(gameObject);
			}
		}
	}

	void Start () {
		_timeCreated = Time.time;
	}

	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag == "playerOne" || other.gameObject.tag == "playerTwo") {
			PlayerMovement player = other.gameObject.GetComponent<PlayerMovement>();
			if(player.id == playerId)
			{
				Debug.Log ("hasLeftPlayer");
				hasLeftPlayer = true;
			}
		}
	}
}
