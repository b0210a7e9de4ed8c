/*
 * Sets the save file to world.dat under persistentDataPath and starts the terrain. It then writes
 * the world to that file every 60 seconds, and on quit or pause once the terrain is loaded.
 */
using System.IO;
using UnityEngine;

public class Game : MonoBehaviour
{
	public static readonly int version = 0;
	public static string gamePath;
	public static string filePath;
	public static bool isTerrainLoaded;
	public float timeUntilNextSave = 60;

	private void Start ()
	{
		gamePath = Application.persistentDataPath + "/";
		filePath = gamePath + "world.dat";

		Terrain.StartGame ();
	}

	private void Update ()
	{
		// The countdown is reset to exactly 60, so any time past zero is dropped rather than
		// carried into the next interval.
		timeUntilNextSave -= Time.deltaTime;
		if (timeUntilNextSave <= 0) {
            timeUntilNextSave = 60;

			SaveGame ();
		}
	}

	public static void SaveGame ()
	{
		Block.LoadSprites ();
		File.WriteAllBytes (filePath, Terrain.SerializeWorld ());
		Debug.Log ("Game Saved");
	}

	public static void LoadGame ()
	{
		Terrain.DeserializeWorld (File.ReadAllBytes (filePath));
	}

	public static bool HasGameSave ()
	{
		return File.Exists (filePath);
	}

	private void OnApplicationQuit ()
	{
		// Saving is skipped until isTerrainLoaded is set, so the save file is not written from a
		// world that was never built.
		if (isTerrainLoaded) {
			SaveGame ();
		}
	}

	private void OnApplicationPause ()
	{
		if (isTerrainLoaded) {
			SaveGame ();
		}
	}
}
