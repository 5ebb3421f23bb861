using UnityEngine;
using System;

[Serializable]
public class EnableChildIfGameState : MonoBehaviour 
{

	public Transform Child;
	
	public GameState State;
	
	// Use this for initialization
	public virtual void Start () 
	{
	
	}
	
	// Update is called once per frame
	public virtual void Update () 
	{
        // Checked every frame; with no state machine instance the child stays disabled.
        if (GameStateMachine.instance && GameStateMachine.instance.getstate() == State)
            Child.gameObject.SetActive(true);
        else
            Child.gameObject.SetActive(false);

	}
	
	public virtual void Main() {}
}
