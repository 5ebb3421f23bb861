using System;
using UnityEngine;
using InControl;

// Holds the game's input actions for every scene (from the intro on), and keeps the player's bindings in PlayerPrefs.
[Serializable]
public class ControlManager : MonoBehaviour
{
	public const string BINDINGS_KEY = "Bindings";

	[NonSerialized]
	public static ControlManager instance;

	public BlackIceCharacterActions actions;

	public virtual void Awake()
	{
		if (instance && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
		actions = BlackIceCharacterActions.CreateWithDefaultBindings();
		LoadBindings();
	}

	public virtual void LoadBindings()
	{
		string saved = PlayerPrefs.GetString(BINDINGS_KEY, string.Empty);
		if (!string.IsNullOrEmpty(saved))
			actions.Load(saved);
	}

	// A rebind listens to controller inputs only
	public virtual void ListenForControllerBindings()
	{
		actions.ListenOptions.IncludeControllers = true;
		actions.ListenOptions.IncludeKeys = false;
		actions.ListenOptions.IncludeMouseButtons = false;
	}

	// A rebind listens to keys and mouse buttons only
	public virtual void ListenForKeyboardAndMouseBindings()
	{
		actions.ListenOptions.IncludeControllers = false;
		actions.ListenOptions.IncludeKeys = true;
		actions.ListenOptions.IncludeMouseButtons = true;
	}

	public virtual void SaveBindings()
	{
		PlayerPrefs.SetString(BINDINGS_KEY, actions.Save());
		PlayerPrefs.Save();
	}

	public virtual void ResetAllBindings()
	{
		actions.Reset();
		SaveBindings();
	}
}
