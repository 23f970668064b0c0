/*
 * Mediator for the boost store popup. The constructor stores services, clears the shared list-item
 * holder and calls Initialize. Initialize finds the cached popup by component name, shows it, and
 * keeps its money display in step with the wallet. It then adds one BoostListItemMediator per
 * unlocked process whose exact type is BoostData, followed by one IAPListItemMediator per currency
 * in-app purchase. Close unsubscribes, hides the popup and clears the entries that were created.
 */
using System;
using Common;
using UnityEngine;

namespace PrisaLin
{
	public class StorePopupMediator : Window
	{
		public override bool IsModal { get { return true; } }
		public override LogicAtomWindow TypeWindow
		{
			get
			{
				return LogicAtomWindow.BusinessListStorePopup;
			}
		}

		private IPopupItemCollections _popupItemCollections;
		private BoostItemPanel _template;
		private Transform _parent;

		private IBusinessListStorePopup _businessListStorePopup;
		protected override IResourcesManager _ResourcesManager
		{
			get { return _resourcesManager; }
		}

		private readonly IPlayerWallet _playerWallet;
		private readonly IProcessOwner _processOwner;
		private readonly IIAPStore _iapStore;
		private readonly IPlayerEventsListener _playerEventsListener;
		private readonly ICrewMembersOwner _crewOwner;
		private readonly IConfigs _configs;
		private readonly IPlayerData _playerData;
		private readonly IModifiedMoneyByCrewMembers _modifiedMoneyByCrewMembers;
		private readonly IListViewItemsHolder _listViewItemsHolder;
		private readonly IMenuWindowsCache _menuWindowsCache;
		private readonly Common.ICoroutine _coroutineEngine;
		private readonly Common.IResourcesManager _resourcesManager;
		private readonly ICalculateIndexStar _calculateIndexStar;
        private readonly IPoolManager _poolManager;

        public StorePopupMediator(LogicAtomWindow winEnum,
									IMenuMediator openMenuWindowHandler,
									IPlayerWallet playerWallet,
									IProcessOwner processOwner,
									IIAPStore iapStore,
									IPlayerEventsListener playerEventsListener,
									ICrewMembersOwner crewOwner,
									IConfigs configs,
									IPlayerData playerData,
									IModifiedMoneyByCrewMembers modifiedMoneyByCrewMembers,
									IListViewItemsHolder listViewItemsHolder,
									IMenuWindowsCache menuWindowsCache,
									Common.ICoroutine coroutineEngine,
									Common.IResourcesManager resourcesManager,
									ICalculateIndexStar calculateIndexStar,
                                    IPoolManager poolManager)
        {
			_playerWallet = playerWallet;
			_processOwner = processOwner;
			_iapStore = iapStore;
			_playerEventsListener = playerEventsListener;
			_crewOwner = crewOwner;
			_configs = configs;
			_playerData = playerData;
			_modifiedMoneyByCrewMembers = modifiedMoneyByCrewMembers;

			_listViewItemsHolder = listViewItemsHolder;
			// Clearing at construction drops any items left in the shared holder from an earlier
			// list.
			_listViewItemsHolder.Clear();

			_menuWindowsCache = menuWindowsCache;
			_iapStore = iapStore;

			_coroutineEngine = coroutineEngine;
			_resourcesManager = resourcesManager;
			_calculateIndexStar = calculateIndexStar;
            _poolManager = poolManager;

			Initialize();
        }

        /// <summary>
        /// Undoes Initialize: the money subscription is removed, the popup is hidden rather than
        /// destroyed, and the created entries are cleared.
        /// </summary>
        public override void Close()
        {
            _playerWallet.MoneyChanged -= OnMoneyChanged;

            _businessListStorePopup.Hide();
            _popupItemCollections.Clear();
        }

        public void Initialize()
        {
			var go = _menuWindowsCache.GetWindowFromCache(TypeWindow);
			// The component is looked up by the enum value's name and must implement
			// IBusinessListStorePopup; otherwise the cast throws InvalidCastException.
			_businessListStorePopup = (IBusinessListStorePopup)go.GetComponent(TypeWindow.ToString());

			_businessListStorePopup.Show();

			// Subscribes before the first SetMoney so that no later change is missed; Close
			// removes this handler.
			_playerWallet.MoneyChanged += OnMoneyChanged;

			_businessListStorePopup.SetMoney(_playerWallet.MoneyData);

            _template = _businessListStorePopup.GetTemplate();
            _parent = _businessListStorePopup.GetParentForTemplate();

            // A fresh collection is made on each Initialize, so Close only clears entries from
            // this opening.
            _popupItemCollections = new PopupItemCollections();

            // Each configured boost is cast to PayProcessData so that every entry goes through the
            // same unlock check.
            var _boosts = _configs.Boosts.ConvertAll( i => (PayProcessData)i);
            // The template is active only while entries are built from it, and is hidden again
            // afterwards.
            _template.gameObject.SetActive(true);
            SetBoosts(_boosts, _crewOwner, null);
			SetIAPs();
			_template.gameObject.SetActive(false);
		}

        void OnMoneyChanged(object sender, EventArgsGeneric<MoneyData> e)
        {
			_businessListStorePopup.SetMoney(_playerWallet.MoneyData);
		}
        
        void SetIAPs()
        {
            var iaps = _iapStore.GetCurrencyIAPs();
            // IAP entries are appended after the boosts, so they appear below them in creation
            // order.
            for (int i = 0; i < iaps.Count; i++)
            {
                // The constructor arguments are passed positionally as an object array: purchase
                // data, template, parent and the buy callback.
                var listItemMediator = _poolManager.Create<IAPListItemMediator>(new object[]{
                    iaps[i],
                    _template,
                    _parent,
                    (Action) OnBuyIAPItem
                });

                _popupItemCollections.AddItem(listItemMediator);
            }
        }

        private void SetBoosts(System.Collections.Generic.List<PayProcessData> processes, ICrewMembersOwner crewOwner, Action onCloseAction)
        {
            for (int i = 0; i < processes.Count; i++)
            {
                var process = processes[i];
                // Locked processes are skipped entirely.
                if (!_processOwner.IsUnlocked(process)) continue;

                // An exact type comparison, so subclasses of BoostData are skipped, unlike with an
                // "is" check.
                if (process.GetType() == typeof(BoostData))
                {
                    var listItemMediator = _poolManager.Create<BoostListItemMediator>(new object[]{
                        (BoostData)process,
                        _template,
                        _parent
                    });

                    _popupItemCollections.AddItem(listItemMediator);
                }
            }
        }

		private void OnBuyIAPItem()
        {

        }
    }
}
