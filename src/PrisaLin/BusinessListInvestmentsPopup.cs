/*
 * Shows a scrollable list of investment panels built from pay-process data. Around the list are a
 * money panel, a revenue-per-second label and x1/x10/x100 toggles that set a shared multiplier.
 * SetDependencies must run before Initialize. Initialize subscribes to wallet and revenue events,
 * builds the panels, selects x1 and raises MultiplierChanged with 1. At start, only as many
 * leading panels as the process owner reports unlocked investments are shown and wired, and each
 * Buy change from a panel reveals one more hidden panel. Close removes the subscriptions made
 * here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace PrisaLin
{
    public class BusinessListInvestmentsPopup : ListPopupREFACTORING, IMultiplierEvent, IMenuWindow, IBusinessListInvestmentsPopup
    {
        /// <summary>
        /// Delay passed to UtilsMono.Wait together with the callback that records the tutor_shown
        /// player event.
        /// </summary>
        private const float TIME_WAIT_TUTOR = 0.5f;
        
        [SerializeField] private CurrencyPanel cornerCurrencyPanel;
        [SerializeField] private InvestmentItemPanel itemTemplate;
        [SerializeField] private Transform parentScroll;
        [SerializeField] private Text revenuPerSecont;
        [SerializeField] private ToggleGroup group;
        [SerializeField] private List<Toggle> toggles = new List<Toggle>();

        /// <summary>
        /// Возникает при изменении множителя
        /// </summary>
        public event EventHandler<EventArgsGeneric<int>> MultiplierChanged;

        public event EventHandler<EventArgsGeneric<InvestmentItemPanel>> ItemChanged;
        
        private IPlayerWallet _playerWallet;
        private IPlayerData _playerData;
        private IProcessOwner _processOwner;
        private ICrewMembersOwner _crewOwner;
        private IUpgadesOwner _upgradesOwner;
        private IPlayerEventsListener _playerEventsListener;
        private ICalculateRevenuePerTime _calculateRevenuePerTime;
        private ITutorial _tutorial;

        private int _multiplier = 1;
        private List<PayProcessData> _processes = new List<PayProcessData>();

        private IConfigs _configs;
        private IUIElementClickHandler _uiClickHandler;

        public MenuButtons Element
        {
            get { return MenuButtons.InvestmentsButton;}
        }

        public override bool IsDestroy
        {
            get { return false; }
        }

        /// <summary>
        /// The setter raises MultiplierChanged on every assignment, even when the value is the
        /// same; panels copy the value only in InitItem.
        /// </summary>
        private int Multiplier
        {
            get
            {
                return _multiplier;
            }
            set
            {
                _multiplier = value;
                OnMultiplierChanged(new EventArgsGeneric<int>(_multiplier));
            }
        }

        public override float ItemHeight
        {
            get
            {
                var height = itemTemplate.transform.GetComponent<RectTransform>().sizeDelta.y;
                return height;
            }
        }

        /// <summary>
        /// Close this instance.
        /// </summary>
        public void Close()
        {
            if (_playerWallet != null) _playerWallet.MoneyChanged -= OnMoneyChanged;
            if (_calculateRevenuePerTime != null) _calculateRevenuePerTime.RevenuePerTime -= OnRevenuePerTime;
            
            // Removing a handler that was never added does nothing for C# events, so this loop can
            // also cover hidden panels that never subscribed.
            foreach(InvestmentItemPanel item in _items)
            {
                item.ItemChanged -= OnItemInvestmentChanged;
            }
        }

        public void SetDependencies(Common.IResourcesManager resourcesManager,
                                    IWindowsManager windowsManager,
                                    IProcessOwner processOwner,
                                    IPlayerWallet playerWallet,
                                    ICrewMembersOwner crewOwner,
                                    IPlayerData playerData,
                                    IPlayerEventsListener playerEventsListener,
                                    ITutorial tutorial,
                                    ICalculateRevenuePerTime calculateRevenuePerTime,
                                    IUpgadesOwner upgradesOwner,
                                    IConfigs configs,
                                    IUIElementClickHandler uiClickHandler)
        {
            _PopupManager = windowsManager;
            _processOwner = processOwner;
            _playerWallet = playerWallet;
            _crewOwner = crewOwner;
            _playerData = playerData;
            _playerEventsListener = playerEventsListener;
            _tutorial = tutorial;
            _calculateRevenuePerTime = calculateRevenuePerTime;
            _upgradesOwner = upgradesOwner;
            _configs = configs;
            _uiClickHandler = uiClickHandler;
        }

        public void Initialize(List<PayProcessData> processes)
        {
            // The click handlers read toggles[0], [1] and [2] for x1, x10 and x100, so the list
            // needs at least three entries.
            foreach (Toggle toggle in toggles)
            {
               group.RegisterToggle(toggle);
            }

            _calculateRevenuePerTime.RevenuePerTime += OnRevenuePerTime;
            cornerCurrencyPanel.SetMoney(_playerWallet.MoneyData);
            _playerWallet.MoneyChanged += OnMoneyChanged;

            Init(null);

            SetPayProcesses(processes);

            // These run after the panels exist, so listeners receive MultiplierChanged with 1 once
            // the list is built.
            toggles[0].isOn = true;
            Multiplier = 1;
        }

        /// <summary>
        /// Вызывается при нажатии на кнопку x1.
        /// </summary>
        /// <param name="ischecked">Если установлено значение <c>true</c> ischecked.</param>
        public void OnClickButton_x1(bool ischecked)
        {
            // A blocked click returns before anything changes. Only the toggle that is on sets the
            // multiplier, so a call for a toggle being switched off does nothing. The x10 and x100
            // handlers follow the same pattern.
            if (!_uiClickHandler.IsPossibleClickByElement("button_x1")) return;
            if (toggles[0].isOn)  Multiplier = 1;
        }

        /// <summary>
        /// Вызывается при нажатии на кнопку x10.
        /// </summary>
        /// <param name="ischecked">Если установлено значение <c>true</c> ischecked.</param>
        public void OnClickButton_x10(bool ischecked)
        {
            if (!_uiClickHandler.IsPossibleClickByElement("button_x10")) return;
            if (toggles[1].isOn) Multiplier = 10;
        }

        /// <summary>
        /// Вызывается при нажатии на кнопку x100.
        /// </summary>
        /// <param name="ischecked">Если установлено значение <c>true</c> ischecked.</param>
        public void OnClickButton_x100(bool ischecked)
        {
            if (!_uiClickHandler.IsPossibleClickByElement("button_x100")) return;
            if (toggles[2].isOn) Multiplier = 100;            
        }

        protected virtual void OnMultiplierChanged(EventArgsGeneric<int> e)
        {
            // The local copy keeps a handler that is removed between the null check and the call
            // from causing a null invocation.
            EventHandler<EventArgsGeneric<int>> handler = MultiplierChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void OnMoneyChanged(object sender, EventArgsGeneric<MoneyData> e)
        {
            cornerCurrencyPanel.SetMoney(_playerWallet.MoneyData);
        }

        private void SetPayProcesses(List<PayProcessData> processesData)
        {
            this.InitItems(processesData, itemTemplate);
            _processes = processesData;

            // The counter starts at the number of unlocked investments and drops once per shown
            // row, so panel i stays visible only when i is below that number. For example, with 2
            // unlocked and 4 processes, row 0 leaves 1 and row 1 leaves 0. Row 2 takes it to -1
            // and is hidden again below, and row 3 stays hidden.
            var activeInvestments = _processOwner.GetCountUnlockedInvestment();
            for (int i = 0; i < processesData.Count; i++)
            {
                var item = processesData[i];
                var panel = (InvestmentItemPanel)_items[i];
                if (_processOwner.IsUnlockedInvestment(item))
                {
                    --activeInvestments;
                    panel.gameObject.SetActive(true);
                }
                else
                {
                    // A locked row takes a slot only while the counter is not negative. Once the
                    // counter drops below zero it never rises, so every later row is hidden.
                    if (activeInvestments >= 0)
                    {
                        --activeInvestments;
                        panel.gameObject.SetActive(true);
                    }
                }

                if (activeInvestments < 0)
                {
                    panel.gameObject.SetActive(false);
                }
                else
                {
                    // This is an exact type match: a visible panel whose data is not exactly
                    // InvestmentData is neither set up nor subscribed to.
                    if (item.GetType() == typeof(InvestmentData))
                    {
                        InitItem(panel, i);
                        panel.ItemChanged += OnItemInvestmentChanged;
                    }
                }
            }
            
            UtilsMono.Wait<int>(TIME_WAIT_TUTOR, p => _playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.tutor_shown), 0);
        }

        /// <summary>
        /// Needs _processes to be set and the entry at index to be an InvestmentData, since it is
        /// cast. The panel gets the current Multiplier and this popup before SetInvestment runs.
        /// </summary>
        private void InitItem(InvestmentItemPanel item, int index)
        {
            item.Multiplier = this.Multiplier;
            item.Index = index;
            item.SetDependencies(this, OnExpand, _playerData, (InvestmentData)_processes[index], _processOwner,
                _playerWallet, _crewOwner, _upgradesOwner, _playerEventsListener, _tutorial, _configs, _uiClickHandler);

            item.SetInvestment();
        }

        private void OnItemInvestmentChanged(object sender, EventArgsGeneric<TypeOfChange> e)
        {
            if (e.SomeObject == TypeOfChange.Buy)
            {
                // The scan stops at index availableCount inclusive or at the end of the list. It
                // activates, initializes and subscribes the first hidden panel, then breaks, so
                // one purchase reveals at most one panel. For example, with panels 0 to 2 shown, a
                // count of 3 reveals panel 3 and a count of 2 reveals none.
                var availableCount = _processOwner.GetInvestmentsCount();

                for (int i = 0; i < _items.Count && i <= availableCount; i++)
                {
                    var itemPanel = (InvestmentItemPanel)_items[i];
                    if (!itemPanel.gameObject.activeSelf)
                    {
                        InitItem(itemPanel, i);
                        itemPanel.ItemChanged += OnItemInvestmentChanged;
                        itemPanel.gameObject.SetActive(true);
                        break;
                    }
                }
            }
        }

        private void OnRevenuePerTime(object sender, EventArgsGeneric<double> e)
        {
            revenuPerSecont.text = UnityUtils.GetText(e.SomeObject) + "/sec";
        }
    }
}
