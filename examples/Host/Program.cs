// The host: the engine's part around the scripts. It builds each scene's objects in code, runs the
// frames through the engine stand-in and turns typed lines into the player's input.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Main reads lines until input ends or a "quit" line. An exception from one command prints its
	/// type and message, and the loop goes on. Engine.Quit runs in both cases, so the scripts get
	/// OnApplicationQuit.
	/// </summary>
	public static void Main()
	{
		Start();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			try
			{
				if (!Run(line)) break;
			}
			catch (Exception e)
			{
				Console.WriteLine(e.GetType().Name + ": " + e.Message);
			}
		}
		Engine.Quit();
	}

	public static void Start()
	{
		// Each builder is wrapped so that loading a scene first prints "scene " and its name; the
		// tests count these lines. Every lambda captures its own loop variables.
		foreach (var (name, build) in new (string, Action)[] { ("Menu", Scenes.Menu), ("Build", Scenes.Build), ("Flap", Scenes.Flap) })
			Engine.scenes[name] = () => { Console.WriteLine("scene " + name); build(); };
		// Engine.LoadLevel runs at once, not at the end of a frame, so the menu exists before the
		// first typed line.
		Engine.LoadLevel("Menu");
	}

	/// <summary>Runs one typed command; false for quit.</summary>
	public static bool Run(string line)
	{
		// RemoveEmptyEntries keeps extra spaces from making empty words. A blank line gives no
		// words, so FirstOrDefault is null and the line does nothing.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.FirstOrDefault())
		{
			case null: break;
			// "frames 3" steps the engine three times at 1/60 s each. A missing or unreadable
			// count throws, and Main reports it.
			case "frames": for (int i = int.Parse(words[1]); i > 0; i--) Engine.Frame(); break;
			case "mouse": Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0); break;
			// The button state reaches the scripts only at the next frame's Input.NextFrame, so
			// "down" needs a "frames" line before a press registers.
			case "down": Input.mouseHeld = true; break;
			case "up": Input.mouseHeld = false; break;
			// Only the Build scene has a Joystick object; in any other scene Find gives null and
			// this throws.
			case "stick": GameObject.Find("Joystick").GetComponent<EasyJoystick>().JoystickAxis = new Vector2(float.Parse(words[1]), float.Parse(words[2])); break;
			// For example, "press Player InventoryMenuToggle HUD/Canvas/MenuButton" calls that
			// method on the Player's component with the MenuButton object as its argument.
			case "press": Press(words[1], words[2], words.Length > 3 ? words[3] : null); break;
			case "show": Show(words[1]); break;
			case "pause": Engine.Pause(); break;
			case "quit": return false;
			default: Console.WriteLine("unknown command: " + words[0]); break;
		}
		return true;
	}

	/// <summary>What a UI button does: the argument is a string, a number or the object at that path.</summary>
	static void Press(string path, string method, string arg)
	{
		// GetMethod with only a name finds public methods. The first component added that has one
		// is used; if none has it, First throws.
		Component target = GameObject.Find(path).GetComponents<Component>().First(c => c.GetType().GetMethod(method) != null);
		MethodInfo handler = target.GetType().GetMethod(method);
		// A GameObject parameter is looked up by the argument's path, and any other parameter is
		// converted from the string: "4" becomes the parameter's numeric type. A method with no
		// parameters ignores the argument.
		object[] args = handler.GetParameters()
			.Select(p => p.ParameterType == typeof(GameObject) ? GameObject.Find(arg) : Convert.ChangeType(arg, p.ParameterType))
			.ToArray();
		// DoNotWrapExceptions lets the handler's own exception reach Main rather than a
		// TargetInvocationException.
		handler.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
	}

	static void Show(string path)
	{
		GameObject go = GameObject.Find(path);
		if (go == null)
		{
			Console.WriteLine(path + " not found");
			return;
		}
		Text text = go.GetComponent<Text>();
		// An Image's sprite comes first; an Image whose sprite is null falls through to a
		// SpriteRenderer's. A Text, when there is one, is printed instead of either sprite.
		Sprite sprite = go.GetComponent<Image>()?.sprite ?? go.GetComponent<SpriteRenderer>()?.sprite;
		Console.WriteLine(path + " " + go.transform.position + (go.activeInHierarchy ? " active" : " inactive")
			+ (text != null ? " text \"" + text.text + "\"" : sprite != null ? " sprite " + sprite.name : ""));
	}
}

/// <summary>The scenes' objects, as the scripts look them up; inspector values get plain numbers.</summary>
public static class Scenes
{
	/// <summary>
	/// Without a parent the object is a root, and GameObject.Find matches only roots by a path's
	/// first name.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent?.transform;
		return go;
	}

	static Text Label(string name, GameObject parent) => Make(name, parent).AddComponent<Text>();

	static GameObject MainCamera()
	{
		GameObject camera = Make("MainCamera");
		// Camera.main finds the camera by this tag.
		camera.tag = "MainCamera";
		// The tests expect the camera to follow the player with this -10 depth.
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>();
		return camera;
	}

	public static void Menu() => Make("MainMenu").AddComponent<MainMenu>();

	public static void Build()
	{
		GameObject camera = MainCamera();
		Make("Game").AddComponent<Game>();

		// The player falls from above the world's middle; its position is at its feet.
		GameObject player = Make("Player");
		// Integer division gives x 50, and y 102 lies two rows above the world's top row.
		player.transform.position = new Vector3(Terrain.worldWidth / 2, Terrain.worldHeight + 2, 0);
		player.AddComponent<Rigidbody2D>();
		BoxCollider2D body = player.AddComponent<BoxCollider2D>();
		body.size = new Vector2(0.8f, 1.8f);
		// With its centre 0.9 up, the 1.8-high body spans from the position to 1.8 above it.
		body.center = new Vector2(0, 0.9f);
		BoxCollider2D feet = player.AddComponent<BoxCollider2D>();
		// The trigger stays centred on the feet and reaches 0.1 below them, so it overlaps the
		// block the player stands on. Engine then sends OnTriggerStay2D to the player's
		// behaviours.
		feet.size = new Vector2(0.6f, 0.2f);
		feet.isTrigger = true;
		Animator anim = player.AddComponent<Animator>();
		camera.AddComponent<CameraMovement>().target = player;

		// The Canvas sits under HUD, so UI paths begin "HUD/Canvas/".
		GameObject canvas = Make("Canvas", Make("HUD"));
		Make("PickaxeImage", canvas).AddComponent<Image>();
		GameObject hotbar = Make("Hotbar", canvas);
		GameObject panel = Make("Inventory", canvas);
		// Slots 1 to 5 go in the hotbar and slots 6 to 11 in the panel. Each slot has an Image
		// with a Text child.
		for (int slot = 1; slot <= 11; slot++)
		{
			GameObject image = Make("Image", Make("InventoryItem" + slot, slot <= 5 ? hotbar : panel));
			image.AddComponent<Image>();
			Label("Text", image);
		}
		Label("Text", Make("CraftingButton2", panel));
		panel.SetActive(false);

		Inventory inventory = player.AddComponent<Inventory>();
		// These sprites are named only so that Show and the tests can tell them apart.
		inventory.EmptySprite = new Sprite { name = "empty" };
		inventory.DotDotDotSprite = new Sprite { name = "dots" };
		inventory.XSprite = new Sprite { name = "X" };
		inventory.Hotbar = hotbar;
		inventory.InventoryGameObject = panel;
		inventory.SkipCraftingButton = Make("SkipButton", canvas);
		inventory.SkipCraftingButton.AddComponent<RewardedVid>()._Inventory = inventory;
		inventory.SkipCraftingButton.SetActive(false);
		Make("MenuButton", canvas).AddComponent<Image>().sprite = inventory.DotDotDotSprite;

		player.AddComponent<BuildBreak>().breakParticles = Make("BreakParticles").AddComponent<ParticleSystem>();
		MovementControls controls = player.AddComponent<MovementControls>();
		controls.WalkSpeed = 5;
		controls.JumpPower = 7;
		controls.Anim = anim;
		controls.Joystick = Make("Joystick").AddComponent<EasyJoystick>();
		player.AddComponent<PlayerAnimation>().Anim = anim;
		Make("Build").AddComponent<Build>().player = player.transform;
	}

	public static void Flap()
	{
		MainCamera();
		GameObject menu = Make("MenuPanel");
		// The panel starts hidden; GUICONTROL's loadMenu shows it.
		menu.SetActive(false);
		Make("GUICONTROL").AddComponent<GUICONTROL>().menu = menu;
		Make("FlapControls").AddComponent<FlapControls>();
		Make("Slide").AddComponent<Slide>().bg = Make("Background").transform;
		// The tests expect type 1 to end in the bottom-left corner and type 2 in the bottom-right.
		Make("BordLeft").AddComponent<bord>().type = 1;
		Make("BordRight").AddComponent<bord>().type = 2;
		GameObject labels = Make("Texts");
		Texts texts = labels.AddComponent<Texts>();
		texts.score = Label("Score", labels);
		texts.highscore = Label("HighScore", labels);
		Make("MyGUI").AddComponent<MyGUI>();
	}
}
