/*
 * Applies recoil to the local player's camera. Kicks add random pitch and yaw to a target
 * rotation, and each frame the target decays back toward identity while the camera's local
 * rotation chases it. Only an instance whose grandparent PhotonView is owned locally becomes the
 * static instance.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraShakeManager : Photon.MonoBehaviour
{
	public bool Pause;

	[NonSerialized]
	public static CameraShakeManager instance = null;

	float riseSpeed   = 150;
	float fallSpeed   = 20;

	Quaternion _targetRotation;

	static CameraShakeManager()
	{
	}

	public CameraShakeManager()
	{
		_targetRotation = Quaternion.identity;
	}

	public virtual void Awake()
	{
		if (!instance && transform.parent.parent.GetComponent<PhotonView>().isMine)
			instance = this;
	}

	public void OnApplicationQuit()
	{
		instance = null;
	}

	void OnFire(float verticalRecoil, float leftRecoil, float rightRecoil)
	{
		Vector3 newRotation = new Vector3(UnityEngine.Random.Range(-verticalRecoil * .5f, -verticalRecoil),
			                  UnityEngine.Random.Range(-leftRecoil, rightRecoil),
			                  0);
		_targetRotation.eulerAngles = _targetRotation.eulerAngles + newRotation;
	}

	private void UpdateCameraPosition()
	{
		float ratio = GetCenterRatio(riseSpeed);
		if(transform.localRotation == _targetRotation)
			return;

		Quaternion newRotation = Quaternion.Lerp(transform.localRotation, _targetRotation, ratio);
		transform.localRotation = newRotation;
	}

	private void DecayTargetRotation()
	{
		if(_targetRotation == Quaternion.identity)
			return;

		Quaternion newRotation = Quaternion.Lerp(_targetRotation, Quaternion.identity, GetCenterRatio(fallSpeed));
		_targetRotation = newRotation;
	}

	private float GetCenterRatio(float speed)
	{
		// The ratio works out to the scaled speed divided by the target's euler magnitude: speed
		// 20 at deltaTime 0.01 stays 20, and a magnitude of 40 gives 0.5; magnitudes of 0.01 or
		// less give 0.
		speed *= Time.deltaTime * 100;

		float newPosition = 1;

		if(_targetRotation.eulerAngles.magnitude > .01f)
			newPosition = (_targetRotation.eulerAngles.magnitude - speed) / _targetRotation.eulerAngles.magnitude;

		return 1 - newPosition;
	}

	public virtual void Update()
	{
		DecayTargetRotation();

		UpdateCameraPosition();
	}

	public virtual void Kick(float kick)
	{
		// The scaled kick is capped at 200; kick 10 gives 50, so pitch is drawn between −25 and
		// −50 and yaw between −12.5 and 15.
		kick = Mathf.Min(5 * kick, 200);
		OnFire(kick, kick * 0.25f, kick * 0.3f);
	}

	public virtual void RollShake(float amount) { AddSway(amount); }
	public virtual void ShortRollShake(float amount) { Kick(amount); }

	public virtual void AddSway(float sway)
	{
		transform.parent.parent.GetComponent<MouseLook>().Sway(sway);
		transform.parent.GetComponent<MouseLook>().Sway(sway);
	}
}
