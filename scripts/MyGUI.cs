/*
 * Draws a button near the top-left corner that only logs when pressed.
 */
using System;
using UnityEngine;

[System.Serializable]
public class MyGUI : MonoBehaviour
{
	public virtual void OnGUI()
	{
		// The offset scales with screen size, e.g. 1000x600 gives (20, 30).
		if (GUI.Button(new Rect(Screen.width / 50, Screen.height / 20, 150, 30), "Change Background")) Debug.Log("C");
	}
}
