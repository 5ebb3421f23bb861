// Stand-in for Unity Standard Assets' FirstPersonController as the game modified it (PauseInput, JetpackThrust, public m_* fields): walks a CharacterController from the Input axes, sending OnFootstep down the player once a stride (Unity's step cycle); it jumps only when an item sets m_Jump (the Space slot's Jump, ChargeJump or Jetpack), and JetpackThrust is an upward acceleration in m/s².
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
	[RequireComponent(typeof(CharacterController))]
	public class FirstPersonController : MonoBehaviour
	{
		const float BaseJumpSpeed = 10f; // m_JumpSpeed scales the jump's height (the Jump items' "Jump Height" effect), 1 is a plain jump

		public bool PauseInput;
		public float JetpackThrust;
		public float m_WalkSpeed = 5f;
		public float m_JumpSpeed = 1f;
		public bool m_Jump;
		public float m_GravityMultiplier = 2f;
		public float m_StickToGroundForce = 10f;
		public float m_StepInterval = 5f;
		float m_StepCycle, m_NextStep;

		CharacterController m_CharacterController;
		Vector3 m_MoveDir;

		public void Start()
		{
			m_CharacterController = GetComponent<CharacterController>();
		}

		public void FixedUpdate()
		{
			if (!m_CharacterController) return;
			float h = PauseInput ? 0 : Input.GetAxis("Horizontal");
			float v = PauseInput ? 0 : Input.GetAxis("Vertical");
			Vector3 desired = transform.forward * v + transform.right * h;
			desired.y = 0;
			if (desired.magnitude > 1) desired = desired.normalized;
			m_MoveDir.x = desired.x * m_WalkSpeed;
			m_MoveDir.z = desired.z * m_WalkSpeed;

			float dt = Time.fixedDeltaTime;
			if (m_CharacterController.isGrounded)
			{
				m_MoveDir.y = -m_StickToGroundForce;
				if (m_Jump)
				{
					m_MoveDir.y = BaseJumpSpeed * Mathf.Sqrt(Mathf.Max(0, m_JumpSpeed));
					m_Jump = false;
				}
			}
			else
				m_MoveDir.y += -9.81f * m_GravityMultiplier * dt;
			m_MoveDir.y += JetpackThrust * dt;
			m_CharacterController.Move(m_MoveDir * dt);
			if (desired.sqrMagnitude > 0 && m_CharacterController.velocity.sqrMagnitude > 0)
				m_StepCycle += (m_CharacterController.velocity.magnitude + m_WalkSpeed) * dt;
			if (m_StepCycle <= m_NextStep) return;
			m_NextStep = m_StepCycle + m_StepInterval;
			if (m_CharacterController.isGrounded) BroadcastMessage("OnFootstep", null, SendMessageOptions.DontRequireReceiver);
		}
	}
}
