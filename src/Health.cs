/*
 * Draws one player's health bar as a red sprite whose width shrinks with health. The game manager
 * writes health through SetHealth.
 */
using UnityEngine;

public class Health : MonoBehaviour {

	public float height;
	public float width;
	private float health;
	private UISprite healthBar;
	private float dynamicWidth;
	public float posX;

	public float SetHealth
	{
		get
		{
			return health;
		}

		set
		{
			health = value;
			if(healthBar != null)
			{
				UpdateHealth();
			}
		}
	}

	void Start () {
		// healthBar is still null here, so this only stores 100 and the sprite below starts at
		// full width.
		SetHealth = 100;

		dynamicWidth = width;
		healthBar = UI.firstToolkit.addSprite("red.png", 0, 0);
		healthBar.positionFromTopLeft(posX, 0);
		healthBar.setSize(dynamicWidth, height);
	}

	public void UpdateHealth()
	{
		if(health > 0)
		{
			// Width scales with health out of 100. For example, width 200 and health 75 give 200 -
			// 200*25/100 = 150. Zero or negative health leaves the bar as it was.
			dynamicWidth = width - width * (100-health)/100;
			healthBar.setSize(dynamicWidth, height);
		}
	}
}
