using System;
using UnityEngine;

/// <summary>
/// Scene loads by name; "Flap" and "Menu" must be in the build settings.
/// </summary>
[System.Serializable]
public class FlapControls : UnityEngine.MonoBehaviour
{
	public virtual void playAgain() => UnityEngine.Application.LoadLevel("Flap");
	public virtual void menu() => UnityEngine.Application.LoadLevel("Menu");
}
