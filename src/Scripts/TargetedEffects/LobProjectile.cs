/*
 * Flies a lobbed shot on the owner from a start point to an end point along a sine arc, then drops
 * it to the ground and spawns the impact prefab, handing it the originator and enemy. Setup must
 * run first: it fixes the endpoints, start time and distance, and spawns the in-air visual
 * parented to this view.
 */
using UnityScript.Lang;
using UnityEngine;
using UnityEngine.UI;
using System;

[System.Serializable]
public class LobProjectile : Photon.MonoBehaviour
{
	float _speed;
	float _trajectoryHeight;
	string _inAirPrefab;
	string _onHitPrefab;
	Vector3 _startLocation;
	Vector3 _endLocation;
	Transform _originator;
	Transform _enemy;
	float _startTime;
	bool _ready;
	float _totalDistance;
	public LobProjectile()
	{
		_speed = 15;
		_trajectoryHeight = 3;
		_startLocation = new Vector3(0f, 0f, 0f);
		_endLocation = new Vector3(0f, 0f, 0f);
		_startTime = 5;
		_ready = true;
	}
	public virtual void Start()
	{
		_totalDistance = Vector3.Distance(_startLocation, _endLocation);
		transform.parent = GameObject.Find("Temporary Objects").transform;
	}
	public virtual void FixedUpdate()
	{
		if (!photonView.isMine)
		{
			return;
		}
		if (!_ready)
		{
			return;
		}
		float distanceCovered = (Time.time - _startTime) * _speed;
		// Fraction of the path covered, from time and speed; for example, 30 units at speed 15
		// takes 2 s, so after 1 s the fraction is 0.5.
		float fraction = distanceCovered / _totalDistance;
		if (fraction < 1)
		{
			transform.position = Vector3.Lerp(_startLocation, _endLocation, fraction);
			// Adds a sine bump on top of the straight line, peaking at 3 units halfway and zero at
			// both ends.
			float height = transform.position.y + _trajectoryHeight * Mathf.Sin(fraction * Mathf.PI);
			Vector3 position = transform.position;
			position.y = height;
			transform.position = position;
		}
		else
		{
			DepositPayload();
		}
	}
	void DepositPayload()
	{
		if (!photonView.isMine)
		{
			return;
		}
		// The ray ignores sensors, players and enemies, so the payload lands on the ground rather
		// than on a body.
		LayerMask layerMask = ~((1 << LayerMask.NameToLayer("Sensors")) | (1 << LayerMask.NameToLayer("Players")) | (1 << LayerMask.NameToLayer("Enemies")) | (1 << LayerMask.NameToLayer("EnemySecondary")));
		RaycastHit hit;
		// The ray reaches y + 1 below the current point, which is just below world height zero.
		if (Physics.Raycast(transform.position, Vector3.down, out hit, transform.position.y + 1, layerMask))
		{
			transform.position = hit.point;
		}
		GameObject payload = SpawnManager.NetworkSpawnScene(_onHitPrefab, transform.position, Quaternion.identity);
		payload.transform.parent = GameObject.Find("Temporary Objects").transform;
		payload.SendMessage("SetOriginator", _originator, SendMessageOptions.DontRequireReceiver);
		payload.SendMessage("SetEnemy", _enemy, SendMessageOptions.DontRequireReceiver);
		PhotonNetwork.Destroy(gameObject);
	}
	public virtual void Setup(Transform orig, Transform enemy, Vector3 start, Vector3 end, string inAir, string onHit)
	{
		_originator = orig;
		_enemy = enemy;
		_startLocation = start;
		_endLocation = end;
		_inAirPrefab = inAir;
		_onHitPrefab = onHit;
		_startTime = Time.time;
		_totalDistance = Vector3.Distance(_startLocation, _endLocation);
		GameObject inAirObject = SpawnManager.NetworkSpawnScene(_inAirPrefab, transform.position, Quaternion.identity);
		((ParentHelper)inAirObject.GetComponent(typeof(ParentHelper))).ParentToThis(photonView.viewID);
		_ready = true;
	}
}
