using System;
using UnityEngine;

[System.Serializable]
public class MyGUI : UnityEngine.MonoBehaviour
{
	public virtual void OnGUI()
	{
		// Position scales with screen size (1/50 width, 1/20 height) but the 150x30 size does not.
		if (UnityEngine.GUI.Button(new UnityEngine.Rect(UnityEngine.Screen.width / 50, UnityEngine.Screen.height / 20, 150, 30), "Change Background")) UnityEngine.Debug.Log("C");
	}
}
