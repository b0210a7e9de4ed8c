/*
 * Shows or hides the assigned menu object, and loads the Flap or Menu scene.
 */
using System;
using UnityEngine;

[System.Serializable]
public class GUICONTROL : MonoBehaviour
{
	/// <summary>
	/// Must be assigned before loadMenu or closeMenu is called.
	/// </summary>
	public GameObject menu;
	public virtual void loadMenu() => menu.SetActive(true);
	public virtual void closeMenu() => menu.SetActive(false);
	public virtual void flappyCraft() => Application.LoadLevel("Flap");
	public virtual void goToMenu() => Application.LoadLevel("Menu");
}
