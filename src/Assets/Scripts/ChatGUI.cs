using System;
using System.Collections.Generic;
using UnityEngine;

// The chat log: lines sent to every player through an RPC on this object's PhotonView, shown on screen for a while.
// "Submit" opens the chat (GameState.Chat), the chat's input field sends its line with SubmitChat, "Cancel" closes it.
[Serializable]
public class ChatGUI : Photon.MonoBehaviour
{
	public const float SHOW_SECONDS = 10;
	public const int MAX_LINES = 8;

	[NonSerialized]
	public static ChatGUI instance;

	private List<string> _lines = new List<string>();
	private List<float> _times = new List<float>();

	public virtual void Awake()
	{
		instance = this;
	}

	public virtual void SendChatMessage(string message)
	{
		photonView.RPC("ReceiveChatMessage", PhotonTargets.All, message);
	}

	[RPC]
	public virtual void ReceiveChatMessage(string message)
	{
		Debug.Log("Chat: " + message);
		_lines.Add(message);
		_times.Add(Time.realtimeSinceStartup);
		if (_lines.Count > MAX_LINES)
		{
			_lines.RemoveAt(0);
			_times.RemoveAt(0);
		}
	}

	public virtual void Update()
	{
		if (!GameStateMachine.instance)
			return;
		GameState state = GameStateMachine.instance.getstate();
		if (state == GameState.Running && Input.GetButtonDown("Submit"))
			GameStateMachine.instance.setstate_chat();
		else if (state == GameState.Chat && Input.GetButtonDown("Cancel"))
			GameStateMachine.instance.setstate_running();
	}

	public virtual void SubmitChat(string text)
	{
		if (!string.IsNullOrEmpty(text))
			SendChatMessage(PhotonNetwork.player.name + ": " + text);
		if (GameStateMachine.instance && GameStateMachine.instance.getstate() == GameState.Chat)
			GameStateMachine.instance.setstate_running();
	}

	public virtual void OnGUI()
	{
		bool chatting = GameStateMachine.instance && GameStateMachine.instance.getstate() == GameState.Chat;
		float y = Screen.height - 60 - 20 * _lines.Count;
		for (int i = 0; i < _lines.Count; i++, y += 20)
		{
			if (chatting || Time.realtimeSinceStartup - _times[i] < SHOW_SECONDS)
				GUI.Label(new Rect(10, y, 600, 20), _lines[i]);
		}
	}
}
