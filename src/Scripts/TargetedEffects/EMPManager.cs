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
		RADIUS_INCREASE_RATE = 10;
		haveHit = new Hashtable();
		pixWidth = 512;
		pixHeight = 512;
	}
	public override void Start()
	{
		_duration = 0.75f;
		base.Start();
		lineRenderer = (LineRenderer)((Component)this).GetComponent(typeof(UnityEngine.LineRenderer));
		lineRenderer.SetVertexCount(vertexCount + 1);
		DistortionHorizontal = (Renderer)((Component)((Component)this).transform.FindChild("DistortionHorizontal")).GetComponent(typeof(UnityEngine.Renderer));
		DistortionVerticalForward = (Renderer)((Component)((Component)this).transform.FindChild("DistortionVerticalForward")).GetComponent(typeof(UnityEngine.Renderer));
		DistortionVerticalRight = (Renderer)((Component)((Component)this).transform.FindChild("DistortionVerticalRight")).GetComponent(typeof(UnityEngine.Renderer));
		DistortionSphere = (Renderer)((Component)((Component)this).transform.FindChild("DistortionSphere")).GetComponent(typeof(UnityEngine.Renderer));
		_light = (Light)((Component)this).GetComponent(typeof(UnityEngine.Light));
		noiseTex = new Texture2D(pixWidth, pixHeight);
		pix = new Color[((Texture)noiseTex).width * ((Texture)noiseTex).height];
		CalcNoise();
		SoundManager.Play((AudioSource)((Component)this).GetComponent(typeof(UnityEngine.AudioSource)), PrefabContainer.instance.getEMPSound());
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
		Gizmos.DrawWireSphere(((Component)this).transform.position, _radius);
	}
	void CheckCollision()
	{
		int mask = LayerMask.GetMask(new string[3]
		{
			"Players", "Enemies", "EnemySecondary"
		});
		Collider[] array = Physics.OverlapSphere(((Component)this).transform.position, _radius, mask);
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
			float angle = (float)i / (float)vertexCount * 3.14159274f * 2;
			Vector3 point = new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle)) * _radius * 0.9f;
			point += ((Component)this).transform.position;
			lineRenderer.SetPosition(i, point);
		}
		((Renderer)lineRenderer).material.SetTextureScale("_MainTex", new Vector2(6.28318548f * _radius, -1f));
	}
	void UpdateSphere()
	{
		if (!DistortionHorizontal)
		{
			return;
		}
		((Component)DistortionHorizontal).transform.localScale = new Vector3(2 * _radius, 0.05f, 2 * _radius);
		((Component)DistortionVerticalForward).transform.localScale = new Vector3(2 * _radius, 0.05f, 2 * _radius);
		((Component)DistortionVerticalRight).transform.localScale = new Vector3(2 * _radius, 0.05f, 2 * _radius);
		((Component)DistortionSphere).transform.localScale = new Vector3(2 * _radius, 2 * _radius, 2 * _radius);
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
		if (haveHit.ContainsKey((object)((Component)other).transform))
		{
			return;
		}
		if (!isFriendly(((Component)other).transform))
		{
			BuffPacket buff = new BuffPacket(BuffEnum.Stunned, new DamagePacket(0f, 0));
			if (((Component)((Component)other).transform).CompareTag("Player"))
			{
				buff = new BuffPacket(BuffEnum.Slowing, new DamagePacket(0f, 0));
				buff.Effect = 90;
			}
			((Component)((Component)other).transform).SendMessage("AddBuff", (object)buff, SendMessageOptions.DontRequireReceiver);
			((Component)((Component)other).transform).SendMessage("TakeDamage", (object)_damage, SendMessageOptions.DontRequireReceiver);
			haveHit.Add((object)((Component)other).transform, (object)1);
			if (haveHit.Count >= 25)
			{
				AchievementManager.instance.Achieve(AchievementIndex.Shocking);
			}
		}
	}
	public virtual void Setup(float effectStrength, float ramConsumed, Transform orig)
	{
		int level = 0;
		InventoryControl inventoryControl = (InventoryControl)((Component)orig).GetComponent(typeof(InventoryControl));
		if ((bool)inventoryControl)
		{
			level = inventoryControl.GetLevel();
		}
		Originator = orig;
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
			InventoryControl inventoryControl = (InventoryControl)((Component)Originator).GetComponent(typeof(InventoryControl));
			if ((bool)inventoryControl)
			{
				inventoryControl.AddRAM(_ramConsumed);
			}
		}
		PhotonNetwork.Destroy(((Component)this).gameObject);
	}
}
