/*
 * Plays the game through Program.Run lines and checks the scene through GameObject.Find, Terrain,
 * Inventory and the captured console output. The constructor resets the shared static state before
 * each test: it sends output to a fresh writer, points the save folder at a new temporary
 * directory so no earlier world is loaded, clears the terrain flag and the mouse button, and loads
 * the menu. Aim turns world cells into mouse pixels, and Count counts whole output lines.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts the host as its start command does and plays it with typed lines. The engine
/// is one static scene, so the tests run one after another in this class.
/// </summary>
public class GameTests
{
	readonly StringWriter output = new StringWriter();

	public GameTests()
	{
		Console.SetOut(output);
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		Game.isTerrainLoaded = false;
		Input.mouseHeld = false;
		Program.Start();
	}

	static void Play(params string[] lines)
	{
		foreach (string line in lines) Program.Run(line);
	}

	static T Find<T>(string path) where T : Component => GameObject.Find(path).GetComponent<T>();

	static string TextAt(string path) => Find<Text>(path).text;

	static string SpriteAt(string path) => Find<Image>(path).sprite.name;

	static bool IsActive(string path) => GameObject.Find(path).activeSelf;

	static Inventory Inventory => Find<Inventory>("Player");

	static Transform Player => GameObject.Find("Player").transform;

	/// <summary>
	/// The pattern must match a whole line, with an optional carriage return. For example,
	/// Count("C") counts only lines that are exactly "C".
	/// </summary>
	int Count(string line) => Regex.Matches(output.ToString(), "^" + Regex.Escape(line) + "\r?$", RegexOptions.Multiline).Count;

	/// <summary>A new world, with the player fallen onto its ground.</summary>
	static void NewWorld() => Play("press MainMenu PlayGame", "frames 400");

	/// <summary>The cell under the player's feet.</summary>
	static (int x, int y) Below => (Mathf.RoundToInt(Player.position.x), Mathf.RoundToInt(Player.position.y - 0.5f));

	/// <summary>Points the mouse at a world cell, as the camera shows it (48 pixels a unit).</summary>
	static void Aim(int x, int y)
	{
		Vector3 camera = Camera.main.transform.position;
		// The screen is 800 by 480 and its centre is pixel (400, 240). The view is 10 units high
		// over 480 pixels and 16.67 units wide over 800, so both axes use 48 pixels a unit. A cell
		// two units right of the camera gets x 496.
		Play($"mouse {400 + (x - camera.x) * 48} {240 + (y - camera.y) * 48}");
	}

	[Fact]
	public void MainMenuOpensTheBuildAndFlapScenes()
	{
		Play("press MainMenu PlayGame", "frames 1");
		Assert.Equal("Build", Application.loadedLevelName);
		// Restarting registers the scenes again and loads a fresh menu, since LoadLevel clears
		// every object.
		Program.Start();
		Play("press MainMenu PlayGameFlap", "frames 1");
		Assert.Equal("Flap", Application.loadedLevelName);
	}

	[Fact]
	public void ANewWorldHasBedrockThreeDirtOverStoneOreAndTrees()
	{
		NewWorld();
		int[] counts = new int[256];
		for (int x = 0; x < Terrain.worldWidth; x++)
		{
			Assert.Equal(Block.BEDROCK, Terrain.GetBlock(x, 0));
			// Logs and leaves are skipped, so trees don't count as the ground's top.
			int top = Enumerable.Range(0, Terrain.worldHeight)
				.Last(y => !new[] { Block.AIR, Block.LOG, Block.LEAF }.Contains(Terrain.GetBlock(x, y)));
			// Ground that reaches the world's top row has its dirt above the world.
			if (top > 3 && top < Terrain.worldHeight - 1)
			{
				Assert.All(new[] { 0, 1, 2 }, i => Assert.Equal(Block.DIRT, Terrain.GetBlock(x, top - i)));
				Assert.NotEqual(Block.DIRT, Terrain.GetBlock(x, top - 3));
			}
			for (int y = 0; y < Terrain.worldHeight; y++) counts[Terrain.GetBlock(x, y).id]++;
		}
		Assert.All(new[] { Block.COPPER, Block.IRON, Block.LOG, Block.LEAF }, b => Assert.True(counts[b.id] > 0));
		Assert.Equal("Blocks/bedrock", Find<SpriteRenderer>("Blocks/0,0").sprite.name);
		Assert.Equal("Sprites/transparent", SpriteAt("HUD/Canvas/PickaxeImage"));
	}

	[Fact]
	public void QuitSavesTheWorldAndTheNextStartLoadsIt()
	{
		NewWorld();
		Inventory.AddItems(Block.STONE, 20);
		Inventory.AddItems(Block.WOOD, 3);
		Pickaxe.current = Pickaxe.IRON;
		Terrain.SetBlock(30, 95, Block.DIAMOND);
		byte[] world = Terrain.SerializeWorld();
		// Quit sends OnApplicationQuit, and exactly one save is expected from it.
		Engine.Quit();
		Assert.Equal(1, Count("Game Saved"));

		// The new start reads world.dat from the same temporary folder, so the serialised world
		// must come back byte for byte.
		Program.Start();
		Play("press MainMenu PlayGame", "frames 2");
		Assert.Equal(world, Terrain.SerializeWorld());
		Assert.Equal(Block.BEDROCK, Terrain.GetBlock(0, 0));
		Assert.Equal("Blocks/diamond", Find<SpriteRenderer>("Blocks/30,95").sprite.name);
		Assert.Equal("3", TextAt("HUD/Canvas/Hotbar/InventoryItem1/Image/Text"));
		Assert.Equal("Pickaxes/iron", SpriteAt("HUD/Canvas/PickaxeImage"));
	}

	[Fact]
	public void TheGameSavesEveryMinuteAndOnPauseOnceTheTerrainIsLoaded()
	{
		// The first frame only queues Build and loads it at its end, with Awake alone. The
		// scripts' Start, and with it the terrain, comes in the next frame, so the first pause
		// saves nothing.
		Play("press MainMenu PlayGame", "frames 1", "pause");
		Assert.Equal(0, Count("Game Saved"));
		Play("frames 1", "pause");
		Assert.Equal(1, Count("Game Saved"));
		// A minute is 3600 frames; the Build scene has had 3591 frames here and 3611 after the
		// next 20.
		Play("frames 3590");
		Assert.Equal(1, Count("Game Saved"));
		Play("frames 20");
		Assert.Equal(2, Count("Game Saved"));
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "world.dat")));
	}

	[Fact]
	public void HoldingTheButtonOnABlockHitsItEveryPickSpeedUntilItDrops()
	{
		NewWorld();
		var (x, y) = Below;
		Terrain.SetBlock(x, y, Block.DIRT);
		Aim(x, y);
		// Dirt has 3 hp: the press and two hits, half a second apart with the hand.
		Play("down", "frames 45");
		// At 30 frames a half second, 45 frames hold only the press and one more hit; the third
		// hit lands within the next 20.
		Assert.Equal(Block.DIRT, Terrain.GetBlock(x, y));
		Play("frames 20");
		Assert.Equal(Block.AIR, Terrain.GetBlock(x, y));
		Assert.Null(GameObject.Find($"Blocks/{x},{y}"));
		Assert.Equal(1, Inventory.GetItemAmount(Block.DIRT));
		ParticleSystem particles = Find<ParticleSystem>("BreakParticles");
		// Breaking emits 30 particles, tinted 30% of the way from the block's colour to black.
		Assert.Equal(30, particles.emitted);
		Assert.Equal(Color.Lerp(Block.DIRT.color, Color.black, 0.3f), particles.startColor);
	}

	[Fact]
	public void NothingBreaksOutOfReachWithTheInventoryOpenOrOnBedrockAndLeavesDropNothing()
	{
		NewWorld();
		var (x, y) = Below;
		Terrain.SetBlock(x + 4, y, Block.DIRT);
		Aim(x + 4, y);
		// A cell four columns away is out of reach, so holding the button for two seconds changes
		// nothing.
		Play("down", "frames 120", "up", "frames 1");
		Assert.Equal(Block.DIRT, Terrain.GetBlock(x + 4, y));

		Terrain.SetBlock(x, y, Block.DIRT);
		Aim(x, y);
		// The first toggle opens the panel, which blocks breaking; the next line's toggle closes
		// it again.
		Play("press Player InventoryMenuToggle HUD/Canvas/MenuButton", "down", "frames 120", "up", "frames 1");
		Assert.Equal(Block.DIRT, Terrain.GetBlock(x, y));

		Terrain.SetBlock(x, y, Block.BEDROCK);
		// Bedrock's hp of 0 survives five seconds of hits.
		Play("press Player InventoryMenuToggle HUD/Canvas/MenuButton", "down", "frames 300", "up", "frames 1");
		Assert.Equal(Block.BEDROCK, Terrain.GetBlock(x, y));

		Terrain.SetBlock(x, y, Block.LEAF);
		Play("down", "frames 120", "up", "frames 1");
		Assert.Equal(Block.AIR, Terrain.GetBlock(x, y));
		// A leaf drops air, so nothing is added and the selection stays air.
		Assert.Equal(Block.AIR, Inventory.GetSelectedBlock());
	}

	[Fact]
	public void APressOnAirPlacesTheSelectedBlockOnlyWhenThereIsOne()
	{
		NewWorld();
		var (x, y) = Below;
		Terrain.BreakBlock(x + 2, y + 2);
		Aim(x + 2, y + 2);
		// With an empty inventory a press on air places nothing.
		Play("down", "frames 1", "up", "frames 1");
		Assert.Equal(Block.AIR, Terrain.GetBlock(x + 2, y + 2));

		Inventory.AddItems(Block.WOOD, 2);
		Play("down", "frames 1", "up", "frames 1");
		Assert.Equal(Block.WOOD, Terrain.GetBlock(x + 2, y + 2));
		Assert.Equal("Blocks/wood", Find<SpriteRenderer>($"Blocks/{x + 2},{y + 2}").sprite.name);
		Assert.Equal(1, Inventory.GetItemAmount(Block.WOOD));
	}

	[Fact]
	public void TheHotbarAndPanelShowTheStacksAndAClickSelectsOne()
	{
		NewWorld();
		Block[] blocks = { Block.DIRT, Block.STONE, Block.COPPER, Block.IRON, Block.DIAMOND, Block.LOG };
		// This adds 1 dirt, 2 stone and so on up to 6 logs. The checks expect the newest stack, 6
		// logs, in slot 1 and the oldest, 1 dirt, in slot 6, leaving slot 7 empty.
		for (int i = 0; i < blocks.Length; i++) Inventory.AddItems(blocks[i], i + 1);
		Assert.Equal("6", TextAt("HUD/Canvas/Hotbar/InventoryItem1/Image/Text"));
		Assert.Equal("Blocks/log", SpriteAt("HUD/Canvas/Hotbar/InventoryItem1/Image"));
		Assert.Equal("1", TextAt("HUD/Canvas/Inventory/InventoryItem6/Image/Text"));
		Assert.Equal("empty", SpriteAt("HUD/Canvas/Inventory/InventoryItem7/Image"));

		// Slot 4 holds copper, and selecting it brings its count of 3 into slot 1.
		Play("press Player InventoryButtonClick 4");
		Assert.Equal(Block.COPPER, Inventory.GetSelectedBlock());
		Assert.Equal("3", TextAt("HUD/Canvas/Hotbar/InventoryItem1/Image/Text"));

		Play("press Player InventoryMenuToggle HUD/Canvas/MenuButton");
		Assert.True(IsActive("HUD/Canvas/Inventory"));
		Assert.Equal("X", SpriteAt("HUD/Canvas/MenuButton"));
		Play("press Player InventoryMenuToggle HUD/Canvas/MenuButton");
		Assert.False(IsActive("HUD/Canvas/Inventory"));
		Assert.Equal("dots", SpriteAt("HUD/Canvas/MenuButton"));
	}

	[Fact]
	public void CraftingMakesWoodFromALogAndTheNextPickAfterItsWait()
	{
		NewWorld();
		Inventory.AddItems(Block.LOG, 1);
		// One log makes 4 wood.
		Play("press Player Craft wood");
		Assert.Equal(4, Inventory.GetItemAmount(Block.WOOD));
		Assert.Equal(0, Inventory.GetItemAmount(Block.LOG));

		Inventory.AddItems(Block.STONE, 16);
		// The stone pick costs 15 of the 16 stone, leaving 1. It arrives after 60 seconds, between
		// 3591 and 3611 frames.
		Play("press Player Craft pickaxe", "frames 1");
		Assert.Equal("60 seconds left", TextAt("HUD/Canvas/Inventory/CraftingButton2/Text"));
		Assert.True(IsActive("HUD/Canvas/SkipButton"));
		Play("frames 3590");
		Assert.Same(Pickaxe.HAND, Pickaxe.current);
		Play("frames 20");
		Assert.Same(Pickaxe.STONE, Pickaxe.current);
		Assert.Equal(1, Inventory.GetItemAmount(Block.STONE));
		Assert.Equal("Pickaxes/stone", SpriteAt("HUD/Canvas/PickaxeImage"));
		Assert.Equal("Copper Pick (x15 Copper)", TextAt("HUD/Canvas/Inventory/CraftingButton2/Text"));
		Assert.False(IsActive("HUD/Canvas/SkipButton"));
	}

	[Fact]
	public void APickNeedsFifteenOfItsBlockAndTheDiamondPickHasNoNext()
	{
		NewWorld();
		Inventory.AddItems(Block.STONE, 14);
		// 14 stone is one short, so no craft starts.
		Play("press Player Craft pickaxe");
		Assert.False(Inventory.crafting);

		Pickaxe.current = Pickaxe.DIAMOND;
		Inventory.AddItems(Block.DIAMOND, 15);
		Play("press Player Craft pickaxe", "press Player InventoryMenuToggle HUD/Canvas/MenuButton");
		Assert.False(Inventory.crafting);
		Assert.Equal("No higher pickaxe.", TextAt("HUD/Canvas/Inventory/CraftingButton2/Text"));
	}

	[Fact]
	public void AFinishedRewardedVideoEndsTheCraftWait()
	{
		NewWorld();
		Inventory.AddItems(Block.STONE, 15);
		Play("press Player Craft pickaxe", "press HUD/Canvas/SkipButton buttonClick");
		Assert.False(Inventory.crafting);
		Assert.Same(Pickaxe.STONE, Pickaxe.current);
	}

	[Fact]
	public void TheJoystickWalksAndTurnsThePlayerWhoJumpsOnlyFromTheGround()
	{
		NewWorld();
		var (x, y) = Below;
		// Flat ground to walk on, with nothing in the way.
		for (int dx = 1; dx <= 3; dx++)
		{
			Terrain.SetBlock(x + dx, y, Block.DIRT);
			// Three cells are cleared above each new ground block, so the walk is not blocked.
			for (int dy = 1; dy <= 3; dy++) Terrain.BreakBlock(x + dx, y + dy);
		}
		Animator anim = Find<Animator>("Player");

		Play("stick 1 0", "frames 30");
		Assert.True(Player.position.x > x + 1);
		Assert.Equal(0, Player.eulerAngles.y);
		Assert.True(anim.GetBool("isWalking"));
		Assert.Equal(Player.position + new Vector3(0, 0, -10), GameObject.Find("MainCamera").transform.position);
		Play("stick -1 0", "frames 2");
		Assert.Equal(180, Player.eulerAngles.y);

		Play("stick 0 0", "frames 60", "stick 0 1", "frames 1");
		// A jump sets the vertical speed to JumpPower 7. Two frames of gravity later it is about
		// 0.33 lower.
		Assert.Equal(7, Player.rigidbody2D.velocity.y);
		Play("frames 2");
		Assert.True(Player.rigidbody2D.velocity.y < 7);

		Player.position = new Vector3(5, 200, 0);
		Play("frames 1");
		// x is kept between 20 and worldWidth - 20, which is 80.
		Assert.Equal(20, Player.position.x);
		Player.position = new Vector3(95, 200, 0);
		Play("frames 1");
		Assert.Equal(Terrain.worldWidth - 20, Player.position.x);
	}

	[Fact]
	public void AColourBlockIsPickedWhenItsKeyIsOwnedElseTheShopIsAsked()
	{
		NewWorld();
		Assert.True(PlayerPrefs.HasKey("Ran Before"));
		Build build = Find<Build>("Build");
		PlayerPrefs.SetInt("LightBlue", 1);
		Play("press Build block LightBlue", "frames 1");
		// Owning "LightBlue" alone leaves blockto at 1 and asks for the Shop scene. Engine has no
		// such scene, so it logs the error and Build stays loaded.
		Assert.Equal(1, build.blockto);
		Assert.Equal(1, Count("Error: Level 'Shop' couldn't be loaded: it is not in the build"));
		Assert.Equal("Build", Application.loadedLevelName);

		PlayerPrefs.SetInt("LB", 1);
		Play("press Build block LightBlue", "frames 1");
		// With "LB" set as well, blockto becomes 5 and no second Shop request appears.
		Assert.Equal(5, build.blockto);
		Assert.Equal(1, Count("Error: Level 'Shop' couldn't be loaded: it is not in the build"));

		Play("press Build ChangeToFlap", "frames 1");
		Assert.Equal(1, Count("Error: Level 'FlapLoad' couldn't be loaded: it is not in the build"));
	}

	[Fact]
	public void TheBuildSceneShowsTheAppnextPopup()
	{
		Play("press MainMenu PlayGame", "frames 2");
		Assert.Equal(1, Count("appnext popup: YOUR_APPNEXT_PLACEMENT_ID"));
	}

	[Fact]
	public void GuiControlShowsAndHidesTheMenuPanelAndOpensScenes()
	{
		Play("press MainMenu PlayGameFlap", "frames 1", "press GUICONTROL loadMenu");
		Assert.True(IsActive("MenuPanel"));
		Play("press GUICONTROL closeMenu");
		Assert.False(IsActive("MenuPanel"));
		Play("press GUICONTROL flappyCraft", "frames 1");
		// Two lines are expected: the first load and the reload.
		Assert.Equal(2, Count("scene Flap"));
		Play("press GUICONTROL goToMenu", "frames 1");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void FlapControlsPlayAgainAndGoToTheMenu()
	{
		Play("press MainMenu PlayGameFlap", "frames 1", "press FlapControls playAgain", "frames 1");
		Assert.Equal(2, Count("scene Flap"));
		Play("press FlapControls menu", "frames 1");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void TheBackgroundSlidesAndTurnsBackPastTen()
	{
		Play("press MainMenu PlayGameFlap", "frames 1", "frames 100");
		Transform background = GameObject.Find("Background").transform;
		// After 100 frames at 0.01 a frame, the background is at x 1. Past ±10 it moves back by
		// 0.01, as the next checks show.
		Assert.Equal(1, background.position.x, 3);
		background.position = new Vector3(10.005f, 0, 0);
		Play("frames 1");
		Assert.Equal(9.995, background.position.x, 3);
		background.position = new Vector3(-10.005f, 0, 0);
		Play("frames 1");
		Assert.Equal(-9.995, background.position.x, 3);
	}

	[Fact]
	public void BordPinsItsObjectToABottomCornerAtDepthEight()
	{
		Play("press MainMenu PlayGameFlap", "frames 1", "frames 1");
		// The half-width is 16.67 / 2 = 8.33 and the half-height is 5. Depth 8 in front of the
		// camera at z -10 gives z -2.
		Assert.Equal("(-8.33, -5.00, -2.00)", GameObject.Find("BordLeft").transform.position.ToString());
		Assert.Equal("(8.33, -5.00, -2.00)", GameObject.Find("BordRight").transform.position.ToString());
	}

	[Fact]
	public void TheLabelsShowTheScoreAndHighScore()
	{
		PlayerPrefs.SetInt("Player Score", 7);
		PlayerPrefs.SetInt("High Score", 12);
		Play("press MainMenu PlayGameFlap", "frames 1", "frames 1");
		Assert.Equal("Score : 7", TextAt("Texts/Score"));
		Assert.Equal("High Score : 12", TextAt("Texts/HighScore"));
	}

	[Fact]
	public void TheChangeBackgroundButtonLogsWhenClicked()
	{
		// GUI y is 480 - 440 = 40, near the screen's top-left corner, where the button lies. A
		// click logs a single "C".
		Play("press MainMenu PlayGameFlap", "frames 1", "mouse 50 440", "down", "frames 1", "up", "frames 1");
		Assert.Equal(1, Count("C"));
	}

	[Fact]
	public void The2DByteArrayLayoutLeavesTheOffsetAfterItsHeader()
	{
		byte[,] cells = { { 1, 2, 3 }, { 4, 5, 6 } };
		// Serialising leaves the offset after the 8-byte header, at 2 + 8 = 10, with the cells
		// written after it. This is why SerializeWorld adds blocks.Length itself.
		byte[] data = new byte[2 + 8 + 6];
		int offset = 2;
		Functions.Serialize2DByteArray(data, cells, ref offset);
		Assert.Equal(10, offset);
		Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6 }, data.Skip(10));
		offset = 2;
		Assert.Equal(cells, Functions.Deserialize2DByteArray(data, ref offset));
		Assert.Equal(10, offset);
	}
}
