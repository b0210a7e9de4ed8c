/*
 * Builds a new world column by column. Surface height follows a damped random walk that is pulled
 * back toward the middle row once it drifts more than 50 blocks away. Each column is filled with
 * stone, topped with three dirt blocks, and has bedrock at y 0. Ore clusters are then written into
 * stone, and trees are placed on dirt surfaces. Every write uses SetBlockSilent.
 */
using UnityEngine;

public class Generator : MonoBehaviour
{
	public Transform blockparents;
	private static float erraticness = 0.5f;
	private static float dragDown = 1.1f;
	private static float heightOffsetDrag = 10;
	private static int heightOffsetDistanceMinimum = 50;

	public static void CreateTerrain ()
	{
		float velocity = 0;
		float currentHeight = 0;
		for (int x = 0; x < Terrain.worldWidth; x++) {
			// The pull toward zero starts only beyond 50 blocks. At currentHeight -60 the offset
			// is 60 - 50 = 10, then 10 / 10 = 1, so velocity is nudged up by about 1. Within ±50
			// the offset is 0.
			float targetHeightOffset = -currentHeight;
			if (targetHeightOffset > 0) {
				targetHeightOffset -= heightOffsetDistanceMinimum;
				targetHeightOffset = Mathf.Max (0, targetHeightOffset);
			} else {
				targetHeightOffset += heightOffsetDistanceMinimum;
				targetHeightOffset = Mathf.Min (0, targetHeightOffset);
			}
			targetHeightOffset /= heightOffsetDrag;
			// The random step is centred on the pull and spans ±0.5. Dividing by 1.1 damps the
			// accumulated velocity on each column.
			velocity += Random.Range (targetHeightOffset - erraticness, targetHeightOffset + erraticness);
			velocity /= dragDown;
			currentHeight += velocity;
			// Heights are measured from the middle row. With worldHeight 100 and currentHeight
			// 3.4, this gives 3 + 50 = 53, so rows 0 to 52 are filled and rows 50 to 52 are dirt.
			int heightToReach = Mathf.RoundToInt (currentHeight) + (Terrain.worldHeight / 2);
			for (int y = 0; y < heightToReach; y++) {
				if ((heightToReach - y) <= 3) {
					Terrain.SetBlockSilent (x, y, Block.DIRT);
				} else {
					Terrain.SetBlockSilent (x, y, Block.STONE);
				}
			}
			// Row 0 is overwritten with bedrock after the column fill.
			Terrain.SetBlockSilent (x, 0, Block.BEDROCK);
		}
		PopulateOre (Block.COPPER, 5, 0.03F);
		PopulateOre (Block.IRON, 20, 0.005F);
		PopulateOre (Block.DIAMOND, 40, 0.0005F);
		int treesToPlace = Mathf.RoundToInt (Terrain.worldWidth * 0.1F);
		while (treesToPlace > 0) {
			int x = Random.Range (0, Terrain.worldWidth);
			int y = Terrain.GetHighestPoint (x) + 1;
			if (TryToPlaceTree (x, y)) {
				treesToPlace--;
			}
		}
	}

	/// <summary>
	/// All cells in the trunk (4 tall), the 5-wide leaf band at y+4 to y+5 and the 3-wide band at
	/// y+6 to y+7 must be air before anything is written.
	/// </summary>
	private static bool TryToPlaceTree (int x, int y)
	{
		if (Terrain.GetBlock (x, y - 1) == Block.DIRT) {
			for (int yoff = 0; yoff < 4; yoff++) {
				if (Terrain.GetBlock (x, y + yoff) != Block.AIR) {
					return false;
				}
			}
			for (int xoff = -2; xoff < 3; xoff++) {
				for (int yoff = 4; yoff < 6; yoff++) {
					if (Terrain.GetBlock (x + xoff, y + yoff) != Block.AIR) {
						return false;
					}
				}
			}
			for (int xoff = -1; xoff < 2; xoff++) {
				for (int yoff = 6; yoff < 8; yoff++) {
					if (Terrain.GetBlock (x + xoff, y + yoff) != Block.AIR) {
						return false;
					}
				}
			}
			for (int i = 0; i < 4; i++) {
				Terrain.SetBlockSilent (x, y + i, Block.LOG);
			}
			for (int xoff = -2; xoff < 3; xoff++) {
				for (int yoff = 4; yoff < 6; yoff++) {
					Terrain.SetBlockSilent (x + xoff, y + yoff, Block.LEAF);
				}
			}
			for (int xoff = -1; xoff < 2; xoff++) {
				for (int yoff = 6; yoff < 8; yoff++) {
					Terrain.SetBlockSilent (x + xoff, y + yoff, Block.LEAF);
				}
			}
		}
		return true;
	}

	private static void PopulateOre (Block type, int minDepth, float population)
	{
		// Gives the number of cluster attempts, not blocks. For example, copper at 0.03 on a
		// 100x100 world gives 300 attempts.
		int amountOfOre = Mathf.RoundToInt (population * Terrain.worldWidth * Terrain.worldHeight);
		for (int i = 0; i < amountOfOre; i++) {
			int xpos = Random.Range (0, Terrain.worldWidth - 1);
			int ypos = Random.Range (0, Terrain.worldHeight - 1);
			// The int Random.Range excludes its upper bound, so each side of a cluster is 1 to 3
			// blocks.
			int size = Random.Range (1, 4);
			int sizey = Random.Range (1, 4);
			// Only the cluster origin must be deeper than minDepth below the surface. Only stone
			// cells are replaced, so dirt, bedrock and earlier ores stay as they are.
			if (ypos < Terrain.GetHighestPoint (xpos) - minDepth) {
				for (int xOffset = 0; xOffset < size; xOffset++) {
					for (int yOffset = 0; yOffset < sizey; yOffset++) {
						int newx = xpos + xOffset;
						int newy = ypos + yOffset;
						if (Terrain.GetBlock (newx, newy) == Block.STONE) {
							Terrain.SetBlockSilent (newx, newy, type);
						}
					}
				}
			}
		}
	}
}
