// The host: does the engine player's part for the game's first scene. It lays out the scene's
// objects that the scripts find by name, opens the main menu, runs frames, and turns typed
// commands (standard input) into taps, touches, drags, keys and waits, printing what the device
// was asked to do.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Every simulated frame advances the engine by a thirtieth of a second; Wait, Touch and each
	/// command count their steps in these frames.
	/// </summary>
	const float Frame = 1f / 30f;

	public static int Main(string[] args)
	{
		Device.OnRecord = line => Console.WriteLine("  " + line);
		Engine.Reset();
		BuildScene();
		// BuildScene has to run first, because SpawnObjectFromResource finds "Maincanvas" by name
		// and leaves the menu unparented when the canvas is not there.
		StackManager.SpawnObjectFromResource("UIPrefeb", "MainScreen", true);
		// One second of frames lets the menu's Start run and push it onto StackManager's screen
		// stack before any command arrives.
		Wait(1f);
		string line;
		// The loop ends when the game asks to quit (the back key on the main menu calls
		// Application.Quit), when input runs out, or when Run returns false for "quit".
		while (!Application.isQuitting && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			// Blank lines and lines starting with # are skipped and not echoed.
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			try
			{
				// A failing command prints its error and the loop goes on with the next line.
				if (!Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries))) break;
			}
			catch (Exception e)
			{
				Console.WriteLine("  error " + e.Message);
			}
		}
		// StackManager answers OnApplicationQuit by writing the game's data, so progress made
		// through the commands is kept.
		Engine.Broadcast("OnApplicationQuit", null);
		return 0;
	}

	/// <summary>The first scene: camera, canvas, music, landscape, the two backgrounds and StackManager.</summary>
	static void BuildScene()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		// The 1280x720 design at the canvas's 1/64 scale: 720 / 64 / 2 units above and below.
		camera.AddComponent<Camera>().orthographicSize = 5.625f;
		camera.AddComponent<UIGameCamera>();

		GameObject canvas = new GameObject("Maincanvas");
		// At 1/64 scale the 1280-unit-wide canvas spans 20 world units.
		canvas.transform.localScale = Vector3.one / 64f;
		((RectTransform)canvas.transform).sizeDelta = new Vector2(1280, 720);
		canvas.AddComponent<Canvas>().worldCamera = camera.GetComponent<Camera>();
		canvas.AddComponent<CanvasScaler>().referencePixelsPerUnit = 1f;

		GameObject sound = new GameObject("SoundObj");
		AudioSource music = sound.AddComponent<AudioSource>();
		music.clip = Resources.Load<AudioClip>("Sounds/BGMusic");
		music.loop = true;
		sound.AddComponent<DeviceAudioListener>().SoundBG = sound;

		GameObject mainBack = Child(canvas, "MainBack", Vector3.zero, new Vector2(1280, 720));
		Child(mainBack, "grass1", new Vector3(0, -300, 0), new Vector2(1200, 120));
		// The first name of each group is an empty parent; the rest are 1024-wide tiles stepped
		// 1020 to the left, so they overlap by 4. For example, grass3 sits at x = -2040.
		foreach (string[] tiles in new[] { new[] { "GrassP", "grass1", "grass2", "grass3" }, new[] { "Grass3P", "grass1", "grass2" }, new[] { "Grass2P", "grass1", "grass2" }, new[] { "TreeP", "trees1", "trees2" }, new[] { "BaseP", "base1", "base2" } })
		{
			GameObject parent = Child(mainBack, tiles[0], Vector3.zero, Vector2.zero);
			for (int i = 1; i < tiles.Length; i++) Child(parent, tiles[i], new Vector3(-(i - 1) * 1020, 0, 0), new Vector2(1024, 300));
		}
		mainBack.AddComponent<BackGround>();
		GameObject gameBack = Child(canvas, "GameplayBack", Vector3.zero, new Vector2(1280, 720));
		// The game background starts hidden; StackManager.ShowGameBG swaps it with MainBack.
		gameBack.SetActive(false);

		GameObject stack = new GameObject("StackManager");
		stack.AddComponent<AudioSource>();
		StackManager manager = stack.AddComponent<StackManager>();
		manager.MainBackground = mainBack;
		manager.GameplayBackground = gameBack;
		manager.clip = Resources.Load<AudioClip>("Sounds/click");
	}

	static GameObject Child(GameObject parent, string name, Vector3 position, Vector2 size)
	{
		GameObject g = new GameObject(name);
		// Passing false keeps local values, so the position set next is relative to the parent.
		g.transform.SetParent(parent.transform, false);
		g.transform.localPosition = position;
		((RectTransform)g.transform).sizeDelta = size;
		return g;
	}

	static void Wait(float seconds)
	{
		// The 1e-4 margin stops float drift from adding a frame: Wait(1) runs 30 steps, not 31.
		// Any positive wait runs at least one frame, and zero runs none.
		for (float t = 0; t < seconds - 1e-4f; t += Frame) Engine.Step(Frame);
	}

	static GameObject Object(string path)
	{
		// GameObject.Find returns only active objects, so a hidden object counts as missing here.
		GameObject g = GameObject.Find(path);
		if (g == null) throw new ArgumentException("no active object " + path);
		return g;
	}

	static Vector2 ScreenPoint(Vector3 world) { return Camera.main.WorldToScreenPoint(world); }

	static Vector3 Point(string text)
	{
		float[] n = text.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
		// z is always 0, and a third number is ignored. Fewer than two numbers throws.
		return new Vector3(n[0], n[1], 0);
	}

	/// <summary>One finger along world points: down at the first, moved through the rest, lifted at the last, a frame each. A point off the screen is refused before the finger goes down.</summary>
	static void Touch(Vector3[] points)
	{
		Vector2[] screen = points.Select(ScreenPoint).ToArray();
		// All points are checked before the finger goes down, so a refused command leaves no touch
		// in progress.
		for (int i = 0; i < screen.Length; i++)
			if (screen[i].x < 0 || screen[i].y < 0 || screen[i].x > Screen.width || screen[i].y > Screen.height) throw new ArgumentException("the point " + points[i] + " is off the screen");
		for (int i = 0; i < screen.Length; i++)
		{
			// A single point gives Began and then Ended at the same spot, two frames in all, which
			// is how "tap" works.
			Input.SetTouch(i == 0 ? TouchPhase.Began : TouchPhase.Moved, screen[i]);
			Engine.Step(Frame);
		}
		Input.SetTouch(TouchPhase.Ended, screen[screen.Length - 1]);
		Engine.Step(Frame);
	}

	static bool Run(string[] words)
	{
		switch (words[0])
		{
			case "tap":
				{
					Touch(new[] { Object(words[1]).transform.position });
					break;
				}
			case "touch":
				Touch(words.Skip(1).Select(Point).ToArray());
				break;
			case "drag":
				{
					Vector3 a = Object(words[1]).transform.position, b = Object(words[2]).transform.position;
					// Eleven points from a to b in tenths, so a drag lasts 12 frames including the
					// lift.
					Touch(Enumerable.Range(0, 11).Select(i => a + (b - a) * (i / 10f)).ToArray());
					break;
				}
			case "wait":
				Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			case "back":
				Input.PressKey(KeyCode.Escape);
				// The frame lets StackManager.Update see the key, unless the back key is turned
				// off or the leaves are running.
				Engine.Step(Frame);
				break;
			case "pause":
				// Pause is sent before the focus is lost, and resume reverses that order.
				// StackManager answers the unpause by sending FromPause to the open screens.
				Engine.Broadcast("OnApplicationPause", true);
				Engine.Broadcast("OnApplicationFocus", false);
				Engine.Step(Frame);
				break;
			case "resume":
				Engine.Broadcast("OnApplicationFocus", true);
				Engine.Broadcast("OnApplicationPause", false);
				Engine.Step(Frame);
				break;
			case "gui":
				// The rest of the words are joined again, so a label may contain spaces.
				GUI.Press(string.Join(" ", words.Skip(1)));
				Engine.Step(Frame);
				break;
			case "screen":
				{
					// For example, "screen 2160x1080" gives an aspect of 2.0, which
					// ResolutionDetector calls Tall once the following frame reports the change.
					string[] size = words[1].Split('x');
					Device.ScreenWidth = int.Parse(size[0]);
					Device.ScreenHeight = int.Parse(size[1]);
					Engine.Step(Frame);
					break;
				}
			case "add":
				{
					// A script with its fields (add <path> <Component> [field=value ...]), else a placed
					// prefab of Resources or a new empty child by that name, as in the editor.
					GameObject g = Object(words[1]);
					Type type = null;
					// A name that is not a type is not an error; it falls through to the prefab
					// branch.
					try { type = Layout.FindType(words[2]); } catch (Exception) { }
					if (type != null) Layout.Attach(g, type, words.Skip(3));
					else
					{
						GameObject prefab = Resources.Load(words[2]) as GameObject;
						GameObject child = prefab != null ? (GameObject)UnityEngine.Object.Instantiate(prefab) : new GameObject();
						// The name is taken after the last '/': "UIPrefeb/MainScreen" becomes
						// "MainScreen". With no '/', LastIndexOf gives -1 and the whole string is
						// kept.
						child.name = words[2].Substring(words[2].LastIndexOf('/') + 1);
						child.transform.SetParent(g.transform, false);
					}
					Engine.Step(Frame);
					break;
				}
			case "show":
				// Without a path, every root is printed.
				if (words.Length > 1) Show(Object(string.Join(" ", words.Skip(1))).transform, 1);
				else foreach (GameObject g in Engine.Roots.ToArray()) Show(g.transform, 1);
				break;
			case "quit":
				return false;
			default:
				throw new ArgumentException("unknown command " + words[0]);
		}
		return true;
	}

	/// <summary>The active objects under t, with their texts, sprites, toggles and positions.</summary>
	static void Show(Transform t, int depth)
	{
		// An inactive object is skipped together with its whole subtree.
		if (!t.gameObject.activeInHierarchy) return;
		string line = new string(' ', depth * 2) + t.name + " " + t.position;
		Text text = t.GetComponent<Text>();
		if (text != null && text.enabled) line += " text=\"" + text.text + "\"";
		Image image = t.GetComponent<Image>();
		// A disabled Image still reports its sprite, marked hidden.
		if (image != null && image.sprite != null) line += " sprite=" + image.sprite.name + (image.enabled ? "" : " (hidden)");
		SpriteRenderer sr = t.GetComponent<SpriteRenderer>();
		if (sr != null && sr.sprite != null) line += " sprite=" + sr.sprite.name;
		Toggle toggle = t.GetComponent<Toggle>();
		if (toggle != null) line += " isOn=" + toggle.isOn;
		Console.WriteLine(line + State(t));
		foreach (Transform c in t) Show(c, depth + 1);
	}

	/// <summary>Turn, scale, camera size, tints, material, sorting, emission, line points and clip frame, where they differ from the engine's defaults or the component is there.</summary>
	static string State(Transform t)
	{
		string s = "";
		if (t.localEulerAngles != Vector3.zero) s += " rot=" + V(t.localEulerAngles);
		if (t.localScale != Vector3.one) s += " scale=" + V(t.localScale);
		Camera cam = t.GetComponent<Camera>();
		if (cam != null) s += " size=" + F(cam.orthographicSize) + " aspect=" + F(cam.aspect);
		tk2dSprite sprite = t.GetComponent<tk2dSprite>();
		if (sprite != null) s += " color=" + sprite.color;
		SpriteRenderer sr = t.GetComponent<SpriteRenderer>();
		if (sr != null) s += " color=" + sr.color;
		Graphic graphic = t.GetComponent<Graphic>();
		// A Graphic's tint is printed only when it is not white, while a SpriteRenderer's is
		// always printed.
		if (graphic != null && graphic.color != Color.white) s += " color=" + graphic.color;
		Renderer r = t.GetComponent<Renderer>();
		if (r != null) s += " offset=" + F(r.material.mainTextureOffset.x) + "," + F(r.material.mainTextureOffset.y) + " queue=" + r.material.renderQueue + " order=" + r.sortingOrder;
		LineRenderer line = t.GetComponent<LineRenderer>();
		if (line != null) s += " points=" + line.positionCount;
		ParticleSystem ps = t.GetComponent<ParticleSystem>();
		if (ps != null) s += " rate=" + F(ps.emissionRate);
		tk2dSpriteAnimator anim = t.GetComponent<tk2dSpriteAnimator>();
		if (anim != null) s += " frame=" + anim.CurrentFrame;
		return s;
	}

	/// <summary>
	/// Adding 0f turns -0 into 0, so "-0" is never printed. "0.###" keeps up to three decimals:
	/// 5.625 stays 5.625 and 2.0 becomes 2.
	/// </summary>
	static string F(float v) { return (v + 0f).ToString("0.###", CultureInfo.InvariantCulture); }
	static string V(Vector3 v) { return "(" + F(v.x) + ", " + F(v.y) + ", " + F(v.z) + ")"; }
}
