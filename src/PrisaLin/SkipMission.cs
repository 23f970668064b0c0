/*
 * Lets the player pay intel currency to shorten a running mission. Initialize must be called with
 * the mission first. SkipTime checks that the player has enough intel, charges the skip price, and
 * accelerates the mission's process by a random percentage of its duration. It then raises Skip
 * and saves.
 */
using System;
using UnityEngine;

namespace PrisaLin
{
    public class SkipMission : ISkipMission
    {
        public event EventHandler<EventArgsGeneric<MissionData,MoneyStruct>> Skip;

        private readonly IPlayerWallet _playerWallet;
        private readonly ISaveManager _saveManager;
        private readonly IProcessOwner _processOwner;
        private readonly IConfigs _configs;
        /// <summary>
        /// Set by Initialize. SkipTime dereferences it, so it must be set before SkipTime is
        /// called.
        /// </summary>
        private MissionData _data;

        public SkipMission(IPlayerWallet playerWallet, ISaveManager saveManager, IProcessOwner processOwner, IConfigs configs)
        {
            _playerWallet = playerWallet;
            _saveManager = saveManager;
            _processOwner = processOwner;
            _configs = configs;
        }

        public void Initialize(MissionData data)
        {
            _data = data;
        }

        public void SkipTime()
        {
            // Only the intel part of the skip price is compared with the wallet. If the player has
            // too little, nothing is charged and no event fires.
            if(_playerWallet.MoneyData.intelCurrency < _data.skipPrice.intelCurrency)
                return;
            // A snapshot of the skip price taken before the purchase. It is passed to Skip
            // subscribers.
            MoneyStruct oldMoney = _data.skipPrice.GetStruct();
            _playerWallet.BuyItem(_data.skipPrice, null);
            IProcess process = _processOwner.GetProcess(_data);
            // The config values act as a percentage range. For example, with a Duration of 600 and
            // a range of 20 to 40, a roll of 30 gives 600 * 30 / 100 = 180. Unity's float
            // Random.Range includes both ends of the range.
            float accelerate = _data.Duration * UnityEngine.Random.Range(_configs.MissionAccelerateMin, _configs.MissionAccelerateMax) / 100f;
            process.Accelerate(accelerate);
            OnSkip(oldMoney);
            // The save happens only after the purchase, the acceleration and the event.
            _saveManager.Save (true,false);
        }
        
        protected virtual void OnSkip(MoneyStruct moneyBefore)
        {
            EventHandler<EventArgsGeneric<MissionData,MoneyStruct>> handler = Skip;
            handler?.Invoke(this, new EventArgsGeneric<MissionData,MoneyStruct>(_data, moneyBefore));
        }
    }
}
