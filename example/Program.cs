// The example host: starts a scene on the engine stand-in, feeds the input device from standard input and
// prints what the game did, one line a frame.
//
//   dotnet run --project example [level]      level: w1_level1 (default), w2_level1, demoEnd, mainMenu, loadingScreen
//
// Each line of standard input is one frame: the buttons held during it, by the names the game reads
// (Left Right Up Down Jump Sprint SlowFall Attack GirlInteraction ThrowGirl MenuShow MenuSelect), separated by
// spaces; an empty line holds nothing. The mouse too: "Mouse:X,Y" moves it to (X, Y), in pixels of the 1024 x 768
// screen from its bottom left corner (it stays there), and "Click" holds its left button during that frame; the
// game hears it through the camera (OnMouseEnter, OnMouseDown on the button under it). It stops at the end of the
// input. Each output line is
//   <frame> <loaded level> boy=(<x>, <y>) <boy's state> girl=<movement state> mood=<mood state> score=<score>
//   cam=(<x>, <y>) sounds=<the sounds started in the frame>
// ("-" where the loaded level has no such thing, e.g. in the menu; no cam or sounds where there are none).
// The game's log goes to standard error.
// It also stops when the game quits (Application.Quit, the main menu's quit question).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string level = args.Length > 0 ? args[0] : Scenes.Level1;

		// The game's saves (Data/levelSettings.xml, Data/gameSettings.xml) go to a fresh temporary folder,
		// removed at the end: each run starts as a first run.
		string saveFolder = Path.Combine(Path.GetTempPath(), "balloonquest-example-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(saveFolder);
		Application.dataPath = saveFolder;

		try
		{
			Scenes.RegisterAll();
			Application.LoadLevel(level);
			if (Application.loadedLevelName != level)
			{
				Console.Error.WriteLine("Unknown level '" + level + "'.");
				return 1;
			}

			HashSet<string> known = ButtonNames();
			HashSet<string> held = new HashSet<string>();
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				HashSet<string> now = new HashSet<string>();
				bool click = false;
				foreach (string token in line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
				{
					if (token.StartsWith("Mouse:"))
						MoveMouse(token);
					else if (token == "Click")
						click = true;
					else
						now.Add(token);
				}
				Input.mouseLeftButton = click;
				foreach (string button in held)
				{
					if (!now.Contains(button))
						Input.SetButton(button, false);
				}
				foreach (string button in now)
				{
					if (!known.Contains(button))
						Console.Error.WriteLine("Unknown button '" + button + "' (the game reads: " + string.Join(" ", known) + ").");
					Input.SetButton(button, true);
				}
				held = now;

				int posted = Fabric.EventManager.Instance.Posted.Count;
				Host.Frame();
				Console.WriteLine(Describe() + Sounds(posted));
				if (Host.QuitRequested)
				{
					break;
				}
			}
			return 0;
		}
		finally
		{
			try
			{
				Directory.Delete(saveFolder, true);
			}
			catch (IOException)
			{
			}
		}
	}

	// "Mouse:X,Y": the mouse to (X, Y), in screen pixels from the bottom left corner.
	static void MoveMouse(string token)
	{
		string[] xy = token.Substring("Mouse:".Length).Split(',');
		float x, y;
		if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
			&& float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
			Input.mousePosition = new Vector3(x, y, 0f);
		else
			Console.Error.WriteLine("Bad mouse position '" + token + "' (Mouse:X,Y, in pixels of the " + Screen.width + "x" + Screen.height + " screen).");
	}

	// The buttons BQInput reads: one per control, named as the control (the double jump reads Jump).
	static HashSet<string> ButtonNames()
	{
		HashSet<string> names = new HashSet<string>();
		foreach (BQInput.Controls control in Enum.GetValues(typeof(BQInput.Controls)))
		{
			names.Add(control == BQInput.Controls.DoubleJump ? "Jump" : control.ToString());
		}
		return names;
	}

	static string Describe()
	{
		CultureInfo c = CultureInfo.InvariantCulture;
		string boy = "boy=-";
		string girl = "girl=- mood=-";
		string score = "score=-";

		GameObject boyObject = GameObject.FindGameObjectWithTag(GlobalNames.TAG_PLAYER);
		PlayerController player = boyObject != null ? boyObject.GetComponent<PlayerController>() : null;
		if (player != null)
		{
			Vector3 p = player.transform.position;
			boy = string.Format(c, "boy=({0:F2}, {1:F2}) {2}", p.x, p.y, StateName(player.FSM != null ? player.FSM.CurrentState : null));
		}

		GameObject girlObject = GameObject.FindGameObjectWithTag(GlobalNames.TAG_GIRL);
		BalloonController balloon = girlObject != null ? girlObject.GetComponent<BalloonController>() : null;
		if (balloon != null)
		{
			girl = "girl=" + StateName(balloon.CurrentMovementState) + " mood=" + StateName(balloon.CurrentJoyState);
		}

		if (God.GOD != null && God.GOD.LevelScoreManager != null)
		{
			score = "score=" + God.GOD.LevelScoreManager.CurrentScore.ToString(c);
		}

		string camera = "";
		if (Camera.main != null)
		{
			Vector3 p = Camera.main.transform.position;
			camera = string.Format(c, " cam=({0:F2}, {1:F2})", p.x, p.y);
		}
		return Host.FrameCount.ToString(c) + " " + Application.loadedLevelName + " " + boy + " " + girl + " " + score + camera;
	}

	// The sounds the game started during the frame (the Fabric events posted to play), after the first one posted.
	static string Sounds(int first)
	{
		List<string> names = new List<string>();
		List<Fabric.PostedEvent> posted = Fabric.EventManager.Instance.Posted;
		for (int i = first; i < posted.Count; i++)
		{
			if (posted[i].action == Fabric.EventAction.PlaySound && !string.IsNullOrEmpty(posted[i].eventName))
				names.Add(posted[i].eventName);
		}
		return names.Count > 0 ? " sounds=" + string.Join(",", names) : "";
	}

	static string StateName(object state)
	{
		return state != null ? state.GetType().Name : "-";
	}
}
