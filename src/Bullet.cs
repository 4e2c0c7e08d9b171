/*
 * Projectile component that adds a friendly-fire flag to that shared base.
 */
using UnityEngine;

public class Bullet : BasicGameObject {
	public bool isFFEnabled;
	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
