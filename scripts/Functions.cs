/*
 * Helpers for a positive-only modulo and for packing a two-dimensional byte grid into a flat byte
 * buffer and reading it back. Each call moves a shared offset forward as it writes or reads.
 */
using System;
using UnityEngine;

public class Functions
{
	public static float Mod (float x, float m)
	{
		// Adding m before the second % keeps the result in [0, m) for positive m when x is
		// negative. For example, ModInt(-3, 5) gives -3 % 5 = -3, then (-3 + 5) % 5 = 2.
		return (x % m + m) % m;
	}

	public static int ModInt (int x, int m)
	{
		return (x % m + m) % m;
	}

	public static void Serialize2DByteArray (byte[] mainData, byte[,] data, ref int offset)
	{
		// The layout is a 4-byte width, a 4-byte height in BitConverter's platform byte order,
		// then the cells with x in the outer loop. mainData must have room for 8 + width*height
		// bytes from offset.
		int width = data.GetLength (0);
		int height = data.GetLength (1);
		byte[] widthBytes = BitConverter.GetBytes (width);
		byte[] heightBytes = BitConverter.GetBytes (height);
		AddToBytesArray (mainData, widthBytes, ref offset);
		AddToBytesArray (mainData, heightBytes, ref offset);
		int newOffset = offset;
		for (int x = 0; x < width; x++) {
			for (int y = 0; y < height; y++) {
				mainData [newOffset++] = data [x, y];
			}
		}
	}

	public static void AddToBytesArray (byte[] mainData, byte[] newData, ref int startIndex)
	{
		for (int i = 0; i < newData.Length; i++) {
			mainData [i + startIndex] = newData [i];
		}
		// Moves the caller's index past the copied bytes so the next write starts right after
		// them.
		startIndex += newData.Length;
	}

	public static byte[,] Deserialize2DByteArray (byte[] mainData, ref int offset)
	{
		int width = BitConverter.ToInt32 (mainData, offset);
		offset += 4;
		int height = BitConverter.ToInt32 (mainData, offset);
		offset += 4;
		byte[,] newArray = new byte[width, height];
		int newOffset = offset;
		// Reads cells in the same x-outer order that Serialize2DByteArray writes them.
		for (int x = 0; x < width; x++) {
			for (int y = 0; y < height; y++) {
				newArray [x, y] = mainData [newOffset++];
			}
		}
		return newArray;
	}
}
