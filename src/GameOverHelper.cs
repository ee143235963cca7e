/*
 * Ends the game whenever a collider enters this object's trigger; gameOver ignores repeated hits.
 */
using UnityEngine;

public class GameOverHelper : MonoBehaviour
{
	public GameOverHelper() {}
	
	public void OnTriggerEnter()
	{
		Singleton<GameManager>.Instance.gameOver();
	}
}
