// Stand-in for Unity Standard Assets' legacy CharacterMotor (JavaScript): moves its CharacterController in inputMoveDirection, with gravity.
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class CharacterMotor : MonoBehaviour
{
	public bool canControl = true;
	public float maxForwardSpeed = 6f;
	public float gravity = 20f;
	public Vector3 inputMoveDirection = Vector3.zero;

	CharacterController controller;
	float fallSpeed;

	public void Awake()
	{
		controller = GetComponent<CharacterController>();
	}

	public void FixedUpdate()
	{
		if (!controller) return;
		float dt = Time.fixedDeltaTime;
		fallSpeed = controller.isGrounded ? 0 : fallSpeed + gravity * dt;
		// Every direction moves at maxForwardSpeed with no acceleration or jump, unlike the
		// Standard Assets motor.
		Vector3 move = canControl ? inputMoveDirection * maxForwardSpeed : Vector3.zero;
		move.y = -fallSpeed;
		controller.Move(move * dt);
	}
}
