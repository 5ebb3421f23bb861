/*
 * An empty MonoBehaviour whose constructor and Main do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class MainMenuGUI : MonoBehaviour
{
	public MainMenuGUI()
	{
	}

	public virtual void Main()
	{
	}
}
