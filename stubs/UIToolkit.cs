// A small working replacement of the UIToolkit library: only what Health and Power call. A sprite keeps its
// place and size and prints them with its file when it is sized; no art is loaded or drawn.
using UnityEngine;

public class UI {
	public static UIToolkit firstToolkit = new UIToolkit();
}

public class UIToolkit {
	public UISprite addSprite(string filename, int xPos, int yPos) => new UISprite(filename, xPos, yPos);
}

public class UISprite {
	string file;
	float left, top, width, height;

	public UISprite(string file, float left, float top) { this.file = file; this.left = left; this.top = top; }

	public void positionFromTopLeft(float percentFromTop, float percentFromLeft) {
		top = percentFromTop;
		left = percentFromLeft;
	}

	public void setSize(float width, float height) {
		this.width = width;
		this.height = height;
		Debug.Log("Sprite " + file + " at (" + top + ", " + left + ") size " + width + "x" + height);
	}
}
