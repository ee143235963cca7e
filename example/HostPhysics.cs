using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The host's physics for one block: every block that has woken, the order in which each came
/// into play, and whether it has landed since.
/// </summary>
public class HostPhysics : MonoBehaviour
{
	public static readonly List<HostPhysics> all = new List<HostPhysics>();

	private static int count;

	public bool landed;
	public int order;

	public void Awake()
	{
		all.Add(this);
	}

	public void OnEnable()
	{
		landed = false;
		order = ++count;
	}

	/// <summary>
	/// The newest block in play that passes the test, or null.
	/// </summary>
	public static HostPhysics Newest(System.Func<HostPhysics, bool> test)
	{
		HostPhysics newest = null;

		foreach (HostPhysics block in all)
		{
			if (block && block.gameObject.activeInHierarchy && test(block) && (newest == null || block.order > newest.order))
			{
				newest = block;
			}
		}

		return newest;
	}
}
