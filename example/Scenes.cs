/*
 * Register hands the two builders to Engine, which runs one whenever SceneManager.LoadScene names
 * its scene, and Game.Start calls it before loading Splash. Each builder creates objects through
 * make, which adds one component to a fresh GameObject and writes its serialized fields through
 * Set by name. buildMain wires the managers together by passing the objects it has just made as
 * field values. It then makes one hidden block prefab per shape, each with its own pooler, and
 * hands all the poolers to the block creator.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's two scenes in code, as Unity's scene files would: a GameObject for each
/// scripted object, its serialized fields set.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The seven block shapes, one pooler each.
	/// </summary>
	private static readonly string[] shapes = { "V", "L", "T", "Z", "A", "B", "P" };

	public static void Register()
	{
		// Engine's Load looks a scene up by this exact name, so a scene loaded before it is
		// registered here is not found.
		Engine.RegisterScene("Splash", buildSplash);
		Engine.RegisterScene("Main", buildMain);
	}

	/// <summary>
	/// Sets the named fields of a component (or a boxed struct) to the values that follow each name.
	/// </summary>
	public static void Set(object target, params object[] namesAndValues)
	{
		// Arguments alternate name, value, so an odd count fails on the missing last value.
		for (int i = 0; i < namesAndValues.Length; i += 2)
		{
			// Only fields declared on or visible from the runtime type are found, so a private
			// field of a base class is missed, and a misspelt name gives null and fails on the
			// next line.
			FieldInfo field = target.GetType().GetField((string)namesAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			// For a boxed struct this writes into the box itself, so the caller has to keep and
			// store that same box.
			field.SetValue(target, namesAndValues[i + 1]);
		}
	}

	/// <summary>
	/// ScoreManager's combo ranges, three numbers each: lowest combo, highest combo, bonus.
	/// </summary>
	public static Array ComboInfos(params int[] ranges)
	{
		Type type = typeof(ScoreManager).GetNestedType("ComboInfo", BindingFlags.NonPublic);
		// Integer division drops any leftover numbers: the nine numbers given in buildMain make
		// three ranges, 1–4 for bonus 2, 5–9 for 3 and 10–999 for 5.
		Array infos = Array.CreateInstance(type, ranges.Length / 3);

		for (int i = 0; i < infos.Length; i++)
		{
			object info = Activator.CreateInstance(type);
			Set(info, "minComboRange", ranges[3 * i], "maxComboRange", ranges[3 * i + 1], "comboScore", ranges[3 * i + 2]);
			// The array gets the box's values only after Set has filled them in.
			infos.SetValue(info, i);
		}

		return infos;
	}

	private static void buildSplash()
	{
		make<SceneLoadHelper>("Scene Load Helper", "loadDelay", 1.0f, "targetScene", "Main");
	}

	private static void buildMain()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.transform.position = new Vector3(0.0f, 5.0f, -20.0f);
		camera.transform.rotation = Quaternion.Euler(15.0f, 0.0f, 0.0f);
		camera.AddComponent<Camera>().orthographicSize = 10.0f;
		camera.AddComponent<MainCamera>();

		make<GameManager>("Game Manager", "maxBlockChangeCount", 3, "maxBlockChangeInitCount", 2, "interstitialAdAppearedCount", 3,
			"gapBetweenBlocks", 3.0f, "cameraMoveUpAdditionalPos", 5.0f, "cameraMoveUpTime", 1.0f,
			"cameraZoomOutTo", 20.0f, "cameraZoomOutTime", 1.0f, "cameraRotationCenter", new GameObject("Camera Rotation Center").transform,
			"cameraRotationAngle", 60.0f, "cameraRotationTime", 0.5f, "cameraLookDownTime", 1.0f,
			"animatorBackgroundQuad", make<Animator>("Background"), "animatorPressBack", make<Animator>("Press Back"),
			"gameOverCollider", make<GameOverHelper>("Game Over Trigger").transform);

		// These are the combo ranges traced at ComboInfos.
		make<ScoreManager>("Score Manager", "defaultScore", 1, "minComboTime", 2.0f, "comboInfos", ComboInfos(1, 4, 2, 5, 9, 3, 10, 999, 5));
		make<BlockManager>("Block Manager", "maxStackedBlockCount", 10, "maxKinematicBlockCount", 5);
		make<BlockController>("Block Controller", "blockRotationAngle", 90.0f, "blockRotationTime", 0.25f,
			"blockHorizontalDragFactor", 50.0f, "blockVerticalDragFactor", 50.0f, "blockDiagonalDragFactor", 30.0f);

		List<object> ui = new List<object>();
		foreach (string panel in new[] { "Start UI", "Play UI", "Combo UI", "Explanation UI", "Result UI", "Menu UI", "Reset UI", "Block Reset UI" })
		{
			// "Start UI" becomes the field animatorStartUI.
			ui.AddRange(new object[] { "animator" + panel.Replace(" ", ""), make<Animator>(panel) });
		}
		foreach (string text in new[] { "Block Count Text", "Block Count Increment Text", "Combo Count Text", "Result Block Count Text", "New Record Text", "Block Change Text" })
		{
			ui.AddRange(new object[] { fieldName(text), make<Text>(text) });
		}
		foreach (string button in new[] { "Block Change Button", "Remove Ads Button" })
		{
			// The buttons are plain GameObjects with no component.
			ui.AddRange(new object[] { fieldName(button), new GameObject(button) });
		}
		make<UIManager>("UI Manager", ui.ToArray());

		List<object> clips = new List<object>();
		foreach (SoundManager.Sound sound in Enum.GetValues(typeof(SoundManager.Sound)))
		{
			// One clip per value of the Sound enum, named after it, so each value needs a field
			// whose name is the value with a lowercase first letter.
			clips.AddRange(new object[] { fieldName(sound.ToString()), new AudioClip { name = sound.ToString() } });
		}
		make<SoundManager>("Sound Manager", clips.ToArray());

		List<object> particles = new List<object>();
		foreach (string particle in new[] { "Background Particle", "New Record Particle", "Plus 1 Particle", "Block Change Particle" })
		{
			particles.AddRange(new object[] { fieldName(particle), make<ParticleSystem>(particle) });
		}
		make<ParticleManager>("Particle Manager", particles.ToArray());

		// The prefabs sit under an inactive holder, so only their clones play. Each clone is active
		// and wakes at once, as Block needs its Awake before any of its properties is used.
		GameObject prefabs = new GameObject("Block Prefabs");
		prefabs.SetActive(false);

		GameObjectPooler[] poolers = new GameObjectPooler[shapes.Length];
		for (int i = 0; i < shapes.Length; i++)
		{
			GameObject prefab = new GameObject("Block " + shapes[i]);
			prefab.transform.parent = prefabs.transform;
			// Game.land tests this Rigidbody's useGravity, and it and printPoses find blocks
			// through HostPhysics, so a clone without either is not seen.
			prefab.AddComponent<Block>();
			prefab.AddComponent<Rigidbody>();
			prefab.AddComponent<HostPhysics>();
			make<MeshRenderer>("Block " + shapes[i] + " Mesh").transform.parent = prefab.transform;

			// Each pooler gets its shape's prefab and a pooledAmount of 1.
			poolers[i] = make<GameObjectPooler>("Block " + shapes[i] + " Pooler", "pooledObject", prefab, "pooledAmount", 1);
		}

		make<RandomBlockCreator>("Random Block Creator", "blockPoolers", poolers,
			"floorBlockMeshRenderer", make<MeshRenderer>("Floor Block"), "pastelBlockMaterial", new Material { name = "Pastel Block" });

		make<GoogleAds>("Google Ads", "androidBannerAdUnitId", "ca-app-pub-3940256099942544/6300978111",
			"androidInterstitialAdUnitId", "ca-app-pub-3940256099942544/1033173712");
		make<Purchaser>("Purchaser");
	}

	private static T make<T>(string name, params object[] namesAndValues) where T : Component
	{
		// The field values are written after the component is added.
		T component = new GameObject(name).AddComponent<T>();
		Set(component, namesAndValues);
		return component;
	}

	/// <summary>
	/// "Block Count Text" is held in blockCountText.
	/// </summary>
	private static string fieldName(string name)
	{
		string joined = name.Replace(" ", "");
		// Only the first letter is lowered, so a name that already starts in lowercase comes out
		// as it went in.
		return char.ToLower(joined[0]) + joined.Substring(1);
	}
}
