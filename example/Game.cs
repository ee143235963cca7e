using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The engine's part: starts the game and turns each of the player's commands into frames, touches,
/// keys and contacts. After each command it prints the camera's pose and the newest block's, where
/// they changed.
/// </summary>
public static class Game
{
	public const string Commands = "Commands: tap NAME, drag DX DY, land, fall, back, wait SECONDS";

	private static string cameraPose;
	private static string blockPose;

	/// <summary>
	/// Starts Splash and runs frames until Main is up and started.
	/// </summary>
	public static void Start()
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Time.timeScale = 1.0f;
		Engine.QuitRequested = false;
		cameraPose = blockPose = null;

		Scenes.Register();
		SceneManager.LoadScene("Splash");
		do
		{
			Engine.Frame();
		}
		while (UnityEngine.Object.FindObjectOfType<GameManager>() == null);

		Engine.Frame();
		printPoses();
	}

	/// <summary>
	/// Runs one command; false once the game has quit.
	/// </summary>
	public static bool Run(string command)
	{
		string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float x = 0.0f;
		float y = 0.0f;

		switch (words.Length > 0 ? words[0] : "")
		{
		case "tap" when words.Length == 2:
			tap(words[1]);
			break;
		case "drag" when words.Length == 3 && float.TryParse(words[1], out x) && float.TryParse(words[2], out y):
			drag(x, y);
			break;
		case "land" when words.Length == 1:
			land();
			break;
		case "fall" when words.Length == 1:
			UnityEngine.Object.FindObjectOfType<GameOverHelper>().gameObject.SendMessage("OnTriggerEnter");
			Engine.Frame();
			break;
		case "back" when words.Length == 1:
			Engine.Frame(null, new[] { KeyCode.Escape });
			break;
		case "wait" when words.Length == 2 && float.TryParse(words[1], out x):
			for (int frames = (int)Math.Round(x * 60.0f); frames > 0; frames--)
			{
				Engine.Frame();
			}
			break;
		default:
			Console.WriteLine(Commands);
			break;
		}

		printPoses();
		return !Engine.QuitRequested;
	}

	/// <summary>
	/// Presses the button wired to UIManager.callbackNAMEButton.
	/// </summary>
	private static void tap(string name)
	{
		MethodInfo callback = typeof(UIManager).GetMethod("callback" + name + "Button");
		if (callback == null)
		{
			Console.WriteLine("There is no " + name + " button.");
			return;
		}

		callback.Invoke(UIManager.Instance, BindingFlags.DoNotWrapExceptions, null, null, null);
		Engine.Frame();
	}

	/// <summary>
	/// One finger down on a frame, moved by dx, dy screen pixels on the next; y grows upward.
	/// </summary>
	private static void drag(float dx, float dy)
	{
		Vector2 from = new Vector2(540.0f, 960.0f);
		Engine.Frame(new[] { new Touch { position = from, phase = TouchPhase.Began } });
		Engine.Frame(new[] { new Touch { position = new Vector2(from.x + dx, from.y + dy), phase = TouchPhase.Moved } });
	}

	/// <summary>
	/// The dropped block touches down, one contact at its position.
	/// </summary>
	private static void land()
	{
		HostPhysics dropped = HostPhysics.Newest(block => block.GetComponent<Rigidbody>().useGravity && !block.landed);
		if (dropped == null)
		{
			Console.WriteLine("No block is dropping.");
			return;
		}

		dropped.landed = true;
		dropped.gameObject.SendMessage("OnCollisionEnter", new Collision { contacts = new[] { new ContactPoint { point = dropped.transform.position } } });
		Engine.Frame();
	}

	private static void printPoses()
	{
		Camera camera = UnityEngine.Object.FindObjectOfType<Camera>();
		print(ref cameraPose, camera.name + ": " + pose(camera.transform) + ", size " + number(camera.orthographicSize));

		HostPhysics newest = HostPhysics.Newest(block => true);
		if (newest)
		{
			print(ref blockPose, newest.name + ": " + pose(newest.transform));
		}
	}

	private static void print(ref string last, string line)
	{
		if (line != last)
		{
			Console.WriteLine(line);
			last = line;
		}
	}

	private static string pose(Transform transform)
	{
		Vector3 position = transform.position;
		Vector3 angles = transform.rotation.eulerAngles;
		return "position (" + number(position.x) + ", " + number(position.y) + ", " + number(position.z) + "), rotation (" +
			number(angles.x % 360.0f) + ", " + number(angles.y % 360.0f) + ", " + number(angles.z % 360.0f) + ")";
	}

	/// <summary>
	/// Two decimals at most, and never "-0".
	/// </summary>
	private static string number(float value)
	{
		return (Math.Round(value, 2) + 0.0).ToString("0.##");
	}
}
