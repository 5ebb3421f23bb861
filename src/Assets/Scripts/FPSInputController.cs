/// <summary>
/// Turns movement input into a move direction for the CharacterMotor on the same object, but only
/// for the locally owned player. Each frame it adds the gamepad left stick from InControl to
/// Unity's Horizontal and Vertical axes. Input is read only while the game state is Running or
/// PlayerList, and an immobilizing buff zeroes it. The vector is then reshaped, rotated by the
/// object's rotation into world space and handed to the motor.
/// </summary>
[System.Serializable]
[UnityEngine.RequireComponent(typeof(CharacterMotor))]
[UnityEngine.AddComponentMenu("Character/FPS Input Controller")]
public class FPSInputController : Photon.MonoBehaviour
{
	private CharacterMotor motor;

	protected BuffManager _buffManager;

	public FPSInputController()

	{
	}

	// Use this for initialization
	public virtual void Awake()
	{
		motor = (CharacterMotor)GetComponent(typeof(CharacterMotor));
		_buffManager = (BuffManager)transform.GetComponent(typeof(BuffManager));
	}

	// Update is called once per frame
	public virtual void Update()
	{
		if (photonView && !photonView.isMine)
		{
			return;
		}
		InControl.InputDevice device = InControl.InputManager.ActiveDevice;
		UnityEngine.Vector3 directionVector = UnityEngine.Vector3.zero;
		GameState curr = GameStateMachine.instance ? GameStateMachine.instance.getstate() : default(GameState);
		if (GameStateMachine.instance)
		{
			if (curr == GameState.Running || curr == GameState.PlayerList)
			{
				directionVector = new UnityEngine.Vector3(((InControl.InputControlBase)device.GetControl((InControl.InputControlType)UnityScript.Lang.UnityRuntimeServices.GetProperty(typeof(InControl.InputControlType), "LeftStickX"))).Value + UnityEngine.Input.GetAxis("Horizontal"), 0, ((InControl.InputControlBase)device.GetControl((InControl.InputControlType)UnityScript.Lang.UnityRuntimeServices.GetProperty(typeof(InControl.InputControlType), "LeftStickY"))).Value + UnityEngine.Input.GetAxis("Vertical"));
			}
		}
		if (_buffManager.IsImmobilized())
		{
			directionVector = UnityEngine.Vector3.zero;
		}
		if (directionVector != UnityEngine.Vector3.zero)
		{
			// Normalizes, then scales by the clamped length squared, so small inputs are softened:
			// length 0.5 gives 0.25, and stick plus keys summing to 1.4 is capped at 1.
			float directionLength = directionVector.magnitude;
			directionVector /= directionLength;
			directionLength = UnityEngine.Mathf.Min(1, directionLength);
			directionLength *= directionLength;
			directionVector *= directionLength;
		}
		motor.inputMoveDirection = transform.rotation * directionVector;
	}

	public virtual void Main()
	{
	}
}
