/*
 * Unity view for the crew popup with a progress-reset button. The mediator calls SetDependencies
 * first, which binds the reset button to the Restart action and stores the services. It then calls
 * Initialize, which asks the process owner for three reset prices, shows them with their sum, and
 * fills one item panel per regular crew entry. Each panel is given either an owned member or that
 * entry's data with OnReload as its callback.
 */
using System.Collections.ObjectModel;
using Common;
using UnityEngine;
using UnityEngine.UI;

namespace PrisaLin
{
    public class BusinessTeamListPopup : ListPopupREFACTORING, IBusinessTeamListPopup
    {
        [SerializeField]
        private CurrencyPanel cornerCurrencyPanel;
		[SerializeField]
		public Text price_0;
		[SerializeField]
		public Text price_1;
		[SerializeField]
		public Text price_2;		
		[SerializeField]
		public Text price_total;
		[SerializeField]
		private Button _resetButton;
		[SerializeField]
		private BuyButtonDisabler _buttonDisabler;
		private MoneyData totalMoney;
		public CurrencyPanel pricePaneltotal;

		private ReadOnlyCollection<RegularMemberData> _regulars;

		private IPlayerEventsListener _playerEventListener;
		private IResetProgress _resetProgress;
		private IConfigs _configs;
		private IPlayerWallet _playerWallet;
		private IPlayerData _playerData;
		private IProcessOwner _processOwner;
		private ICrewMembersOwner _crewOwner;
    private ITutorial _tutorial;

		[SerializeField]
		private CrewItemPanel crewTemplate;
		/// <summary>
		/// Starts as an empty lambda, so raising it needs no null check.
		/// </summary>
		public event System.Action<int> OnMultiplierChanged = (int a) => { };

		/// <summary>
		/// Returns false so the cached popup is reused across openings instead of being destroyed.
		/// </summary>
		public override bool IsDestroy
		{
			get { return false; }
		}

		public void SetPlayerMoney(MoneyData moneyData)
		{
			cornerCurrencyPanel.SetMoney(moneyData);
		}
		
		/// <summary>
		/// The button and its disabler visual are always updated together so they show the same
		/// state.
		/// </summary>
		public void SetResetButtonInteractable(bool isInteractable)
		{
			_resetButton.interactable = isInteractable;
			_buttonDisabler.UpdateState(isInteractable);
		}

		/// <summary>
		/// Check money for reset button
		/// </summary>
		/// <returns></returns>
		private bool OnCheckMoneyForReset()
		{
			// Returns true when the wallet's hardCurrency is at least the total's hardCurrency,
			// including when they are equal.
			if (totalMoney.hardCurrency > _playerWallet.MoneyData.hardCurrency)
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		private void ShowHint()
		{
		}

		public void SetDependencies(IBinder<LogicAtomTeamPopup> binder,
									IPlayerEventsListener playerEventListener,
									IResetProgress resetProgress,
									IConfigs configs,
									IPlayerWallet playerWallet,
									IPlayerData playerData,
									ICrewMembersOwner crewOwner,
									IProcessOwner processOwner,
                                    ITutorial tutorial)
        {
			// Registers the reset button as the event source for Restart; the mediator binds the
			// matching action on this same binder.
			binder.BindSource(LogicAtomTeamPopup.Restart, new ButtonEventSource(_resetButton), null);

			_playerEventListener = playerEventListener;
			_resetProgress = resetProgress;
			_configs = configs;
			_playerWallet = playerWallet;
			_playerData = playerData;
			_crewOwner = crewOwner;
			_processOwner = processOwner;
      _tutorial = tutorial;
        }

		public void Initialize(ReadOnlyCollection<RegularMemberData> regulars)
		{
			Init(null);
			cornerCurrencyPanel.TypeCurrency = TypeOfCurrency.PrestigeCurrency;
			cornerCurrencyPanel.SetMoney(_playerWallet.MoneyData);
			var resetGame = _configs.ResetGame;

			// Each price is truncated to int before it is shown and summed, e.g. 12.7, 3.2 and 5.9
			// become 12, 3 and 5, for a total of 20.
			int price_0_val = (int)_processOwner.GetResetCurrSystem(_playerData, resetGame, _configs);
			int price_1_val = (int)_processOwner.GetResetShip(_playerData, resetGame);
			int price_2_val = (int)_processOwner.GetResetLevel(_playerData, resetGame);
			price_0.text = price_0_val.ToString();
			price_1.text = price_1_val.ToString();
			price_2.text = price_2_val.ToString();
			totalMoney = new MoneyData();
			// The sum goes into prestigeCurrency, matching the currency type set on the corner
			// panel above.
			totalMoney.prestigeCurrency = price_2_val + price_1_val + price_0_val;
			pricePaneltotal.SetMoney(totalMoney);
			// The localized label is a prefix followed by the same sum with no separator added
			// here.
			price_total.text = Localization.GetString("wnd_team_total") + (price_2_val + price_1_val + price_0_val).ToString();

			// First-open tracking is keyed by the class name string "BusinessTeamListPopup".
			if (_playerData.IsFirstOpen(typeof(BusinessTeamListPopup).Name)) 
			{
				ShowHint();
			}

			// Initialize runs again after every reset, so the crew items are rebuilt each time.
			SetCrew(regulars);
		}

		private void SetCrew(ReadOnlyCollection<RegularMemberData> regulars)
		{
			_regulars = regulars;

			var systems = _configs.StarSystems;
			StarSystemData currentStarSystem = _playerData.CurrentIndexInStarSystem < systems.Count ? systems[_playerData.CurrentIndexInStarSystem] : null;

			// Reset availability comes straight from player data and overrides any earlier
			// interactable setting.
			_resetButton.interactable = _playerData.IsResetAvaible;
			_buttonDisabler.UpdateState(_resetButton.interactable);

			InitItems(regulars, crewTemplate);

			// Must run after InitItems, because it indexes the item panels that InitItems creates.
			OnReload();

			_playerEventListener.SetPlayerEvent(TypeOfPlayerEvent.crew_store_inited);
		}

		void OnReload()
		{
			for (int i = 0; i < _regulars.Count; i++)
			{
				// This assumes _items holds a CrewItemPanel for every regular entry, at the same
				// index.
				var item = (CrewItemPanel)_items[i];

				var member = _crewOwner.FindMember(_regulars[i].name);

				item.SetDependencies(_playerData, _tutorial, _playerEventListener, _playerWallet, _crewOwner);
				if (member != null)
				{
					// An owned member gets no callback. An unowned entry gets OnReload, so acting
					// on it refreshes every panel.
					item.SetCrewMember(member, null);
				}
				else
				{
					item.SetCrewMemberData(_regulars[i], OnReload);
                }
				// The index is padded to three digits, e.g. 7 gives "ItemButton_007"; 1234 gives
				// "ItemButton_1234" because PadLeft never truncates.
				item.SetButtonName("ItemButton_" + i.ToString().PadLeft(3, '0'));
			}
		}
	}
}
