using UnityEngine;

public class CameraMovement : MonoBehaviour
{
	public GameObject target;
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The -10 on z keeps the camera in front of the 2D plane so the target stays in view.
		transform.position = target.transform.position + new Vector3 (0, 0, -10);
	}
}
