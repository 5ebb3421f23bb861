using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// Opens one panel at a time: the open panel's GameObject is active and its Animator bool "Open" is true.
[Serializable]
public class PanelManager : MonoBehaviour
{
	private Animator _open;

	public virtual void OpenPanel(Animator anim)
	{
		if (_open == anim)
			return;
		anim.gameObject.SetActive(true);
		CloseCurrent();
		_open = anim;
		_open.SetBool("Open", true);
		if (EventSystem.current)
		{
			Component[] selectables = anim.GetComponentsInChildren(typeof(Selectable));
			EventSystem.current.SetSelectedGameObject(selectables.Length > 0 ? selectables[0].gameObject : null);
		}
	}

	public virtual void CloseCurrent()
	{
		if (_open == null)
			return;
		_open.SetBool("Open", false);
		_open.gameObject.SetActive(false);
		_open = null;
	}
}
