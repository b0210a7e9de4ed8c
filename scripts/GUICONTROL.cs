using System;
using UnityEngine;

/// <summary>
/// Menu panel is toggled with SetActive, so it keeps its state while hidden.
/// </summary>
[System.Serializable]
public class GUICONTROL : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject menu;
	public virtual void loadMenu() => menu.SetActive(true);
	public virtual void closeMenu() => menu.SetActive(false);
	public virtual void flappyCraft() => UnityEngine.Application.LoadLevel("Flap");
	public virtual void goToMenu() => UnityEngine.Application.LoadLevel("Menu");
}
