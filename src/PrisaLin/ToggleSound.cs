/*
 * Toggle subclass that swaps optional child visual groups on enable, disable, press and release,
 * and raises its own PointerDown and PointerUp events. Each group reference is null-checked before
 * use. The checked and unchecked groups change only through SetVisualState, not automatically with
 * the toggle's value.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace PrisaLin
{
	public class ToggleSound : Toggle
	{
		public EventHandler PointerDown;
		public EventHandler PointerUp;

		[SerializeField]
		public Transform groupDisabled;
		[SerializeField]
		public Transform groupEnabled;
		[SerializeField]
		public Transform groupPressed;
		[SerializeField]
		public Transform checkedGroup;
		[SerializeField]
		public Transform unCheckedGroup;

		/// <summary>
		/// The base OnDisable is called, then the group visuals change here.
		/// </summary>
		protected override void OnDisable()
		{
			base.OnDisable();
			if (groupDisabled)
			{
				groupDisabled.gameObject.SetActive(true);
			}
			if (groupEnabled)
			{
				groupEnabled.gameObject.SetActive(false);
			}
		}

		protected override void OnEnable()
		{
			// Enabled visuals mirror OnDisable: the disabled group is hidden and the enabled group
			// is shown.
			base.OnEnable();
			if (groupDisabled)
			{
				groupDisabled.gameObject.SetActive(false);
			}
			if (groupEnabled)
			{
				groupEnabled.gameObject.SetActive(true);
			}
		}

		public override void OnPointerClick(PointerEventData eventData)
		{
			// Calls with null event data are dropped, so they never flip the toggle.
			if (eventData != null)
			{
				base.OnPointerClick(eventData);
			}
		}

		public override void OnSubmit(BaseEventData eventData)
		{
			if (eventData != null)
			{
				base.OnSubmit(eventData);
			}
		}

		public override void OnPointerDown(PointerEventData eventData)
		{
			// The pressed group is shown only between pointer down and pointer up.
			base.OnPointerDown(eventData);
			if (groupPressed)
			{
				groupPressed.gameObject.SetActive(true);
			}
			OnPointerDown();
		}

		public override void OnPointerUp(PointerEventData eventData)
		{
			base.OnPointerUp(eventData);
			if (groupPressed)
			{
				groupPressed.gameObject.SetActive(false);
			}
			OnPointerUp();
		}

		protected virtual void OnPointerDown()
		{
			// Copying to a local first means a handler removed between the check and the call
			// cannot cause a null reference.
			var temp = PointerDown;
			if (temp != null)
			{
				temp(this, new EventArgs());
			}
		}

		protected virtual void OnPointerUp()
		{
			var temp = PointerUp;
			if (temp != null)
			{
				temp(this, new EventArgs());
			}
		}

		void Awake()
		{
			// Forwards to the base Awake so the Selectable setup still runs.
			base.Awake();
		}

		public void SetVisualState(bool isCheck)
		{
			// For example, SetVisualState(true) shows checkedGroup and hides unCheckedGroup.
			if (checkedGroup)
			{
				checkedGroup.gameObject.SetActive(isCheck);
			}
			if (unCheckedGroup)
			{
				unCheckedGroup.gameObject.SetActive(!isCheck);
			}
		}
	}
}
