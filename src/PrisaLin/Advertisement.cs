/*
 * Connects the AdHandler singleton to game state. It shows or hides the banner as the
 * advertisement boost process starts and ends, and keeps the ad button enabled only while that
 * boost is inactive. It counts interstitials available to show, and stores whether the player
 * keeps the banner. Initialize must run first: it binds the ad button, subscribes to AdHandler
 * events and starts ad initialization. After a successful init, ShowBanner takes effect and the
 * first interstitial is requested. Handler events are re-raised as this class's own events for
 * other systems.
 */
namespace PrisaLin
{
    using System;
    using Common;
    using UnityEngine;

    public class Advertisement : IAdvertisement
    {
        /// <summary>
        /// PlayerPrefs key marking that ads have initialized successfully at least once on this
        /// device.
        /// </summary>
        private const string KEY_AD = "ADVERTISEMENT";

        private readonly IPlayerData _playerData;
        private readonly ISaveManager _saveManager;
        private readonly IProcessOwner _processOwner;
        private readonly IBoostsOwner _boostsOwner;
        private readonly IWindowsManager _windowsManager;
        private readonly IConfigs _configs;
        private readonly IBuildConfig _buildConfig;
        private readonly IPoolManager _poolManager;
        private IAdButtonHolder _adButtonHolder;

        private bool _isInited;
        private bool _leaveBanner;
        /// <summary>
        /// Interstitials believed available; it starts at 1, drops on each ShowFullScreen and rises
        /// on each cached interstitial, so it can go negative when shows outpace caching.
        /// </summary>
        private int counter = 1;

        public Advertisement(IPlayerData playerData, ISaveManager saveManager,
            IProcessOwner processOwner, IBoostsOwner boostsOwner, IWindowsManager windowsManager, IConfigs configs, IBuildConfig buildConfig, IPoolManager poolManager)
        {
            _playerData = playerData;
            _playerData.PlayerChanged += OnPlayerChanged;

            _saveManager = saveManager;
            _saveManager.BeforeSaving += OnBeforeSaving;

            _processOwner = processOwner;
            _processOwner.RemoveBoostAdvertisement += OnRemoveBoostAdvertisement;
            _processOwner.AddBoostAdvertisement += OnAddBoostAdvertisement;

            _boostsOwner = boostsOwner;

            _windowsManager = windowsManager;

            _configs = configs;
            _buildConfig = buildConfig;
            _poolManager = poolManager;
        }

        public event EventHandler<EventArgsGeneric<bool>> AdInitCompleteEvent;
        public event EventHandler<EventArgsGeneric<AdHandler.AdType, AdHandler.AdEventType>> AdEventActionEvent;
        public event EventHandler RewardVideoCompleteEvent;
        public event EventHandler BannerChanged;
        public event EventHandler BannerClicked;
        public event EventHandler FullScreenAdShow;
        public event EventHandler CloseFullScreenAd;
        public event EventHandler Reset;

        public void Initialize()
        {
            InitAdButton();

            SingletonMonoBehaviour<AdHandler>.Instance.AdEventAction += OnAdEventAction;
            SingletonMonoBehaviour<AdHandler>.Instance.AdInitComplete += OnAdInitComplete;

            SingletonMonoBehaviour<AdHandler>.Instance.FlurryApiID = "YOUR_FLURRY_API_KEY";
            SingletonMonoBehaviour<AdHandler>.Instance.ShortName = "prisalin";
            SingletonMonoBehaviour<AdHandler>.Instance.Orientation = AdHandler.InitOrientation.PORTRAIT_DOWN_FULL;
            SingletonMonoBehaviour<AdHandler>.Instance.InitAds();
        }

        private void InitAdButton()
        {
            // The ad button is optional; with none in the scene, every later button update is
            // skipped.
            _adButtonHolder = GameObject.FindObjectOfType<AdButtonHolder>();
            if (_adButtonHolder != null)
            {
                Binder<LogicAtomEnumAdButton> binder = _poolManager.Create<Binder<LogicAtomEnumAdButton>>();
                _adButtonHolder.SetDependencies(binder);
                // The button click goes through only while IsPossibleClickAdButton allows it.
                binder.BindAction(LogicAtomEnumAdButton.AdButton, IsPossibleClickAdButton, OnClickAdButton);
            }
        }

        private bool IsPossibleClickAdButton(string elementName, string buttonName, Action<object[]> getParametrs)
        {
            // The button is clickable only while the advertisement boost is not running.
            return !_processOwner.IsActiveBoostAdvertisement;
        }

        private void OnClickAdButton()
        {
            // Starts the advertisement boost process and disables the button right away.
            _processOwner.AddProcess(_configs.BoostAdsPanel, false);
            UpdateButtonBanner(false);
        }

        private void UpdateButtonBanner(bool isOn)
        {
            if (_adButtonHolder != null)
            {
                _adButtonHolder.IsOn = isOn;
                if (isOn)
                {
                    _adButtonHolder.EnableButton();
                }
                else
                {
                    _adButtonHolder.DisableButton();
                }
            }
        }

        private void OnRemoveBoostAdvertisement(object sender, EventArgs e)
        {
            // Banner and button swap states: the banner is hidden and the button is enabled once
            // the boost ends.
            ShowBanner(false);
            UpdateButtonBanner(true);
        }

        private void OnAddBoostAdvertisement(object sender, EventArgs e)
        {
            // While the boost runs, the banner shows and the button stays disabled.
            ShowBanner(true);
            UpdateButtonBanner(false);
        }

        protected virtual void OnReset()
        {
            EventHandler handler = Reset;
            if (handler != null)
            {
                handler(this, HelpersUtils.EmptyEventArgs);
            }
        }

        private void LoadFullScreenAd()
        {
            SingletonMonoBehaviour<AdHandler>.Instance.LoadFullScreenAd(AdHandler.AdType.Interstitial, 10000);
        }

        private void OnAdEventAction(AdHandler.AdType type, AdHandler.AdEventType eventType)
        {
            if (AdEventActionEvent != null)
            {
                // Every handler event is forwarded first; the banner-specific events below are
                // raised in addition.
                AdEventActionEvent(this, new EventArgsGeneric<AdHandler.AdType, AdHandler.AdEventType>(type, eventType));
            }

            if (type != AdHandler.AdType.Banner)
            {
                Debug.LogError("######  EVENT " + type + " " + eventType);
            }

            if (type == AdHandler.AdType.Banner)
            {
                if (eventType == AdHandler.AdEventType.Clicked)
                {
                    if (BannerClicked != null)
                    {
                        BannerClicked(this, HelpersUtils.EmptyEventArgs);
                    }
                }

                if (eventType == AdHandler.AdEventType.Showed)
                {
                    if (BannerChanged != null)
                    {
                        BannerChanged(this, HelpersUtils.EmptyEventArgs);
                    }
                }
            }

            if (type == AdHandler.AdType.Interstitial && eventType == AdHandler.AdEventType.Cached)
            {
                // A newly cached interstitial adds one to the available count read by
                // IsCachedInterestial.
                counter++;
            }
        }

        // Ad Init complete is returned. See the result value to check if it returned successfully.
        private void OnAdInitComplete(bool result)
        {
            if (result)
            {
                LoadFullScreenAd();
                // On the first successful init on a device, the advertisement boost is started and
                // the banner shown. The key is then stored so later inits only sync banner
                // visibility with the boost state.
                if (!PlayerPrefs.HasKey(KEY_AD))
                {
                    _processOwner.AddProcess(_configs.BoostAdsPanel, false);
                    SingletonMonoBehaviour<AdHandler>.Instance.SetBannerVisibility(true);
                    PlayerPrefs.SetInt(KEY_AD, 1);
                    PlayerPrefs.Save();
                }
                else
                {
                    SingletonMonoBehaviour<AdHandler>.Instance.SetBannerVisibility(_processOwner.IsActiveBoostAdvertisement);
                }

                // Set only on success, so ShowBanner stays inert after a failed init.
                _isInited = true;
            }

            if (AdInitCompleteEvent != null)
            {
                // Subscribers are told the result even when init failed.
                AdInitCompleteEvent(this, new EventArgsGeneric<bool>(result));
            }
        }

        private void OnRewardVideoComplete()
        {
            if (RewardVideoCompleteEvent != null)
            {
                RewardVideoCompleteEvent(this, HelpersUtils.EmptyEventArgs);
            }
        }

        private void OnBeforeSaving(object sender, EventArgs e)
        {
            Save(_playerData);
        }

        private void OnPlayerChanged(object sender, EventArgs e)
        {
            // Reloads the keep-banner flag from the new player's data and applies it at once.
            _leaveBanner = _playerData.LeaveBanner;

            UpdateVisibility();
        }

        private void OnInterstitialCached()
        {
            counter++;
        }

        public bool IsCachedInterestial
        {
            get
            {
                return counter > 0;
            }
        }

        private void Save(IPlayerData playerData)
        {
            playerData.LeaveBanner = _leaveBanner;
        }

        public bool IsBanner()
        {
            return _leaveBanner;
        }

        private void UpdateVisibility()
        {
            if (!_leaveBanner)
            {
                // Turning the banner off also raises Reset for listeners. This path calls the
                // handler directly, whether or not init has completed.
                SingletonMonoBehaviour<AdHandler>.Instance.SetBannerVisibility(false);
                OnReset();
            }
            else
            {
                SingletonMonoBehaviour<AdHandler>.Instance.SetBannerVisibility(true);
            }
        }

        public void LeaveBanner(bool leave)
        {
            _leaveBanner = leave;

            UpdateVisibility();
        }

        private void OnTrackEventFullScreenAd()
        {
            EventHandler handler = FullScreenAdShow;
            if (handler != null)
            {
                handler(this, HelpersUtils.EmptyEventArgs);
            }
        }

        public void ShowFullScreen()
        {
            // The available count drops before showing; the next interstitial is requested two
            // seconds later, and the show is reported through FullScreenAdShow.
            counter--;
            SingletonMonoBehaviour<AdHandler>.Instance.ShowFullScreenAd(AdHandler.AdType.Interstitial);

            // заранее запрашивает следующий Interstitial
            UtilsMono.Wait(2f, delegate (int p2)
            {
                LoadFullScreenAd();
            });

            OnTrackEventFullScreenAd();
        }

        public void ShowBanner(bool isVisible)
        {
            // Ignored until ad init has succeeded.
            if (_isInited)
            {
                SingletonMonoBehaviour<AdHandler>.Instance.SetBannerVisibility(isVisible);
            }
        }

        public void ShowDouble()
        {
            // Draws a random boost from the ad reward pool; null means nothing could be drawn.
            BoostData firstBoost = _configs.GetRandomBoost(_configs.RewardsAd);

            var boosts = _boostsOwner.GetBoosts();
            var isExist = false;
            foreach( var b in boosts)
            {
                // If the player already owns the drawn boost, a copy of it is turned into an
                // instant soft-currency reward at coefficient 10.
                if(firstBoost != null && b.name == firstBoost.name)
                {
                    isExist = true;
                    break;
                }
            }
            if (isExist)
            {
                firstBoost = firstBoost.GetClone();
                firstBoost.type = ValueType.InstantSc.ToString();
                firstBoost.coef = 10;
            }

            if (firstBoost != null)
            {
                // The double-reward popup opens only when a boost was drawn; otherwise only an
                // error is logged.
                _windowsManager.CreateWindow(LogicAtomWindow.AdvertisementsPopupDouble, true);
            }
            else
            {
                Debug.LogError(" AdvertisementsPopupDouble Boost == null");
            }
        }
    }
}
