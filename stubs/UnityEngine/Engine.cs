// Stand-in for the Unity engine's player loop and its services: Time, Input, Application,
// SceneManager, PlayerPrefs and Social. It draws nothing; what a player would see or hear is
// printed, one line a change, as "object name: what".
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	/// <summary>
	/// The engine's part that the host (the example and the tests) plays: it registers each scene's
	/// builder and runs frames with their input.
	/// </summary>
	public static class Engine
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static string pendingScene;
		internal static int frame;

		private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		private static bool building;

		/// <summary>
		/// Set once the game has called Application.Quit; the host ends its run on it.
		/// </summary>
		public static bool QuitRequested { get; set; }

		/// <summary>
		/// SceneManager.LoadScene(name) destroys the current scene's objects and builds the named
		/// scene with this code.
		/// </summary>
		public static void RegisterScene(string name, Action build)
		{
			builders[name] = build;
		}

		/// <summary>
		/// One frame of 1/60 s with this input: Start for scripts not yet started, Update, then the
		/// coroutines due; a scene asked for loads at its end.
		/// </summary>
		public static void Frame(Touch[] touches = null, KeyCode[] keys = null)
		{
			frame++;
			Time.deltaTime = Time.timeScale / 60.0f;
			Time.now += Time.deltaTime;
			Input.touches = touches ?? new Touch[0];
			Input.keys = keys ?? new KeyCode[0];

			MonoBehaviour[] scripts = scene.SelectMany(gameObject => gameObject.components.OfType<MonoBehaviour>()).ToArray();

			foreach (MonoBehaviour script in scripts.Where(script => Runs(script) && !script.started))
			{
				script.started = true;
				Send(script, "Start", null);
			}

			foreach (MonoBehaviour script in scripts.Where(script => Runs(script) && script.started))
			{
				Send(script, "Update", null);
			}

			foreach (MonoBehaviour script in scripts)
			{
				foreach (Coroutine coroutine in script.coroutines.ToArray())
				{
					if (Runs(script) && script.coroutines.Contains(coroutine) && coroutine.frame < frame && Time.now >= coroutine.resumeAt)
					{
						script.Step(coroutine);
					}
				}
			}

			if (pendingScene != null)
			{
				Load();
			}
		}

		internal static void Print(string who, string what)
		{
			// A scene being built is the scene's data, not yet anything the player sees.
			if (!building)
			{
				Console.WriteLine(who + ": " + what);
			}
		}

		/// <summary>
		/// Wakes the object and its active children, each script in turn: Awake the first time,
		/// then OnEnable.
		/// </summary>
		internal static void Activate(GameObject gameObject)
		{
			foreach (Component component in gameObject.components.ToArray())
			{
				Wake(component);
			}

			foreach (Transform child in gameObject.transform.children.ToArray())
			{
				if (child.gameObject.activeSelf)
				{
					Activate(child.gameObject);
				}
			}
		}

		internal static void Wake(Component component)
		{
			MonoBehaviour script = component as MonoBehaviour;
			if (building || script == null)
			{
				return;
			}

			if (!script.awoken)
			{
				script.awoken = true;
				Send(script, "Awake", null);
			}

			Send(script, "OnEnable", null);
		}

		/// <summary>
		/// An inactive object keeps no coroutines, nor do its children.
		/// </summary>
		internal static void Deactivate(GameObject gameObject)
		{
			foreach (MonoBehaviour script in gameObject.components.OfType<MonoBehaviour>())
			{
				script.coroutines.Clear();
			}

			foreach (Transform child in gameObject.transform.children)
			{
				Deactivate(child.gameObject);
			}
		}

		/// <summary>
		/// Calls a script's message by name, with or without its parameter. A message that returns
		/// an IEnumerator runs as a coroutine.
		/// </summary>
		internal static void Send(Component component, string message, object value)
		{
			MethodInfo method = component is MonoBehaviour ? component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) : null;
			if (method == null)
			{
				return;
			}

			object[] arguments = method.GetParameters().Length == 0 ? null : new object[] { value };
			if (method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, arguments, null) is IEnumerator routine)
			{
				((MonoBehaviour)component).StartCoroutine(routine);
			}
		}

		private static bool Runs(MonoBehaviour script)
		{
			return script.awoken && script.enabled && script.gameObject.activeInHierarchy;
		}

		/// <summary>
		/// The scene is built whole before any of its objects wakes.
		/// </summary>
		private static void Load()
		{
			string name = pendingScene;
			pendingScene = null;

			foreach (GameObject gameObject in scene)
			{
				gameObject.destroyed = true;
				gameObject.components.ForEach(component => component.destroyed = true);
			}

			scene.Clear();

			building = true;
			builders[name]();
			building = false;

			Print("Scene", name + " loaded");

			foreach (GameObject gameObject in scene.ToArray())
			{
				if (gameObject.transform.parent == null && gameObject.activeSelf)
				{
					Activate(gameObject);
				}
			}
		}
	}

	/// <summary>
	/// A frame is 1/60 s; deltaTime is that times timeScale, and game time adds up deltaTime, so a
	/// timeScale of 0 freezes waits.
	/// </summary>
	public static class Time
	{
		internal static double now;

		public static float deltaTime { get; internal set; }

		public static float timeScale { get; set; } = 1.0f;
	}

	public enum TouchPhase
	{
		Began,
		Moved
	}

	public enum KeyCode
	{
		Escape
	}

	public struct Touch
	{
		public Vector2 position { get; set; }

		public TouchPhase phase { get; set; }
	}

	/// <summary>
	/// What the host set for this frame. As on a phone, the first touch also stands for the mouse.
	/// </summary>
	public static class Input
	{
		internal static Touch[] touches = new Touch[0];
		internal static KeyCode[] keys = new KeyCode[0];

		public static int touchCount
		{
			get { return touches.Length; }
		}

		public static Vector3 mousePosition
		{
			get { return touchCount > 0 ? new Vector3(touches[0].position.x, touches[0].position.y, 0.0f) : Vector3.zero; }
		}

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}

		public static bool GetMouseButtonDown(int button)
		{
			return touchCount > 0 && touches[0].phase == TouchPhase.Began;
		}

		public static bool GetMouseButton(int button)
		{
			return touchCount > 0;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keys.Contains(key);
		}
	}

	public enum RuntimePlatform
	{
		Android,
		IPhonePlayer
	}

	/// <summary>
	/// The game runs as the Android player.
	/// </summary>
	public static class Application
	{
		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.Android; }
		}

		public static string bundleIdentifier { get; set; } = "com.Company.ProductName";

		public static void OpenURL(string url)
		{
			Engine.Print("Application", "opens " + url);
		}

		public static void Quit()
		{
			Engine.Print("Application", "quit");
			Engine.QuitRequested = true;
		}
	}

	/// <summary>
	/// Int values kept in a plain key=value file outside the repository, read by the next run. The
	/// environment variable PLAYERPREFS_FILE points it elsewhere.
	/// </summary>
	public static class PlayerPrefs
	{
		private static string loadedPath;
		private static Dictionary<string, int> values;

		private static Dictionary<string, int> Values
		{
			get
			{
				string path = Path.GetFullPath(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ??
					Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Application.bundleIdentifier, "PlayerPrefs.txt"));

				if (path != loadedPath)
				{
					loadedPath = path;
					values = new Dictionary<string, int>();

					foreach (string line in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
					{
						int split = line.LastIndexOf('=');
						values[line.Substring(0, split)] = int.Parse(line.Substring(split + 1));
					}
				}

				return values;
			}
		}

		public static int GetInt(string key, int defaultValue)
		{
			return Values.TryGetValue(key, out int value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
		}

		public static void Save()
		{
			string[] lines = Values.Select(pair => pair.Key + "=" + pair.Value).ToArray();
			Directory.CreateDirectory(Path.GetDirectoryName(loadedPath));
			File.WriteAllLines(loadedPath, lines);
		}
	}

	/// <summary>
	/// Hands each call to the platform made active (PlayGamesPlatform.Activate).
	/// </summary>
	public static class Social
	{
		public static ISocialPlatform Active { get; set; }

		public static ILocalUser localUser
		{
			get { return Active.localUser; }
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Active.ReportProgress(achievementID, progress, callback);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Active.ReportScore(score, board, callback);
		}

		public static void ShowAchievementsUI()
		{
			Active.ShowAchievementsUI();
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }

		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }

		void ReportProgress(string achievementID, double progress, Action<bool> callback);

		void ReportScore(long score, string board, Action<bool> callback);

		void ShowAchievementsUI();
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>
		/// The scene loads at the end of this frame, as in Unity.
		/// </summary>
		public static void LoadScene(string sceneName)
		{
			Engine.pendingScene = sceneName;
		}
	}
}
