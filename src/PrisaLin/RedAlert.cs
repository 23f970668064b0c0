/*
 * Drives the periodic red alert. A repeating timer fires first after FirstRedAlertInterval and
 * then every RedAlertInterval. When no boss combat, tutorial block or modal window stands in the
 * way, it stops, loads and shows a lights effect with a sound, and waits for a click on it. The
 * click removes the effect and opens a choice popup for the next configured event in rotation.
 * OnSelect then rolls against the success chance and a weighted boost table, and shows either the
 * variant's bad text or a confirm popup with the prize.
 */
using System;
using System.Collections.Generic;
using Common;
using UnityEngine;

namespace PrisaLin
{
    public class RedAlert : IRedAlert
    {
        private const string NAME_EFFECT = "red_alert_lights";

        private readonly IInputManager _inputManager;
        private readonly IAdvertisement _advertisement;
        private readonly IProcessOwner _processOwner;
        private readonly IConfigs _configs;
        private readonly IPlayerData _playerData;
        private readonly IWindowsManager _popupsManager;
        private readonly IModifiedMoneyByCrewMembers _valueModifier;
        private readonly Common.IResourcesManager _resourcesManager;
        private readonly ITimersManager _timerManager;
        private readonly IBossBattle _bossBattle;
        private readonly ITutorial _tutorial;
        private readonly ICalculateIndexStar _calculateIndexStar;

        /// <summary>
        /// Button captions of the current event's variants, in variant order; the list is rebuilt
        /// for each new event.
        /// </summary>
        private List<string> buttonTexts;
        private EventData _event;
        private GameObject _effect;
        private Timer _timerRedAlert;

        public RedAlert(IInputManager inputManager,
                       IAdvertisement advertisement,
                       IProcessOwner processOwner,
                       IConfigs configs,
                       IPlayerData playerData,
                       IModifiedMoneyByCrewMembers valueModifier,
                       IWindowsManager popupsManager, 
                       Common.IResourcesManager resourcesManager,
                       ITimersManager timerManager,
                       IBossBattle bossBattle,
                       ITutorial tutorial,
                       ICalculateIndexStar calculateIndexStar)
        {
            _inputManager = inputManager;
            _advertisement = advertisement;
            _processOwner = processOwner;
            _configs = configs;
            _playerData = playerData;
            _popupsManager = popupsManager;
            _valueModifier = valueModifier;
            _resourcesManager = resourcesManager;
            _timerManager = timerManager;
            _bossBattle = bossBattle;
            _tutorial = tutorial;
            _calculateIndexStar = calculateIndexStar;

            Initialize();
        }


        private void Initialize()
        {
            _timerRedAlert = new Timer(_configs.FirstRedAlertInterval, TimerType.RedAlert);
            _timerRedAlert.AutoReset = true;
            _timerRedAlert.Elapsed += OnRedAlertInterval;
            _timerRedAlert.Start();
            _timerManager.AddTimer(_timerRedAlert);

            _popupsManager.BeforeCloseWindow += OnBeforeCloseWindow;
        }


        private void OnBeforeCloseWindow(object sender, EventArgsGeneric<IWindow> e)
        {
            // Closing either confirm popup restarts the timer that was stopped when the alert
            // appeared.
            if (e.SomeObject.TypeWindow == LogicAtomWindow.ConfirmPopupDouble ||
                e.SomeObject.TypeWindow == LogicAtomWindow.ConfirmPopupSingle)
            {
                _timerRedAlert.Start();
            }
        }


        private bool IsPossibleRedAlertEvent()
        {
            var isPossibleRedAlert = false;

            // All three conditions must hold: no boss combat, the tutorial allows it, and no modal
            // window is open.
            isPossibleRedAlert = _bossBattle.IsCombat == false && _tutorial.IsPossibleRedAlertEvent() &&
                                 _popupsManager.IsActiveModal() == false;

            return isPossibleRedAlert;
        }


        private void OnRedAlertInterval(object sender, EventArgsGeneric<float> e)
        {
            Debug.Log("RA OnRedAlertInterval");
            // Every tick sets the regular interval, whether or not an alert is shown, so only the
            // first wait uses FirstRedAlertInterval.
            _timerRedAlert.Interval = _configs.RedAlertInterval;
            if (IsPossibleRedAlertEvent())
            {
                // The timer stays stopped while the alert is on screen. It restarts on a blocked
                // click, in OnSelect, or when a confirm popup closes.
                _timerRedAlert.Stop();
                CreateEffect();
            }
        }

        private void CreateEffect()
        {
            _resourcesManager.GetResource(NAME_EFFECT, resource =>
			{
                // The resource arrives as a WWW whose asset bundle holds the effect prefab.
                // Unload(false) frees the bundle but keeps the loaded prefab for instantiation.
                var response = (WWW)resource;
				var redAlertLights = response.assetBundle.LoadAsset<GameObject>(NAME_EFFECT);
                response.assetBundle.Unload(false);
				_effect = UnityUtils.InstantiateWindow(redAlertLights, GuiLayer.POST);
                AudioManager.PlayRedAlert(Resources.Load<AudioClip>(ResourcesConfig.GetPath("env_red_alert")));
				WaitClickByScren();
			});
        }


        private void WaitClickByScren()
        {
            // The instantiated effect must carry an IRedAlertHandler component; its ClickButton
            // event triggers OnClickScreen.
            var redAlertLight = _effect.GetComponent<IRedAlertHandler>();
            redAlertLight.ClickButton += OnClickScreen;
        }

        void OnClickScreen(object sender, EventArgs e)
        {
            AudioManager.PlayRedAlert(null);
            _inputManager.ClickScreen -= OnClickScreen;
            UnityUtils.Destroy(_effect);

            // If a modal opened or combat started while the alert was up, no event is created and
            // the timer simply restarts.
            if (_popupsManager.IsActiveModal() || _bossBattle.IsCombat)
            {
                _timerRedAlert.Start(); 
                return;
            }

            CreateEvents();
        }

        private void CreateEvents()
        {
            _event = getEventFunction();
            buttonTexts = new List<string>();
            for (var i = 0; i < _event.variants.Count; i++)
            {
                buttonTexts.Add(_event.variants[i].buttonText);
            }
            CreateWindow();
        }

        private void CreateWindow()
        {
            // During boss combat no popup is created, so the event chosen in CreateEvents gets no
            // window.
            if(_bossBattle.IsCombat == false)
            _popupsManager.CreateWindow(LogicAtomWindow.ChoicePopup, true, wnd => { });
        }

        public string GetWindowTitle()
        {
            if (_event != null)
                return _event.name;

            // Throws until CreateEvents has chosen an event.
            throw new UnityException(" redAlert _event == null ");
        }

        public void OnSelect(int idx)
        {
            this._timerRedAlert.Start();
            AudioManager.PlayAmbience(null);

            // Only the upper bound is checked; a negative index fails in the list indexer instead.
            if (idx >= _event.variants.Count)
            {
                throw new UnityException("idx >= _event.variants.Count");
            }

            EventVariantForPlayer variant = _event.variants[idx];

            // A roll above RedAlertSuccessChance fails. For example, a chance of 0.7 fails on
            // about 30% of rolls and shows the variant's bad text.
            var sucessProbility = UnityEngine.Random.Range(0f, 1f);
            if (sucessProbility > getSuccessChance())
            {
                _popupsManager.CreateWindow(LogicAtomWindow.MessagePopupRed, true, wnd => { }, _event.variants[idx].badText);
                return;

            }

            // The integer overload of Random.Range gives 0 to 99. Each boost's probability adds a
            // band [start, end). With probabilities 30 and 50 the bands are 0–29 and 30–79, so a
            // roll of 85 matches none and also ends in the bad text.
            sucessProbility = UnityEngine.Random.Range(0, 100);
            BoostData boostData = null;
            List<BoostData> boosts = _configs.RedAlertBoosts;

            var start = 0;
            var end = 0;
            for (int i = 0; i < boosts.Count; i++)
            {
                BoostData boost = boosts[i];

                start = end;
                end += boost.probability;

                if (sucessProbility >= start && sucessProbility < end)
                {
                    boostData = boost;
                    break;
                }
            }

            if (boostData == null)
            {
                _popupsManager.CreateWindow(LogicAtomWindow.MessagePopupRed, true, wnd => { }, _event.variants[idx].badText);
                return;
            }

            var success = Localization.GetString(_event.variants[idx].goodText);
            var car = Localization.GetString(HelpersUtils.GetDesc(boostData, _valueModifier, _calculateIndexStar, _playerData, _configs));
            // The localized template has its &choose placeholder replaced by the variant's good
            // text and &prize by the boost description.
            var descr = Localization.GetString("red_alert_choose").Replace("&choose", success).Replace("&prize", car);
            _popupsManager.CreateWindow(LogicAtomWindow.ConfirmPopupSingle, true, wnd => { }, boostData, descr);
        }

        public List<string> GetButtonTexts()
        {
            return buttonTexts;
        }

        private EventData getEventFunction()
        {
            // -1 means no event has been shown yet. A random start is stored, and the index after
            // it is the one used.
            if (_playerData.LastEvent == -1)
            {
                _playerData.LastEvent = UnityEngine.Random.Range(0, _configs.Events.Count);
            }

            // Steps to the next event and wraps around, so with 4 events a LastEvent of 3 yields
            // 0. The new index is saved in player data so the rotation continues from it.
            var current = _playerData.LastEvent + 1;
            if (current >= _configs.Events.Count)
            {
                current = 0;
            }

            var tmp = _configs.Events[current];
            _playerData.LastEvent = current;
            return tmp;
        }

        private float getSuccessChance()
        {
            return this._configs.RedAlertSuccessChance;
        }
    }
}
