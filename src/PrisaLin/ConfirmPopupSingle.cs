/*
 * View for the single-reward confirm popup: it binds the yes button to the show-double action and
 * the no button to cancel, and shows a localized description plus reward text and icon.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;

namespace PrisaLin
{
	public class ConfirmPopupSingle : BaseView, IConfirmPopupSingle
	{
		[SerializeField]
		LocalizedText textReward;
		[SerializeField]
		Image icoReward;
		[SerializeField]
		Button waitVideo;
		[SerializeField]
		public Text textDescSingle;
		[SerializeField]
		public Button buttonYes;
		[SerializeField]
		public Button buttonNo;

		public void SetDependencies(IBinder<LogicAtomEnumConfirm> binder)
		{
			binder.BindSource(LogicAtomEnumConfirm.ButtonShowDouble, new ButtonEventSource(buttonYes));
			binder.BindSource(LogicAtomEnumConfirm.ButtonCancel, new ButtonEventSource(buttonNo));
		}

		public void SetDescription(string description)
		{
			// The description arrives as a localization key and is resolved here.
			textDescSingle.text = Localization.GetString(description);
		}

		public void SetReward(string text, Sprite sprite)
		{
			textReward.text = text;
			icoReward.sprite = sprite;
		}
	}
}
