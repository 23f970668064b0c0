/*
 * Mediator that opens the crew popup from the window cache and connects it to game services. The
 * constructor subscribes to wallet money changes and to progress resets, activates the cached
 * view, and then runs Initialize. Initialize creates a binder, passes the services to the view,
 * binds the Restart action and fills the view. The view is refilled from the configured regulars
 * both in OnClickRestart and whenever ProgressReseted fires. Close removes both subscriptions.
 */
using Common;
using UnityEngine;

namespace PrisaLin
{
	public class BusinessTeamListPopupMediator : Window
	{
		private IBusinessTeamListPopup _businessTeamListPopup;

		private readonly IResourcesManager _resourcesManager;
		private readonly IWindowsManager _windowsManager;

		private IPlayerEventsListener _playerEventListener;
		private IResetProgress _resetProgress;
		private IConfigs _configs;
		private IPlayerWallet _playerWallet;
		private IPlayerData _playerData;
		private ICrewMembersOwner _crewMembersOwner;
		private IProcessOwner _processOwner;
		private readonly IMenuWindowsCache _menuWindowsCache;
    private readonly ITutorial _tutorial;
    private readonly IPoolManager _poolManager;

    public BusinessTeamListPopupMediator(LogicAtomWindow typeWindow,
										IMenuMediator openMenuWindowHandler,
										IResourcesManager resourcesManager,
										IWindowsManager windowsManager,
										IPlayerEventsListener playerEventListener,
										IResetProgress resetProgress,
										IConfigs configs,
										IPlayerWallet playerWallet,
										IPlayerData playerData,
										ICrewMembersOwner crewMembersOwner,
										IProcessOwner processOwner,
										IMenuWindowsCache menuWindowsCache,
                                        ITutorial tutorial,
                                        IPoolManager poolManager)
        {
            _resourcesManager = resourcesManager;
			_windowsManager = windowsManager;

			_playerEventListener = playerEventListener;
			_resetProgress = resetProgress;
			_configs = configs;
			_playerWallet = playerWallet;
			_playerData = playerData;
			_crewMembersOwner = crewMembersOwner;
			_processOwner = processOwner;

			// Both handlers are removed in Close; otherwise the services would keep calling into a
			// closed view.
			_playerWallet.MoneyChanged += OnMoneyChanged;
			_playerData.ProgressReseted += OnProgressReseted;

			_menuWindowsCache = menuWindowsCache;
            _tutorial = tutorial;
            _poolManager = poolManager;

			GameObject go = _menuWindowsCache.GetWindowFromCache(typeWindow);
			go.SetActive(true);
			BusinessTeamListPopup teamListPopup = go.GetComponent<BusinessTeamListPopup>();
			// Hands the view to the Window base before Initialize uses it.
			SetView(teamListPopup);
			_businessTeamListPopup = teamListPopup;
			
			// Must come after _businessTeamListPopup is assigned, since Initialize calls into it.
			Initialize();
		}

		public override bool IsModal { get { return true; } }

		public override LogicAtomWindow TypeWindow
		{
			get
			{
				return LogicAtomWindow.BusinessTeamListPopup;
			}
		}

		protected override IResourcesManager _ResourcesManager
		{
			get { return _resourcesManager; }
		}

		/// <summary>
		/// Gate for the Restart action: only the player's reset availability matters, and the
		/// arguments are ignored.
		/// </summary>
		private bool IsPossibleClickRestart(string name, string gameObjectName, System.Action<object[]> args)
		{
			return _playerData.IsResetAvaible;
		}

		/// <summary>
		/// Order matters: progress is reset first, the button is disabled, and then the crew list
		/// is rebuilt from the configured regulars.
		/// </summary>
		private void OnClickRestart()
		{
			_resetProgress.Reset();
			_businessTeamListPopup.SetResetButtonInteractable(false);
			_businessTeamListPopup.Initialize(_configs.Regulars);
		}

		private void Initialize()
        {
			// A single pooled binder is shared: the view binds the button as the source and the
			// mediator binds the handlers, both under the Restart key.
			Binder<LogicAtomTeamPopup> binder = _poolManager.Create<Binder<LogicAtomTeamPopup>>(new object[]{});
			_businessTeamListPopup.SetDependencies(binder, _playerEventListener, _resetProgress, _configs, _playerWallet, _playerData, _crewMembersOwner, _processOwner, _tutorial);
			binder.BindAction(LogicAtomTeamPopup.Restart, IsPossibleClickRestart, OnClickRestart);

			_businessTeamListPopup.Initialize(_configs.Regulars);

			// Re-applies reset availability and wallet money after the view's Initialize, which
			// sets both as well.
			_businessTeamListPopup.SetResetButtonInteractable(_playerData.IsResetAvaible);
			_businessTeamListPopup.SetPlayerMoney(_playerWallet.MoneyData);
		}
		
		/// <summary>
		/// The event payload is ignored; the current wallet money is read instead.
		/// </summary>
		private void OnMoneyChanged(object sender, EventArgsGeneric<MoneyData> e)
		{
			_businessTeamListPopup.SetPlayerMoney(_playerWallet.MoneyData);
		}

		private void OnProgressReseted(object sender, System.EventArgs e)
		{
			_businessTeamListPopup.Initialize(_configs.Regulars);
		}

		public override void Close()
        {
			// Base closing runs first, and the service subscriptions are dropped afterwards.
			base.Close();

			_playerWallet.MoneyChanged -= OnMoneyChanged;
			_playerData.ProgressReseted -= OnProgressReseted;
		}
    }
}
