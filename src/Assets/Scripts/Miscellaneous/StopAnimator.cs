using UnityEngine;

public class StopAnimator : MonoBehaviour
{
    
    public virtual void Stop()
    {
        Animator animator = GetComponent(typeof(Animator)) as Animator;
        // Restarts the "Normal" state from its beginning, on the first layer that has that state.
        animator.Play("Normal", -1, 0.0f);
    }
    
}
