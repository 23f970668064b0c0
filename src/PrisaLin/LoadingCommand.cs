/*
 * Runs two asynchronous loads in sequence: player data first, then statistics, started from the
 * player data completion handler. The callback is kept in a field between these steps.
 */
using System;
using Common;

namespace PrisaLin
{
    public class LoadingCommand : Command
    {
        private Action _callback;
        private readonly IConfigs _configs;
        private readonly IPlayerData _playerData;
        private readonly Common.IProgress _progress;
        private readonly IBackendService _backendService;
        private readonly IStatisticsManager _statisticsManager;

        public LoadingCommand(
            IPlayerData playerData, 
            Common.IProgress progress,
            IStatisticsManager statisticsManager)
        {
            _playerData = playerData;
            _progress = progress;
            _statisticsManager = statisticsManager;
        }

        public override void Do(Action callback)
        {
            // The callback is stored because it is only called two asynchronous steps later, in
            // OnStatisticsLoaded.
            _callback = callback;
            _playerData.Load(OnPlayerLoaded);
        }

        private void OnPlayerLoaded()
        {
            _statisticsManager.Load(OnStatisticsLoaded);
        }

        private void OnStatisticsLoaded()
        {
            _progress.SetProgress(0.4f);

            // The guard lets Do be called with a null callback.
            if (_callback != null)
                _callback();

            // The counter goes up after the callback, so code that the callback runs synchronously
            // still sees the previous session number.
            _playerData.SessionNumber++;
        }
    }
}
