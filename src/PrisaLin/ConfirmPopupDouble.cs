/*
 * View for the doubled-reward popup: SetDependencies registers its one button with the mediator's
 * binder under the Button key, and SetReward fills the reward text and icon.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;

namespace PrisaLin
{
	public class ConfirmPopupDouble : BaseView, IConfirmPopupDouble
	{
		[SerializeField]
		Text doubleRewardText;
		[SerializeField]
		Image icoReward;
		[SerializeField]
		Button button;

		public void SetDependencies(IBinder<LogicAtomEnumDoublePopup> binder)
		{
			binder.BindSource(LogicAtomEnumDoublePopup.Button, new ButtonEventSource(button));
		}

		public void SetReward(string text, Sprite sprite)
		{
			doubleRewardText.text = text;
			icoReward.sprite = sprite;
		}
	}
}
