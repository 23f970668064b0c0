/*
 * Popup that lists achievements and meta achievements with a hard-currency panel in the corner.
 * SetDependencies stores the services and subscribes to wallet changes. Show then builds one
 * AchievementItemPanel per task and initializes the meta panels. A collect in any row calls
 * InitMeta again, and the wallet subscription is removed in OnDestroy.
 */
using System.Collections.Generic;

using UnityEngine;
using Common;
using UnityEngine.UI;
using Zenject;

namespace PrisaLin
{
    public class AchievementsListPopup : ListPopupREFACTORING, IAchievementsListPopup
    {
        [SerializeField]
        private CurrencyPanel cornerCurrencyPanel;
        public AchievementItemPanel item;

        public List<MetaItemPanel> metaItems = new List<MetaItemPanel>();

        private IWindowsManager _windowsManager;
        private IAchievements _tasksOwner;
        private IPlayerWallet _playerWallet;
        private IConfigs _configs;


        /// <summary>
        /// Must run before Show, because SetAchievements reads the owner, wallet and configs stored
        /// here. The close button is bound as an event source on the binder, and the mediator
        /// attaches the action to the same key.
        /// </summary>
        public void SetDependencies(Binder<LogicAtomAchievement> binder, IWindowsManager windowsManager, IAchievements tasksOwner, IPlayerWallet playerWallet, IConfigs configs)
        {
            binder.BindSource(LogicAtomAchievement.Close, new ButtonEventSource(closeButton));

            _windowsManager = windowsManager;
            _tasksOwner = tasksOwner;
            _playerWallet = playerWallet;
            _playerWallet.MoneyChanged += OnMoneyChanged; 
            _configs = configs;
        }

        public void Show()
        {
            SetAchievements();
        }

        private void OnMoneyChanged(object sender, EventArgsGeneric<MoneyData> e)
        {
            cornerCurrencyPanel.SetMoney(_playerWallet.MoneyData);
        }

        private void SetAchievements()
        {

            cornerCurrencyPanel.TypeCurrency = TypeOfCurrency.HardCurrency;
            cornerCurrencyPanel.SetMoney(_playerWallet.MoneyData);

            var lastIndex = _tasksOwner.GetTasks().Count;

            InitItems(_tasksOwner.GetTasks(), item);

            // _items is filled by InitItems from the same task list, so index i pairs each panel
            // with task i. Each row's reload callback refreshes only the meta panels.
            for (int i = 0; i < _items.Count; i++)
            {
                ((AchievementItemPanel)_items[i]).SetAchievement(_tasksOwner.GetTasks()[i], _tasksOwner, () => { InitMeta(); });
            }

            InitMeta();
        }

        private void InitMeta()
        {
            var configs = _configs.MetaAchievementTasks;
            
            // metaItems needs at least as many panels as there are meta configs; each panel is
            // given its index, its config and the task owner.
            for (var i = 0; i < configs.Count; i++)
            {
                metaItems[i].Init(i, configs[i], _tasksOwner, () => { ; });
            }
        }

        private void OnDestroy()
        {
            _playerWallet.MoneyChanged -= OnMoneyChanged;
        }
    }
}
