using System;
using UnityEngine;

public class Block {
	/// <summary>
	/// This must stay above the block fields. Static fields initialise in order, and each
	/// constructor registers itself here.
	/// </summary>
	private static Block[] ID_MAP = new Block[256];

	public static Block AIR = new Block(0, "Air", 0, Color.clear);
	public static Block DIRT = new Block(1, "Dirt", 3, new Color(0.55f, 0.35f, 0.2f));
	public static Block STONE = new Block(2, "Stone", 4, new Color(0.5f, 0.5f, 0.5f));
	// Hp 0 never counts down to zero in BuildBreak, so bedrock never breaks.
	public static Block BEDROCK = new Block(3, "Bedrock", 0, new Color(0.15f, 0.15f, 0.15f));
	public static Block COPPER = new Block(4, "Copper", 4, new Color(0.8f, 0.5f, 0.25f));
	public static Block IRON = new Block(5, "Iron", 5, new Color(0.85f, 0.75f, 0.65f));
	public static Block DIAMOND = new Block(6, "Diamond", 5, new Color(0.4f, 0.9f, 0.95f));
	public static Block LOG = new Block(7, "Log", 4, new Color(0.45f, 0.3f, 0.15f));
	public static Block LEAF = new Block(8, "Leaf", 3, new Color(0.2f, 0.6f, 0.2f), AIR);
	public static Block WOOD = new Block(9, "Wood", 3, new Color(0.75f, 0.6f, 0.35f));

	public byte id;
	public string blockName;
	public int hp;
	public Block drop;
	public Color color;
	public Sprite sprite;

	/// <summary>
	/// A block drops itself unless another drop is given.
	/// </summary>
	public Block (byte id, String blockName, int hp, Color color, Block drop = null) {
		this.id = id;
		this.blockName = blockName;
		this.hp = hp;
		this.color = color;
		this.drop = drop ?? this;

		ID_MAP[id] = this;
	}

	public static Block FromID(byte id) {
		return ID_MAP[id];
	}

	public static void LoadSprites() {
		// AIR gets no sprite, as HAND gets none among the pickaxes.
		foreach (Block block in ID_MAP) {
			if (block != null && block != AIR) {
				block.sprite = (Sprite) Resources.Load("Blocks/" + block.blockName.ToLower(), typeof(Sprite));
			}
		}
	}
}
