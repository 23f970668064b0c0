// Mediator of the active-mission popup (missing project type): shows the running mission as it
// ticks, skips part of its time for intel, and pays the reward when the player claims it.
using System;
using System.Collections.Generic;
using Common;
using UnityEngine;

namespace PrisaLin
{
    /// <summary>
    /// The constructor builds the whole popup at once and subscribes to wallet and process events,
    /// and Close removes those same three handlers; the skip and claim buttons come back here
    /// through the binder's guarded actions.
    /// </summary>
    public class MissionActivePopupMediator : Window
    {
        private readonly IMenuMediator _menuMediator;
        private readonly IProcessOwner _processOwner;
        private readonly IPlayerWallet _playerWallet;
        private readonly ICrewMembersOwner _crewOwner;
        private readonly ISkipMission _skipMission;
        private readonly IMenuWindowsCache _menuWindowsCache;
        private readonly IResourcesManager _resourcesManager;
        private readonly IUIElementClickHandler _uiClickHandler;
        private readonly IPoolManager _poolManager;
        private readonly IModifiedMoneyByCrewMembers _valueModifier;
        private readonly ICalculateIndexStar _calculateIndexStar;
        private readonly IPlayerData _playerData;
        private readonly IConfigs _configs;

        /// <summary>
        /// Assigned once in Initialize and never replaced, and every handler relies on it being
        /// set.
        /// </summary>
        private IMissionActivePopup _missionActivePopup;
        /// <summary>
        /// Captured when the popup opens; OnClaim clears the owner's active mission, but this field
        /// keeps the same process until Close unsubscribes from it.
        /// </summary>
        private IProcess _process;
        private MissionData _data;
        /// <summary>
        /// Created and loaded once in Initialize and not reloaded here; GiveReward pays out from
        /// its logItems.
        /// </summary>
        private MissionLogData _logData;
        /// <summary>
        /// The index of the last log tick drawn; with a positive TickUpdateMissionLogs,
        /// non-negative progress never yields -1, so the first UpdateProgress always redraws the
        /// log.
        /// </summary>
        private int _logIndex = -1;

        /// <summary>
        /// The factory passes the window type and the menu mediator; the rest are injected.
        /// </summary>
        public MissionActivePopupMediator(LogicAtomWindow winEnum, IMenuMediator menuMediator, IProcessOwner processOwner,
            IPlayerWallet playerWallet, ICrewMembersOwner crewOwner, ISkipMission skipMission, IMenuWindowsCache menuWindowsCache,
            IResourcesManager resourcesManager, IUIElementClickHandler uiClickHandler, IPoolManager poolManager,
            IModifiedMoneyByCrewMembers valueModifier, ICalculateIndexStar calculateIndexStar, IPlayerData playerData, IConfigs configs)
        {
            _menuMediator = menuMediator;
            _processOwner = processOwner;
            _playerWallet = playerWallet;
            _crewOwner = crewOwner;
            _skipMission = skipMission;
            _menuWindowsCache = menuWindowsCache;
            _resourcesManager = resourcesManager;
            _uiClickHandler = uiClickHandler;
            _poolManager = poolManager;
            _valueModifier = valueModifier;
            _calculateIndexStar = calculateIndexStar;
            _playerData = playerData;
            _configs = configs;
            // Initialize runs inside the constructor, after every field it reads has been assigned
            // above, so the window is wired and visible as soon as it exists.
            Initialize();
        }

        protected override IResourcesManager _ResourcesManager
        {
            get { return _resourcesManager; }
        }

        public override LogicAtomWindow TypeWindow
        {
            get { return LogicAtomWindow.MissionActivePopup; }
        }

        public override bool IsModal
        {
            get { return true; }
        }

        /// <summary>
        /// The menu opens this popup only while a mission is active (MenuMediator.OnMission).
        /// </summary>
        private void Initialize()
        {
            // The view comes from the window cache rather than being instantiated, and its
            // IsDestroy is false, so the same component is reused on later openings.
            GameObject popup = _menuWindowsCache.GetWindowFromCache(TypeWindow);
            MissionActivePopup view = popup.GetComponent<MissionActivePopup>();
            _missionActivePopup = view;
            SetView(view);
            // Activated explicitly because an earlier close only hid the cached window.
            popup.SetActive(true);

            // GetActiveMission must return a process here, and the explicit cast throws if its
            // Data holds a type other than MissionData.
            _process = _processOwner.GetActiveMission();
            _data = (MissionData)_process.Data;
            // SkipMission receives this mission before the skip action is bound below, so any
            // SkipTime call works on it.
            _skipMission.Initialize(_data);

            // The binder comes from the pool manager; the view registers its button sources first,
            // then each action is bound with its guard under the same enum key.
            IBinder<LogicAtomEnumActiveMission> binder = _poolManager.Create<Binder<LogicAtomEnumActiveMission>>();
            _missionActivePopup.SetDependencies(binder);
            binder.BindAction(LogicAtomEnumActiveMission.SkipTime, IsPossibleSkip, OnSkip);
            binder.BindAction(LogicAtomEnumActiveMission.Claim, IsPossibleClaim, OnClaim);

            _missionActivePopup.SetMission(_data);
            _missionActivePopup.SetSkipPrice(_data.skipPrice);
            _missionActivePopup.SetMoney(_playerWallet.MoneyData);
            // Rewards are cleared before InitLogs because the cached view may still show the panel
            // from a previous mission.
            _missionActivePopup.ClearRewards();
            _missionActivePopup.InitLogs(_resourcesManager, _process.Progress, _process.Duration);
            // A separate log data object from the view's log; GiveReward reads this one.
            _logData = new MissionLogData(_resourcesManager);
            _logData.Load();

            // Only the first occupied crew member is shown, and with none the member slot keeps
            // whatever it showed before.
            List<CrewMember> members = _crewOwner.GetOccupied(_data.name);
            if (members.Count > 0)
            {
                _missionActivePopup.UpdateMember(members[0].data.name, SpritesCache.Find(members[0].GetIcon()));
            }

            // Subscribed only after the view is filled; Close removes exactly these three
            // handlers.
            _playerWallet.MoneyChanged += OnMoneyChanged;
            _process.ProgressEvent += OnProgress;
            _process.ProcessCompleted += OnProcessCompleted;

            // A mission already completed at opening goes straight to the completed state;
            // otherwise the bar, time left and log are drawn once here and OnProgress keeps them
            // current.
            if (_process.IsCompleted)
            {
                ShowCompleted();
            }
            else
            {
                _missionActivePopup.ShowProgressGroup(true);
                // Claim starts disabled, and in this class only ShowCompleted enables it.
                _missionActivePopup.DisableClaimButton();
                UpdateProgress(_process.Progress);
            }
        }

        public override void Close()
        {
            // Unsubscribing before base.Close stops the wallet and process from calling into a
            // closed window.
            _playerWallet.MoneyChanged -= OnMoneyChanged;
            _process.ProgressEvent -= OnProgress;
            _process.ProcessCompleted -= OnProcessCompleted;
            base.Close();
        }

        private void OnMoneyChanged(object sender, EventArgsGeneric<MoneyData> e)
        {
            _missionActivePopup.SetMoney(_playerWallet.MoneyData);
        }

        private void OnProgress(object sender, EventArgsGeneric<float> e)
        {
            // Progress events after completion are ignored so they cannot overwrite the completed
            // text and full bar that ShowCompleted set.
            if (!_process.IsCompleted)
            {
                UpdateProgress(e.SomeObject);
            }
        }

        private void OnProcessCompleted(object sender, EventArgs e)
        {
            ShowCompleted();
        }

        /// <summary>
        /// The log is redrawn only when progress enters a new log tick.
        /// </summary>
        private void UpdateProgress(float progress)
        {
            // With Duration 600 and progress 150 the bar is 0.25 and the text shows 450 seconds;
            // Math.Max keeps the time left at zero if progress overshoots the duration.
            float duration = _process.Duration;
            _missionActivePopup.UpdateProgressSprite(progress / duration);
            _missionActivePopup.UpdateProgressText(HelpersUtils.FormatTime(TimeSpan.FromSeconds(Math.Max(0.0, duration - progress))));
            // Integer division into log ticks: with TickUpdateMissionLogs 60, progress 150 gives
            // tick 2, so the log redraws on entering 60, 120, 180 and so on rather than on every
            // progress event.
            int logIndex = (int)(progress / _configs.TickUpdateMissionLogs);
            if (logIndex != _logIndex)
            {
                _logIndex = logIndex;
                _missionActivePopup.UpdateLog(progress, duration);
            }
        }

        private void ShowCompleted()
        {
            _missionActivePopup.UpdateProgressText(Localization.GetString("mission_complete"));
            // The log is drawn at full progress, with Duration passed as both values, whatever
            // tick was drawn last.
            _missionActivePopup.UpdateLog(_process.Duration, _process.Duration);
            _missionActivePopup.MissionComplete();
            _missionActivePopup.EnableClaimButton();
        }

        private bool IsPossibleClick(string elementName, string buttonName)
        {
            // Both the popup element and the specific button must be clickable for either action
            // to run.
            return _uiClickHandler.IsPossibleClickByElement(elementName) && _uiClickHandler.IsPossibleClickByElement(buttonName);
        }

        /// <summary>
        /// SkipTime itself checks only intel, but it spends the whole skip price.
        /// </summary>
        private bool IsPossibleSkip(string elementName, string buttonName, Action<object[]> args)
        {
            // All three must hold: clicks are allowed, the mission is still running, and the
            // wallet can afford the whole skipPrice.
            return IsPossibleClick(elementName, buttonName) && !_process.IsCompleted && _playerWallet.CanBuy(_data.skipPrice);
        }

        private bool IsPossibleClaim(string elementName, string buttonName, Action<object[]> args)
        {
            // Claim is allowed only after completion, so this button never calls GetReward on a
            // running mission.
            return IsPossibleClick(elementName, buttonName) && _process.IsCompleted;
        }

        private void OnSkip()
        {
            // No view update happens here; the popup changes only if the process later raises its
            // progress or completion events.
            _skipMission.SkipTime();
        }

        /// <summary>
        /// Process.GetReward pays through giveRewardAction, which nothing else assigns, so it is
        /// joined here. GetReward then removes the mission (mission_succeed events, slot
        /// regenerated), and the owner's active mission is cleared so the menu opens the list again.
        /// </summary>
        private void OnClaim()
        {
            // The hook can only be set on the concrete Process; for any other IProcess, GetReward
            // runs without this window's GiveReward.
            Process process = _process as Process;
            if (process != null)
            {
                process.giveRewardAction = GiveReward;
            }
            _process.GetReward();
            // The reward is paid first, then the owner's active mission is cleared, and only then
            // is the window closed.
            _processOwner.ResetActiveMission();
            _menuMediator.CloseWindow(this);
        }

        /// <summary>
        /// The reward is what the mission log holds: boosts are started, instant currencies are
        /// summed and, like other mission revenue, scaled by the banner coefficient.
        /// </summary>
        private void GiveReward()
        {
            // Instant currencies from every log item are summed into one total, so the wallet is
            // credited at most once per claim.
            MoneyData money = new MoneyData();
            for (int i = 0; i < _logData.logItems.Count; i++)
            {
                MissionLogitem item = _logData.logItems[i];
                if (item.boostData != null)
                {
                    // Boost rewards start right away as processes and take no part in the money
                    // total or the banner scaling.
                    _processOwner.AddProcess(item.boostData, false);
                }
                else if (item.rewardData != null && item.rewardData.typeBonus != ValueType.count)
                {
                    // Each reward becomes a temporary BoostData so the shared instant-money helper
                    // can price it by its type name and coef.
                    BoostData instant = new BoostData { type = item.rewardData.typeBonus.ToString(), coef = item.rewardData.coef };
                    MoneyData income = HelpersUtils.GetInstantMoney(instant, _valueModifier, _calculateIndexStar, _playerData, _configs);
                    money.softCurrency += income.softCurrency;
                    money.hardCurrency += income.hardCurrency;
                    money.prestigeCurrency += income.prestigeCurrency;
                    money.intelCurrency += income.intelCurrency;
                }
            }
            // Two items paying 100 and 50 soft currency with a banner coef of 1.5 give (100 + 50)
            // * 1.5 = 225 soft currency.
            double coef = _processOwner.BannerCoef();
            money.softCurrency *= coef;
            money.hardCurrency *= coef;
            money.prestigeCurrency *= coef;
            money.intelCurrency *= coef;
            // When the total IsEmpty, the wallet is not called at all.
            if (!money.IsEmpty)
            {
                _playerWallet.AddFromCenter(money);
            }
        }
    }
}
