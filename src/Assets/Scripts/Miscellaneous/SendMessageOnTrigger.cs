/*
 * Any trigger entry sends FunctionToCall to ObjectToCallOn; a missing receiver raises no error.
 */
using UnityEngine;

public class SendMessageOnTrigger : MonoBehaviour
{
	public GameObject ObjectToCallOn;
	public string FunctionToCall;
	
	public virtual void OnTriggerEnter()
	{
		ObjectToCallOn.SendMessage(FunctionToCall, SendMessageOptions.DontRequireReceiver);
	}
}
