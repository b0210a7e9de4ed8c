/*
 * Moves the character from an on-screen joystick: horizontal input sets walking speed and facing,
 * an upward push jumps when grounded, and x is kept at least 20 units inside the world edges.
 */
using UnityEngine;

public class MovementControls : MonoBehaviour {
	
	public float WalkSpeed;
	public float JumpPower;

	public EasyJoystick Joystick;

	private bool onGround;
	
	public Animator Anim;

	public Vector2 Jump(Vector2 vel) {
		vel.y = JumpPower;

		return vel;
	}

	public void Update() {
		Vector2 axis = Joystick.JoystickAxis;
		Vector2 currentVelocity = rigidbody2D.velocity;

		float targetSpeedX = axis.x * WalkSpeed;

		bool walking = false;

		// Speed is only raised toward the target, so faster motion already in that direction is
		// kept.
		if (axis.x > 0) {
			if (currentVelocity.x < targetSpeedX) {
				currentVelocity.x = targetSpeedX;
			}

			transform.eulerAngles = new Vector3(0, 0, 0);

			walking = true;
		}
		if (axis.x < 0) {
			if (currentVelocity.x > targetSpeedX) {
				currentVelocity.x = targetSpeedX;
			}

			transform.eulerAngles = new Vector3(0, 180, 0);

			walking = true;
		}

		if (axis.y > 0.2f) {
			if (onGround) {
				currentVelocity = Jump(currentVelocity);
			}
		}

		Anim.SetBool("isWalking", walking);

		// Damps horizontal velocity by ten times its value per second; at 60 fps that is about a
		// sixth each frame.
		float friction = 10 * currentVelocity.x * Time.deltaTime;
		currentVelocity.x -= friction;

		rigidbody2D.velocity = currentVelocity;
		
		Vector3 pos = transform.position;
		
		if (pos.x < 20) {
			pos.x = 20;
		}

		if (pos.x > Terrain.worldWidth-20) {
			pos.x = Terrain.worldWidth-20;
		}

		transform.position = pos;
		
		// Cleared every frame and set again by the trigger callback, so a jump is allowed only
		// while the trigger reports contact.
		onGround = false;
	}

	public void OnTriggerStay2D(Collider2D info) {
		onGround = true;
	}
}
