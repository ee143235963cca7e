/*
 * Creates pooledAmount inactive copies of one prefab in Awake, then hands out the first inactive
 * copy on each request. When none is free, it adds a new copy if willGrow is set and returns null
 * if not.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameObjectPooler : MonoBehaviour
{
	[SerializeField]
	private GameObject pooledObject;
	
	[SerializeField]
	private int pooledAmount = 10;
	
	[SerializeField]
	private bool willGrow = true;
	
	private List<GameObject> pooledObjects;
	
	public void Awake()
	{
		pooledObjects = new List<GameObject>();
		
		for (int i = 0; i < pooledAmount; i++)
		{
			GameObject newObject = Instantiate(pooledObject);
			newObject.SetActive(false);
			pooledObjects.Add(newObject);
		}
	}
	
	public GameObject getPooledObject()
	{
		for (int i = 0; i < pooledObjects.Count; i++)
		{
			// The object comes back still inactive, so later calls return the same one until the
			// caller activates it. A copy under an inactive parent also counts as free.
			if (!pooledObjects[i].activeInHierarchy)
			{
				return pooledObjects[i];
			}
		}
		
		if (willGrow)
		{
			GameObject newObject = Instantiate(pooledObject);
			newObject.SetActive(false);
			pooledObjects.Add(newObject);
			return newObject;
		}
		else
		{
			return null;
		}
	}
}
