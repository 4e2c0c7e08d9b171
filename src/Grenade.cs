/*
 * Grenade behaviour. LaunchGrenade throws it, and when its lifetime ends BulletInformation calls
 * Explode. Explode shows the particle burst for 0.2 seconds, then removes the grenade and damages
 * each player within damageDistance through the game manager.
 */
using UnityEngine;
using System.Collections;

public class Grenade : MonoBehaviour {

	public int playerId;
	public float damageDistance;
	public ParticleSystem particles;
	
	// Use this for initialization
	public void Awake () {
		particles.enableEmission = false;
	}
	
	public void Explode(BulletInformation information)
	{
		particles.enableEmission = true;
		StartCoroutine(stopExplosion(information));
	}
	
	
	IEnumerator stopExplosion(BulletInformation information)
	{
		yield return new WaitForSeconds(0.2f);
		particles.enableEmission = false;
		// Destroy takes effect at the end of the frame, so the damage code below still runs.
		Destroy(gameObject);
		GameObject playerOne = GameObject.FindGameObjectWithTag("playerOne");
		GameObject playerTwo = GameObject.FindGameObjectWithTag("playerTwo");
		
		
		// The original damage is saved locally because information.damage is overwritten for each
		// player. With damage 50, a player 2 units away takes 25, and one 0.5 units away takes
		// 100.
		float damage = information.damage;
		float dist = Vector3.Distance(transform.position, playerOne.transform.position);
		// Only players closer than damageDistance are hit, each by the grenade's damage over its
		// own distance.
		if(dist < damageDistance)
		{
			information.damage = damage/dist;
			information.GameManager.OnBulletHitPlayer(playerOne.GetComponent<PlayerMovement>().id, information);
		}
		
		dist = Vector3.Distance(transform.position, playerTwo.transform.position);
		if(dist < damageDistance)
		{
			information.damage = damage/dist;
			information.GameManager.OnBulletHitPlayer(playerTwo.GetComponent<PlayerMovement>().id, information);
		}
        
	}
	
	public void LaunchGrenade(Vector3 direction, float magnitude)
	{
		// Acceleration mode ignores the grenade's mass, so the throw depends only on direction and
		// magnitude.
		rigidbody.AddForce(direction * magnitude, ForceMode.Acceleration);
	}
}
