// The tests' host: each test starts a scene from example/ on a clean engine stand-in, with its own save folder,
// and drives it frame by frame through the input device, as the example does.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit makes a new instance for each test, so every test gets its own save folder and fresh
/// statics. Dispose deletes the folder with all it holds.
/// </summary>
public abstract class Play : IDisposable
{
	readonly string saveFolder = Path.Combine(Path.GetTempPath(), "balloonquest-test-" + Guid.NewGuid().ToString("N"));

	protected Play()
	{
		Directory.CreateDirectory(saveFolder);
		// SavePath builds on dataPath, so it points into this folder.
		Application.dataPath = saveFolder;
		Scenes.RegisterAll();
		NewProcess();
	}

	// The engine and the game's statics as a new process has them; the saves stay in the folder.
	protected static void NewProcess()
	{
		Host.Reset();
		Fabric.EventManager.Instance.Posted.Clear();
		GlobalParameters.HighScores.Clear();
		GlobalParameters.HighestLevel = 0;
		GlobalParameters.InitalMenuScreen = "MainMenu";
		GlobalParameters.CurrentZipperType = ZipperSkin.ZipperType.W0_0;
		GlobalParameters.TransferParameter = null;
		PlayerController.IsDying = false;
		BQInput.Locked = BQInput.Input_NoneLocked;
		// Locked points at this same array, so clearing it leaves no flag set.
		Array.Clear(BQInput.Input_NoneLocked, 0, BQInput.maxFlagsSet);
		// Each closed generic Messenger type has its own static eventTable. A type not listed here
		// keeps its listeners from earlier tests.
		foreach (Type messenger in new Type[] { typeof(Messenger), typeof(Messenger<PlayerController.InjureBodypart>),
			typeof(Messenger<PlayerController.InjureCause>), typeof(Messenger<Vector3>), typeof(Messenger<int>),
			typeof(Messenger<string>), typeof(Messenger<int, int>) })
			((System.Collections.IDictionary)messenger.GetField("eventTable", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
	}

	public void Dispose()
	{
		Host.Reset();
		Directory.Delete(saveFolder, true);
	}

	// Loads a scene as the game does (an empty save folder is a first run) and runs its first frame.
	protected static void Start(string level = Scenes.Level1)
	{
		Application.LoadLevel(level);
		Host.Frame();
	}

	// Runs n frames with these buttons held (and no others).
	protected static void Frames(int n, params string[] held)
	{
		// Releasing first means a call with no buttons lets everything go, which also ends a held
		// press.
		Input.ReleaseAll();
		foreach (string button in held)
			Input.SetButton(button, true);
		Host.Frames(n);
	}

	protected static PlayerController Boy { get { return God.GOD.BoyPlayerController; } }

	protected static BalloonController Girl { get { return God.GOD.GirlBallonController; } }

	// Puts the boy there, as if he had walked, and runs a frame.
	protected static void PlaceBoy(float x, float y = 0f)
	{
		Boy.transform.position = new Vector3(x, y, 0f);
		Frames(1);
	}

	// Walks the boy of w2_level1 from x -5 into the crawler behind the start until it has killed him and he is back
	// at his checkpoint.
	protected static void DieBehindTheStart()
	{
		bool respawned = false;
		Callback onRespawn = () => respawned = true;
		Messenger.AddListener(GlobalNames.EVENT_PLAYER_DEAD, onRespawn);
		PlaceBoy(-5f);
		// It gives up after 500 frames without failing, so callers check the outcome themselves.
		for (int i = 0; i < 500 && !respawned; i++)
			Frames(1, "Left");
		Messenger.RemoveListener(GlobalNames.EVENT_PLAYER_DEAD, onRespawn);
		Frames(1);
	}

	// A box collider as a scene object holds it.
	protected static GameObject Box(string name, Vector3 position, Vector3 center, Vector3 size, bool trigger)
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = trigger;
		box.center = center;
		box.size = size;
		return go;
	}

	protected static string SavePath(string file) { return Path.Combine(Application.dataPath, "Data", file); }

	// Whether the game posted this Fabric event with this action since the test began.
	protected static bool Posted(string eventName, Fabric.EventAction action = Fabric.EventAction.PlaySound)
	{
		return Fabric.EventManager.Instance.Posted.Exists(p => p.eventName == eventName && p.action == action);
	}
}
