using UnityEngine;

// Hands this trigger's OnTriggerEnter to a callback held elsewhere (a dodgeball's damage and pickup triggers)
[System.Serializable]
public class PassOnTriggerEnter : MonoBehaviour
{
	protected Boo.Lang.ICallable _pointer;

	public virtual void SetPointer(Boo.Lang.ICallable pointer)
	{
		_pointer = pointer;
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (_pointer != null)
			_pointer.Call(new object[] { other });
	}
}
