/*
 * Runs the profile window: a name field with validation, four currency panels, a statistics block,
 * an avatar, a friends list area, and Facebook and mail binding states. SetDependencies must be
 * called before Unity runs Start, because Start reads player data and subscribes to its
 * UpdateOtherComponets event, which OnDestroy removes again. Button handlers either save the name
 * through the backend or close this window through the windows manager with _mediator and open
 * another popup. CheckName is the single name rule, shared by live editing and by Apply.
 */
using Common;
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Facebook.Unity;


namespace PrisaLin {
    public class ProfilePopup: BaseView {

        /// <summary>
        /// Its RectTransform size is used as the size of one friend row when the list area is
        /// sized.
        /// </summary>
        [SerializeField]
        FriendTemplate friendTemplate;

        [SerializeField]
        Text  placeHolder;

        /// <summary>
        /// Shows the name validation message; emptied on Start and whenever the typed name is
        /// valid.
        /// </summary>
        [SerializeField]
        private Text  errorHolder;
        [SerializeField]
        InputField input;
        [SerializeField]
        RawImage avatar;
        [SerializeField]
        Transform defaultAvatar;
        [SerializeField]
        CurrencyPanel softPanel;
        [SerializeField]
        CurrencyPanel hardPanel;
        [SerializeField]
        CurrencyPanel prestigePanel;
        [SerializeField]
        CurrencyPanel intelPanel;

        [SerializeField]
        Image facebookBindImg;

        [SerializeField]
        LocalizedText facebookBindText;

        [SerializeField]
        Image mailBindImg;

        [SerializeField]
        Text mailBindText;
        /// <summary>
        /// Container for friend rows, resized in InitFriends and then grown further in Start.
        /// </summary>
        [SerializeField]
        RectTransform expantGroup;

        [SerializeField]
        public ProfileStatistics statistics;

        IBackendService _backendService;
        IPlayerData _playerData;
        IPlayerEventsListener _playerEventsListener;
        IPlayerWallet _playerWallet;
        IFacebookController _facebookController;
        IResourcesManager _resourcesManager;
        IStatisticsManager _statisticsManager;
        ProfileMediator _mediator;

        IWindowsManager _windowsManager;
        ICalculateIndexStar _calculateIndexStar;

        public ProfilePopup() {

        }


        /// <summary>
        /// Stores every service and fills the statistics block once; the statistics labels are not
        /// refreshed anywhere else in this class.
        /// </summary>
        public void SetDependencies(IResourcesManager resourcesManager, IBackendService backendService, IPlayerData playerData, IPlayerEventsListener playerEventsListener, IPlayerWallet playerWallet, 
                                    IFacebookController facebookController, IStatisticsManager statisticsManager, ProfileMediator mediator, 
                                    IWindowsManager windowsManager, ICalculateIndexStar calculateIndexStar) {

            _playerData = playerData;
            _backendService = backendService;
            _playerEventsListener = playerEventsListener;
            _playerWallet = playerWallet;
            _resourcesManager = resourcesManager;
            _statisticsManager = statisticsManager;
            _mediator = mediator;
            _windowsManager = windowsManager;
            _facebookController = facebookController;
            _calculateIndexStar = calculateIndexStar;

            statistics.Init(_statisticsManager);
        }

        /// <summary>
        /// On a Facebook session, reads avatar.png from persistent storage and decodes it into a
        /// new texture. LoadImage resizes the texture to the image, so the 100x100 size is only a
        /// starting value. If the file is missing, only an error is logged and the avatar
        /// visibility is left as it was. Without a Facebook session, the default avatar is shown.
        /// </summary>
        public void SetAvatar() {
            if (FB.IsLoggedIn) {
                string path = Application.persistentDataPath + @"/avatar.png";
                if (File.Exists(path)) {
                    using (FileStream file = new FileStream(path,FileMode.Open)) {
                        byte[] bytes = new byte[file.Length];
                        file.Read(bytes,0, bytes.Length);
                        var texture = new Texture2D(100,100,TextureFormat.RGBA32,false);
                        texture.LoadImage(bytes, false);
                        texture.Apply(false);
                        Debug.LogError("AVA");
                        avatar.gameObject.SetActive(true);
                        avatar.texture = texture;
                        defaultAvatar.gameObject.SetActive(false);
                    }
                } else {
                    Debug.LogError("Error file not exist : " + path);
                }
            } else {
                defaultAvatar.gameObject.SetActive(true);
            }
        }

        private void UpdateOtherComponets(object sender, EventArgs e) {
            UpdateComponents();

        }

        /// <summary>
        /// Pushes _playerData.Money into each of the four panels; this runs at Start and on every
        /// UpdateOtherComponets event.
        /// </summary>
        void UpdateComponents() {
            softPanel.SetMoney(_playerData.Money);
            hardPanel.SetMoney(_playerData.Money);
            prestigePanel.SetMoney(_playerData.Money);
            intelPanel.SetMoney(_playerData.Money);
        }

        /// <summary>
        /// Pairs with the subscription in Start, so the player data event stops calling into a
        /// destroyed popup.
        /// </summary>
        private void OnDestroy() {
            _playerData.UpdateOtherComponets -= UpdateOtherComponets;
        }

        void Start() {

            _playerData.UpdateOtherComponets += UpdateOtherComponets;

            if(string.IsNullOrEmpty(_playerData.UserName)) {
                // A player with no stored name sees a hint with the bounds 1 and 128 filled into
                // the localized text; otherwise the stored name is loaded into the input field.
                placeHolder.text = Localization.GetString("profile_input_name").Replace("&value1", 1.ToString()).Replace("&value2", 128.ToString());
            } else {
                input.text = _playerData.UserName;
            }

            errorHolder.text = string.Empty;

            UpdateComponents();
            
            InitFriends();

            // Adds 100 to whatever height InitFriends set. For example, an 80-high template with 3
            // friends gives 240, and the final height is 340.
            expantGroup.sizeDelta = new Vector2(expantGroup.sizeDelta.x, expantGroup.sizeDelta.y + 100);
            Vector2 fTransform = ((RectTransform)friendTemplate.transform).sizeDelta;
            Debug.LogError(fTransform);
            Debug.LogError(((RectTransform)friendTemplate.transform).sizeDelta);
            UpdateButtonState();
            SetAvatar();
            
        }

        /// <summary>
        /// Sets the list area to the template's width and to its height times the friend count.
        /// With no friends, the size is left unchanged.
        /// </summary>
        void InitFriends() {

            var listFriends = FriendsManager.GetFriends();
            if (listFriends.Count > 0) {
                Vector2 fTransform2 = ((RectTransform)friendTemplate.transform).sizeDelta;
                Debug.LogError(fTransform2);
                expantGroup.sizeDelta = new Vector2(fTransform2.x, fTransform2.y * listFriends.Count);
            }
           
        }

        void UpdateButtonState() {
            facebookBindText.text = Localization.GetString(FB.IsLoggedIn ? "profile_remove_facebook" : "profile_add_facebook");
            facebookBindImg.enabled = FB.IsLoggedIn;
            // Mail counts as bound only when both the mail and the password differ from the empty
            // string; in that case the button shows the address instead of the add-email text.
            mailBindImg.enabled = _playerData.Mail != string.Empty && _playerData.Password != string.Empty;
            mailBindText.text = mailBindImg.enabled ? _playerData.Mail : Localization.GetString("profile_add_email");
        }

        public void OnNameChanged() {
            if (!CheckName(input.text)) {
                errorHolder.text = Localization.GetString("profile_name_error").Replace("&value1", 1.ToString()).Replace("&value2", 128.ToString());
            } else {
                errorHolder.text = string.Empty;
            }
        }

        /// <summary>
        /// Accepts lengths from 2 to 127: "A" fails, "Al" passes, and a 128-character name fails.
        /// </summary>
        bool CheckName(string name) {
            return name != null && name.Length > 1 && name.Length < 128;
        }

        public void OnCloseClick() {
            _windowsManager.CloseWindow(_mediator);
        }

        public void OnFacebookClick() {
            // Unity's overloaded equality makes a destroyed component compare equal to null, so
            // the callback skips UI updates if the popup was closed while Facebook login was in
            // progress.
            UnityUtils.OnFacebook(_playerData, _facebookController, "profile", source => {
                if(this != null) {
                    UpdateButtonState();
                    input.text = _playerData.UserName;
                    SetAvatar();
                    UnityUtils.TrackEventFaceBook(_playerWallet.MoneyData, _playerData.SessionNumber.ToString(), _playerData.RestartNumber.ToString(), source, _playerData.FacebookID);
                }
            });
        }


        /// <summary>
        /// With an initialized, logged-in Facebook session, requests taggable friends from the
        /// Graph API. Only on a reply with no error does it close this window and open the friends
        /// popup with the result dictionary. Otherwise it starts the same login flow as the
        /// Facebook button.
        /// </summary>
        public void OnFBFriendsClick() {
                if (FB.IsInitialized && FB.IsLoggedIn) {
                    FB.API("/me/taggable_friends", HttpMethod.GET, delegate (IGraphResult result) {
                        if (string.IsNullOrEmpty(result.Error)) {
                            _windowsManager.CloseWindow(_mediator);
                            FacebookFriendsPopup.Show(_windowsManager, _resourcesManager, _backendService, (Dictionary<string, object>)result.ResultDictionary);
                        }
                    }, null);
                } else {
                    OnFacebookClick();
                }
        }

        /// <summary>
        /// Closes this window before opening the mail popup, so both are never shown together.
        /// </summary>
        public void OnMailButtonClick() {
            _windowsManager.CloseWindow(_mediator);
            MailPopup.Show(_windowsManager, _playerEventsListener, _playerData, _backendService, _calculateIndexStar, _playerWallet, _resourcesManager);
        }

        /// <summary>
        /// Valid names are saved before closing; for an invalid name the error text is set and the
        /// window stays open.
        /// </summary>
        public void OnApplyClick() {

            if(CheckName(input.text)) {
                // The name is set on player data before Save, so the saved state includes it.
                _playerData.UserName = input.text;
                _backendService.Save(true, false);
                CloseView();
            } else {
                OnNameChanged();
                return;
            }

            _windowsManager.CloseWindow(_mediator);

        }

        public void OnFriendsClick() {
        }

        public void OnMailChanged() {

        }
    }
}
