/*
 * First restart confirmation. Restart passes the wallet and config from the getWallet and
 * getConfig delegates, plus an empty reset action, to Restart2Popup.Show and then closes. Continue
 * only closes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace PrisaLin {
    public class Restart1Popup : BaseView, IPopupDependencies {

        [SerializeField]
        public Text text;

        /// <summary>
        /// Both delegates return null until a caller replaces them, so Restart passes null wallet
        /// and config by default.
        /// </summary>
        public Func<PlayerWallet> getWallet = () => { return null; };
        public Func<Configs> getConfig = () => { return null; };

        public void OnRestartClick() {
            Restart2Popup.Show(getWallet(), getConfig(), new System.Action(OnReset),
                               false);
            CloseView();
        }

        void OnReset() {
        }

        public void OnContinueClick() {
            CloseView();
        }

        public static void Show(Func<PlayerWallet> _getWallet, Func<Configs> _getConfig, bool insert) {
        }

        /// <summary>
        /// Keeps the windows manager in the base class's _PopupManager; the data context is not
        /// used.
        /// </summary>
        public void SetDependencies(IWindowsManager windowsManager, PopupDataContext context) {
            _PopupManager = windowsManager;
        }
    }
}
