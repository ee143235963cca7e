using UnityEngine;

/// <summary>
/// Base of the scene's managers. Instance is the scene's live T, found once and kept while it
/// lives. Where the scene has none, a new GameObject holding a T is made.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<T>();

				if (instance == null)
				{
					instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}

			return instance;
		}
	}
}
