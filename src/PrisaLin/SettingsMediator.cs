using UnityEngine;
using PrisaLin;
using Common;
using System.Collections.Generic;
using Facebook.Unity;

namespace PrisaLin {
    public class SettingsMediator : Window
    {
        const int MAX_VOLUME = 3;

        private ISettingsDlg _settingsPopup;


        private readonly Common.IResourcesManager _resourcesManager;
        private readonly IAdvertisement _advertisement;
        private readonly IWindowsManager _windowsManager;
        private readonly IPlayerData _playerData;
        private readonly IConfigs _configs;
        private readonly IPlayerWallet _playerWallet;
        private readonly IStatisticsManager _statisticsManager;
        private readonly IAchievements _achievements;
        private readonly IPlayerEventsListener _playerEventsListener;
        private readonly ISaveManager _saveManager;
        public readonly IFacebookController _facebookController;
        public readonly IBuildConfig _buildConfig;
        private readonly IPoolManager _poolManager;
        private readonly ICalculateIndexStar _calculateIndexStar;
        private readonly IModifiedMoneyByCrewMembers _valueModifier;
        private readonly IProcessOwner _processOwner;

        Color[] buttonColors = { Color.red, Color.yellow, Color.green };
        string[] buttonTextAddons = { "settings_state_off", "settings_state_med", "settings_state_max" };


        public SettingsMediator(LogicAtomWindow windowtype, IResourcesManager resourcesManager, IModifiedMoneyByCrewMembers valueModifier, IAdvertisement advertisement, IWindowsManager windowsManager, IPlayerData playerData, IConfigs configs, IProcessOwner processOwner, IPlayerWallet playerWallet, IStatisticsManager statisticsManager, IAchievements achievements, IPlayerEventsListener playerEventsListener, ISaveManager saveManager,
                                     IFacebookController facebookController, IBuildConfig buildConfig, IPoolManager poolManager, ICalculateIndexStar calculateIndexStar) {

            _resourcesManager = resourcesManager;
            _valueModifier = valueModifier;
            _advertisement = advertisement;
            _windowsManager = windowsManager;
            _playerData = playerData;
            _configs = configs;
            _processOwner = processOwner;
            _playerWallet = playerWallet;
            _statisticsManager = statisticsManager;
            _achievements = achievements;
            _playerEventsListener = playerEventsListener;
            _saveManager = saveManager;
            _facebookController = facebookController;
            _buildConfig = buildConfig;
            _poolManager = poolManager;
            _calculateIndexStar = calculateIndexStar;

            CreateView<SettingsDlg>(windowtype.ToString(), GuiLayer.POST, popup =>
            {
                _settingsPopup = popup;
                Initialize();
            });
        }



        public override bool IsModal {
            get {
                return true;
            }
        }

        public override LogicAtomWindow TypeWindow {
            get {
                return LogicAtomWindow.Settings;
            }
        }

        protected override IResourcesManager _ResourcesManager {
            get {
                return _resourcesManager;
            }
        }

        private void Initialize() {
            Binder<LogicAtomEnumSettingsPopup> binder = _poolManager.Create<Binder<LogicAtomEnumSettingsPopup>>();
            _settingsPopup.SetDependencies(binder);
            binder.BindAction(LogicAtomEnumSettingsPopup.Close, IsPossibleCloseWindow, OnCloseButtonClick);
            binder.BindAction(LogicAtomEnumSettingsPopup.Sound, (n, s, p) => true, OnSoundClick);
            binder.BindAction(LogicAtomEnumSettingsPopup.Music, (n, s, p) => true, OnMusicClick);
            binder.BindAction(LogicAtomEnumSettingsPopup.Notifications, (n, s, p) => true, OnNotificationClick);
            binder.BindAction(LogicAtomEnumSettingsPopup.AchieveMents, (n, s, p) => true, OnAchievementsClick);
            binder.BindAction(LogicAtomEnumSettingsPopup.LeaderBoard, (n, s, p) => true, OnLeaderBoardClick);
            binder.BindAction(LogicAtomEnumSettingsPopup.Profile, (n, s, p) => true, OnProfileClick);
            binder.BindAction(LogicAtomEnumSettingsPopup.RateUs, (n, s, p) => true, OnRateUsClick);
            binder.BindAction(LogicAtomEnumSettingsPopup.Facebook, (n, s, p) => true, OnFaceBookClick);
            InitVisualStateButtons();
            _settingsPopup.SetVersion(_buildConfig.Version);



        }


        private void InitVisualStateButtons() {

            UpdateSoundState();
            UpdateMusicState();
            UpdatenotificationState();
            _settingsPopup.SetStateToFacebook(FB.IsLoggedIn);

        }

        void UpdateSoundState() {

            int state = PlayerPrefs.GetInt("SOUND_FX_VOLUME", 1);

            _settingsPopup.SetColorToButtonSound(buttonColors[state]);
            _settingsPopup.SetTextToButtonSound(Localization.GetString("settings_wnd_fx") + Localization.GetString(buttonTextAddons[state]));

        }

        void UpdateMusicState() {

            int state = PlayerPrefs.GetInt("MUSIC_VOLUME", 1);

            _settingsPopup.SetColorToButtonMusic(buttonColors[state]);
            _settingsPopup.SetTextToButtonMusic(Localization.GetString("settings_wnd_music") + Localization.GetString(buttonTextAddons[state]));

        }

        void UpdatenotificationState() {

            int state = PlayerPrefs.GetInt("NOTIFICATIONS", 1);

            _settingsPopup.SetColorToNotificationButton(state == 0 ? Color.red : Color.green);
            string strState = state == 0 ? Localization.GetString("settings_state_off") : Localization.GetString("settings_state_on");
            _settingsPopup.SetTextToButtonNotification(Localization.GetString("settings_notification") + strState);
        }

        private bool IsPossibleCloseWindow(string elementName, string buttonName, System.Action<object[]> args) {
            return true;
        }

        private void OnCloseButtonClick() {
            _windowsManager.CloseWindow(this);
        }

        private void OnFaceBookClick() {
            UnityUtils.OnFacebook(_playerData, _facebookController, "menu", source => {
                _settingsPopup.SetStateToFacebook(FB.IsLoggedIn);
                UnityUtils.TrackEventFaceBook(_playerWallet.MoneyData, _playerData.SessionNumber.ToString(), _playerData.RestartNumber.ToString(), source, _playerData.FacebookID);
            });
        }

        private void OnRateUsClick() {
            var dic = new Dictionary<string, object> {
                                                        { "Name"            ,"rateus"                                           },
                                                        { "source"          ,"settings"                                          },
                                                        { "level_number"    ,_calculateIndexStar.Calculate().ToString()         },
                                                        { "app_version"     ,_buildConfig.Version                               },
                                                        { "session_number"  ,_playerData.SessionNumber.ToString()               },
                                                        { "restart_number"  ,_playerData.RestartNumber.ToString()               }
                                                    };

            AnalyticsComponent.TrackEvent("menu_page_opened", dic);

            string url = string.Empty;

#if UNITY_ANDROID
            url = "market://details?id=com.melteria.prisalin";
#else
        url = "itms-apps://itunes.apple.com/app/id1090819726?mt=8";
#endif
            Application.OpenURL(url);
        }

        private void OnProfileClick() {

            var dic = new Dictionary<string, object> {
                                                        { "Name",              "profile"                                           },
                                                        { "source",            "settings"                                          },
                                                        { "level_number",      _calculateIndexStar.Calculate().ToString()         },
                                                        { "app_version",       _buildConfig.Version                                },
                                                        { "session_number",    _playerData.SessionNumber.ToString()                },
                                                        { "restart_number",    _playerData.RestartNumber.ToString()                }
                                                    };

            AnalyticsComponent.TrackEvent("menu_page_opened", dic);

            _windowsManager.CloseWindow(this);
            _windowsManager.CreateWindow(LogicAtomWindow.ProfilePopup, true, null);
        }

        private void OnLeaderBoardClick() {

            _windowsManager.CloseWindow(this);

            _playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.open_leaderboard);
            GameCentrHandler.ShowLeaderBoard();

            var dic = new Dictionary<string, object> {
                                                        { "Name"            ,"leaderboard"                           },
                                                        { "source"          ,"settings"                              },
                                                        { "level_number"    ,_calculateIndexStar.Calculate().ToString()         },
                                                        { "app_version"     ,_buildConfig.Version                               },
                                                        { "session_number"  ,_playerData.SessionNumber.ToString()               },
                                                        { "restart_number"  ,_playerData.RestartNumber.ToString()               }
                                                    };
            AnalyticsComponent.TrackEvent("menu_page_opened", dic);
        }

        private void OnAchievementsClick() {

            var dic = new Dictionary<string, object> {
                                                        { "Name"            ,"achievements"                                           },
                                                        { "source"          ,"settings"                               },
                                                        { "level_number"    ,_calculateIndexStar.Calculate().ToString()         },
                                                        { "app_version"     ,_buildConfig.Version                               },
                                                        { "session_number"  ,_playerData.SessionNumber.ToString()               },
                                                        { "restart_number"  ,_playerData.RestartNumber.ToString()               }
                                                    };
            AnalyticsComponent.TrackEvent("menu_page_opened", dic);

            _playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.open_achievements);

            if (!_playerData.IsAuthGameCenter) {

                GameCentrHandler.Authenticate(_playerData, _saveManager, result =>
                {
                    GameCentrHandler.ShowAchievements();
                });

            } else {

                GameCentrHandler.ShowAchievements();

            }

            _windowsManager.CloseWindow(this);
            _windowsManager.CreateWindow(LogicAtomWindow.AchievementsListPopup, true, null);
        }

        private void OnNotificationClick() {

            int state = PlayerPrefs.GetInt("NOTIFICATIONS", 1);

            if (state == 0) {
                state = 1;
            } else {
                state = 0;
            }

            PlayerPrefs.SetInt("NOTIFICATIONS", state);
            PlayerPrefs.Save();

            UpdatenotificationState();

            NotificationsController.EnableNotifications(state == 1);

        }

        private void OnMusicClick() {

            int state = PlayerPrefs.GetInt("MUSIC_VOLUME", 1);

            ++state;

            if (state >= MAX_VOLUME) {
                state = 0;
            }

            PlayerPrefs.SetInt("MUSIC_VOLUME", state);
            PlayerPrefs.Save();
            UpdateMusicState();
            AudioManager.UpdateVolumes();

        }

        private void OnSoundClick() {

            int state = PlayerPrefs.GetInt("SOUND_FX_VOLUME", 1);

            ++state;

            if (state >= MAX_VOLUME) {
                state = 0;
            }

            PlayerPrefs.SetInt("SOUND_FX_VOLUME", state);
            PlayerPrefs.SetInt("SOUND_AMBIENCE_VOLUME", state);

            PlayerPrefs.Save();

            UpdateSoundState();
            AudioManager.UpdateVolumes();
        }
    }
}
