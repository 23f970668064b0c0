/*
 * Closes a window by firing its animator trigger and runs the callback after time_close_wnd
 * seconds.
 */
using System;
using UnityEngine;

public class WindowAnimation : MonoBehaviour
{
	private AnimationState state;

	private Animator controller;

	private float time_close_wnd;

	private Action Done = delegate()
	{
	};

	private void Awake()
	{
	}

	public void CloseWindow(Action calback)
	{
		if (this.controller)
		{
			this.controller.SetTrigger("Popup_Close_trigger");
		}
		this.state = AnimationState.close;
		this.Done = calback;
		base.enabled = true;
		// Done is read when the wait ends, so a later call swaps the callback for waits still
		// pending.
		UtilsMono.Wait<int>(this.time_close_wnd, delegate(int p)
		{
			this.Done();
		}, 0);
	}
}
