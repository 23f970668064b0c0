/*
 * Mediator for the modal popup showing a doubled boost reward. Once CreateView delivers the
 * ConfirmPopupDouble view, Initialize binds its button through a pooled binder and SetReward
 * builds the doubled boost and its text and icon. Clicking the button closes the window and adds
 * the doubled boost as a process.
 */
using Common;

namespace PrisaLin
{
    public class AdvertisementsPopupDoubleMediator : Window
    {
        private IConfirmPopupDouble _confirmPopupDouble;
        private BoostData _reward;
        private BoostData _doubleReward;

        private readonly IWindowsManager _windowsManager;
        private readonly IModifiedMoneyByCrewMembers _valueModifier;
        private readonly IResourcesManager _resourcesManager;
        private readonly IPlayerData _playerData;
        private readonly IProcessOwner _processOwner;
        private readonly IConfigs _configs;
        private readonly ICalculateIndexStar _calculateIndexStar;

        private readonly IPoolManager _poolManager;

        public AdvertisementsPopupDoubleMediator(LogicAtomWindow windowType, IWindowsManager windowsManager, IResourcesManager resourcesManager,
            IPlayerData playerData, IProcessOwner processOwner,
            IConfigs configs, ICalculateIndexStar calculateIndexStar, IModifiedMoneyByCrewMembers valueModifier, BoostData reward, IPoolManager poolManager)
        {
            _windowsManager = windowsManager;
            _resourcesManager = resourcesManager;
            _playerData = playerData;
            _processOwner = processOwner;
            _configs = configs;
            _valueModifier = valueModifier;
            _calculateIndexStar = calculateIndexStar;
            _reward = reward;
            _poolManager = poolManager;
            // The view arrives in this callback; it is stored before Initialize, which uses it.
            this.CreateView<ConfirmPopupDouble>(windowType.ToString(), GuiLayer.POST, (ConfirmPopupDouble wnd) =>
            {
                _confirmPopupDouble = wnd;
                Initialize();
            });
        }        

        public override bool IsModal
        {
            get { return true; }
        }

        public override LogicAtomWindow TypeWindow
        {
            get { return LogicAtomWindow.ConfirmPopupDouble; }
        }

        protected override IResourcesManager _ResourcesManager
        {
            get { return _resourcesManager; }
        }

        private void Initialize()
        {
            Binder<LogicAtomEnumDoublePopup> binder = _poolManager.Create<Binder<LogicAtomEnumDoublePopup>>();

            _confirmPopupDouble.SetDependencies(binder);

            binder.BindAction(LogicAtomEnumDoublePopup.Button, IsValid, OnClickButton);
            SetReward();
        }

        private bool IsValid(string name, string buttonName, System.Action<object[]> args)
        {
            return true;
        }

        /// <summary>
        /// The window is closed first, then the doubled copy, not the original reward, is added as
        /// a process.
        /// </summary>
        private void OnClickButton()
        {
            _windowsManager.CloseWindow(this);
            _processOwner.AddProcess(_doubleReward, false);
        }

        /// <summary>
        /// The doubled reward is made from a GetClone of the reward. For example, coef 10, coef2 5
        /// and Duration 60 become 20, 10 and 120.
        /// </summary>
        private void SetReward()
        {
            _doubleReward = _reward.GetClone();
            _doubleReward.coef *= 2;
            _doubleReward.coef2 *= 2;
            _doubleReward.Duration *= 2;

            var textReward = HelpersUtils.GetDesc(_doubleReward, _valueModifier, _calculateIndexStar, _playerData, _configs);
            // When the sprite has no name, the boost's type string is used as the sprite cache key
            // instead.
            var valueType = _doubleReward.sprite.name == string.Empty ? _doubleReward.type : _doubleReward.sprite.name;

            _confirmPopupDouble.SetReward(textReward, SpritesCache.Find(valueType));
        }
    }
}
