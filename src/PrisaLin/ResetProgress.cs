/*
 * Performs the full progress reset. The constructor subscribes Reset to TravellingToEndStar, so
 * reaching the end star triggers it. Reset clears player data, the wallet, occupations, revenue
 * calculation, travel and processes, then pays the prestige reward into the fresh wallet. It then
 * reloads the crew and ship and saves once at the end.
 */
using Zenject;
using System;
using UnityEngine;

namespace PrisaLin
{
    public class ResetProgress : IResetProgress
    {
		private readonly IPlayerData _playerData;
		private readonly ICrewMembersOwner _crewMembersOwner;
		private readonly IBossBattle _bossBattle;
		private readonly IPlayerWallet _playerWallet;
		private readonly IAchievements _achievements;
		private readonly ITimersManager _timersManager;
		private readonly IProcessOwner _processOwner;
		private readonly IPlayerEventsListener _playerEventsListener;
		private readonly IShip _ship;
		private readonly ISaveManager _saveManager;
		private readonly IConfigs _configs;
		private readonly ICalculateRevenuePerTime _calculateRevenuePerTime;
		private readonly ITravelling _travelling;

		[Inject]
		public ResetProgress
		(
			IPlayerData playerData,
			ICrewMembersOwner crewMembersOwner,
			IBossBattle bossBattle,
			IPlayerWallet playerWallet,
			IAchievements achievements,
			ITimersManager timersManager,
			IProcessOwner processOwner,
			IPlayerEventsListener playerEventsListener,
			IShip ship,
			ISaveManager saveManager,
			IConfigs configs,
			ICalculateRevenuePerTime calculateRevenuePerTime,
			ITravelling travelling
		)
		{
			_playerData = playerData;
			_crewMembersOwner = crewMembersOwner;
			_bossBattle = bossBattle;
			_playerWallet = playerWallet;
			_achievements = achievements;
			_timersManager = timersManager;
			_processOwner = processOwner;
			_playerEventsListener = playerEventsListener;
			_ship = ship;
			_saveManager = saveManager;
			_configs = configs;
			_calculateRevenuePerTime = calculateRevenuePerTime;
			_travelling = travelling;
			
			_travelling.TravellingToEndStar += OnTravellingToEndStar;
		}

        public void Reset()
        {
			// Pause here and Resume just before Save(true) bracket every step below, so the single
			// forced save comes after the whole reset has run.
			_saveManager.Pause();

			// The prestige reward is computed first, from the stars, ship level and improvements
			// that ResetProgress and _processOwner.Reset clear.
			var revenue = _processOwner.GetRevenuForResetProgress(_playerData, _configs.ResetGame);
			_playerData.ResetProgress();
			_crewMembersOwner.Save(_playerData);
			_crewMembersOwner.BeginReset();
			_playerWallet.Reset();
			_playerWallet.Save(_playerData);
			_achievements.Save(_playerData);
			_playerData.ResetOccupations();
			_calculateRevenuePerTime.Reset();
			_travelling.Reset();

			var timerKey = new TimerKey(TimerType.BossBattle, 0);
			
			_processOwner.Reset();
			
			// Added after both _playerWallet.Reset and _processOwner.Reset, so the reward lands in
			// the already emptied wallet and is not cleared with it.
			_playerWallet.Add(revenue, true);

			_playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.earn_pc, revenue.prestigeCurrency);
			_playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.reset_game);

			// This reload sits between BeginReset and EndReset and reads back the crew data that
			// was saved into _playerData above.
			_crewMembersOwner.Load(_playerData);
			_ship.Load(null);

			_playerData.RestartNumber++;

			_crewMembersOwner.EndReset();

			_saveManager.Resume();
			_saveManager.Save(true);
		}

		private void OnTravellingToEndStar(object sender, EventArgs e)
		{
			Reset();
		}
    }
}
