// Stand-in for the on-screen joystick (a device): the host sets its axis.
public class EasyJoystick : UnityEngine.MonoBehaviour
{
	public UnityEngine.Vector2 JoystickAxis;
}
