/*
 * Persists player data on a schedule once the game has started. Construction creates the interval
 * timer and hooks the start event, but only that event registers the timers and sets _isInited, so
 * Save does nothing before it. A repeating interval timer forces a write each period. A separate
 * 3-second timer raises BeforeSaving alone, so listeners can push their state into player data.
 * Non-forced saves are queued on the command processor, and any actual write clears the queued
 * Save commands.
 */
using System;

namespace PrisaLin
{
    public class SaveManager : ISaveManager
    {
        readonly Common.ICommandProcessor _commandProcessor;
        readonly ITimersManager _timerManager;
        readonly IConfigs _configs;
        readonly IPlayerData _playerData;
        readonly IStartGame _startGame;
        readonly IStatisticsManager _statisticsManager;

        /// <summary>
        /// Built in Initialize from the configured save interval. Pause and Resume stop and start
        /// it, and its Enabled state decides whether non-forced writes in SavePlayer go ahead.
        /// </summary>
        Timer _timerSaveInterval;
        bool _isInited;

        [Zenject.Inject]
        public SaveManager(Common.ICommandProcessor commandProcessor, ITimersManager timerManager, IConfigs configs, IPlayerData playerData, IStartGame startGame)
        {
            _commandProcessor = commandProcessor;
            _timerManager     = timerManager;
            _configs          = configs;
            _playerData       = playerData;
            _startGame        = startGame;

            Initialize();
        }

        public event EventHandler<EventArgs> BeforeSaving;
        public event EventHandler<EventArgs> AfterSaving;

        public void Initialize()
        {
            _timerSaveInterval = new Timer(_configs.SaveUserInterval, TimerType.SaveUserInterval, 0);
            _startGame.StartEvent += OnStartGame;
        }

        public void Pause()
        {
            _timerSaveInterval.Stop();
        }

        public void Resume()
        {
            _timerSaveInterval.Start();
        }

        public void Clean()
        {
        }

        /// <summary>
        /// A forced save writes at once. Otherwise the work is queued as a Save command whose
        /// callback is invoked even when the player is not inited, so the processor can move on.
        /// </summary>
        public void Save(bool force = false, bool fromQuit = false)
        {
            if (!_isInited)
                return;

            if (force)
            {
                if (_playerData.IsPlayerInited)
                {
                    OnBeforeSaving();
                    SavePlayer(force, fromQuit);
                    OnAfterSaving();
                }
            }
            else
            {
                _commandProcessor.AddCommand(Common.TypeOfCommand.Save, new Common.CommandCallMethod("save", delegate(Action callback)
                {
                    // Save data
                    if (_playerData.IsPlayerInited)
                    {
                        OnBeforeSaving();
                        // force is false inside the queued delegate, so this writes only while the
                        // interval timer is enabled.
                        SavePlayer(force, fromQuit);
                        OnAfterSaving();
                    }

                    callback();
                }));
            }
        }

        protected virtual void OnBeforeSaving()
        {
            EventHandler<EventArgs> handler = BeforeSaving;
            if (handler != null)
            {
                handler(this, HelpersUtils.EmptyEventArgs);
            }
        }

        protected virtual void OnAfterSaving()
        {
            EventHandler<EventArgs> handler = AfterSaving;
            if (handler != null)
            {
                handler(this, HelpersUtils.EmptyEventArgs);
            }
        }
        
        void SavePlayer(bool force, bool fromQuit)
        {
            // Clearing pending Save commands here drops any queued saves once one write has
            // happened, so they do not repeat it.
            if (_timerSaveInterval.Enabled || force)
            {
                _commandProcessor.Clear(Common.TypeOfCommand.Save);
                // ToString with no format uses the current culture, so the stored text depends on
                // device settings.
                _playerData.UpdateAt = DateTime.UtcNow.ToString();
                _playerData.Save();
            }
        }

        void OnStartGame(object sender, EventArgs e)
        {
            // AutoReset keeps the timer repeating, and each elapse calls OnTimer, which forces a
            // save.
            _timerSaveInterval.AutoReset = true;
            _timerSaveInterval.Elapsed  += OnTimer;
            _timerSaveInterval.Start();
            _timerManager.AddTimer(_timerSaveInterval);

            // Fires every 3 seconds and only raises BeforeSaving, without writing.
            Timer timerCollect = new Timer(3f, TimerType.CollectPlayerData, 0);
            timerCollect.AutoReset = true;
            timerCollect.Elapsed += OnCollect;
            timerCollect.Start();
            _timerManager.AddTimer(timerCollect);

            _isInited = true;
        }

        void OnSave(object sender, EventArgs e)
        {
            Save(false);
        }

        void OnCollect(object sender, EventArgs e)
        {
            if (_playerData.IsPlayerInited)
            {
                OnBeforeSaving();
            }
        }

        void OnTimer(object sender, EventArgs e)
        {
            Save(true);
        }
    } // class
} // namespace
