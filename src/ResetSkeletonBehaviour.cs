/*
 * Animator state behaviour that, on entering its state, either raises OnStateEnterEvent or, when
 * nothing subscribes, calls OnResetSkeletonStateEnter on a CharacterAnimationController found on
 * the animator's GameObject.
 */
using System;
using UnityEngine;

public class ResetSkeletonBehaviour : StateMachineBehaviour
{

    private EatMe.Character.CharacterAnimationController animationController;

    //Action invoked whenever OnStateEnter is called
    public event Action OnStateEnterEvent;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

        base.OnStateEnter(animator, stateInfo, layerIndex);
        if (OnStateEnterEvent != null)
        {
            OnStateEnterEvent();
        }
        else if (animator != null)
        {
            if (animationController == null)
            {
                // The lookup result is cached after the first success; while no controller is
                // found, the lookup repeats on each state enter.
                animationController = animator.GetComponent<EatMe.Character.CharacterAnimationController>();
            }
            if (animationController != null)
            {
                animationController.OnResetSkeletonStateEnter();
            }
        }
    }
}
