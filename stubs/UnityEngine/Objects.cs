// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour and coroutines. It draws nothing; Engine runs its lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Base of all the engine's objects. A destroyed object converts to false and compares equal to
	/// null, as in Unity.
	/// </summary>
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			if (!a || !b)
			{
				return !a && !b;
			}

			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return base.Equals(other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// A copy of the object with its components, their field values and its children, at the
		/// root of the scene. An active copy wakes at once.
		/// </summary>
		public static GameObject Instantiate(GameObject original)
		{
			GameObject copy = original.Copy(original.name + "(Clone)");
			if (copy.activeSelf)
			{
				Engine.Activate(copy);
			}

			return copy;
		}

		/// <summary>
		/// The first live component of type T on an object active in the scene, or null.
		/// </summary>
		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject gameObject in Engine.scene)
			{
				if (gameObject.activeInHierarchy)
				{
					T found = gameObject.GetComponent<T>();
					if (found)
					{
						return found;
					}
				}
			}

			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		private bool active = true;

		/// <summary>
		/// A new object in the current scene, holding only its Transform.
		/// </summary>
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.scene.Add(this);
		}

		public Transform transform { get; }

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Showing an object wakes it if it never woke, then enables it. Hiding it stops its
		/// coroutines.
		/// </summary>
		public void SetActive(bool value)
		{
			if (value == active)
			{
				return;
			}

			bool wasActive = activeInHierarchy;
			active = value;
			Engine.Print(name, value ? "shown" : "hidden");

			if (!wasActive && activeInHierarchy)
			{
				Engine.Activate(this);
			}
			else if (wasActive && !activeInHierarchy)
			{
				Engine.Deactivate(this);
			}
		}

		public T GetComponent<T>()
		{
			foreach (Component component in components)
			{
				if (component is T found)
				{
					return found;
				}
			}

			return default(T);
		}

		/// <summary>
		/// Makes the component with its non-public constructor. On an active object it wakes at once.
		/// </summary>
		public T AddComponent<T>() where T : Component
		{
			T component = (T)Activator.CreateInstance(typeof(T), true);
			Attach(component);

			if (activeInHierarchy)
			{
				Engine.Wake(component);
			}

			return component;
		}

		/// <summary>
		/// Calls the method of that name on every script of the object, with the value where the
		/// method takes one.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component component in components.ToArray())
			{
				Engine.Send(component, methodName, value);
			}
		}

		internal GameObject Copy(string copyName)
		{
			GameObject copy = new GameObject(copyName);
			copy.active = active;
			copy.transform.position = transform.position;
			copy.transform.rotation = transform.rotation;

			foreach (Component component in components)
			{
				if (component != transform)
				{
					copy.Attach(component.Copy());
				}
			}

			foreach (Transform child in transform.children)
			{
				child.gameObject.Copy(child.name).transform.parent = copy.transform;
			}

			return copy;
		}

		private void Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		/// <summary>
		/// The object's own component first, then its children's, depth first.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			T found = GetComponent<T>();

			for (int i = 0; found == null && i < transform.children.Count; i++)
			{
				found = transform.children[i].GetComponentInChildren<T>();
			}

			return found;
		}

		internal Component Copy()
		{
			Component copy = (Component)MemberwiseClone();
			copy.OnCopied();
			return copy;
		}

		internal virtual void OnCopied()
		{
		}
	}

	/// <summary>
	/// A pose and a parent for children. Poses do not propagate: each object keeps its own.
	/// </summary>
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;

		internal Transform()
		{
		}

		public Vector3 position { get; set; }

		public Quaternion rotation { get; set; } = Quaternion.identity;

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
		}

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				parentTransform?.children.Add(this);
			}
		}
	}

	public class Behaviour : Component
	{
		private bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (value != isEnabled)
				{
					Engine.Print(name, value ? "shown" : "hidden");
				}

				isEnabled = value;
			}
		}
	}

	/// <summary>
	/// Base of the game's scripts. Its messages (Awake, OnEnable, Start, Update and the physics
	/// ones) are found by name and called by Engine.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal List<Coroutine> coroutines = new List<Coroutine>();
		internal bool awoken;
		internal bool started;

		/// <summary>
		/// Runs the body at once up to its first yield; Engine resumes it each frame after that.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(routine);
			coroutines.Add(coroutine);
			Step(coroutine);
			return coroutine;
		}

		public void StopCoroutine(Coroutine routine)
		{
			coroutines.Remove(routine);
		}

		/// <summary>
		/// After `yield return null` the body goes on next frame; after a WaitForSeconds, once that
		/// much game time has passed.
		/// </summary>
		internal void Step(Coroutine coroutine)
		{
			if (!coroutine.routine.MoveNext())
			{
				coroutines.Remove(coroutine);
				return;
			}

			WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
			coroutine.frame = Engine.frame;
			coroutine.resumeAt = wait == null ? 0.0 : Time.now + wait.seconds;
		}

		internal override void OnCopied()
		{
			coroutines = new List<Coroutine>();
			awoken = false;
			started = false;
		}
	}

	public sealed class Coroutine
	{
		internal readonly IEnumerator routine;
		internal int frame;
		internal double resumeAt;

		internal Coroutine(IEnumerator routine)
		{
			this.routine = routine;
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// Marks a field that the scene sets.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
