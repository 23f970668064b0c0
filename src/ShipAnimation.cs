/*
 * Drives the hyper_jump trigger and the enabled state of this object's Animator. Once SetAnimator
 * supplies a second Animator, it drives that one in step too.
 */
using UnityEngine;
using PrisaLin;

public class ShipAnimation : MonoBehaviour {

	private Animator animator;
	private Animator idleAnimator;

	void Awake()
	{
		animator = GetComponent<Animator>();
	}

	public void StopAnimation()
	{		
		// Clearing a trigger that has not been consumed yet keeps it from firing once
		// StartAnimation enables the animator again.
		animator.ResetTrigger("hyper_jump");
		animator.enabled = false;
		if(idleAnimator)
		{
			idleAnimator.ResetTrigger("hyper_jump");
			idleAnimator.enabled = false;
		}
	}


	public void StartAnimation()
	{		
		animator.enabled = true;
		if(idleAnimator)
		{
			idleAnimator.enabled = true;
		}

	}

	public void PlayHyperJump()
	{		
		animator.SetTrigger("hyper_jump");
		if(idleAnimator)
		{
			idleAnimator.SetTrigger("hyper_jump");
		}
	}

	internal void SetAnimator (Animator _animator)
	{
		idleAnimator = _animator;
	}
}
