/*
 * Defines the pickaxe tiers, each with a mining delay and the block needed to craft it, registered
 * by id in a table during static initialization. The static current pick sets mining speed, the
 * next tier is the one whose id is one higher, and the current id is saved as a single byte.
 */
using System;
using UnityEngine;

public class Pickaxe {
	/// <summary>
	/// Filled by the constructor, so FromID finds each tier declared below.
	/// </summary>
	private static Pickaxe[] ID_MAP = new Pickaxe[256];

	public static Pickaxe HAND = new Pickaxe(0, "Hand", 0.5f, Block.AIR);
	public static Pickaxe STONE = new Pickaxe(1, "Stone Pick", 0.2f, Block.STONE);
	public static Pickaxe COPPER = new Pickaxe(2, "Copper Pick", 0.15f, Block.COPPER);
	public static Pickaxe IRON = new Pickaxe(3, "Iron Pick", 0.1f, Block.IRON);
	public static Pickaxe DIAMOND = new Pickaxe(4, "Diamond Pick", 0.05f, Block.DIAMOND);

	public byte id;
	public Sprite sprite;
	public string pickaxeName;
	public Block blockType;
	/// <summary>
	/// Seconds of held mining per hit point removed; lower is faster.
	/// </summary>
	public float speed;

	public static Pickaxe current;

	public Pickaxe (byte id, String pickaxeName, float speed, Block blockType) {
		this.id = id;

		if (id != 0) {
			this.sprite = (Sprite) Resources.Load("Pickaxes/" + blockType.blockName.ToLower(), typeof(Sprite));
		}

		this.pickaxeName = pickaxeName;

		ID_MAP[id] = this;

		this.speed = speed;
		this.blockType = blockType;
	}

	public static Pickaxe GetNextPick() {
		// From id 4 this looks up id 5, which has no entry, so it returns null and the inventory
		// shows no higher pickaxe.
		return Pickaxe.FromID((byte) (current.id+1));
	}

	public static void UpdatePickaxe() {
		if (current == null) {
			current = HAND;
		}

		GameObject child = GameObject.Find("HUD/Canvas/PickaxeImage");
		UnityEngine.UI.Image image = (UnityEngine.UI.Image) child.GetComponent("Image");

		if (current.blockType != Block.AIR) {
			image.sprite = current.sprite;
		} else {
			image.sprite = (Sprite) Resources.Load("Sprites/transparent", typeof(Sprite));
		}
	}

	public static Pickaxe FromID(byte id) {
		// Id 0 returns null, so a saved Hand becomes null in Deserialize and UpdatePickaxe then
		// sets it back to HAND.
		if (id > 0 && id <= ID_MAP.Length) {
			return ID_MAP[id];
		}

		return null;
	}

	public static void Serialize(byte[] mainData, ref int offset) {
		if (current == null) current = HAND;

		mainData[offset] = current.id;
		offset+=1;
	}

	public static void Deserialize(byte[] mainData, ref int offset) {
		current = Pickaxe.FromID(mainData[offset]);
		offset+=1;

		UpdatePickaxe();
	}
}
