using UnityEngine;

public static class Terrain {
	public static int worldWidth = 100;
	public static int worldHeight = 100;

	private static byte[,] blocks = new byte[worldWidth, worldHeight];
	// What the player sees: one object a non-air cell, under blockparents.
	private static GameObject[,] blockObjects;
	private static Transform blockparents;

	public static void StartGame () {
		Block.LoadSprites();

		if (Game.HasGameSave()) {
			Game.LoadGame();
		} else {
			blocks = new byte[worldWidth, worldHeight];
			Generator.CreateTerrain();
			Pickaxe.current = Pickaxe.HAND;
			Pickaxe.UpdatePickaxe();
		}

		blockparents = new GameObject("Blocks").transform;
		blockObjects = new GameObject[blocks.GetLength(0), blocks.GetLength(1)];
		for (int x = 0; x < blocks.GetLength(0); x++) {
			for (int y = 0; y < blocks.GetLength(1); y++) {
				UpdateBlockObject(x, y);
			}
		}

		Game.isTerrainLoaded = true;
	}

	private static bool IsInWorld (int x, int y) {
		return x >= 0 && y >= 0 && x < blocks.GetLength(0) && y < blocks.GetLength(1);
	}

	/// <summary>
	/// Outside the world every cell is air.
	/// </summary>
	public static Block GetBlock (int x, int y) {
		if (!IsInWorld(x, y)) return Block.AIR;

		return Block.FromID(blocks[x, y]);
	}

	/// <summary>
	/// Changes the data only; cells outside the world are ignored.
	/// </summary>
	public static void SetBlockSilent (int x, int y, Block block) {
		if (IsInWorld(x, y)) {
			blocks[x, y] = block.id;
		}
	}

	public static void SetBlock (int x, int y, Block block) {
		SetBlockSilent(x, y, block);

		if (IsInWorld(x, y)) {
			UpdateBlockObject(x, y);
		}
	}

	public static void BreakBlock (int x, int y) {
		SetBlock(x, y, Block.AIR);
	}

	/// <summary>
	/// The highest non-air y of the column, or -1 when it has none.
	/// </summary>
	public static int GetHighestPoint (int x) {
		for (int y = worldHeight - 1; y >= 0; y--) {
			if (GetBlock(x, y) != Block.AIR) {
				return y;
			}
		}

		return -1;
	}

	private static void UpdateBlockObject (int x, int y) {
		if (blockObjects[x, y] != null) {
			Object.Destroy(blockObjects[x, y]);
			blockObjects[x, y] = null;
		}

		Block block = GetBlock(x, y);
		if (block != Block.AIR) {
			GameObject go = new GameObject(x + "," + y);
			go.transform.parent = blockparents;
			go.transform.position = new Vector3(x, y, 0);
			go.AddComponent<SpriteRenderer>().sprite = block.sprite;
			go.AddComponent<BoxCollider2D>();
			blockObjects[x, y] = go;
		}
	}

	private static Inventory GetInventory () {
		return (Inventory) Object.FindObjectOfType(typeof(Inventory));
	}

	/// <summary>
	/// Game.version, the blocks' ids, the scene's inventory, then the pickaxe.
	/// </summary>
	public static byte[] SerializeWorld () {
		Inventory inv = GetInventory();
		byte[] data = new byte[4 + 8 + blocks.Length + inv.GetSerializedSize() + 1];
		int offset = 0;

		Functions.AddToBytesArray(data, System.BitConverter.GetBytes(Game.version), ref offset);
		Functions.Serialize2DByteArray(data, blocks, ref offset);
		offset += blocks.Length;
		inv.Serialize(data, ref offset);
		Pickaxe.Serialize(data, ref offset);

		return data;
	}

	public static void DeserializeWorld (byte[] data) {
		// The version comes first; this is the only one there is.
		int offset = 4;

		blocks = Functions.Deserialize2DByteArray(data, ref offset);
		offset += blocks.Length;
		GetInventory().Deserialize(data, ref offset);
		Pickaxe.Deserialize(data, ref offset);
	}
}
