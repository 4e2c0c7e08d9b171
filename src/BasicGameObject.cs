/*
 * Base component that gives derived game objects a settable reference to the shared game manager.
 */
using UnityEngine;

public class BasicGameObject : MonoBehaviour, IGameObject {
	protected GameManangerScript _gameManager;
	
	void Start () {
	}
	
	void Update () {
	}
	
	public GameManangerScript GameManager
	{
		get {
			return _gameManager;
		}
		set {
			_gameManager = value;
		}
	}
	
	private void AddOrb(GameObject player)
	{
		
	}
}
