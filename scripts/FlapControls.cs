/*
 * Button handlers that reload the Flap scene or switch to the Menu scene.
 */
using System;
using UnityEngine;

[System.Serializable]
public class FlapControls : MonoBehaviour
{
	public virtual void playAgain() => Application.LoadLevel("Flap");
	public virtual void menu() => Application.LoadLevel("Menu");
}
