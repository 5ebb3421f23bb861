/*
 * Plays a growing EMP pulse. Start fixes a 0.75 s life, caches the ring and distortion renderers,
 * builds a noise texture and plays the sound. Each frame, Update widens the radius, redraws the
 * ring and distortion meshes, and on the owner sweeps the sphere for targets. Each target found is
 * hit once with a buff and with the damage packet that Setup built, and is tracked in haveHit.
 * When the base timer ends, Die refunds consumed RAM to the originator on the owner and destroys
 * the networked object.
 */
using UnityScript.Lang;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

[System.Serializable]
public partial class EMPManager : Effect
{
	int vertexCount;
	int RADIUS_INCREASE_RATE;
	LineRenderer lineRenderer;
	Renderer DistortionHorizontal;
	Renderer DistortionVerticalForward;
	Renderer DistortionVerticalRight;
	Renderer DistortionSphere;
	Light _light;
	bool haveReturnedRam;
	Hashtable haveHit;
	Texture2D noiseTex;
	Color[] pix;
	int pixWidth;
	int pixHeight;
	public EMPManager()
	{
		vertexCount = 20;
		// The radius grows 10 units per second; starting from the base value of 3, it reaches
		// about 10.5 by the end of the 0.75 s life.
		RADIUS_INCREASE_RATE = 10;
		haveHit = new Hashtable();
		pixWidth = 512;
		pixHeight = 512;
	}
	public override void Start()
	{
		_duration = 0.75f;
		base.Start();
		lineRenderer = (LineRenderer)GetComponent(typeof(UnityEngine.LineRenderer));
		// One extra vertex, so the last point repeats the first at angle 2π and closes the ring.
		lineRenderer.SetVertexCount(vertexCount + 1);
		DistortionHorizontal = (Renderer)transform.FindChild("DistortionHorizontal").GetComponent(typeof(UnityEngine.Renderer));
		DistortionVerticalForward = (Renderer)transform.FindChild("DistortionVerticalForward").GetComponent(typeof(UnityEngine.Renderer));
		DistortionVerticalRight = (Renderer)transform.FindChild("DistortionVerticalRight").GetComponent(typeof(UnityEngine.Renderer));
		DistortionSphere = (Renderer)transform.FindChild("DistortionSphere").GetComponent(typeof(UnityEngine.Renderer));
		_light = (Light)GetComponent(typeof(UnityEngine.Light));
		noiseTex = new Texture2D(pixWidth, pixHeight);
		pix = new Color[noiseTex.width * noiseTex.height];
		CalcNoise();
		SoundManager.Play((AudioSource)GetComponent(typeof(UnityEngine.AudioSource)), PrefabContainer.instance.getEMPSound());
	}
	public virtual void Update()
	{
		_radius += RADIUS_INCREASE_RATE * Time.deltaTime;
		UpdateLineRenderer();
		UpdateSphere();
		if (photonView.isMine)
		{
			CheckCollision();
		}
	}
	public virtual void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(transform.position, _radius);
	}
	void CheckCollision()
	{
		int mask = LayerMask.GetMask(new string[3]
		{
			"Players", "Enemies", "EnemySecondary"
		});
		Collider[] array = Physics.OverlapSphere(transform.position, _radius, mask);
		for (int i = 0; i < array.Length; i++)
		{
			Collider collider = array[i];
			TryEffect(collider);
		}
	}
	void UpdateLineRenderer()
	{
		if (!lineRenderer)
		{
			return;
		}
		for (int i = 0; i < vertexCount + 1; i++)
		{
			float angle = (float)i / (float)vertexCount * Mathf.PI * 2;
			// The ring is drawn at 90% of the hit radius.
			Vector3 point = new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle)) * _radius * 0.9f;
			point += transform.position;
			lineRenderer.SetPosition(i, point);
		}
		// Horizontal tiling equals the circumference 2πr, so the texture keeps one repeat per
		// world unit as the ring grows; the -1 flips it vertically.
		lineRenderer.material.SetTextureScale("_MainTex", new Vector2(6.28318548f * _radius, -1f));
	}
	void UpdateSphere()
	{
		if (!DistortionHorizontal)
		{
			return;
		}
		DistortionHorizontal.transform.localScale = new Vector3(2 * _radius, 0.05f, 2 * _radius);
		DistortionVerticalForward.transform.localScale = new Vector3(2 * _radius, 0.05f, 2 * _radius);
		DistortionVerticalRight.transform.localScale = new Vector3(2 * _radius, 0.05f, 2 * _radius);
		DistortionSphere.transform.localScale = new Vector3(2 * _radius, 2 * _radius, 2 * _radius);
		// Fades only over the second half of the life: strength runs from 1 at progress 0.5 down
		// to 0 at progress 1. At 0.75 it is 0.5, which gives light 4, bump 25, and bump 50 on the
		// horizontal disc.
		if (!(GetProgress() <= 0.5f))
		{
			float strength = 2 - 2 * GetProgress();
			_light.intensity = 8 * strength;
			strength *= 50;
			DistortionHorizontal.material.SetFloat("_BumpAmt", 2 * strength);
			DistortionVerticalForward.material.SetFloat("_BumpAmt", strength);
			DistortionVerticalRight.material.SetFloat("_BumpAmt", strength);
			DistortionSphere.material.SetFloat("_BumpAmt", strength);
		}
	}
	protected virtual void TryEffect(Collider other)
	{
		// Keyed by transform, so overlaps found on later frames never hit the same target twice.
		if (haveHit.ContainsKey(other.transform))
		{
			return;
		}
		if (!isFriendly(other.transform))
		{
			BuffPacket buff = new BuffPacket(BuffEnum.Stunned, new DamagePacket(0f, 0));
			// Players are slowed with effect 90 rather than stunned like other targets.
			if (other.transform.CompareTag("Player"))
			{
				buff = new BuffPacket(BuffEnum.Slowing, new DamagePacket(0f, 0));
				buff.Effect = 90;
			}
			other.transform.SendMessage("AddBuff", buff, SendMessageOptions.DontRequireReceiver);
			other.transform.SendMessage("TakeDamage", _damage, SendMessageOptions.DontRequireReceiver);
			haveHit.Add(other.transform, 1);
			// Checked after each new hit, so Achieve is called again for every hit from the 25th
			// on.
			if (haveHit.Count >= 25)
			{
				AchievementManager.instance.Achieve(AchievementIndex.Shocking);
			}
		}
	}
	public virtual void Setup(float effectStrength, float ramConsumed, Transform orig)
	{
		int level = 0;
		InventoryControl inventoryControl = (InventoryControl)orig.GetComponent(typeof(InventoryControl));
		if (inventoryControl)
		{
			level = inventoryControl.GetLevel();
		}
		Originator = orig;
		// Level comes from the originator's inventory and stays 0 if there is none.
		_damage = new DamagePacket(effectStrength, PhotonViewHelper.GetViewID(orig), false, level);
		_ramConsumed = ramConsumed;
	}
	public override void Die()
	{
		if (!photonView.isMine)
		{
			return;
		}
		if (_ramConsumed > 0)
		{
			InventoryControl inventoryControl = (InventoryControl)Originator.GetComponent(typeof(InventoryControl));
			if (inventoryControl)
			{
				inventoryControl.AddRAM(_ramConsumed);
			}
		}
		PhotonNetwork.Destroy(gameObject);
	}
}
