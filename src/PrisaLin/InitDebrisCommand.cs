/*
 * Starts the loot manager only when the calculated star index is greater than zero. The callback
 * runs whether or not loot was started.
 */
using System;
using Common;
using UnityEngine;
using Zenject;

namespace PrisaLin
{
    public class InitDebrisCommand : Command
    {
        private readonly ITimersManager _timerManager;
        private readonly ICalculateIndexStar _calculateIndexStar;
        private readonly IConfigs _configs;
        private readonly ILootManager _lootManager;

        public InitDebrisCommand(ITimersManager timerManager, ICalculateIndexStar calculateIndexStar,
             IConfigs configs, ILootManager lootManager)
        {
             _timerManager = timerManager;
             _calculateIndexStar = calculateIndexStar;
             _configs = configs;
             _lootManager = lootManager;
        }
        
        public override void Do(Action callback)
        {
            if (_calculateIndexStar.Calculate() > 0)
            {
                _lootManager.Start();
            }
            callback();
        }
    }
}
