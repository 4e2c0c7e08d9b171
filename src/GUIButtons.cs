using UnityEngine;

public class GUIButtons : MonoBehaviour {
	public bool player1Wins;
	public bool player2Wins;
	public bool gameOver;
	// Use this for initialization
	void Start () {
		// The player who did not lose wins.
		player1Wins = GameScore.losingPlayer == 1;
		player2Wins = GameScore.losingPlayer == 0;
		gameOver = true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI(){
		if(gameOver)
		{
			if(player1Wins)
			{
				GUI.Label(new Rect(Screen.width/2 - 20, 20, 80, 20), "Player 1 wins");
			}
                          
			if(player2Wins)
			{
				// This uses the same rectangle as the player 1 label, so if both flags are set the
				// labels overlap.
				GUI.Label(new Rect(Screen.width/2 - 20, 20, 80, 20), "Player 2 wins");
			}
			//User clicks the "Play Again" button
			if(GUI.Button(new Rect(Screen.width/2 - 20, 50, 80, 20), "Play again")){
				print("sluvygfsulvbg");
				Application.LoadLevel("MainScene");
			}
			
			//User clicks the "Main Menu" button
			if(GUI.Button(new Rect(Screen.width/2 - 20, 80, 80, 20), "Main Menu")){
				Application.LoadLevel(0);
			}
		}
	}
}
