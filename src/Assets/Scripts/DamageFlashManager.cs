/*
 * Each flash sets its alpha to 1, and Update lowers both alphas linearly to 0 over FADE_SECONDS,
 * scaling the base colour's alpha by them. A new flash restarts the fade instead of adding to it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// Screen flashes: red when the player is hurt, blue when a program lacks RAM. They fade out.
[Serializable]
public class DamageFlashManager : MonoBehaviour
{
	public const float FADE_SECONDS = 0.5f;

	[NonSerialized]
	public static DamageFlashManager instance;

	public Image DamageFlash;
	public Image RamFlash;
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
	}

	public virtual void Update()
	{
		// At 60 fps deltaTime is about 0.0167, so fade is about 0.033 and a full flash clears in
		// 30 frames (0.5 s); Mathf.Max stops it below 0.
		float fade = Time.deltaTime / FADE_SECONDS;
		_damageAlpha = Mathf.Max(0, _damageAlpha - fade);
		_ramAlpha = Mathf.Max(0, _ramAlpha - fade);
		if (DamageFlash)
			DamageFlash.color = new Color(DamageColor.r, DamageColor.g, DamageColor.b, DamageColor.a * _damageAlpha);
		if (RamFlash)
			RamFlash.color = new Color(RamColor.r, RamColor.g, RamColor.b, RamColor.a * _ramAlpha);
	}
}
