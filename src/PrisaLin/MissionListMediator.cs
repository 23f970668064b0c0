/*
 * Builds and keeps up the modal missions list popup. On construction it takes the popup from the
 * window cache and shows it. It then has the pool manager create one list item for each unlocked
 * MissionData in the mission pool, built from the popup's template panel under its item parent.
 * While the popup is open, the MoneyChanged subscription copies the wallet balance into it. Close
 * clears the created items, removes that subscription and hides the popup; without Close, the
 * wallet keeps calling OnMoneyChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using UnityEngine;

namespace PrisaLin
{
	public class MissionListMediator : Window
	{
		private readonly IMenuMediator _menuMediator;
		private readonly IWindowsManager _windowsManager;
		private readonly IProcessOwner _processOwner;
		private readonly IMissionsPool _missionPool;
		private readonly IPlayerWallet _playerWallet;
		private readonly ICrewMembersOwner _crewOwner;
		private readonly ICalculateClickRevenue _calculateClickRevenue;
		private readonly IPlayerEventsListener _playerEventsListener;
		private readonly IPlayerData _playerData;
		private readonly IAchievements _achievements;
		private readonly IMenuWindowsCache _menuWindowsCache;
		private readonly IListViewItemsHolder _listViewItemsHolder;
		private readonly IConfigs _configs;
		private readonly IResourcesManager _resourcesManager;
		private readonly IUIElementClickHandler _uiClickHandler;
		private readonly IPoolManager _poolManager;

		private IPopupItemCollections _popupItemCollections;
		private IMissionsListPopup _missionsListPopup;
                private MissionItemPanel _template;
                private Transform _itemsParent;

                /// <summary>
                /// Constructor
                /// </summary>
		public MissionListMediator(LogicAtomWindow winEnum, IMenuMediator openMenuWindowHandler,
			IWindowsManager windowsManager, IProcessOwner processOwner, IMissionsPool missionPool,
                        IPlayerWallet playerWallet, ICrewMembersOwner crewOwner, ICalculateClickRevenue calculateClickRevenue,
                        IPlayerEventsListener playerEventsListener, IPlayerData playerData, IAchievements achievements,
                        IMenuWindowsCache menuWindowsCache, IListViewItemsHolder listViewItemsHolder, IConfigs configs, IResourcesManager resourcesManager,
			IUIElementClickHandler uiClickHandler, IPoolManager poolManager)
		{
			_menuMediator = openMenuWindowHandler;
			_windowsManager = windowsManager;
			_processOwner = processOwner;
			_missionPool = missionPool;
			_playerWallet = playerWallet;
			_crewOwner = crewOwner;
			_calculateClickRevenue = calculateClickRevenue;
			_playerEventsListener = playerEventsListener;
			_playerData = playerData;
			_achievements = achievements;
    _menuWindowsCache = menuWindowsCache;
			_listViewItemsHolder = listViewItemsHolder;
			_configs = configs;
			_resourcesManager = resourcesManager;
			_uiClickHandler = uiClickHandler;
			_poolManager = poolManager;

			// Initialize runs from inside the constructor, so every field it reads must be
			// assigned above this call.
			Initialize();
		}

		protected override IResourcesManager _ResourcesManager
		{
			get { return _resourcesManager; }
		}

		void Initialize()
		{
			// TypeWindow (MissionsListPopup) serves as the cache key and, through ToString, as the
			// component type name passed to GetComponent. The popup object must carry a component
			// with that type name.
			GameObject popup = _menuWindowsCache.GetWindowFromCache(TypeWindow);
			_missionsListPopup = (IMissionsListPopup)popup.GetComponent(TypeWindow.ToString());

			_missionsListPopup.Show();

			// Each construction adds one handler, and Close removes it.
			_playerWallet.MoneyChanged += OnMoneyChanged;

			_template = _missionsListPopup.GetTemplate();
			_itemsParent = _missionsListPopup.GetParentForTemplate();

			_popupItemCollections = new PopupItemCollections();

			// Every mission is cast up to PayProcessData. SetMissions then narrows the list back
			// to MissionData by exact runtime type.
			List<PayProcessData> missions = _missionPool.GetMissions()
				.ConvertAll(m => (PayProcessData)m);

			// The template is active only while SetMissions creates items from it, and is hidden
			// again afterwards.
			_template.gameObject.SetActive(true);
			SetMissions(missions);
			_template.gameObject.SetActive(false);

			// Shows the balance once at opening. Later changes arrive through OnMoneyChanged.
			_missionsListPopup.SetMoney(_playerWallet.MoneyData);
		}

		void SetMissions(List<PayProcessData> missions)
		{
			Debug.Log("missions count = " + missions.Count);
		// The list position a is passed to Create, not a count of created items. Locked or
		// non-mission entries that are skipped therefore leave gaps in the values passed.
		for (int a = 0; a < missions.Count; ++a)
		{
		    PayProcessData processData = missions[a];
		    if (_processOwner.IsUnlocked(processData) == false)
		        continue;

		    // This is an exact type comparison, so subclasses of MissionData are skipped as well.
		    if (processData.GetType() == typeof (MissionData))
		    {
		        IListItemMediator item = _poolManager.Create<MissionListItemMediator> (a, this, _template,
		            _itemsParent,
		            (MissionData) processData);
		        item.SetMenuMediator (_menuMediator);
		        _popupItemCollections.AddItem (item);
		    }
		}
		}

		/// <summary>
		/// Reads the wallet's current MoneyData rather than the value carried in the event
		/// argument.
		/// </summary>
		void OnMoneyChanged(object sender, EventArgsGeneric<MoneyData> e)
		{
			_missionsListPopup.SetMoney(_playerWallet.MoneyData);
		}

		public override LogicAtomWindow TypeWindow
		{
			get { return LogicAtomWindow.MissionsListPopup; }
		}

		public override bool IsModal
		{
			get { return true; }
		}

		/// <summary>
		/// Only hides the popup; its GameObject is not destroyed here.
		/// </summary>
		public override void Close()
		{
			_popupItemCollections.Clear();
			_playerWallet.MoneyChanged -= OnMoneyChanged;
			_missionsListPopup.Hide();
		}
	}
}
