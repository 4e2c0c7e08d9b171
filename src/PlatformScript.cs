/*
 * Subtracts each call's damage from hitPoints and destroys the platform's object at zero or below.
 */
using UnityEngine;

public class PlatformScript : MonoBehaviour {
	public int hitPoints;

	public void substractHP (int damage) {
		hitPoints -= damage;
		if (hitPoints <= 0) {
			Destroy(gameObject);
		}
	}
}
