/*
 * Mediator for a modal popup that offers a reward either as it is or doubled. After the view
 * loads, Initialize binds cancel and show-double, then fills in the description and the reward
 * line. Cancel grants the original reward and closes the popup. Show-double closes it, shows a
 * full-screen ad and opens the ConfirmPopupDouble window with the same reward, which that window
 * doubles and grants instead.
 */
using System;
using UnityEngine;

//Model
using Common;

namespace PrisaLin
{
	public class ConfirmPopupSingleMediator : Window
	{
		public override bool IsModal																	{ get { return true; } 								}
		public override LogicAtomWindow TypeWindow														{ get { return LogicAtomWindow.ConfirmPopupSingle; }				}
		protected override IResourcesManager _ResourcesManager 	                              	                                  { get { return _resourcesManager; }                                }
		
		private IConfirmPopupSingle _confirmPopupSingle;
		
		private string _message;
		private BoostData _reward;

		private readonly IAdvertisement _advertisement;
		private readonly IWindowsManager _windowsManager;
		private readonly IProcessOwner _processOwner;
		private readonly IResourcesManager _resourcesManager;
		private readonly IModifiedMoneyByCrewMembers _valueModifier;
		private readonly IPlayerData _playerData;
		private readonly IConfigs _configs;
		private readonly ICalculateIndexStar _calculateIndexStar;
		private readonly IPoolManager _poolManager;

		public ConfirmPopupSingleMediator(LogicAtomWindow windowtype, IResourcesManager resourcesManager, IModifiedMoneyByCrewMembers valueModifier, IAdvertisement advertisement, IWindowsManager windowsManager,
			IPlayerData playerData, IConfigs configs, IProcessOwner processOwner, ICalculateIndexStar calculateIndexStar, IPoolManager poolManager, string message, BoostData reward)
		{
			_resourcesManager = resourcesManager;
			_valueModifier = valueModifier;
			_advertisement = advertisement;
			_windowsManager = windowsManager;
			_playerData = playerData;
			_configs = configs;
			_processOwner = processOwner;
			_calculateIndexStar = calculateIndexStar;
			_poolManager = poolManager;

			_message = message;
			_reward = reward;

			// Initialize runs only in this callback, after the resources manager delivers the
			// prefab, so _confirmPopupSingle stays null until then.
			CreateView<ConfirmPopupSingle>(windowtype.ToString(), GuiLayer.POST, (ConfirmPopupSingle wnd) => {
				_confirmPopupSingle = wnd;
				Initialize();
			});
		}

		private void Initialize()
		{
			var binder = _poolManager.Create<Binder<LogicAtomEnumConfirm>>();
			_confirmPopupSingle.SetDependencies(binder);

			// IsValid returns true for every element, so both handlers run unconditionally.
			binder.BindAction(LogicAtomEnumConfirm.ButtonCancel, IsValid, OnCancelClick);
			binder.BindAction(LogicAtomEnumConfirm.ButtonShowDouble, IsValid, OnShowDouble);


			SetDescription();
			SetReward();
		}

		private bool IsValid(string elementName, string buttonName, Action<object[]> args)
		{
			return true;
		}

		private void OnCancelClick()
		{
			_processOwner.AddProcess(_reward, false);
			_windowsManager.CloseWindow(this);
		}

		private void OnShowDouble()
		{
			_windowsManager.CloseWindow(this);
			_advertisement.ShowFullScreen();
			// The reward is the extra window argument; ConfirmPopupDoubleMediator takes a
			// BoostData as its last constructor argument. Nothing in this popup grants the reward
			// on this path, and the completion callback is empty.
			_windowsManager.CreateWindow(LogicAtomWindow.ConfirmPopupDouble, true, (wnd) => {
			}, _reward );
		}

		private void SetDescription()
		{
			_confirmPopupSingle.SetDescription(_message);
		}

		private void SetReward()
		{
			string text = string.Empty;

			// Plain instant currencies show the raw coef, InstantModSc shows the soft currency
			// computed by GetInstantMoney, and every other type falls back to GetDesc's full
			// description.
			switch (_reward.typeBonus)
			{
			case ValueType.InstantPc:
			case ValueType.InstantIc:
			case ValueType.InstantSc:
			case ValueType.InstantHc:
				text = UnityUtils.GetText(_reward.coef);
				break;
			case ValueType.InstantModSc:
				text = HelpersUtils.GetInstantMoney(_reward, _valueModifier, _calculateIndexStar, _playerData, _configs).softCurrency.ToString();
				break;
			default:
				text = HelpersUtils.GetDesc(_reward, _valueModifier, _calculateIndexStar, _playerData, _configs);
				break;
			}

			// The sprite cache key is the sprite's name, or the reward type when that name is
			// empty.
			var key = _reward.sprite.name == string.Empty ? _reward.type : _reward.sprite.name;
			_confirmPopupSingle.SetReward(text, SpritesCache.Find(key));
		}
	}
}
