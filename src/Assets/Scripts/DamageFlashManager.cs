using System;
using UnityEngine;
using UnityEngine.UI;

// Screen flashes: red when the player is hurt (with an arrow turned toward whoever did it), blue when a program lacks RAM. They fade out.
[Serializable]
public class DamageFlashManager : MonoBehaviour
{
	public const float FADE_SECONDS = 0.5f;

	[NonSerialized]
	public static DamageFlashManager instance;

	public Image DamageFlash;
	public Image RamFlash;
	public Transform DamageDirection;
	public Color DamageColor = new Color(1, 0, 0, 0.4f);
	public Color RamColor = new Color(0, 0.4f, 1, 0.4f);

	private float _damageAlpha;
	private float _ramAlpha;

	public virtual void Awake()
	{
		instance = this;
	}

	public virtual void FlashRam()
	{
		_ramAlpha = 1;
	}

	public virtual void FlashDamage(Transform originator)
	{
		_damageAlpha = 1;
		Camera cam = Camera.main;
		if (!originator || !cam || !DamageDirection)
			return;
		Vector3 to = originator.position - cam.transform.position;
		float angle = Mathf.Atan2(Vector3.Dot(to, cam.transform.right), Vector3.Dot(to, cam.transform.forward)) * Mathf.Rad2Deg;
		DamageDirection.localRotation = Quaternion.Euler(0, 0, -angle);
	}

	public virtual void Update()
	{
		float fade = Time.deltaTime / FADE_SECONDS;
		_damageAlpha = Mathf.Max(0, _damageAlpha - fade);
		_ramAlpha = Mathf.Max(0, _ramAlpha - fade);
		if (DamageFlash)
			DamageFlash.color = new Color(DamageColor.r, DamageColor.g, DamageColor.b, DamageColor.a * _damageAlpha);
		if (RamFlash)
			RamFlash.color = new Color(RamColor.r, RamColor.g, RamColor.b, RamColor.a * _ramAlpha);
		if (DamageDirection)
			DamageDirection.gameObject.SetActive(_damageAlpha > 0);
	}
}
