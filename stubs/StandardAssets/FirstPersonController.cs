// Stand-in for Unity Standard Assets' FirstPersonController as the game modified it (PauseInput, JetpackThrust, public m_* fields): walks and jumps a CharacterController from the Input axes.
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
	[RequireComponent(typeof(CharacterController))]
	public class FirstPersonController : MonoBehaviour
	{
		const float BaseJumpSpeed = 10f; // m_JumpSpeed scales it: the Jump items set their effect, 1 is a plain jump

		public bool PauseInput;
		public float JetpackThrust;
		public float m_WalkSpeed = 5f;
		public float m_JumpSpeed = 1f;
		public bool m_Jump;
		public float m_GravityMultiplier = 2f;
		public float m_StickToGroundForce = 10f;

		CharacterController m_CharacterController;
		Vector3 m_MoveDir;

		public void Start()
		{
			m_CharacterController = GetComponent<CharacterController>();
		}

		public void Update()
		{
			if (!PauseInput && !m_Jump && Input.GetButtonDown("Jump"))
				m_Jump = true;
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
					m_MoveDir.y = BaseJumpSpeed * m_JumpSpeed;
					m_Jump = false;
				}
			}
			else
				m_MoveDir.y += -9.81f * m_GravityMultiplier * dt;
			m_MoveDir.y += JetpackThrust * 9.81f * dt;
			m_CharacterController.Move(m_MoveDir * dt);
		}
	}
}
