/*
 * View for a popup with three choice buttons. It sets the localized title and the button labels,
 * and hands each button to a binder as an event source so that a mediator can attach the actions.
 */
using Common;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace PrisaLin
{
    public class ChoicePopup : BaseView,IChoicePopup
    {
        public Button[] buttons;
        public Text _descriptionText;
        public Image image;

        public void SetButtonsText(List<string> buttonTexts)
        {
            // Labels are matched by index. Extra texts are ignored, and a button with no Text
            // child or beyond the list keeps its label.
            for (int i = 0; i < buttons.Length; i++)
            {
                Text textComp = buttons[i].GetComponentInChildren<Text>();
                if (textComp != null && i < buttonTexts.Count) 
                    textComp.text = buttonTexts[i];
            }
        }

       

        /// <summary>
        /// Needs at least three buttons. Array index 0, 1 and 2 map to Button_1, Button_2 and
        /// Button_3.
        /// </summary>
        public void SetDependencies(IBinder<LogicAtomEnumRedAlert> binder)
        {
            binder.BindSource(LogicAtomEnumRedAlert.Button_1, new ButtonEventSource(buttons[0]));
            binder.BindSource(LogicAtomEnumRedAlert.Button_2, new ButtonEventSource(buttons[1]));
            binder.BindSource(LogicAtomEnumRedAlert.Button_3, new ButtonEventSource(buttons[2]));
        }

        public void SetTitle(string text)
        {
            _descriptionText.text = Localization.GetString(text);
        }
    }
}
