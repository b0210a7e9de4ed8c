/*
 * Slides a background along x, bouncing between about -10 and 10.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Slide : MonoBehaviour
{
	public Transform bg;
	public int direction;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		// Direction changes only past the bounds, so the background keeps its heading in between.
		// It starts moving right when direction is 0.
		if (bg.position.x > 10) direction = 1;
		if (bg.position.x < -10) direction = 0;
		if (direction == 0)
		{
			var pos = bg.position;
			pos.x += 0.01f;
			bg.position = pos;
		}
		if (direction == 1)
		{
			var pos = bg.position;
			pos.x -= 0.01f;
			bg.position = pos;
		}
	}
}
