/*
 * Pays out the offline money the player has accumulated and announces it. Add first raises
 * OfflineRevenueTaked with the amount passed in. It then credits the wallet with the amount held
 * in IPlayerData.AccumulatedMoney, reports that same amount as a player event, and resets it to
 * zero. Finally it saves and plays a coin sound.
 */
using System;
using Common;
using Zenject;

namespace PrisaLin
{
    public class AddOfflineRevenue : IAddOfflineRevenue
    {
        private readonly IPlayerWallet _playerWallet;
        private readonly IPlayerData _playerData;
        private readonly IPlayerEventsListener _playerEventListener;
        private readonly ISaveManager _saveManager;
        private readonly IResourcesManager _resourcesManager;

        public event EventHandler Save;
        public event EventHandler<EventArgsGeneric<double>> OfflineRevenueTaked;

        [Inject]
        public AddOfflineRevenue(IPlayerWallet playerWallet, IPlayerData playerData,
                                 IPlayerEventsListener playerEventListener, ISaveManager saveManager, IResourcesManager resourcesManager)
        {
            _playerWallet = playerWallet;
            _playerData = playerData;
            _playerEventListener = playerEventListener;
            _saveManager = saveManager;
            _resourcesManager = resourcesManager;
        }

        public void Add(double offlineRevenue)
        {
            // Subscribers see the caller's figure, while the wallet and the player event below use
            // AccumulatedMoney.
            OnOfflineRevenuTaked(offlineRevenue);

            _playerWallet.AddFromMousePos(new MoneyData { softCurrency = _playerData.AccumulatedMoney }, true);
            // This must run before the reset below; afterwards the event would carry 0.
            _playerEventListener.SetPlayerEvent(TypeOfPlayerEvent.offline_money_collected, _playerData.AccumulatedMoney);
            _playerData.AccumulatedMoney = 0;
            
            // The save comes after the reset, so the stored data no longer holds the collected
            // money and it cannot be collected twice.
            _saveManager.Save(false, false);
            // The sound plays once the resource manager delivers the clip, possibly after Add has
            // returned.
            _resourcesManager.GetResource("fx_collect_coins", (resource) =>
            {
                AudioManager.PlayFx((UnityEngine.AudioClip)resource);
            });
        }


        protected virtual void OnSave()
        {
            var handler = Save;
            if (handler != null) handler(this, HelpersUtils.EmptyEventArgs);
        }

        protected virtual void OnOfflineRevenuTaked(double offlineRevenue)
        {
            var handler = OfflineRevenueTaked;
            if (handler != null) handler(this, new EventArgsGeneric<double>(offlineRevenue));
        }
    }
}
