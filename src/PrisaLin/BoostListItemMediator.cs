/*
 * Runs one boost entry in the store list. It builds the item panel from a template, fills in the
 * boost's description and price, and binds the buy button to a check and a purchase action. It
 * also watches the process owner for processes whose data is a BoostData of the same type, keeps
 * the running one to drive a progress bar, and blocks buying while it runs. Wallet money changes
 * and process add/remove events all end in UpdateButtonState. Destroy unhooks every event the
 * constructor and Initialize subscribed to.
 */
using System;
using System.Collections.Generic;
using Common;
using UnityEngine;
using UnityEngine.UI;

namespace PrisaLin
{
    public class BoostListItemMediator : IListItemMediator
    {
        private readonly BoostData _boost;
        private readonly IListViewItemsHolder _listViewItemsHolder;
        private readonly IPlayerWallet _playerWallet;
        private readonly IProcessOwner _processOwner;
        private readonly IModifiedMoneyByCrewMembers _modifiedMoneyByCrewMembers;
        private readonly IPlayerData _playerData;
        private readonly IBoostItemPanel _boostItemPanel;
        private readonly IConfigs _configs;
        private readonly ICalculateIndexStar _calculateIndexStar;
        private readonly IPoolManager _poolManager;

        /// <summary>
        /// The running process for this boost, or null. While it is set, buying is disabled and its
        /// ProgressEvent feeds the panel's progress bar.
        /// </summary>
        private IProcess _activeProcess;

        public BoostListItemMediator(
           BoostData boost,
           IListViewItemsHolder listViewItemsHolder,
           IPlayerWallet playerWallet,
           IProcessOwner processOwner,
            IModifiedMoneyByCrewMembers modifiedMoneyByCrewMembers,
            IPlayerData playerData,
            IConfigs configs,
            ICalculateIndexStar calculateIndexStar,
            IPoolManager poolManager,
            BoostItemPanel template,
            Transform parent)
        {
            _boost = boost;
            _listViewItemsHolder = listViewItemsHolder;
            _playerWallet = playerWallet;
            _processOwner = processOwner;
            // These subscriptions are made in the constructor and released only in Destroy, so
            // Destroy must be called when the entry goes away.
            _processOwner.AddProcessEvent += OnAddProcess;
            _processOwner.RemoveProcessEvent += OnRemoveProcess;
            _calculateIndexStar = calculateIndexStar;
            _modifiedMoneyByCrewMembers = modifiedMoneyByCrewMembers;
            _playerData = playerData;

            _configs = configs;
            // The panel must exist before Initialize, which fills it and binds its button.
            _boostItemPanel = _listViewItemsHolder.CreateViewItem<BoostItemPanel>(template, parent);
            _poolManager = poolManager;
            Initialize();
        }

        public void SetMenuMediator(IMenuMediator menuMediator)
        {
        }

        public void Destroy()
        {
            _listViewItemsHolder.Clear();

            _playerWallet.MoneyChanged -= OnMoneyChanged;

            _boostItemPanel.Destroy();

            _processOwner.AddProcessEvent -= OnAddProcess;
            _processOwner.RemoveProcessEvent -= OnRemoveProcess;
            if (_activeProcess != null)
            {
                _activeProcess.ProgressEvent -= OnProgress;
            }
        }

        private void OnAddProcess(object sender, EventArgsGeneric<IProcess> e)
        {
            // Processes carrying other data, or boosts of another type, are ignored. Boosts are
            // matched by type, not by reference.
            if (e.SomeObject.Data is BoostData)
            {
                BoostData data = (BoostData)e.SomeObject.Data;
                if (data.type == _boost.type)
                {
                    // Only a boost with a positive duration is tracked as active and gets a bar. A
                    // zero-duration boost leaves _activeProcess untouched, so the button can stay
                    // enabled.
                    if (data.duration > 0)
                    {
                        _boostItemPanel.EnableProgress(true);
                        _activeProcess = e.SomeObject;
                        _activeProcess.ProgressEvent += OnProgress;
                    }
                    else
                    {
                        _boostItemPanel.EnableProgress(false);
                    }
                    UpdateButtonState();
                }
            }
        }

        private void OnRemoveProcess(object sender, EventArgsGeneric<IProcess> e)
        {
            // Only the tracked process resets the entry. The bar is hidden and zeroed, and the
            // button is re-evaluated.
            if (e.SomeObject == _activeProcess)
            {
                _activeProcess.ProgressEvent -= OnProgress;
                _activeProcess = null;
                _boostItemPanel.EnableProgress(false);
                _boostItemPanel.SetProgress(0);
                UpdateButtonState();
            }
        }

        private void OnProgress(object sender,
            EventArgsGeneric<float> e)
        {
            // The event value is divided by the boost's Duration to get the bar fraction. For
            // example, 15 with a Duration of 60 sets 0.25.
            _boostItemPanel.SetProgress(e.SomeObject / _boost.Duration);
        }

        private void Initialize()
        {
            // Picks up a process already running for this boost, so a reopened list shows progress
            // and a blocked button at once.
            InitializeProcess();

            _playerWallet.MoneyChanged += OnMoneyChanged;

            string desc = HelpersUtils.GetDesc(_boost, _modifiedMoneyByCrewMembers, _calculateIndexStar, _playerData, _configs);
            _boostItemPanel.SetBoost(_boost, desc);

            _boostItemPanel.ActivateIAPButton(false);
            _boostItemPanel.SetMoney(_boost.price);

            // The panel binds its button source first, then the check and the action are attached
            // for BuyBoost.
            IBinder<LogicAtomEnumStoreItem> binder = _poolManager.Create<Binder<LogicAtomEnumStoreItem>>();
            _boostItemPanel.SetDependencies(binder);
            binder.BindAction(LogicAtomEnumStoreItem.BuyBoost, IsPossibleBuyBoost, OnBuyBoost);

            UpdateButtonState();
            _boostItemPanel.SetButtonText(Localization.GetString("BUY"));
        }

        private void InitializeProcess()
        {
            _activeProcess = _processOwner.GetProcess(_boost);
            if (_activeProcess != null)
            {
                _boostItemPanel.EnableProgress(true);
                _activeProcess.ProgressEvent += OnProgress;
            }
        }

        /// <summary>
        /// Same rule as UpdateButtonState, checked again at click time. Only the hard-currency part
        /// of the price is compared.
        /// </summary>
        private bool IsPossibleBuyBoost(string elementName, string buttonName, Action<object[]> args)
        {
            return _activeProcess == null && _playerWallet.MoneyData.hardCurrency >= _boost.price.hardCurrency;
        }

        private void OnBuyBoost()
        {
            // Starts the boost process first, then charges the price, passing the location, name
            // and type as extra parameters.
            _processOwner.AddProcess(_boost, false);
            _playerWallet.BuyItem(_boost.price, new Dictionary<string, object>
            {
                {"location", "boosts"},
                {"name", _boost.name},
                {"type", _boost.type}
            });
        }

        private void OnMoneyChanged(object sender, EventArgsGeneric<MoneyData> e)
        {
            UpdateButtonState();
        }

        /// <summary>
        /// For example, with a price of 50 hard currency and a wallet of 40, the button is
        /// disabled. At 50 or more, and with no active process, it is enabled.
        /// </summary>
        private void UpdateButtonState()
        {
            if (_activeProcess != null)
            {
                _boostItemPanel.DisableButton();
                return;
            }

            if (_playerWallet.MoneyData.hardCurrency < _boost.price.hardCurrency)
            {
                _boostItemPanel.DisableButton();
            }
            else
            {
                _boostItemPanel.EnableButton();
            }
        }
    }


}
