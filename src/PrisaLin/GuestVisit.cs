/*
 * Runs a repeating visitor task cycle. A timer picks a task, taking the configured list in order
 * and then cycling through a random pool. If no boss combat is running, the timer stops and a
 * coroutine shows the guest ship and picks a VIP and a dialog. The player's start click stores a
 * boost reward and opens a bubble; closing it adds the VIP to the crew and begins forwarding
 * player events to the task. On completion a finish bubble grants the reward, advances the task
 * index, saves and restarts the timer. Progress is written on BeforeSaving and restored on
 * PlayerChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common;
using PrisaLin;
using UnityEngine;
using Random = UnityEngine.Random;
using Zenject;

namespace PrisaLin
{
    public class GuestVisit : IGuestVisit
    {
        /// <summary>
        /// Starting value of the draw counter in GetReward, which allows at most four reward draws.
        /// </summary>
        private const int MAX_COUNT_ATTEMPT = 5;
        /// <summary>
        /// Number of dialog phrase indices; indexVipDialog wraps within 0 to 18.
        /// </summary>
        private const int COUNT_VIP_DIALOGS = 19;

        public event EventHandler<EventArgsGeneric<Task>> BeginTask;
        public event EventHandler<EventArgsGeneric<Task>> FinishTask;
        public event EventHandler<EventArgsGeneric<string>> TaskProgressChanged;
        public event EventHandler VipHasTask;

        /// <summary>
        /// True as soon as a task exists and is unfinished, which includes the time before the
        /// player confirms it.
        /// </summary>
        public bool IsActiveTask => _vipTask != null && !_vipTask.IsComplete();
        /// <summary>
        /// Set when the guest arrives with an unfinished task and cleared when the start bubble
        /// closes.
        /// </summary>
        public bool IsActiveButton => _hasTask;

        private bool _hasTask;
        private Task _vipTask;
        private VIPMemberData _vipData;
        private int _currentTaskIndex;
        private bool _isRandomTasks;
        /// <summary>
        /// Gates PlayerEvent: task progress is counted only after the player has closed the start
        /// bubble.
        /// </summary>
        private bool _isStartedVipShip;
        /// <summary>
        /// Guards Start against a second run; InitVipTask also sets it, so Start does nothing after
        /// a loaded task has been initialised.
        /// </summary>
        private bool _isStarted;
        private Timer _timer;
        /// <summary>
        /// -1 means no dialog has been chosen in this session; the finish step reloads it from
        /// TaskDialogIndex, because this field is not saved here.
        /// </summary>
        private int indexVipDialog = -1;

        private readonly IConfigs _configs;
        private readonly IPlayerWallet _playerWallet;
        private readonly IProcessOwner _processOwner;
        private readonly ITravelling _travelling;
        private readonly IPlayerData _playerData;
        private readonly IShip _ship;
        private readonly IWindowsManager _windowsManager;
        private readonly ISaveManager _saveManager;
        private readonly IPlayerEventsListener _playerEventsListener;
        private readonly IResourcesManager _resourcesManager;
        private readonly ICoroutine _coroutine;
        private readonly ICrewMembersOwner _crewMemberOwner;
        private readonly ICalculateIndexStar _calculateIndexStar;
        private readonly IBossBattle _bossBattle;
        private readonly ITimersManager _timerManager;
        private readonly ICalculateClickRevenue _calculateClickRevenue;

        public GuestVisit(
            IConfigs configs,
            IPlayerWallet playerWallet,
            IProcessOwner processOwner,
            ITravelling travelling,
            IPlayerData playerData,
            IShip ship,
            IWindowsManager windowsManager,
            ISaveManager saveManager,
            IPlayerEventsListener playerEventsListener,
            ICoroutine coroutine,
            ICrewMembersOwner crewMemberOwner,
            ICalculateIndexStar calculateIndexStar,
            IBossBattle bossBattle,
            ITimersManager timerManager,
            ICalculateClickRevenue calculateClickRevenue
        )
        {
            _configs = configs;
            _playerWallet = playerWallet;
            _processOwner = processOwner;
            _travelling = travelling;
            // Removed again inside the handler once the star index is above zero, so Start is
            // triggered by a flight at most once.
            _travelling.EndFlightToAnotherSystem += OnEndFlightToAnotherSystem;
            _playerData = playerData;
            _ship = ship;
            _windowsManager = windowsManager;
            _playerData.PlayerChanged += OnPlayerChanged;
            _saveManager = saveManager;
            _saveManager.BeforeSaving += OnBeforeSaving;
            _playerEventsListener = playerEventsListener;
            _playerEventsListener.PlayerEvent += PlayerEvent;
            _crewMemberOwner = crewMemberOwner;
            _coroutine = coroutine;
            _calculateIndexStar = calculateIndexStar;
            _bossBattle = bossBattle;
            _timerManager = timerManager;

            // The first appearance uses FirstVipAppearInterval; InitVipTask switches later cycles
            // to VipAppearInterval. With AutoReset the timer keeps firing until InitVipTask stops
            // it.
            _timer = new Timer(_configs.FirstVipAppearInterval, TimerType.GuestVisit, 0);
            _timer.AutoReset = true;
            _timer.Elapsed += OnTimer;

            _calculateClickRevenue = calculateClickRevenue;
        }

        public void Start()
        {
            if (_isStarted) return;
            _isStarted = true;

            // Registers the timer with the timer manager before starting it.
            _timerManager.AddTimer(_timer, null);
            _timer.Start();
        }

        private void OnTimer(object sender, EventArgsGeneric<float> e)
        {
            // Each tick replaces _vipTask. In random mode this also advances LastVipRndTask, even
            // when combat blocks the guest and the next tick tries again.
            _vipTask = GetVipTask();
            InitVipTask();
        }

        private void InitVipTask()
        {
            var isPossibleGuest = IsPossibleGuest();
            if (!isPossibleGuest || _vipTask == null)
                return;

            _isStarted = true;
            // The interval is changed before Stop, so the next Start (in AfterTaskDone) uses the
            // regular interval.
            _timer.Interval = _configs.VipAppearInterval;
            _timer.Stop();

            _coroutine.StartCoroutine(AddVIPWithShip());
        }

        private bool IsPossibleGuest()
        {
            return !_bossBattle.IsCombat;
        }

        private void OnEndFlightToAnotherSystem(object sender, EventArgs e)
        {
            if (_calculateIndexStar.Calculate() > 0)
            {
                Start();
                _travelling.EndFlightToAnotherSystem -= OnEndFlightToAnotherSystem;
            }
        }

        private void OnPlayerChanged(object sender, EventArgs e)
        {
            Load(_playerData);
        }

        private void OnBeforeSaving(object sender, EventArgs e)
        {
            Save(_playerData);
        }

        private void Save(IPlayerData data)
        {
            data.CurrentTask = _currentTaskIndex;
            // -1 marks that no task is active; Load checks for this value before restoring one.
            data.TaskCounter = _vipTask != null ? _vipTask.Counter : -1d;
            data.IsRandomTasks = _isRandomTasks;
        }

        public void Load(IPlayerData data)
        {
            // A stored -1 is treated as the first scripted task.
            _currentTaskIndex = data.CurrentTask != -1 ? data.CurrentTask : 0;
            _vipTask = null;
            _isRandomTasks = data.IsRandomTasks;
            if (data.TaskCounter != -1d)
            {
                // GetVipTask steps the random index forward, so it is moved back one to get the saved task again.
                var rndCount = _configs.VipRandomTasks.Count;
                if (_isRandomTasks && _playerData.LastVipRndTask != -1 && rndCount > 0)
                    _playerData.LastVipRndTask = (_playerData.LastVipRndTask + rndCount - 1) % rndCount;
                _vipTask = GetVipTask();
                // Restores saved progress onto the new task; InitVipTask may then bring the guest
                // back at once, or do nothing during combat.
                _vipTask.Counter = data.TaskCounter;

                InitVipTask();
            }
        }

        private Task GetVipTask()
        {
            // Once every scripted task is used, random mode becomes permanent, because the flag is
            // saved and loaded with the player.
            if (_currentTaskIndex >= _configs.VipTasks.Count)
            {
                _isRandomTasks = true;
            }

            Task task = new Task();
            if (_isRandomTasks)
            {
                var vipRandomTasks = _configs.VipRandomTasks;
                if (vipRandomTasks.Count == 0)
                    throw new UnityException("VipRandomTasks.Count == 0");

                // The first random pick starts at a random index; after that, picks step forward
                // one at a time.
                if (_playerData.LastVipRndTask == -1)
                    _playerData.LastVipRndTask = Random.Range(0, vipRandomTasks.Count);

                int tmpTaskIndex = _playerData.LastVipRndTask + 1;
                // Wraps around the pool: with 3 random tasks and a last index of 2, the next index
                // is 0.
                if (tmpTaskIndex >= vipRandomTasks.Count)
                    tmpTaskIndex = 0;

                _playerData.LastVipRndTask = tmpTaskIndex;
                task.data = vipRandomTasks[tmpTaskIndex];
            }
            else
            {
                task.data = _configs.VipTasks[_currentTaskIndex];
            }

            return task;
        }

        BoostData GetReward()
        {
            int attempt = MAX_COUNT_ATTEMPT;
            BoostData boostData = null;

            // Keeps drawing while the current boost is already running as a process. Trace: the
            // counter goes 5→4 before draw one and reaches 0 after draw four, so the fourth draw
            // is returned even if it is running.
            while (boostData == null || _processOwner.GetProcess(boostData) != null)
            {
                attempt--;
                if (attempt <= 0)
                    break;

                boostData = _configs.GetRandomReward();
            }

            return boostData;
        }

        public void OnStartTaskClick()
        {
            var boostData = GetReward();
            // A clone is stored, so the saved reward is separate from the config entry returned by
            // GetReward.
            var rewardBoostData = boostData.GetClone();

            _playerData.VipRewardBoost = rewardBoostData;
            // Saves at once, so the chosen boost survives a restart before the task is finished.
            _saveManager.Save(true, false);

            Debug.Log("TASK 1 : " + _vipTask.data.reward.softCurrency + _calculateClickRevenue.GetClickRevenu().softCurrency+" " + _vipTask.data.reward.hardCurrency +" "+ _vipTask.data.reward.intelCurrency +" "+ _vipTask.data.reward.prestigeCurrency);

            // The dialog index is zero-padded to three digits; index 7 gives the key
            // vip_phrase_007.
            string vipPhraseText = Localization.GetString("vip_phrase_" + indexVipDialog.ToString().PadLeft(3, '0'));
            _windowsManager.CreateWindow(LogicAtomWindow.BubbleVip, true,
                (IWindow wnd) =>
                {
                    // Progress updates reach TaskProgressChanged only from this point;
                    // WaitAndFinishTask unsubscribes again.
                    _vipTask.CounterChanged += OnCounterChanged;

                    IWindowContent content = (IWindowContent)wnd;
                    wnd.BeforeClose += OnCloseMessageStartTask;
                    OnTaskProgressChanged();
                    // An empty currency reward is passed as null, so the bubble shows no reward.
                    content.ShowContent(_playerData.TaskCharacterName, false, vipPhraseText, null, _vipTask.data.reward.IsEmpty ? null : _vipTask.data.reward, "task_start_btn_text");
                }, new object[0]);
        }

        private void AfterTaskDone()
        {
            // Raises vip_task_complete and restarts the timer for the next visitor; AddVIPWithShip
            // also takes this path when there is no task.
            _playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.vip_task_complete);
            _timer.Start();
        }

        public IEnumerator AddVIPWithShip()
        {
            if (_vipTask == null)
            {
                AfterTaskDone();
                yield break;
            }
            bool confirmedTask = false;
            _isStartedVipShip = false;
            // The fourth argument reads confirmedTask through the closure; only the
            // already-complete branch below sets it to true.
            _ship.ShowGuestShip(_configs.GuestShipPrefab, "Port", () => { }, () => !confirmedTask, null);
            _vipData = _configs.GetRandomVip();

            // A task restored from a save may already be done. In that case it goes straight to
            // the finish bubble.
            if (_vipTask.IsComplete())
            {
                confirmedTask = true;
                _vipTask.CounterChanged -= OnCounterChanged;
                _coroutine.StartCoroutine(WaitAndFinishTask());
            }
            else
            {
                if (indexVipDialog == -1)
                {
                    // Random.Range with ints excludes the upper bound, so the seed is 0 to 18; the
                    // increment below means the first shown dialog is the seed plus one.
                    indexVipDialog = Random.Range(0, COUNT_VIP_DIALOGS);
                }

                indexVipDialog++;
                // Wraps the dialog: 18 becomes 19 and then 0.
                if (indexVipDialog >= COUNT_VIP_DIALOGS)
                {
                    indexVipDialog = 0;
                }
                // Stored so the finish bubble can use the phrase that matches the start phrase,
                // even after a reload.
                _playerData.TaskDialogIndex = indexVipDialog;

                // Uses the VIP sprite name when it has one; otherwise a generated character name.
                _playerData.TaskCharacterName = String.IsNullOrEmpty(_vipData.taskSprite.name) ? CharacterName.GetCharacterName(_configs) : _vipData.taskSprite.name;
                OnVipHasTask();
                _hasTask = true;
            }
        }

        private void OnCounterChanged(object sender, EventArgsGeneric<double> e)
        {
            OnTaskProgressChanged();
        }

        protected virtual void OnTaskProgressChanged()
        {
            EventHandler<EventArgsGeneric<string>> handler = TaskProgressChanged;
            // Sends the task's current progress text; it is called when the start bubble opens, on
            // every counter change and before the finish bubble.
            if (handler != null) handler(this, new EventArgsGeneric<string>(_vipTask.GetText()));
        }

        private void OnCloseMessageStartTask(object sender, EventArgsGeneric<IWindow> e)
        {
            // Unsubscribes first, so the handler runs once for this window.
            e.SomeObject.BeforeClose -= OnCloseMessageStartTask;
            _isStartedVipShip = true;
            _hasTask = false;
            // The predicate given to AddVIP becomes true once the task is gone or complete.
            _crewMemberOwner.AddVIP(_vipData, () => (_vipTask == null) || _vipTask.IsComplete(), () => { });
            OnBeginTask();
            // Subscribed after BeginTask is raised; completion then goes through OnTaskCompleted,
            // which unsubscribes itself.
            _vipTask.TaskCompleted += OnTaskCompleted;
        }

        private void OnTaskCompleted(object sender, EventArgs e)
        {
            _vipTask.TaskCompleted -= OnTaskCompleted;
            _coroutine.StartCoroutine(WaitAndFinishTask());
        }

        private IEnumerator WaitAndFinishTask()
        {
            // Polls once per frame, so the finish bubble never opens during a boss battle.
            while (_bossBattle.IsCombat)
            {
                yield return null;
            }
            
            OnFinishTask();

            // Restores the dialog index from player data, so a task loaded after a restart uses
            // the stored phrase number.
            indexVipDialog = _playerData.TaskDialogIndex;
            Debug.Log("TASK 2 : " + _vipTask.data.reward.softCurrency + " " + _vipTask.data.reward.hardCurrency + " " + _vipTask.data.reward.intelCurrency + " " + _vipTask.data.reward.prestigeCurrency);

            string vipPhraseCompleteText = Localization.GetString("vip_phrase_complete_" + indexVipDialog.ToString().PadLeft(3, '0'));

            _windowsManager.CreateWindow(LogicAtomWindow.BubbleVip, true,
                (IWindow wnd) =>
                {
                    wnd.BeforeClose += OnCloseMessageEndTask;

                    IWindowContent content = (IWindowContent)wnd;
                    OnTaskProgressChanged();
                    // Unsubscribed after the final progress push, so progress stops updating the
                    // bubble.
                    _vipTask.CounterChanged -= OnCounterChanged;
                    content.ShowContent(_playerData.TaskCharacterName, false, vipPhraseCompleteText, null, null, "vip_task_done_button");
                }, new object[0]);
            yield break;
        }

        private void OnCloseMessageEndTask(object sender, EventArgsGeneric<IWindow> e)
        {
            // A stored boost with a type is started as a process; one with an empty type grants
            // nothing. Only when no boost is stored is the task's currency reward paid out from
            // the mouse position.
            var boostData = _playerData.VipRewardBoost;
            if (boostData != null)
            {
                if (!String.IsNullOrEmpty(boostData.type))
                {
                    _processOwner.AddProcess(boostData, false);
                }
            }
            else
            {
                _playerWallet.AddFromMousePos(_vipTask.data.reward);
            }

            AudioManager.PlayFx(UnityEngine.Resources.Load<AudioClip>(ResourcesConfig.GetPath("fx_reward_1")));
            // Advances to the next scripted task; once it passes the list, GetVipTask switches to
            // random mode.
            _currentTaskIndex++;
            // Cleared before the save, so the finished task's progress is not stored.
            _vipTask = null;
            _saveManager.Save(true, false);
            AfterTaskDone();
        }

        protected virtual void OnBeginTask()
        {
            EventHandler<EventArgsGeneric<Task>> handler = BeginTask;
            if (handler != null) handler(this, new EventArgsGeneric<Task>(_vipTask));
        }

        protected virtual void OnFinishTask()
        {
            EventHandler<EventArgsGeneric<Task>> handler = FinishTask;
            if (handler != null) handler(this, new EventArgsGeneric<Task>(_vipTask));
        }

        protected virtual void OnVipHasTask()
        {
            EventHandler handler = VipHasTask;
            if (handler != null) handler(this, HelpersUtils.EmptyEventArgs);
        }

        public void PlayerEvent(object sender, EventArgsGeneric<TypeOfPlayerEvent, double> e)
        {
            if (_vipTask != null && _isStartedVipShip)
            {
                // Forwarded only after the start bubble has closed; before that, events do not
                // advance the task.
                _vipTask.PlayerEvent(e.SomeFirstObject, e.SomeSecondObject);
            }
        }
    }
}
