/*
 * Second restart confirmation. Restart invokes resetAction and then closes, and Continue only
 * closes. resetAction is a no-op unless replaced, and SetDependencies keeps the windows manager in
 * the base's _PopupManager.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace PrisaLin {
    public class Restart2Popup : BaseView, IPopupDependencies {

        [SerializeField]
        public Text text;

        [SerializeField]
        public Text text_1;

        [SerializeField]
        public Text text_2;

        [SerializeField]
        public Text text_3;

        Action resetAction = () => { return; };

        public void OnRestartClick() {
            resetAction();
            CloseView();
        }

        public void OnContinueClick() {
            CloseView();
        }

        public static void Show(PlayerWallet wallet, Configs config, Action reset, bool insert) {
        }

        public void SetDependencies(IWindowsManager windowsManager, PopupDataContext context) {
            _PopupManager = windowsManager;
        }
    }

}
