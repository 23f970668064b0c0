/*
 * Keeps every running process (investments, the ship investment, missions and boosts) in a list
 * and in a dictionary keyed by data name. It creates processes through the injected creator and
 * subscribes to their completion, revenue and removal events. A repeating timer started during
 * construction updates each process, then gathers their rewards into one shared buffer and raises
 * money and revenue events. State is written to and read from player data as three arrays aligned
 * with the process list. Offline earnings come from the seconds elapsed since the stored
 * timestamp.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Zenject;

namespace PrisaLin
{
    public class ProcessOwner : IBoostsOwner, IProcessOwner
    {
        /// <summary>
        /// IsUnlocked shows an investment only while fewer than this many earlier configured
        /// investments are still unowned.
        /// </summary>
        private const int MIN_COUNT_VISIBLE = 3;
        /// <summary>
        /// Name of the default process seeded for a player with no businesses. On load, its saved
        /// progress is not adjusted for elapsed time.
        /// </summary>
        private const string INVESTMENT_SPACESHIP = "investment_spaceship";

        public event EventHandler<EventArgsGeneric<IProcess>> AddProcessEvent;
        public event EventHandler<EventArgsGeneric<IProcess>> RemoveProcessEvent;
        public event EventHandler AddBoostAdvertisement;
        public event EventHandler RemoveBoostAdvertisement;
        public event EventHandler<EventArgsGeneric<double>> InvestmentRevenue;
        public event EventHandler<EventArgsGeneric<double>> OfflineRevenue;
        public event EventHandler<EventArgsGeneric<MoneyData, HowToAddMoney>> AddMoney;
        public event EventHandler<EventArgsGeneric<MoneyData>> AddMoneyFromInvestment;
        public event EventHandler<EventArgsGeneric<MissionData, bool>> MissionStarted;
        public event EventHandler<EventArgsGeneric<MoneyData>> ClickScreen;
        public event EventHandler<EventArgsGeneric<MissionData>> MissionComplete;

        /// <summary>
        /// Holds the data of the boosts currently running, in the order they were added; it is
        /// exposed read-only through GetBoosts.
        /// </summary>
        private readonly List<BoostData> _boosts = new List<BoostData>();
        /// <summary>
        /// The order here matters. Save writes names, progress and levels in this order, and Load
        /// restores them by the same index.
        /// </summary>
        private readonly List<IProcess> _processes = new List<IProcess>();
        /// <summary>
        /// Name-keyed lookup kept in step with _processes; a name can appear only once, because
        /// AddProcess returns the existing process for a name it already holds.
        /// </summary>
        private readonly Dictionary<string, IProcess> _processesDic = new Dictionary<string, IProcess>();
        private readonly IPlayerEventsListener _playerEventsListener;
        private readonly IConfigs _configs;
        private readonly ITimersManager _timerManager;
        private readonly IInvestmentPriceCache _investmentPriceCache;
        private readonly IMissionsPool _missionPool;
        private readonly IPlayerData _playerData;
        private readonly ISaveManager _saveManager;
        private readonly IProcessCreator _processCreator;
        private readonly ICalculateIndexStar _calculateIndexStar;
        /// <summary>
        /// Per-tick accumulator that OnTick fills from each process and clears at the end of every
        /// tick.
        /// </summary>
        private readonly MoneyData collectedReward = new MoneyData();

        private IModifiedInvestmentRevenue _revenueModifier;
        private IModifiedMoneyByCrewMembers _crewModifier;
        private ICalculateClickRevenue _calculateClickRevenue;
        /// <summary>
        /// Set whenever a Mission is added; only ResetActiveMission clears it.
        /// </summary>
        private IProcess _activeMission;
        private IProcess _shipInvestment;
        /// <summary>
        /// Non-null while a WarpSpeed boost is running; IsActiveBoostWarpSpeed reads it.
        /// </summary>
        private IProcess _activeWarp;
        /// <summary>
        /// True while the boost named by BoostAdsPanelName is running. It makes BannerCoef return
        /// the configured coefficient instead of 1.
        /// </summary>
        private bool _isActiveAddBanner;
        private double _lastcollected;

        [Inject]
        public ProcessOwner(IPlayerData playerData, IPlayerEventsListener playerEventsListener, IConfigs configs, ITimersManager timerManager, IInvestmentPriceCache investmentPriceCache, IMissionsPool missionPool, ISaveManager saveManager, IProcessCreator processCreator, ICalculateIndexStar calculateIndexStar)
        {
            _playerData = playerData;
            _playerEventsListener = playerEventsListener;
            _configs = configs;
            _timerManager = timerManager;
            _investmentPriceCache = investmentPriceCache;
            _missionPool = missionPool;
            _saveManager = saveManager;
            _processCreator = processCreator;
            _calculateIndexStar = calculateIndexStar;
            // Subscriptions and the repeating timer are set up here, so they are live as soon as
            // construction ends, before SetDependencies is called.
            Initialize();
        }

        public void SetDependencies(IModifiedMoneyByCrewMembers crewModifier, ICalculateClickRevenue calculateClickRevenue, IModifiedInvestmentRevenue revenueModifier)
        {
            _crewModifier = crewModifier;
            _calculateClickRevenue = calculateClickRevenue;
            _revenueModifier = revenueModifier;
        }

        public bool IsActiveBoostWarpSpeed => (_activeWarp != null);

        public bool IsActiveBoostAdvertisement => _isActiveAddBanner;

        /// <summary>
        /// Reports level 1 when no ship investment has been added.
        /// </summary>
        public int ShipImprovementLevel
        {
            get
            {
                if (_shipInvestment != null)
                {
                    return _shipInvestment.improvement;
                }
                return 1;
            }
        }

        public void ResetActiveMission()
        {
            _activeMission = null;
        }
        /// <summary>
        /// Keeps only the first process's data and starts it over at level 1, dropping every other
        /// process and any collected reward. With no processes there is nothing to keep, so the
        /// method returns at once.
        /// </summary>
        public void Reset()
        {
            if (_processes.Count == 0)
                return;
            IProcess firstProcess = _processes[0];
            _processes.Clear();
            _processesDic.Clear();
            IProcess process = AddProcess(firstProcess.Data, false);
            process.improvement = 1;
            collectedReward.Reset();
            // This first fill uses the discarded process object and its old level; the loop below
            // then fills prices for the new Investment processes.
            _investmentPriceCache.FillPrices(firstProcess.Data.name, firstProcess.improvement, firstProcess);
            foreach (IProcess proc in _processes)
            {
                if (proc is global::PrisaLin.Investment)
                {
                    _investmentPriceCache.FillPrices(proc.Data.name, proc.improvement, proc);
                }
            }
        }

        /// <summary>
        /// Ensures at least the configured minimum is visible; otherwise one more than the owned
        /// count is shown. With a minimum of 3, owning 1 gives 3 and owning 5 gives 6.
        /// </summary>
        public int GetCountUnlockedInvestment()
        {
            int count = GetInvestmentsCount();
            if (count < _configs.MinCountVisibleInvestments)
                return _configs.MinCountVisibleInvestments;
            return count + 1;
        }

        public int GetInvestmentsCount()
        {
            // Exact type comparison, so only processes whose runtime type is Investment or
            // ShipInvestment are counted, not other derived types.
            List<IProcess> unlocked = _processes.FindAll(p => p.GetType() == typeof(global::PrisaLin.Investment) || p.GetType() == typeof(global::PrisaLin.ShipInvestment));
            return unlocked.Count;
        }

        public bool IsUnlockedInvestment(ProcessData data)
        {
            return _processesDic.ContainsKey(data.name);
        }

        /// <summary>
        /// Only InvestmentData can be locked. The configured list of the same type is walked in
        /// order until data itself is reached, found by reference, and the unowned entries before
        /// it are counted. With A to E configured and only A owned, D has two unowned predecessors
        /// and is unlocked, while E has three and is not.
        /// </summary>
        public bool IsUnlocked(ProcessData data)
        {
            if (data.GetType() != typeof(global::PrisaLin.InvestmentData))
            {
                return true;
            }

            int unlockedCount = 0;
            List<ProcessData> sameProcesses = GetAllProcessesOfSameType(data.GetType());
            for (int i = 0; i < sameProcesses.Count; i++)
            {
                if (sameProcesses[i] == data)
                {
                    break;
                }
                if (_processes.Find(p => p.Data.name == sameProcesses[i].name) == null)
                {
                    unlockedCount = unlockedCount + 1;
                }
            }

            // The availability event is raised on every call that returns true, not only the first
            // time.
            if (unlockedCount < MIN_COUNT_VISIBLE)
                _playerEventsListener.SetPlayerEvent(data.GetType() == typeof(global::PrisaLin.InvestmentData) ? TypeOfPlayerEvent.available_business_type_investment : TypeOfPlayerEvent.available_business_type_mission);
            return (unlockedCount < MIN_COUNT_VISIBLE);
        }

        /// <summary>
        /// Adding is idempotent by name: an existing process is returned as is, with no new
        /// subscriptions, events or OnStart. A null data is logged and throws.
        /// </summary>
        public IProcess AddProcess(ProcessData data, bool fromSave = false)
        {
            if (data == null)
            {
                UnityEngine.Debug.LogError("Failed to add process");
                throw new UnityEngine.UnityException("Failed to add process");
            }
            IProcess processToReturn = GetProcess(data);
            if (processToReturn != null)
            {
                return processToReturn;
            }
            IProcess process = _processCreator.Create(data);
            // From here on the checks use the data object held by the created process, not the
            // argument.
            data = process.Data;
            // Handlers are attached before OnStart, so anything the process raises from OnStart,
            // such as an instant boost payout, is already heard.
            process.ProcessCompleted += OnProcessCompleted;
            process.RevenueAction += OnRevenueAction;

            if (process is ShipInvestment)
            {
                _shipInvestment = process;
            }
            if (process is Investment)
            {
                GetPriceCache().InitPrices(process.Data.name, process);
            }
            if (process is Mission)
            {
                _activeMission = process;
            }
            // For the ads boost, the banner flag is set and the add-advertisement event is raised
            // as soon as the boost starts.
            if (data is BoostData)
            {
                _boosts.Add((BoostData)data);
                if (((BoostData)data).typeBonus == ValueType.WarpSpeed)
                {
                    _activeWarp = process;
                }
                BoostData boostData = (BoostData)data;
                if (boostData.name == _configs.BoostAdsPanelName)
                {
                    _isActiveAddBanner = true;
                    OnAddBoostAdvertisement();
                }
            }

            process.RemoveAction += OnRemoveAction;

            // The process is added to the list and the dictionary only after its setup, so a
            // reload that adds the same name returns this instance.
            _processes.Add(process);
            _processesDic.Add(process.Data.name, process);

            if (data.GetType() == typeof(global::PrisaLin.InvestmentData))
            {
                _playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.investment_started);
            }
            // The fromSave flag is passed on to MissionStarted so listeners can tell a restored
            // mission from a newly started one.
            if (data.GetType() == typeof(global::PrisaLin.MissionData))
            {
                _playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.mission_started);
                OnStartMission((MissionData)data, fromSave);
            }
            process.OnStart();
            OnAddProcessEvent(new EventArgsGeneric<IProcess>(process));
            return process;
        }

        /// <summary>
        /// Returns the fraction completed, so 30 of 120 gives 0.25, or 0 with no active mission.
        /// </summary>
        public float GetMissionProgress()
        {
            return (_activeMission == null ? 0 : _activeMission.Progress / _activeMission.Data.Duration);
        }

        public IProcess GetActiveMission()
        {
            return _activeMission;
        }

        public IProcess GetProcess(ProcessData data)
        {
            if (_processesDic.ContainsKey(data.name))
            {
                return _processesDic[data.name];
            }
            return null;
        }

        public ReadOnlyCollection<BoostData> GetBoosts()
        {
            return _boosts.AsReadOnly();
        }

        /// <summary>
        /// Returns -1 when no process with that name is running, which keeps that case apart from
        /// zero progress.
        /// </summary>
        public float GetProcessProgress(ProcessData data)
        {
            IProcess process = GetProcess(data);
            if (process != null)
            {
                return process.Progress / data.Duration;
            }
            return -1;
        }

        public double BannerCoef()
        {
            return _isActiveAddBanner ? _configs.BoostAdsPanelCoeff : 1;
        }

        /// <summary>
        /// Prestige for a reset is the sum of three parts: star system position, ship level and
        /// total improvement levels. All other currencies are zero.
        /// </summary>
        public MoneyData GetRevenuForResetProgress(IPlayerData playerData, ResetGameData resetData)
        {
            double prestigeCurrency =
                GetResetCurrSystem(playerData, resetData, _configs) + GetResetShip(playerData, resetData) + GetResetLevel(playerData, resetData);
            return new MoneyData()
            {
                prestigeCurrency = prestigeCurrency
            };
        }

        /// <summary>
        /// Flattens the cluster and star index into one position. With coef 2, cluster 1, 10 stars
        /// per cluster and index 3, this gives 2 × 13 = 26.
        /// </summary>
        public double GetResetCurrSystem(IPlayerData playerData, ResetGameData resetData, IConfigs configs)
        {
            return resetData.starSystemCoef * (playerData.CurrentClasterIndex * configs.AmmountStarsInClaster + playerData.CurrentIndexInStarSystem);
        }

        /// <summary>
        /// Gives 0 when there is no reset data or no ship investment.
        /// </summary>
        public double GetResetShip(IPlayerData playerData, ResetGameData resetData)
        {
            if (resetData == null || _shipInvestment == null)
                return 0;
            return resetData.shipLevelCoef * _shipInvestment.improvement;
        }
        public double GetResetLevel(IPlayerData playerData, ResetGameData resetData)
        {
            int sum = 0;
            // Starts at index 1, so the level stored for the first saved process is left out of
            // the sum.
            for (int i = 1; i < playerData.ProcessImprovements.Count; i++)
                sum += playerData.ProcessImprovements[i];
            return resetData.improvementsCoef * sum;
        }

        public double CalculateRevenuePerSecond()
        {
            double revenu = 0.0;
            // Exact type match: ShipInvestment and other derived types add nothing to this total.
            IProcess[] investmentProcesses = _processes.FindAll((p) => p.GetType() == typeof(global::PrisaLin.Investment)).ToArray();
            for (int i = 0; i < investmentProcesses.Length; ++i)
            {
                revenu += (investmentProcesses[i] as global::PrisaLin.Investment).GetRevenuePerSecond();
            }
            return revenu;
        }

        public IInvestmentPriceCache GetPriceCache()
        {
            return _investmentPriceCache;
        }

        /// <summary>
        /// Turns the time since the stored timestamp into offline soft currency. On the first run,
        /// the timestamp is zero; it is set to now and saved, so no offline time is counted. For
        /// example, 3600 seconds with one investment of Duration 10 and revenue 5 adds 1800.
        /// </summary>
        public void LoadAccumulatedMoney()
        {
            int currSec = Utils.ConvertToUnixTimestamp(DateTime.UtcNow);
            if (_playerData.PrevSeconds == 0)
            {
                _playerData.PrevSeconds = currSec;
                _saveManager.Save(false, false);
            }
            // A clock set back gives a non-positive difference. In that case nothing is earned,
            // but the timestamp still moves to now.
            int diffSec = currSec - _playerData.PrevSeconds;
            if (diffSec > 0)
            {
                MoneyData invRev = GetInvestmentRevenue(diffSec);
                _playerData.AccumulatedMoney += invRev.softCurrency;
            }
            _playerData.PrevSeconds = currSec;
            _saveManager.Save(true, false);
            // The event reports the whole stored accumulated amount, not only what this call
            // added. It is raised after a 10-second wait.
            var accumulatedMoney = _playerData.AccumulatedMoney > 0;
            if (accumulatedMoney)
            {
                UtilsMono.Wait(10f, p =>
                {
                    OnOfflineRevenue(_playerData.AccumulatedMoney);
                    _playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.offline_money);
                }, 0);
            }
        }

        public void Initialize()
        {
            _saveManager.BeforeSaving += OnBeforeSaving;
            _playerData.PlayerChanged += OnPlayerChanged;
            // Created with interval 1 and auto-reset, so OnTick repeats until the timer is
            // stopped.
            Timer timer = new Timer(1, TimerType.Investment);
            timer.AutoReset = true;
            timer.Elapsed += OnTick;
            timer.Start();
            _timerManager.AddTimer(timer);
        }

        /// <summary>
        /// Only missions raise a completion event here; other process types are ignored.
        /// </summary>
        public void Complete(Process process)
        {
            if (process.Data is global::PrisaLin.MissionData)
            {
                OnMissionComplete((MissionData)process.Data);
            }
        }

        /// <summary>
        /// Rebuilds all processes from player data. The warp reference and banner state are cleared
        /// first, and the removal event is raised if the banner was on. A player with no businesses
        /// gets the default ship at level 1. Each saved entry is then added in order with fromSave
        /// set, and its progress, start time and level are restored by index.
        /// </summary>
        public void Load(IPlayerData playerData)
        {
            if (playerData == null) return;
            _processes.Clear();
            _boosts.Clear();
            _processesDic.Clear();
            _activeWarp = null;
            if (_isActiveAddBanner)
            {
                _isActiveAddBanner = false;
                OnRemoveBoostAdvertisement();
            }
            const string     def_process = INVESTMENT_SPACESHIP;
            if (playerData.Businesses.Count == 0)
            {
                playerData.AddBusinesses(def_process);
                playerData.SetProcessImprovements(new int[0]);
                playerData.AddProcessImprovements(1);
            }

            List<MissionData> missions = _missionPool.GetMissions();
            for (int i = 0; i < playerData.Businesses.Count; i++)
            {
                ProcessData processData = _configs.GetProcessData(playerData.Businesses[i], missions);
                // Both values stay 0 for the default ship, so its restored progress becomes
                // Duration plus the saved progress and is always clamped below.
                int endAt = 0;
                int currentTime = 0;
                if (processData.name != def_process)
                {
                    endAt = playerData.Progresses[i].startedAt + (int)processData.Duration;
                    currentTime = Utils.ConvertToUnixTimestamp(DateTime.UtcNow);
                }
                IProcess result = AddProcess(processData, true);
                if (result != null)
                {
                    // This relies on _processes growing by one for each saved entry, so that index
                    // i matches the saved arrays.
                    if (playerData.Progresses != null && i < playerData.Progresses.Count && _processes.Count > i)
                    {
                        IProcess process = _processes[i];
                        // Progress works out to now minus startedAt plus saved progress. With
                        // Duration 60, a start 100 seconds ago and saved progress 10, the result
                        // is 110, which is clamped to 60.
                        process.Progress = (processData.Duration - (endAt - currentTime)) + playerData.Progresses[i].progress;
                        if (process.Progress >= processData.Duration)
                        {
                            process.Progress = processData.Duration;
                            // A finished mission or other process is marked completed on load, but
                            // investments and the ship stay running.
                            process.IsCompleted = !(process is Investment || process is ShipInvestment);
                        }
                        process.StartedAt = playerData.Progresses[i].startedAt;
                    }
                    if (playerData.ProcessImprovements != null && i < playerData.ProcessImprovements.Count && i < _processes.Count)
                    {
                        _processes[i].improvement = playerData.ProcessImprovements[i];
                        IProcess process = _processes[i];
                        if (process is Investment)
                        {
                            GetPriceCache().FillPrices(process.Data.name, process.improvement, process);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sums soft revenue for sec seconds over every process; the other currencies stay zero.
        /// </summary>
        public MoneyData GetInvestmentRevenue(int sec)
        {
            MoneyData income = new MoneyData();

            foreach (IProcess process in _processes)
            {
                double processIncome = process.GetRevenueTillTime(sec);
                if (processIncome != 0)
                {
                    income.softCurrency += processIncome;
                }
            }
            return income;
        }

        /// <summary>
        /// Adds up soft currency per second over processes whose runtime type is exactly
        /// Investment.
        /// </summary>
        public double CalcPassiveRevenu()
        {
            double sum = 0;
            IProcess[] investmentProcesses = _processes.FindAll(p => p.GetType() == typeof(global::PrisaLin.Investment)).ToArray();
            for (int i = 0; i < investmentProcesses.Length; ++i)
            {
                global::PrisaLin.Investment inv = investmentProcesses[i] as global::PrisaLin.Investment;
                sum += inv.CalcPassiveRevenu();
            }
            return sum;
        }

        /// <summary>
        /// Each raiser copies the event to a local first, so a handler removed between the null
        /// check and the call cannot cause a null invocation.
        /// </summary>
        protected virtual void OnStartMission(MissionData data, bool fromSave)
        {
            EventHandler<EventArgsGeneric<MissionData, bool>> handler = MissionStarted;
            if (handler != null)
            {
                handler(this, new EventArgsGeneric<MissionData, bool>(data, fromSave));
            }
        }

        protected virtual void OnMissionComplete(MissionData data)
        {
            EventHandler<EventArgsGeneric<MissionData>> handler = MissionComplete;
            if (handler != null)
            {
                handler(this, new EventArgsGeneric<MissionData>(data));
            }
        }

        protected virtual void OnAddBoostAdvertisement()
        {
            EventHandler handler = AddBoostAdvertisement;
            if (handler != null)
            {
                handler(this, HelpersUtils.EmptyEventArgs);
            }
        }

        protected virtual void OnRemoveBoostAdvertisement()
        {
            EventHandler handler = RemoveBoostAdvertisement;
            if (handler != null)
            {
                handler(this, HelpersUtils.EmptyEventArgs);
            }
        }


        protected virtual void OnAddProcessEvent(EventArgsGeneric<IProcess> e)
        {
            EventHandler<EventArgsGeneric<IProcess>> handler = AddProcessEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnRemoveProcessEvent(EventArgsGeneric<IProcess> e)
        {
            EventHandler<EventArgsGeneric<IProcess>> handler = RemoveProcessEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnInvestmentRevenue(double investmentRevenue)
        {
            EventHandler<EventArgsGeneric<double>> handler = InvestmentRevenue;
            if (handler != null)
            {
                handler(this, new EventArgsGeneric<double>(investmentRevenue));
            }
        }

        protected virtual void OnOfflineRevenue(double passiveRevenue)
        {
            EventHandler<EventArgsGeneric<double>> handler = OfflineRevenue;
            if (handler != null)
            {
                handler(this, new EventArgsGeneric<double>(passiveRevenue));
            }
        }

        protected virtual void OnAddMoney(MoneyData money, HowToAddMoney howToAdd)
        {
            EventHandler<EventArgsGeneric<MoneyData, HowToAddMoney>> handler = AddMoney;
            if (handler != null)
            {
                handler(this, new EventArgsGeneric<MoneyData, HowToAddMoney>(money, howToAdd));
            }
        }

        protected virtual void OnAddMoneyFromInvestment(MoneyData money)
        {
            EventHandler<EventArgsGeneric<MoneyData>> handler = AddMoneyFromInvestment;
            if (handler != null)
            {
                handler(this, new EventArgsGeneric<MoneyData>(money));
            }
        }

        protected virtual void OnClickScreen(MoneyData money)
        {
            EventHandler<EventArgsGeneric<MoneyData>> handler = ClickScreen;
            if (handler != null)
            {
                handler(this, new EventArgsGeneric<MoneyData>(money));
            }
        }

        private void OnTick(object sender, EventArgsGeneric<float> e)
        {
            for (int i = 0; i < _processes.Count; i++)
            {
                // Every process is updated with the elapsed time carried by the timer event.
                _processes[i].Update(e.SomeObject);
            }

            for (int i = 0; i < _processes.Count; i++) // Прогнал цикл еще раз, чтобы сначала отработали все OnProcessComplete и собрались все бонусы и только после этого получить их в CollectReward.
            {
                _processes[i].CollectReward(collectedReward);
            }

            // Handlers receive the shared accumulator itself, which is cleared at the end of this
            // tick. They must use or copy its values during the call.
            if (!collectedReward.IsEmpty)
            {
                OnAddMoneyFromInvestment(collectedReward);
            }
            // The InvestmentRevenue event fires every tick, with 0 when nothing was earned.
            double collected = collectedReward.softCurrency;
            _lastcollected = collected;
            OnInvestmentRevenue(collected);
            if (collectedReward.softCurrency > 0)
            {
                _playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.investment_revenue, collectedReward.softCurrency);
            }
            collectedReward.Reset();
        }

        /// <summary>
        /// Does nothing when no process has that name. Otherwise it removes the process from both
        /// collections, raises MissionComplete for a mission, and drops a finished boost from
        /// _boosts, clearing the warp reference for a WarpSpeed boost.
        /// </summary>
        private void RemoveProcess(ProcessData data)
        {
            IProcess process = GetProcess(data);
            if (process == null)
            {
                return;
            }

            _processes.Remove(process);
            _processesDic.Remove(process.Data.name);
            if (data.GetType() == typeof(global::PrisaLin.MissionData))
            {
                MissionData mData = (MissionData)data;
                OnMissionComplete(mData);
            }
            if (process.Data is BoostData)
            {
                _boosts.Remove((BoostData)process.Data);
                if (((BoostData)data).typeBonus == ValueType.WarpSpeed)
                {
                    _activeWarp = null;
                }
            }

            OnRemoveProcessEvent(new EventArgsGeneric<IProcess>(process));
        }

        private List<ProcessData> GetAllProcessesOfSameType(Type type)
        {
            return _configs.GetAllProcessesOfSameType(type, _missionPool.GetMissions());
        }

        /// <summary>
        /// Any change of player data triggers a full rebuild through Load.
        /// </summary>
        private void OnPlayerChanged(object sender, EventArgs e)
        {
            Load(_playerData);
        }

        private void OnBeforeSaving(object sender, EventArgs e)
        {
            Save(_playerData);
        }

        /// <summary>
        /// Writes three arrays in list order: names, progress with start time, and levels. Load
        /// reads them back by matching index.
        /// </summary>
        private void Save(IPlayerData data)
        {
            data.SetBusinesses(_processes.ConvertAll(b => b.Data.name).ToArray());
            data.SetProgresses(_processes.ConvertAll(p => new ProgressData() { progress = p.Progress, startedAt = p.StartedAt }).ToArray());
            data.SetProcessImprovements(_processes.ConvertAll(b => b.improvement).ToArray());
        }

        /// <summary>
        /// Removal handler for processes that end: removes the process, then records mission
        /// success or ends the ads banner.
        /// </summary>
        private void OnRemoveAction(object sender, EventArgsGeneric<ProcessData> e)
        {
            RemoveProcess(e.SomeObject);
            if (e.SomeObject is global::PrisaLin.MissionData)
            {
                global::PrisaLin.MissionData mData = e.SomeObject as global::PrisaLin.MissionData;
                _playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.mission_succeed);
                // Event names are built from text. A mission of type Trade maps to trade_succeed,
                // and difficulty 2 maps to mission2_mission_succeed. Enum.Parse throws if no enum
                // member has that name.
                TypeOfPlayerEvent evennType = (TypeOfPlayerEvent)Enum.Parse(typeof(TypeOfPlayerEvent), (mData.type.ToLower() + "_succeed"));
                _playerEventsListener.SetPlayerEvent(evennType, 1);
                _playerEventsListener.SetPlayerEvent((TypeOfPlayerEvent)Enum.Parse(typeof(TypeOfPlayerEvent), string.Format("mission{0}_mission_succeed", mData.dificult)));
                _missionPool.OnComplete(mData);
            }
            if (e.SomeObject is BoostData)
            {
                BoostData boostData = e.SomeObject as BoostData;
                if (boostData.name == _configs.BoostAdsPanelName)
                {
                    _isActiveAddBanner = false;
                    OnRemoveBoostAdvertisement();
                }
            }
        }
        /// <summary>
        /// Routes a payment by its source. Tap-holding boosts go to ClickScreen, and instant boosts
        /// go to AddMoney with an undefined placement. Boosts of any other type and data of exact
        /// type InvestmentData raise nothing, since investment income flows through CollectReward
        /// on the tick. Every other source goes to AddMoney from the center, scaled by BannerCoef.
        /// </summary>
        private void OnRevenueAction(object sender, EventArgsGeneric<MoneyData> e)
        {
            IProcess process = (sender as IProcess);
            ProcessData data = process.Data;
            if (data is BoostData)
            {
                ValueType type = ((BoostData)data).typeBonus;
                switch (type)
                {
                    case ValueType.TapHolding:
                        OnClickScreen(e.SomeObject);
                        break;
                    case ValueType.TutorialInstantSc:
                    case ValueType.InstantPc:
                    case ValueType.InstantIc:
                    case ValueType.InstantModSc:
                    case ValueType.InstantSc:
                    case ValueType.InstantHc:
                        MoneyData money = e.SomeObject;
   
                        OnAddMoney(money, HowToAddMoney.Undefined);
                        break;
                }
            }
            else if (data.GetType() == typeof(global::PrisaLin.InvestmentData))
            {
            }
            else
            {
                OnAddMoney(e.SomeObject.Multiply(BannerCoef()), HowToAddMoney.FromCenter);
            }
        }

        /// <summary>
        /// Handler for a process's completion event; only a mission raises MissionComplete from
        /// here.
        /// </summary>
        private void OnProcessCompleted(object sender, EventArgs e)
        {
            IProcess process = (sender as IProcess);
            if (process.Data is global::PrisaLin.MissionData)
            {
                OnMissionComplete((MissionData)process.Data);
            }
        }
    }
}
