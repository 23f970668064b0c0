/*
 * Mediator for a modal loot popup that shows a message and a reward, and lets the player either
 * take the reward or watch an ad to double it. The constructor stores its services and asks the
 * base Window to load the ConfirmPopupSingle view. Once the view exists, Initialize binds the two
 * buttons and fills in the description and reward. Cancel hands the reward to the process owner
 * and closes the window. Show Double closes this window, shows a full-screen ad and opens
 * ConfirmPopupDouble with the same BoostData. SetReward picks the reward text by the reward's
 * bonus type.
 */
namespace PrisaLin
{
    using System;
    using UnityEngine;

    public class LootPopupMediator : Window
    {
        private IConfirmPopupSingle _confirmPopupSingle;

        private string _message;

        private BoostData _reward;

        private readonly IAdvertisement _advertisement;

        private readonly IWindowsManager _windowsManager;

        private readonly IProcessOwner _processOwner;

        private readonly Common.IResourcesManager _resourcesManager;

        private readonly IModifiedMoneyByCrewMembers _valueModifier;

        private readonly IPlayerData _playerData;

        private readonly IConfigs _configs;

        private readonly ICalculateIndexStar _calculateIndexStar;

        private readonly Common.IPoolManager _poolManager;

        public LootPopupMediator(LogicAtomWindow windowtype, Common.IResourcesManager resourcesManager, IModifiedMoneyByCrewMembers valueModifier, 
            IAdvertisement advertisement, IWindowsManager windowsManager, IPlayerData playerData, IConfigs configs, 
            IProcessOwner processOwner, ICalculateIndexStar calculateIndexStar, Common.IPoolManager poolManager,
            string message, BoostData reward)
        {
            this._resourcesManager = resourcesManager;
            this._valueModifier = valueModifier;
            this._advertisement = advertisement;
            this._windowsManager = windowsManager;
            this._playerData = playerData;
            this._configs = configs;
            this._processOwner = processOwner;
            this._calculateIndexStar = calculateIndexStar;
            this._poolManager = poolManager;
            this._message = message;
            this._reward = reward;

            // The view arrives through this callback, so _confirmPopupSingle stays null and
            // Initialize does not run until the prefab has loaded.
            this.CreateView<ConfirmPopupSingle>("ConfirmPopupSingle", GuiLayer.POST, delegate(ConfirmPopupSingle popup)
            {
                this._confirmPopupSingle = popup;
                this.Initialize();
            });
        }

        public override bool IsModal
        {
            get
            {
                return true;
            }
        }

        public override LogicAtomWindow TypeWindow
        {
            get
            {
                return LogicAtomWindow.ConfirmPopupSingle;
            }
        }

        protected override Common.IResourcesManager _ResourcesManager
        {
            get
            {
                return this._resourcesManager;
            }
        }

        private void Initialize()
        {
            // The binder comes from the pool manager and is given to the view before actions are
            // bound, so both sides share one binder instance.
            var binder = this._poolManager.Create<Common.Binder<LogicAtomEnumConfirm>>();
            this._confirmPopupSingle.SetDependencies(binder);
            binder.BindAction(LogicAtomEnumConfirm.ButtonCancel, IsValid, this.OnCancelClick);
            binder.BindAction(LogicAtomEnumConfirm.ButtonShowDouble, IsValid, this.OnShowDouble);
            this.SetDescription();
            this.SetReward();
        }

        /// <summary>
        /// Always returns true, so neither bound button is ever blocked by this check.
        /// </summary>
        private bool IsValid(string elementName, string buttonName, Action<object[]> args)
        {
            return true;
        }

        private void OnCancelClick()
        {
            // Cancel still grants the reward once: it is queued with the process owner, passing
            // false, before the window closes.
            this._processOwner.AddProcess(this._reward, false);
            this._windowsManager.CloseWindow(this);
        }

        private void OnShowDouble()
        {
            // Closing happens first, then the ad, then ConfirmPopupDouble is created with the same
            // _reward as its data; the creation callback does nothing.
            this._windowsManager.CloseWindow(this);
            this._advertisement.ShowFullScreen();
            this._windowsManager.CreateWindow(LogicAtomWindow.ConfirmPopupDouble, true, delegate(IWindow wnd)
            {
            }, this._reward);
        }

        private void SetDescription()
        {
            this._confirmPopupSingle.SetDescription(this._message);
        }

        private void SetReward()
        {
            string text = string.Empty;
            // Instant PC/IC/SC/HC rewards show the raw coef through UnityUtils.GetText.
            // InstantModSc shows the computed soft-currency amount from GetInstantMoney. Every
            // other type uses the GetDesc description text.
            switch (this._reward.typeBonus)
            {
                case ValueType.InstantPc:
                case ValueType.InstantIc:
                case ValueType.InstantSc:
                case ValueType.InstantHc:
                    text = UnityUtils.GetText(this._reward.coef);
                    break;
                case ValueType.InstantModSc:
                    text = HelpersUtils.GetInstantMoney(this._reward, this._valueModifier, this._calculateIndexStar, this._playerData, this._configs).softCurrency.ToString();
                    break;
                default:
                    text = HelpersUtils.GetDesc(this._reward, this._valueModifier, this._calculateIndexStar, this._playerData, this._configs);
                    break;
            }

            // If the reward sprite's name is empty, the reward's type string is used as the
            // SpritesCache key instead.
            string spriteName = this._reward.sprite.name == string.Empty ? this._reward.type : this._reward.sprite.name;
            this._confirmPopupSingle.SetReward(text, SpritesCache.Find(spriteName));
        }
    }
}
