/*
 * Polls game state on a repeating timer and raises GameEvent when the player can act on something.
 * The constructor stores its dependencies, then subscribes to the upgrade events and starts an
 * auto-resetting timer that it hands to the timers manager. Each tick runs three checks in order:
 * investments, then ship and room unlocks, then crew improvements. Each loop stops at its first
 * match, so a tick raises Investment and Team at most once each. It can raise ShipRoom twice,
 * because ships and rooms are scanned separately.
 */
using System;

namespace PrisaLin
{
	public class EventsChecker : IEventsChecker
	{
		/// <summary>
		/// Interval handed to the Timer; the three checks repeat at this period.
		/// </summary>
		private const float TIME_INTERVAL = 5.0f;
		private Timer _timer;

		public event EventHandler<EventArgsGeneric<GameEventType>> GameEvent;

		private readonly ITimersManager _timeManager;
		private readonly IProcessOwner _processOwner;
		private readonly IConfigs _configs;
		private readonly IPlayerWallet _playerWallet;
		private readonly ICrewMembersOwner _crewMembersOwner;
		private readonly IPlayerData _playerData;
		private readonly IUpgadesOwner _upgradesOwner;


		//------------------------
		public EventsChecker(ITimersManager timeManager,
							IProcessOwner processOwner,
							IPlayerWallet playerWallet,
							IConfigs configs,
							ICrewMembersOwner crewMembersOwner,
							IPlayerData playerData,
							IUpgadesOwner upgradesOwner)
		{
			_timeManager = timeManager;
			_processOwner = processOwner;
			_playerWallet = playerWallet;
			_configs = configs;
			_crewMembersOwner = crewMembersOwner;
			_playerData = playerData;
			_upgradesOwner = upgradesOwner;

			// Everything is wired up inside the constructor, and OnGameEvent checks for
			// subscribers, so a tick that comes before anyone subscribes does no harm.
			Initialize();
		}

		//------------------------
		private void Initialize()
		{
			_upgradesOwner.AvaibleNewRoom += OnAvaibleNewRoom;
			_upgradesOwner.AvaibleNewShip += OnAvaibleNewShip;


			_timer = new Timer(TIME_INTERVAL, TimerType.GameEvents);
			// AutoReset keeps the timer repeating instead of firing only once.
			_timer.AutoReset = true;
			_timer.Elapsed += OnTimer;
			_timer.Start();
			_timeManager.AddTimer(_timer);
		}

		//------------------------
		private void OnTimer(object sender, EventArgsGeneric<float> e)
		{
			CheckInvestment();
			CheckShipRoom();
			CheckTeam();
		}

		//------------------------
		private void CheckInvestment()
		{
			var listInvestments = _configs.Investments;
			for(int i = 0; i < listInvestments.Count; i++)
			{
				var investData = listInvestments[i];
				// Locked investments are skipped even when the player could afford them.
				if(!_processOwner.IsUnlocked(investData))
					continue;

				// Only the soft-currency part of the price is compared: with 500 in the wallet and
				// a price of 400, Investment is raised and the scan stops.
				if(_playerWallet.MoneyData.softCurrency >= investData.price.softCurrency)
				{
					OnGameEvent(GameEventType.Investment);
					break;
				}
			}
		}

		//------------------------
		private void CheckShipRoom()
		{
			var shipLevel = _processOwner.ShipImprovementLevel;

			var shipsInfo = _configs.ShipsInfo;
			foreach(var shipInfo in shipsInfo)
			{
				// A ship counts when its level is at or below the current improvement level. At
				// level 3, a level-3 ship is checked and a level-4 ship is not.
				if(shipInfo.level <= shipLevel)
				{
					var itemState = _playerData.GetShipStatus(shipInfo.name);
					// Only a ship whose status is still ItemState.New raises the event.
					if(itemState == ItemState.New)
					{
						OnGameEvent(GameEventType.ShipRoom);
						break;
					}
				}
			}

			// Rooms are scanned independently of ships, using the same level filter against the
			// room's shipLevel.
			var rooms = _configs.UpgradedRooms;
			foreach(var roomData in rooms)
			{
				if(roomData.shipLevel <= shipLevel)
				{
					// The returned room object is dereferenced without a check, so there must be
					// one for every configured room that passes the level filter.
					var roomObject = _playerData.GetRoomObject(roomData.type, roomData.name);
					var state = roomObject.objectState;
					if(state.state == ItemState.New)
					{
						OnGameEvent(GameEventType.ShipRoom);
						break;
					}
				}
			}
		}

		//------------------------
		private void CheckTeam()
		{
			var regulars = _configs.Regulars;
			for(int i = 0; i < regulars.Count; i++)
			{
				var regular = regulars[i];
				// A regular who is not in the crew is skipped. For the others, prestige currency
				// is compared with the member's improvement price.
				var member = _crewMembersOwner.FindMember(regulars[i].name);
				if(member != null && _playerWallet.MoneyData.prestigeCurrency >= member.GetImprovePrice())
				{
					OnGameEvent(GameEventType.Team);
					break;
				}
			}
		}

		//------------------------
		private void OnAvaibleNewRoom(object sender, EventArgsGeneric<RoomData> e)
		{
		}

		//------------------------
		private void OnAvaibleNewShip(object sender, EventArgsGeneric<ShipInfo> e)
		{
		}

		//------------------------
		protected virtual void OnGameEvent(GameEventType type)
		{
			// The null check lets a tick pass without error when nobody has subscribed.
			if (GameEvent != null)
				GameEvent(this, new EventArgsGeneric<GameEventType>(type));
		}


	}
}
