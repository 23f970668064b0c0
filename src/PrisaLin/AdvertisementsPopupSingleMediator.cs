/*
 * Mediator for the modal popup that asks whether to watch an ad. Cancel just closes it.
 * Show-double closes it, shows a full-screen ad, picks a random ad boost and opens the
 * ConfirmPopupDouble window with that boost as data. The message passed to the constructor is
 * stored only.
 */
using System;

using Common;

namespace PrisaLin
{
    public class AdvertisementsPopupSingleMediator : Window
    {
        private IAdvertisementsPopupSingle _confirmPopupSingle;
        private string _message;

        private readonly IAdvertisement _advertisement;
        private readonly IWindowsManager _windowsManager;
        private readonly IProcessOwner _processOwner;
        private readonly IBoostsOwner _boostOwner;
        private readonly IResourcesManager _resourcesManager;
        private readonly IModifiedMoneyByCrewMembers _valueModifier;
        private readonly IPlayerData _playerData;
        private readonly IConfigs _configs;
        private readonly ICalculateIndexStar _calculateIndexStar;

        private readonly IPoolManager _poolManager;

        public AdvertisementsPopupSingleMediator(LogicAtomWindow windowtype, IResourcesManager resourcesManager, 
            IModifiedMoneyByCrewMembers valueModifier, IAdvertisement advertisement, IWindowsManager windowsManager, 
            IPlayerData playerData, IConfigs configs, IProcessOwner processOwner, IBoostsOwner boostOwner, 
            ICalculateIndexStar calculateIndexStar, IPoolManager poolManager, string message)
        {
            _resourcesManager = resourcesManager;
            _valueModifier = valueModifier;
            _advertisement = advertisement;

            _windowsManager = windowsManager;
            _playerData = playerData;
            _configs = configs;

            _processOwner = processOwner;
            _boostOwner = boostOwner;
            _calculateIndexStar = calculateIndexStar;
            _message = message;
            _poolManager = poolManager;
            
            this.CreateView<AdvertisementsPopupSingle>(windowtype.ToString(), GuiLayer.POST, (AdvertisementsPopupSingle wnd) =>
            {
                _confirmPopupSingle = wnd;
                Initialize();
            });
        }


        public override bool IsModal
        {
            get { return true; }
        }
                
        public override LogicAtomWindow TypeWindow
        {
            get { return LogicAtomWindow.AdvertisementsPopupSingle; }
        }

        protected override IResourcesManager _ResourcesManager
        {
            get { return _resourcesManager; }
        }
        /// <summary>
        /// Sources must be bound by the view before the actions here, and the texts are filled
        /// last.
        /// </summary>
        private void Initialize()
        {
            Binder<LogicAtomEnumConfirm> binder = _poolManager.Create<Binder<LogicAtomEnumConfirm>>();
            _confirmPopupSingle.SetDependencies(binder);
            binder.BindAction(LogicAtomEnumConfirm.ButtonCancel, IsValid, OnCancelClick);
            binder.BindAction(LogicAtomEnumConfirm.ButtonShowDouble, IsValid, OnShowDouble);
            _confirmPopupSingle.Initialize();
        }

        private bool IsValid(string elementName, string buttonName, Action<object[]> args)
        {
            return true;
        }

        private void OnCancelClick()
        {
            _windowsManager.CloseWindow(this);
        }

        private void OnShowDouble()
        {
            _windowsManager.CloseWindow(this);

            // The full-screen ad is shown before the reward is chosen, and the reward window is
            // opened right after.
            _advertisement.ShowFullScreen();

            // 1 Определяем какую бустинку хотим, для этого вынимаем рандомную бустинку из AD
            var rewardDoubled = _configs.GetRandomBoost(_configs.RewardsAd);

            // 2 Проверяем, есть ли данная бустинка у игрока (чтобы не показывать ))
            var boosts = _boostOwner.GetBoosts();
            // Linear search over the player's boosts, matching by name; the first match is enough.
            var flgFound = false;
            foreach (var boost in boosts)
            {
                if (boost.name == rewardDoubled.name)
                {
                    flgFound = true;
                    break;
                }
            }

            //  2.1 - если есть одна из бустинок - ставим рандомную лампочку  (пользователь не увидит, что это лампочка)
            if (flgFound == true)
            {
                // When the player already has a boost of that name, the GetClone result is turned
                // into an instant InstantSc reward with coef 10, and the config's own object is
                // left unchanged.
                rewardDoubled = rewardDoubled.GetClone();
                rewardDoubled.type = ValueType.InstantSc.ToString();
                rewardDoubled.coef = 10F;
            }
            
            // The boost goes as window data to the ConfirmPopupDouble window type, the type
            // AdvertisementsPopupDoubleMediator reports, and the callback is empty.
            _windowsManager.CreateWindow(LogicAtomWindow.ConfirmPopupDouble, true, (IWindow wnd) =>
            {
            }, rewardDoubled);
        }
    }
}
