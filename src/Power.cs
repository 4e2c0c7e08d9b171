using UnityEngine;

public class Power : MonoBehaviour {

	// width is the bar's length for one orb.
	public float width;
	public float height;
	public float posX;
	private float[] levels = new float[2];
	private UISprite[] bars = new UISprite[2];

	void Start () {
		for (int i = 0; i < 2; i++) {
			bars[i] = UI.firstToolkit.addSprite("blue.png", 0, 0);
			bars[i].positionFromTopLeft(posX, i * 50);
			bars[i].setSize(0, height);
		}
	}

	// Mode 0 raises the player's level by one orb, mode 1 lowers it by one, not below zero.
	public void UpdatePowerBar (int player, int mode) {
		if (mode == 0) {
			levels[player - 1]++;
		} else if (levels[player - 1] > 0) {
			levels[player - 1]--;
		}
		bars[player - 1].setSize(width * levels[player - 1], height);
	}

	public void reset () {
		for (int i = 0; i < 2; i++) {
			levels[i] = 0;
			bars[i].setSize(0, height);
		}
	}
}
