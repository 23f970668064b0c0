/*
 * Popup view offering a boost reward for an ad. Show packs the services, the reward and a callback
 * into a PopupDataContext and asks the windows manager for the window. SetDependencies later
 * unpacks that context, shows the reward's icon and description, and wires the button. Clicking
 * grants the reward as a process, saves, reports back and closes the view.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;

namespace PrisaLin
{
    public class AdvertisementsPopupDouble : BaseView, IPopupDependencies
    {
        private IProcessOwner _processOwner;
        private IPlayerData _playerData;
        private IConfigs _configs;
        private ISaveManager _saveManager;
        private ICalculateIndexStar _calculateIndexStar;

        [SerializeField] private LocalizedText doubleRewardText;
        [SerializeField] private Image icoReward;
        public Button button;

        private BoostData reward;

        /// <summary>
        /// AddListener appends rather than replaces, so this runs only once per view, from
        /// SetDependencies. The order is grant, then save, then notify, then close.
        /// </summary>
        private void SetSelectAction(System.Action<bool> onSelectAction)
        {
            button.onClick.AddListener(() =>
            {
                _processOwner.AddProcess(reward, false);
                _saveManager.Save(true, false);
                onSelectAction(false);  // передаем false что нам не нужна real reward
                CloseView();
            });
        }

        /// <summary>
        /// Builds a data context and creates the window with it.
        /// </summary>
        public static void Show(IWindowsManager windowsManager, IProcessOwner processOwner,IPlayerWallet playerWallet, IPlayerData playerData, 
            IConfigs configs, ICalculateIndexStar calculateIndexStar, BoostData reward, System.Action<bool> onSelectAction, bool insert, ISaveManager saveManager )
        {
            // Every field the view needs is carried in the context, since the view receives only
            // this object in SetDependencies.
            var data = new PopupDataContext
                          {
                              ProcessOwner = processOwner,
                              PlayerMoney = playerWallet,
                              Reward = reward,
                              SelectAction = onSelectAction,
                              PlayerData = playerData,
                              Configs = configs,
                              CalculateIndexStar = calculateIndexStar,
                              SaveManager = saveManager
                          };
            
            windowsManager.CreateWindow(LogicAtomWindow.AdvertisementsPopupDouble, true, null, data);
        }

        private void SetReward(BoostData _reward, IModifiedMoneyByCrewMembers valueModifier)
        {
            reward = _reward;

            // The icon is looked up in SpritesCache by the reward sprite's name.
            icoReward.sprite = SpritesCache.Find(reward.sprite.name);
            
            doubleRewardText.text = HelpersUtils.GetDesc(reward, valueModifier, _calculateIndexStar, _playerData, _configs);

        }

        public void SetDependencies(IWindowsManager windowsManager, PopupDataContext context)
        {
            // The services are assigned before SetReward, because the description built by
            // HelpersUtils.GetDesc uses the star calculator, player data and configs.
            _processOwner = context.ProcessOwner;
            _playerData = context.PlayerData;
            _configs = context.Configs;
            _calculateIndexStar = context.CalculateIndexStar;
            _saveManager = context.SaveManager;

            // This passes the reward from the context, which also sets the reward field.
            SetReward(context.Reward, context.ModifiedMoneyByCrewMembers);

            SetSelectAction(context.SelectAction);
        }
    }
}
