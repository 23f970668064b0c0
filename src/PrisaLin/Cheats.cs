/*
 * Runs developer cheat commands. Each CheatAction is mapped to a handler that takes a double
 * argument, and Apply looks up the key and calls its handler. The handlers act on injected
 * services: they add currency to the wallet, shift saved time and reload the wallet, wipe or clean
 * saves, control the tutorial and ad banner, toggle auto-click, start boosts, open a test window,
 * and raise a player event. The lookup table is built in the constructor, so Apply can be used as
 * soon as the object exists. Apply throws for a key that has no entry.
 */
using System;
using System.Collections.Generic;
using Common;
using UnityEngine;
using Zenject;


namespace PrisaLin
{
    public class Cheats : ICheats 
    {
        /// <summary>
        /// Initialize replaces this with the populated table. The initializer only keeps the field
        /// non-null before then. Each CheatAction has at most one handler, because the keys are
        /// unique.
        /// </summary>
        private Dictionary<CheatAction, Action<double>> mapCheatAction = new Dictionary<CheatAction, Action<double>>();

        private readonly IWindowsManager _windowsManager;
        private readonly IPlayerWallet _playerWallet;
        private readonly IBackendService _backEndService;
        private readonly IWindowsManager _popupsManager;
        private readonly IPlayerData _playerData;
        private readonly ITutorial _tutorial;
        private readonly IShip _ship;
        private readonly IAdvertisement _advertisement;
        private readonly IPlayerEventsListener _playerEventListener;
        private readonly IRedAlert _redAlert;
        private readonly ISaveManager _saveManager;
        private readonly IInputManager _inputManager;
        private readonly IProcessOwner _processOwner;
        private readonly IConfigs _configs;
        private readonly IResetProgress _resetProgress;
        private readonly IPoolManager _poolManager;


        /// <summary>
        /// Zenject supplies every dependency here. Initialize runs last, so the table is complete
        /// when the constructor returns.
        /// </summary>
        [Inject]
        public Cheats(IWindowsManager windowsManager, IPlayerWallet playerWallet, IBackendService backEndService, 
            IWindowsManager popupsManager, IPlayerData playerData, ITutorial tutorial, IShip ship, 
            IAdvertisement advertisement, IPlayerEventsListener playerEventListener, ISaveManager saveManager, IInputManager inputManager,
            IProcessOwner processOwner, IConfigs configs, IResetProgress resetProgress, IPoolManager poolManager)
        {
            _windowsManager = windowsManager;
            _playerWallet = playerWallet;
            _backEndService = backEndService;
            _popupsManager = popupsManager;
            _playerData = playerData;
            _tutorial = tutorial;
            _ship = ship;
            _advertisement = advertisement;
            _playerEventListener = playerEventListener;
            _saveManager = saveManager;
            _inputManager = inputManager;
            _processOwner = processOwner;
            _configs = configs;
            _resetProgress = resetProgress;
            _poolManager = poolManager;
            Initialize ();
        }

        private void Initialize()
        {
            // There are seventeen entries. Any CheatAction missing from this table makes Apply
            // throw instead of doing nothing.
            mapCheatAction = new Dictionary<CheatAction, Action<double>>
            {
                {CheatAction.AddSoftCurrency, AddSoftCurrency},
                {CheatAction.AddHardCurrency, AddHardCurrency},
                {CheatAction.AddPrestigeCurrency, AddPrestigeCurrency},
                {CheatAction.AddIntelCurrency, AddIntelCurrency},
                {CheatAction.AddTicks, AddTicks},
                {CheatAction.ResetSave, ResetSave},
                {CheatAction.CleanSave, CleanSave},
                {CheatAction.StopTutorial, StopTutorial},
                {CheatAction.RestartTutorial, RestartTutorial},
                {CheatAction.LeaveBanner, LeaveBanner},
                {CheatAction.AutoClick, AutoClick},
                {CheatAction.AddBoost, AddBoost},
                {CheatAction.ResetProgress, ResetProgress},
                {CheatAction.ShowSingle, ShowSingle},
                {CheatAction.RedAlert, OnRedAlert},
                {CheatAction.Enemy, OnEnemy},
                {CheatAction.Achievement, OnAchieve},
                
            };
        }

        /// <summary>
        /// The amount is passed to the handler unchanged, and each handler reads it differently.
        /// Currency handlers use it as a quantity, AddTicks as seconds, AutoClick as an on/off
        /// flag, and OnAchieve as an event value. The rest ignore it. For example,
        /// Apply(AddHardCurrency, 50) adds 50 hard currency.
        /// </summary>
        public void Apply(CheatAction cheatKey, double amount)
        {
            Action<double> action;
            if(!mapCheatAction.TryGetValue(cheatKey, out action))
                throw new UnityException($"ERROR Key:{cheatKey} not found"); 
            action(amount);
        }

        private void AddSoftCurrency(double amount)
        {
            // Only one currency field is set, so the other fields keep their defaults and the
            // wallet gains just this one kind.
            MoneyData data = new MoneyData();
            data.softCurrency = amount;
            _playerWallet.Add(data, true);
        }

        private void AddHardCurrency(double amount)
        {
            MoneyData data = new MoneyData();
            data.hardCurrency = amount;
            _playerWallet.Add(data, true);
        }

        private void AddPrestigeCurrency(double amount)
        {
            MoneyData data = new MoneyData();
            data.prestigeCurrency = amount;
            _playerWallet.Add(data, true);
        }

        private void AddIntelCurrency(double amount)
        {
            MoneyData data = new MoneyData();
            data.intelCurrency = amount;
            _playerWallet.Add(data, true);
        }
        
        private void AddTicks(double amount)
        {
            // The cast truncates toward zero, so an amount of 90.9 lowers PrevSeconds by 90. The
            // data is saved first and then the wallet reloads from the updated player data.
            _playerData.PrevSeconds -= (int) amount;
            _saveManager.Save(true,false);
            _playerWallet.Load(_playerData);
        }

        private void ResetSave(double amount)
        {
            // A freshly created default PlayerData is serialized and loaded into the live player
            // data, then saved, before PlayerPrefs is wiped and the app quits. DeleteAll also
            // removes the first-start key that CleanSavesIfFirstStart checks, so its file cleanup
            // runs again on the next launch.
            PlayerData playerData = _poolManager.Create<PlayerData>();
            _playerData.Update(playerData.ToJson(), true);
            _saveManager.Save(true,true);
            PlayerPrefs.DeleteAll ();
            PlayerPrefs.Save ();
            Application.Quit ();
        }
        
        private void CleanSave(double amount)
        {
            _saveManager.Clean();
        }

        private void StopTutorial(double amount)
        {
            _tutorial.Stop (true);
        }

        private void RestartTutorial(double amount)
        {
            _tutorial.Restart ();
        }
        
        private void LeaveBanner(double amount)
        {
            _advertisement.LeaveBanner (false);
        }

        private void AutoClick(double amount)
        {
            // Any nonzero amount turns auto-click on and exactly 0 turns it off. For example, 1 or
            // -3 enables it.
            _inputManager.AutoClick(amount != 0);
        }

        private void AddBoost(double amount)
        {
            // Every configured boost whose typeBonus is TapHolding is started as a process. If no
            // boost matches, nothing happens.
            foreach (var boostData in _configs.Boosts)
            {
                if (boostData.typeBonus == ValueType.TapHolding)
                {
                    _processOwner.AddProcess(boostData, false);
                }
            }                
        }

        private void ResetProgress(double amount)
        {
            _resetProgress.Reset();
        }

        private void ShowSingle(double amount)
        {
            // This opens a BubbleEnemy window and fills it with fixed test text and the current
            // task character name. The cast throws if the created window does not implement
            // IWindowContent.
            _windowsManager.CreateWindow(LogicAtomWindow.BubbleEnemy, true, (wnd) =>
            {
                IWindowContent window = (IWindowContent) wnd;
                window.ShowContent(_playerData.TaskCharacterName, false, "ONLY TEST", null, null, "test");
            });
        }

        private void OnRedAlert(double amount)
        {
            // The amount argument is ignored, and a fixed 10,000,000,000 soft currency is always
            // added.
            _playerWallet.Add(new MoneyData { softCurrency = 10000000000 }, true);
        }

        private void OnEnemy(double amount)
        {
            _windowsManager.CreateWindow(LogicAtomWindow.BubbleEnemy, true, (wnd) =>
            {
                IWindowContent window = (IWindowContent) wnd;
                window.ShowContent(_playerData.TaskCharacterName, false, "ONLY TEST", null, null, "test");
            });
        }

        private void OnAchieve(double amount)
        {
            // Reports an investment_revenue player event carrying the cheat amount as its value.
            _playerEventListener.SetPlayerEvent(TypeOfPlayerEvent.investment_revenue, amount);
        }
    }
}
