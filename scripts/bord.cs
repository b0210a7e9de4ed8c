/*
 * Snaps this object once to a bottom screen corner in world space, chosen by type.
 */
using System;
using UnityEngine;

[System.Serializable]
public class bord : MonoBehaviour
{
	public int type;
	private Camera cam;

	public virtual void Start()
	{
		cam = GameObject.FindGameObjectWithTag("MainCamera").camera;
		if (type == 1)
		{
			// Screen (0,0) is the bottom-left corner. z is the distance in front of the camera.
			transform.position = cam.ScreenToWorldPoint(new Vector3(0, 0, 8));
		}
		else if (type == 2)
		{
			// Any type other than 1 or 2 leaves the position unchanged.
			transform.position = cam.ScreenToWorldPoint(new Vector3(Screen.width, 0, 8));
		}
	}
}
