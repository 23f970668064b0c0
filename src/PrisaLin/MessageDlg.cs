/*
 * MonoBehaviour with a public Text and Button; SetText copies a string into the label, and
 * closeAction defaults to a delegate that does nothing.
 */
namespace PrisaLin
{
	using UnityEngine;
	using UnityEngine.UI;
	using System;

	public class MessageDlg : MonoBehaviour
	{
		public Text text;
		public Button button;

		public Action closeAction = () => {};
		
		public void SetCloseAction(Action onCloseAction) 
		{
			button.onClick.AddListener(() => {
			});
		}
		
		public void SetText(string newText) 
		{
			text.text = newText;
		}
	}
}
