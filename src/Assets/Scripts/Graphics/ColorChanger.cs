/*
 * Cycles an object's tint through random saturated colours while the game is running. It blends
 * the renderer material, an optional trail material and an optional light toward a target colour,
 * and picks a new target once that target is reached. Awake gives the object its own copies of its
 * materials, so the SetColor calls on sharedMaterial recolour only this object. OnDestroy destroys
 * those copies.
 */
using System;
using UnityEngine;

[Serializable]
public class ColorChanger : MonoBehaviour
{
	/// <summary>
	/// Blend amount passed to Color.Lerp; it accumulates across frames and goes back to 0 whenever
	/// a new target is chosen.
	/// </summary>
	private float _colorCounter;

	private Color _currentColor;
	private Color _targetColor;

	private Renderer _renderer;
	public Light ColorLight;
	public TrailRenderer Trail;

	public ColorChanger()
	{
		_currentColor = Color.red;
		_targetColor  = Color.red;
	}

	public virtual void Awake()
	{
		_renderer = (Renderer)GetComponent(typeof(Renderer));
		Material tempMat = UnityEngine.Object.Instantiate(_renderer.sharedMaterial);
		_renderer.sharedMaterial = tempMat;

		if(Trail)
		{
			tempMat = UnityEngine.Object.Instantiate(Trail.sharedMaterial);
			Trail.sharedMaterial = tempMat;
		}
	}

	public virtual void Update()
	{
		ColorTween();
	}

	protected virtual void ColorTween()
	{
		if(!GameStateMachine.instance || GameStateMachine.instance.getstate() != GameState.Running)
			return;

		if(!_renderer || (_renderer && !_renderer.isVisible))
			return;

		bool psm = PlayerPrefsX.GetBool("Photosensitive Mode", false);

		// In normal mode the counter goes 0.2, 0.4, … and reaches 1 in about five frames, where
		// Lerp (which clamps t) returns the target; photosensitive mode's 0.005 steps take about
		// 200 frames.
		if(_currentColor != _targetColor)
		{
			if(psm)
				_colorCounter += 0.005f;
			else
				_colorCounter += 0.2f;

			_currentColor = Color.Lerp(_currentColor, _targetColor, _colorCounter);
		}
		else
		{
			_colorCounter = 0;

			// Int Range excludes 6, so cases 0–5 apply; every target has one channel at 1, one at
			// 0 and one random, with alpha 1.
			int indexRN = UnityEngine.Random.Range(0, 6);
			switch(indexRN)
			{
				case 0 :
					_targetColor = new Color(1.0f, UnityEngine.Random.Range(0.0f, 0.85f), 0.0f, 1.0f);
					break;
				case 1 :
					_targetColor = new Color(UnityEngine.Random.Range(0.0f, 0.85f), 1.0f, 0.0f, 1.0f);
					break;
				case 2 :
					_targetColor = new Color(1.0f, 0.0f, UnityEngine.Random.Range(0.0f, 0.85f), 1.0f);
					break;
				case 3 :
					_targetColor = new Color(UnityEngine.Random.Range(0.5f, 0.85f), 0.0f, 1.0f, 1.0f);
					break;
				case 4 :
					_targetColor = new Color(0.0f, 1.0f, UnityEngine.Random.Range(0.0f, 0.85f), 1.0f);
					break;

				default :
					_targetColor = new Color(0.0f, UnityEngine.Random.Range(0.5f, 0.85f), 1.0f, 1.0f);
					break;
			}

			// Photosensitive mode dims the target to a fifth, e.g. (1, 0.4, 0) becomes (0.2, 0.08,
			// 0).
			if(psm)
				_targetColor = new Color(_targetColor.r * 0.2f, _targetColor.g * 0.2f, _targetColor.b * 0.2f, 1.0f);
		}

		_renderer.sharedMaterial.SetColor("_TintColor", _currentColor);
		if(ColorLight)
			ColorLight.color = _currentColor;
		if(Trail)
			Trail.sharedMaterial.SetColor("_TintColor", _currentColor);
	}

	public virtual void OnDestroy()
	{
		if(_renderer)
			Destroy(_renderer.sharedMaterial);
		if(Trail)
			Destroy(Trail.sharedMaterial);

	}
}
