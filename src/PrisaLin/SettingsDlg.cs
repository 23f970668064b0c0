/*
 * Settings window view. It holds the serialized buttons and labels and exposes setters through
 * which a controller shows the sound, music, notification and Facebook states and the build
 * version. The view keeps no settings state of its own; every displayed value comes in through
 * these setters. SetDependencies registers the nine buttons with a binder as event sources keyed
 * by LogicAtomEnumSettingsPopup. What each click does is bound on the binder by key elsewhere, so
 * clicks reach no handler until SetDependencies has run.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;

namespace PrisaLin {
    public class SettingsDlg : BaseView, ISettingsDlg {

        [SerializeField]
        private Button _facebookButton;
        [SerializeField]
        private Button _notificationsButton;
        [SerializeField]
        private Button _closeButton;
        [SerializeField]
        private Button _soundButton;
        [SerializeField]
        private Button _musicButton;
        [SerializeField]
        private Button _achievementsButton;
        [SerializeField]
        private Button _leaderBoardButton;
        [SerializeField]
        private Button _rateButton;
        [SerializeField]
        private Button _profileButton;

        //Text On Button area
        [SerializeField]
        private Text _soundButtonText;
        [SerializeField]
        private Text _musicButtonText;
        [SerializeField]
        private Text _notificationsButtonText;
        [SerializeField]
        private Text _facebookButtonText;
        [SerializeField]
        private Text _achievementsButtonText;
        [SerializeField]
        private Text _leaderBoardButtonText;
        [SerializeField]
        private Text _rateButtonText;
        [SerializeField]
        private Text _profileButtonText;

        /// <summary>
        /// Hidden by setting its alpha to zero rather than by disabling it, so the image stays in
        /// the layout.
        /// </summary>
        [SerializeField]
        private Image _facebookCheckImg;

        /// <summary>
        /// Receives the build version string through SetVersion.
        /// </summary>
        [SerializeField]
        private Text _version;

        /// <summary>
        /// Only the click sources are registered here. Each ButtonEventSource wraps one button
        /// under its key, and the binder's actions for the same keys decide what happens on click.
        /// </summary>
        public void SetDependencies(IBinder<LogicAtomEnumSettingsPopup> binder) {
            binder.BindSource(LogicAtomEnumSettingsPopup.Close, new ButtonEventSource(_closeButton));
            binder.BindSource(LogicAtomEnumSettingsPopup.Sound, new ButtonEventSource(_soundButton));
            binder.BindSource(LogicAtomEnumSettingsPopup.Music, new ButtonEventSource(_musicButton));
            binder.BindSource(LogicAtomEnumSettingsPopup.Notifications, new ButtonEventSource(_notificationsButton));
            binder.BindSource(LogicAtomEnumSettingsPopup.AchieveMents, new ButtonEventSource(_achievementsButton));
            binder.BindSource(LogicAtomEnumSettingsPopup.LeaderBoard, new ButtonEventSource(_leaderBoardButton));
            binder.BindSource(LogicAtomEnumSettingsPopup.Profile, new ButtonEventSource(_profileButton));
            binder.BindSource(LogicAtomEnumSettingsPopup.RateUs, new ButtonEventSource(_rateButton));
            binder.BindSource(LogicAtomEnumSettingsPopup.Facebook, new ButtonEventSource(_facebookButton));


        }

        public void SetVersion(string version) {
            _version.text = version;
        }
        /// <summary>
        /// Colors the Image component on the sound button's own GameObject, not on a child.
        /// </summary>
        public void SetColorToButtonSound(Color color) {
            _soundButton.GetComponent<Image>().color = color;
        }

        public void SetColorToButtonMusic(Color color) {
            _musicButton.GetComponent<Image>().color = color;
        }

        /// <summary>
        /// Writes the label exactly as given; the caller builds the full localized text, prefix and
        /// state included.
        /// </summary>
        public void SetTextToButtonSound(string text) {
            _soundButtonText.text = text;
        }
        public void SetColorToNotificationButton(Color color) {
            _notificationsButton.GetComponent<Image>().color = color;
        }

        public void SetTextToButtonMusic(string text) {
            _musicButtonText.text = text;
        }

        public void SetTextToButtonNotification(string text) {
            _notificationsButtonText.text = text;
        }

        /// <summary>
        /// When logged in, the check image is opaque white and the label reads the localized "on".
        /// Otherwise the image is fully transparent and the label reads "off".
        /// </summary>
        public void SetStateToFacebook(bool isLogged) {
            _facebookCheckImg.color = isLogged ? Color.white : new Color(0f, 0f, 0f, 0f);
            _facebookButtonText.text = isLogged ? Localization.GetString("settings_state_on") : Localization.GetString("settings_state_off");
        }
    }
}
