/*
 * Each Spawn call records a text with its start time and lifetime in one of three lists, Update
 * drops every entry older than its lifetime, and OnGUI draws what is left each GUI pass. Times
 * come from Time.realtimeSinceStartup, so texts expire at the same pace when the game's time scale
 * changes. Damage numbers are projected to the screen through the main camera by hand, and are
 * skipped when there is no main camera or the point is behind it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Texts drawn over the game for a few seconds: notifications stacked on the right, big centred texts at a screen fraction,
// and damage numbers (crits marked) rising from where they were dealt.
[Serializable]
public class FloatingTextManager : MonoBehaviour
{
	public const float NOTIFICATION_SECONDS = 4;
	public const float BIG_TEXT_SECONDS = 3;
	public const float FLOATING_SECONDS = 1.5f;
	/// <summary>
	/// When a seventh notification arrives the oldest one is removed at once, before its four
	/// seconds run out.
	/// </summary>
	public const int MAX_NOTIFICATIONS = 6;

	[NonSerialized]
	public static FloatingTextManager instance;

	private class FloatingText
	{
		public string Text;
		public Vector3 Position; // world position, or screen fraction for big texts
		public float StartTime;
		public float Seconds;
	}

	private List<FloatingText> _notifications = new List<FloatingText>();
	private List<FloatingText> _bigTexts = new List<FloatingText>();
	private List<FloatingText> _floatingTexts = new List<FloatingText>();

	public virtual void Awake()
	{
		instance = this;
	}

	private static void Add(List<FloatingText> list, string text, Vector3 position, float seconds)
	{
		list.Add(new FloatingText { Text = text, Position = position, StartTime = Time.realtimeSinceStartup, Seconds = seconds });
	}

	public virtual void SpawnNotificationText(string text)
	{
		Add(_notifications, text, Vector3.zero, NOTIFICATION_SECONDS);
		if (_notifications.Count > MAX_NOTIFICATIONS)
			_notifications.RemoveAt(0);
	}

	public virtual void SpawnBigText(string text, Vector2 screenFraction)
	{
		// Only x and y carry the screen fraction; z stays 0.
		Add(_bigTexts, text, new Vector3(screenFraction.x, screenFraction.y, 0), BIG_TEXT_SECONDS);
	}

	public virtual void spawnFloatingText(int damage, Vector3 position)
	{
		Add(_floatingTexts, damage.ToString(), position, FLOATING_SECONDS);
	}

	public virtual void spawnCritText(int damage, Vector3 position)
	{
		Add(_floatingTexts, damage + "!", position, FLOATING_SECONDS);
	}

	public virtual void Update()
	{
		float now = Time.realtimeSinceStartup;
		// An entry lives while its age is at most Seconds, then goes on the first Update after
		// that.
		_notifications.RemoveAll(t => now - t.StartTime > t.Seconds);
		_bigTexts.RemoveAll(t => now - t.StartTime > t.Seconds);
		_floatingTexts.RemoveAll(t => now - t.StartTime > t.Seconds);
	}

	public virtual void OnGUI()
	{
		for (int i = 0; i < _notifications.Count; i++)
			GUI.Label(new Rect(Screen.width - 310, Screen.height / 2 + 22 * i, 300, 22), _notifications[i].Text);
		foreach (FloatingText t in _bigTexts)
			GUI.Label(new Rect(t.Position.x * Screen.width, t.Position.y * Screen.height, 400, 60), t.Text);
		Camera cam = Camera.main;
		if (!cam)
			return;
		foreach (FloatingText t in _floatingTexts)
		{
			// rises 2 m over its life, projected through the main camera
			float rise = 2 * (Time.realtimeSinceStartup - t.StartTime) / t.Seconds;
			Vector3 d = t.Position + new Vector3(0, rise, 0) - cam.transform.position;
			// Depth along the view direction; a point at or behind the camera plane would divide
			// by zero or flip, so it is skipped.
			float z = Vector3.Dot(d, cam.transform.forward);
			if (z <= 0)
				continue;
			float tan = Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
			// Perspective projection to a 0..1 fraction: 10 m ahead, 1 m right, fieldOfView 60
			// (tan 30° ≈ 0.577), aspect 1.78 gives x = 0.5 + 0.5 × 1 / (10 × 0.577 × 1.78) ≈
			// 0.549.
			float x = 0.5f + 0.5f * Vector3.Dot(d, cam.transform.right) / (z * tan * cam.aspect);
			// Subtracted because GUI y grows downward while camera up points up.
			float y = 0.5f - 0.5f * Vector3.Dot(d, cam.transform.up) / (z * tan);
			// The 60 by 20 label is centred on the projected point.
			GUI.Label(new Rect(x * Screen.width - 30, y * Screen.height - 10, 60, 20), t.Text);
		}
	}
}
