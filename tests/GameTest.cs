using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the example does, on a PlayerPrefs file of its own, and gives what it printed.
/// </summary>
public abstract class GameTest : IDisposable
{
	private readonly string prefsFile = Path.GetTempFileName();
	private readonly TextWriter console = Console.Out;
	private readonly StringWriter output = new StringWriter();

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
		Console.SetOut(output);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", null);
		File.Delete(prefsFile);
	}

	protected string SavedPrefs
	{
		get { return File.ReadAllText(prefsFile); }
	}

	protected static Block Newest
	{
		get { return HostPhysics.Newest(block => true).GetComponent<Block>(); }
	}

	protected static AudioSource Music
	{
		get { return Field<AudioSource>(SoundManager.Instance, "backgroundSound"); }
	}

	protected static Transform CameraPose
	{
		get { return MainCamera.Instance.transform; }
	}

	/// <summary>
	/// The first run is over unless the test says otherwise. Only a test sets the remove-ads state.
	/// </summary>
	protected string Launch(bool firstRun = false, bool removeAds = false)
	{
		PlayerPrefs.SetInt("Is First Run", firstRun ? 1 : 0);
		if (removeAds)
		{
			PlayerPrefs.SetInt("Remove Ads", 1);
		}

		return Printed(Game.Start);
	}

	protected string Run(params string[] commands)
	{
		return Printed(() => Array.ForEach(commands, command => Game.Run(command)));
	}

	/// <summary>
	/// Starts a game and lands this many blocks, each dropped at once after the one before.
	/// </summary>
	protected string Stack(int blocks)
	{
		string printedLines = Run("tap Start", "wait 1");
		for (int i = 0; i < blocks; i++)
		{
			printedLines += Run("drag 0 -100", "land");
		}

		return printedLines;
	}

	protected static T Field<T>(object target, string name)
	{
		return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
	}

	protected string Printed(Action action)
	{
		output.GetStringBuilder().Clear();
		action();
		return output.ToString();
	}
}
