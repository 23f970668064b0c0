// Mediator of one missions-list row (missing project type): fills the row from its MissionData, lets
// the player pick a crew member, and starts the mission, then closes the list.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Common;
using UnityEngine;

namespace PrisaLin
{
    public class MissionListItemMediator : IListItemMediator
    {
        private readonly int _index;
        private readonly MissionListMediator _listMediator;
        private readonly MissionData _data;
        private readonly IListViewItemsHolder _listViewItemsHolder;
        private readonly IPlayerWallet _playerWallet;
        private readonly IProcessOwner _processOwner;
        private readonly IMissionsPool _missionsPool;
        private readonly ICrewMembersOwner _crewOwner;
        private readonly ICalculateClickRevenue _calculateClickRevenue;
        private readonly ISaveManager _saveManager;
        private readonly IUIElementClickHandler _uiClickHandler;
        private readonly IResourcesManager _resourcesManager;
        private readonly IPoolManager _poolManager;
        private readonly IMissionItemPanel _missionItemPanel;

        private IMenuMediator _menuMediator;
        private List<CrewMember> _crews;
        private CrewMember _selected;
        private bool _isExpanded;

        /// <summary>
        /// The first five arguments come from MissionListMediator; the rest are injected.
        /// </summary>
        public MissionListItemMediator(
            int index,
            MissionListMediator listMediator,
            MissionItemPanel template,
            Transform parent,
            MissionData data,
            IListViewItemsHolder listViewItemsHolder,
            IPlayerWallet playerWallet,
            IProcessOwner processOwner,
            IMissionsPool missionsPool,
            ICrewMembersOwner crewOwner,
            ICalculateClickRevenue calculateClickRevenue,
            ISaveManager saveManager,
            IUIElementClickHandler uiClickHandler,
            IResourcesManager resourcesManager,
            IPoolManager poolManager)
        {
            _index = index;
            _listMediator = listMediator;
            _data = data;
            _listViewItemsHolder = listViewItemsHolder;
            _playerWallet = playerWallet;
            _processOwner = processOwner;
            _missionsPool = missionsPool;
            _crewOwner = crewOwner;
            _calculateClickRevenue = calculateClickRevenue;
            _saveManager = saveManager;
            _uiClickHandler = uiClickHandler;
            _resourcesManager = resourcesManager;
            _poolManager = poolManager;
            _missionItemPanel = _listViewItemsHolder.CreateViewItem<MissionItemPanel>(template, parent);
            Initialize();
        }

        public void SetMenuMediator(IMenuMediator menuMediator)
        {
            _menuMediator = menuMediator;
        }

        /// <summary>
        /// Drops every subscription made in Initialize and destroys the row.
        /// </summary>
        public void Destroy()
        {
            _playerWallet.MoneyChanged -= OnMoneyChanged;
            _missionItemPanel.SelectedChanged -= OnSelectedChanged;
            if (_selected != null)
            {
                _selected.OnCrewFree -= OnCrewFree;
            }
            _missionItemPanel.Destroy();
        }

        private void Initialize()
        {
            IBinder<LogicAtomEnumMissionItem> binder = _poolManager.Create<Binder<LogicAtomEnumMissionItem>>();
            _missionItemPanel.SetDependencies(binder);
            binder.BindAction(LogicAtomEnumMissionItem.StartMissionButton, IsPossibleStart, OnStartMission);
            binder.BindAction(LogicAtomEnumMissionItem.ExpandMissionPanelBtnDown, IsPossibleClick, () => { SetExpanded(true); });
            binder.BindAction(LogicAtomEnumMissionItem.ExpandMissionPanelBtnUp, IsPossibleClick, () => { SetExpanded(false); });
            binder.BindAction(LogicAtomEnumMissionItem.ExpandMissionPanelRegion, IsPossibleClick, () => { SetExpanded(!_isExpanded); });

            _missionItemPanel.SetNameButton("StartMission" + _index);
            _missionItemPanel.SetMoney(_data.price);

            // Subscribed before FillCrews, which reports its first member at once.
            _missionItemPanel.SelectedChanged += OnSelectedChanged;
            // Only regular members can go on missions (CrewMember.IsLockedForMission).
            _crews = new List<CrewMember>(_crewOwner.GetRegulars()).FindAll(m => m.data.GetType() == typeof(RegularMemberData));
            _missionItemPanel.ShowButtonStateShipHasWorkers(_crews.Count > 0);
            _missionItemPanel.FillCrews(_crews);

            _playerWallet.MoneyChanged += OnMoneyChanged;
            UpdateMission();
            UpdateButtonState();
        }

        private void OnSelectedChanged(object sender, EventArgsGeneric<IBaseItem> e)
        {
            if (_selected != null)
            {
                _selected.OnCrewFree -= OnCrewFree;
            }
            // Items carry only the member's name; a free member of that name is preferred.
            string name = e.SomeObject.Model.Name;
            _selected = _crews.Find(m => m.data.name == name && !m.IsLockedForMission(_data)) ?? _crews.Find(m => m.data.name == name);
            if (_selected != null)
            {
                _selected.OnCrewFree += OnCrewFree;
            }
            _missionItemPanel.UpdateSelectedMember(e.SomeObject);
            UpdateMission();
            UpdateButtonState();
        }

        private void SetExpanded(bool isExpanded)
        {
            _isExpanded = isExpanded;
            if (isExpanded)
            {
                _missionItemPanel.Expand();
            }
            else
            {
                _missionItemPanel.Contract();
            }
        }

        private void OnCrewFree(CrewMember member)
        {
            UpdateButtonState();
        }

        private void OnMoneyChanged(object sender, EventArgsGeneric<MoneyData> e)
        {
            UpdateButtonState();
        }

        /// <summary>
        /// The expected reward follows the rating of the chosen crew (MissionsPool.GetRewardName).
        /// </summary>
        private void UpdateMission()
        {
            List<CrewMember> members = new List<CrewMember>();
            if (_selected != null)
            {
                members.Add(_selected);
            }
            _missionItemPanel.SetMission(_data, Localization.GetString(_missionsPool.GetRewardName(_data, members)), _data.level);
        }

        /// <summary>
        /// A mission starts when no other one is active, the chosen member is free and off
        /// cooldown, and the wallet holds the price.
        /// </summary>
        private bool CanStart()
        {
            return _selected != null
                && !_selected.IsLockedForMission(_data)
                && _playerWallet.CanBuy(_data.price)
                && _processOwner.GetActiveMission() == null;
        }

        private void UpdateButtonState()
        {
            bool busy = _selected != null && _selected.IsLockedForMission(_data);
            _missionItemPanel.SetButtonText(busy ? _selected.GetBusyString() : Localization.GetString("Start"));
            if (CanStart())
            {
                _missionItemPanel.EnableButton();
            }
            else
            {
                _missionItemPanel.DisableButton();
            }
        }

        private bool IsPossibleClick(string elementName, string buttonName, Action<object[]> args)
        {
            return _uiClickHandler.IsPossibleClickByElement(elementName) && _uiClickHandler.IsPossibleClickByElement(buttonName);
        }

        private bool IsPossibleStart(string elementName, string buttonName, Action<object[]> args)
        {
            return IsPossibleClick(elementName, buttonName, args) && CanStart();
        }

        /// <summary>
        /// The mission log, with the member's bonuses, is written first so the active popup can
        /// show it. The member is assigned before AddProcess, because MissionStarted sends every
        /// member occupied by the mission away (Crew.SendToBusiness).
        /// </summary>
        private void OnStartMission()
        {
            CrewMember member = _selected;
            ReadOnlyCollection<ModifierData> bonuses = member.GetBonusses();
            float probability = 0;
            for (int i = 0; i < bonuses.Count; i++)
            {
                if (bonuses[i].typeBonus == ValueType.probability)
                {
                    probability += bonuses[i].coef;
                }
            }

            new MissionLogData(_resourcesManager).Initialize(_playerWallet, _calculateClickRevenue, _data, bonuses, probability);
            member.occupation = _data.name;

            _processOwner.AddProcess(_data, false);
            _playerWallet.BuyItem(_data.price, new Dictionary<string, object>
            {
                {"location", "missions"},
                {"name", _data.name},
                {"type", _data.type}
            });
            _saveManager.Save(true, false);

            // Closing the list destroys this row, so nothing may touch the panel after it.
            _menuMediator.CloseWindow(_listMediator);
        }
    }
}
