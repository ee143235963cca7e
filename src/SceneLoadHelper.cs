/*
 * Loads targetScene by name once loadDelay seconds of scaled time have passed after Start.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoadHelper : MonoBehaviour
{
	[SerializeField]
	private float loadDelay;

	[SerializeField]
	private string targetScene = string.Empty;
	
	public IEnumerator Start()
	{
		yield return new WaitForSeconds(loadDelay);
		SceneManager.LoadScene(targetScene);
	}
}
