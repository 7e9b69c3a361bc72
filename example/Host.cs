/*
 * Drives the game one text command at a time: the constructor starts Engine, builds the scene
 * through Scene.Build and runs one frame, then Run trims and splits each line, echoes it and hands
 * it to Command. Commands set Engine's static pointer and key fields and then advance the game
 * through Frames, which clears the one-frame flags after each Engine.Frame. Tappable and Show
 * judge what is on screen with OnScreen, from Camera.main and Engine's screen size.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Unity's part: builds the scene, starts the game from GameManager and runs it only as far as the
/// commands say, with the player's pointer, keys and screen.
/// </summary>
public class Host
{
	/// <summary>
	/// Engine is started before the scene is built, and one frame runs before any command arrives.
	/// </summary>
	public Host(Action<string> output, string prefsPath, int seed)
	{
		Engine.Start(output, prefsPath, seed);
		Scene.Build();
		Engine.Frame();
	}

	public bool Quit { get { return Engine.QuitRequested; } }

	void Frames(int count)
	{
		for (int i = 0; i < count && !Engine.QuitRequested; i++)
		{
			Engine.Frame();
			// MouseDown, MouseUp and KeysDown are cleared after every frame so each lasts one
			// frame; MouseHeld stays until Press clears it.
			Engine.MouseDown = false;
			Engine.MouseUp = false;
			Engine.KeysDown.Clear();
		}
	}

	/// <summary>
	/// The pointer pressed for one frame, held for the frames between, released the last.
	/// </summary>
	void Press(GameObject target, Vector3 from, Vector3 to, int heldFrames)
	{
		Engine.PointerTarget = target;
		Engine.PointerPoint = from;
		Engine.MouseDown = true;
		Engine.MouseHeld = true;
		Frames(1);
		// Uses heldFrames + 2 frames: with 2, the pointer goes down at from, moves to the
		// midpoint, then to to, and is released there. With 0 this loop is skipped, so the
		// division never meets a zero.
		for (int i = 1; i <= heldFrames; i++)
		{
			Engine.PointerPoint = Vector3.Lerp(from, to, (float)i / heldFrames);
			Frames(1);
		}
		Engine.PointerPoint = to;
		Engine.MouseHeld = false;
		Engine.MouseUp = true;
		Frames(1);
		Engine.PointerTarget = null;
	}

	/// <summary>
	/// In the main camera's view, no further than the game's raycasts reach (100).
	/// </summary>
	static bool OnScreen(GameObject go)
	{
		Camera camera = Camera.main;
		// Undoing the camera's rotation puts the object in camera space, with z as depth along the
		// view.
		Vector3 p = camera.transform.rotation.Inverse() * (go.transform.position - camera.transform.position);
		Vector3 s = go.transform.lossyScale;
		// fieldOfView * PI / 360 is half the vertical angle in radians: at depth 41 with a 60°
		// view, halfHeight is 41 * tan 30° ≈ 23.7. Half the object's scale is added as a margin,
		// and p.z > 0 drops anything behind the camera.
		float halfHeight = p.z * (float)Math.Tan(camera.fieldOfView * Math.PI / 360.0);
		float halfWidth = halfHeight * Engine.ScreenWidth / Engine.ScreenHeight;
		return p.z > 0f && p.z <= 100f && Math.Abs(p.y) <= halfHeight + Math.Abs(s.y) / 2f && Math.Abs(p.x) <= halfWidth + Math.Abs(s.x) / 2f;
	}

	static GameObject Tappable(string name)
	{
		foreach (GameObject go in Engine.Objects)
		{
			// When several objects share the name, the first in Engine.Objects that is hittable
			// and on screen wins.
			if (go.name == name && Engine.Hittable(go) != null && OnScreen(go))
			{
				return go;
			}
		}
		return null;
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Runs one command; false once the game has quit.
	/// </summary>
	public bool Run(string line)
	{
		// Blank lines and lines starting with # are neither echoed nor run.
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
		{
			return !Quit;
		}
		Engine.Print("> " + line.Trim());
		try
		{
			Command(words);
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
		{
			Engine.Print("host: cannot read \"" + line.Trim() + "\"");
		}
		return !Quit;
	}

	void Command(string[] words)
	{
		switch (words[0])
		{
		case "frames":
			Frames(int.Parse(words[1]));
			break;
		case "wait":
			// Seconds become frames at 60 a second: wait 0.5 runs 30 frames.
			Frames((int)Math.Round(Number(words[1]) * 60f));
			break;
		case "tap":
		case "hold":
			GameObject target = Tappable(words[1]);
			if (target == null)
			{
				Engine.Print("host: nothing named " + words[1] + " can be tapped now");
				return;
			}
			// A tap presses and releases at the object's own position over two frames; hold adds
			// its count of held frames between.
			Press(target, target.transform.position, target.transform.position, words[0] == "hold" ? int.Parse(words[2]) : 0);
			break;
		case "drag":
			Press(null, new Vector3(Number(words[1]), Number(words[2]), 0f), new Vector3(Number(words[3]), Number(words[4]), 0f), int.Parse(words[5]));
			break;
		case "key":
			// Frames clears the key after this single frame.
			Engine.KeysDown.Add((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
			Frames(1);
			break;
		case "collide":
		case "enter":
		case "stay":
		case "exit":
			GameObject a = GameObject.Find(words[1]), b = GameObject.Find(words[2]);
			if (a == null || b == null)
			{
				Engine.Print("host: no " + (a == null ? words[1] : words[2]) + " in the scene");
			}
			else if (words[0] == "collide")
			{
				Engine.Collide(a, b);
			}
			else
			{
				Engine.Trigger(a, b, words[0] == "enter" ? "OnTriggerEnter" : words[0] == "stay" ? "OnTriggerStay" : "OnTriggerExit");
			}
			break;
		case "answer":
			if (!NativeDialogs.Answer(words[1]))
			{
				Engine.Print("host: no open dialog has " + words[1]);
			}
			break;
		case "screen":
			Engine.ScreenWidth = int.Parse(words[1]);
			Engine.ScreenHeight = int.Parse(words[2]);
			break;
		case "show":
			Show();
			break;
		case "quit":
			Application.Quit();
			break;
		default:
			Engine.Print("host: unknown command " + words[0]);
			break;
		}
	}

	static string Path(Transform t)
	{
		return t.parent == null ? "/" + t.name : Path(t.parent) + "/" + t.name;
	}

	static bool Visible(GameObject go)
	{
		Renderer renderer = go.GetComponent<Renderer>();
		// A zero x scale or a disabled renderer counts as hidden; objects without a renderer pass
		// that check.
		return go.activeInHierarchy && go.transform.lossyScale.x != 0f && (renderer == null || renderer.enabled) && OnScreen(go);
	}

	/// <summary>
	/// The screen as text: the game state, each text shown, the balls, the copies made while
	/// playing that are in view, and what can be tapped.
	/// </summary>
	void Show()
	{
		Engine.Print("state: " + GameManager.CurrentGameState + ", screen " + Engine.ScreenWidth + "x" + Engine.ScreenHeight);
		StringBuilder shown = new StringBuilder("shown:");
		StringBuilder tappable = new StringBuilder("tap:");
		foreach (GameObject go in Engine.Objects)
		{
			tk2dTextMesh text = go.GetComponent<tk2dTextMesh>();
			if (text != null && text.text.Length > 0 && Visible(go))
			{
				Engine.Print(Path(go.transform) + ": " + text.text.Replace("\n", " | "));
			}
			if (go.tag == "Ball" && go.activeInHierarchy)
			{
				Engine.Print("ball " + go.name + " at " + go.transform.position);
			}
			if (go.name.EndsWith("(Clone)") && go.GetComponent<Renderer>() != null && Visible(go))
			{
				shown.Append(" " + go.name);
			}
			if (Engine.Hittable(go) != null && OnScreen(go) && go.name != "Front")
			{
				tappable.Append(" " + go.name);
			}
		}
		Engine.Print(shown.ToString());
		// Front is skipped in the loop and appended once here, so it always ends the list.
		Engine.Print(tappable.ToString() + " Front");
	}
}
