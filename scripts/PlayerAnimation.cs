/*
 * Sets isWalking from this frame's horizontal movement and turns 180 degrees on Y when moving
 * left. Below 0.0001 of movement, the facing is left unchanged.
 */
using UnityEngine;

public class PlayerAnimation : MonoBehaviour
{
	public Animator Anim;
	
	private Vector3 lastPos;

	// Use this for initialization
	void Start ()
	{
		lastPos = transform.position;
	}
	
	// Update is called once per frame
	void Update ()
	{
		Vector3 delta = transform.position - lastPos;
		lastPos = transform.position;

		Anim.SetBool ("isWalking", Mathf.Abs (delta.x) > 0.0001f);
		if (delta.x > 0.0001f) {
			transform.eulerAngles = new Vector3 (0, 0, 0);
		} else if (delta.x < -0.0001f) {
			transform.eulerAngles = new Vector3 (0, 180, 0);
		}
	}
}
