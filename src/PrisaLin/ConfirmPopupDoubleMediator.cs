/*
 * Mediator for a modal popup that shows a reward at double strength and grants it when the button
 * is pressed. The constructor loads the ConfirmPopupDouble view through CreateView. Only when that
 * callback hands back the view does Initialize bind the button and compute and display the doubled
 * reward. The button closes the window and then passes the doubled reward to the process owner.
 */
using System;
using UnityEngine;

//Model
using Common;

namespace PrisaLin
{
	public class ConfirmPopupDoubleMediator : Window
	{
		public override bool IsModal																	{ get { return true; } 								}
		public override LogicAtomWindow TypeWindow														{ get { return LogicAtomWindow.ConfirmPopupDouble; }				}
		protected override IResourcesManager _ResourcesManager 	                              	                                  { get { return _resourcesManager; }                                }
		
		private IConfirmPopupDouble _confirmPopupDouble;
		
		private readonly IWindowsManager _windowsManager;
		private readonly IModifiedMoneyByCrewMembers _valueModifier;
		private readonly IResourcesManager _resourcesManager;
		private readonly IPlayerData _playerData;
		private readonly IProcessOwner _processOwner;
		private readonly IConfigs _configs;
		private readonly ICalculateIndexStar _calculateIndexStar;
		private readonly IPoolManager _poolManager;

		private BoostData _reward;
		private BoostData _doubleReward;

		public ConfirmPopupDoubleMediator(LogicAtomWindow windowType, IWindowsManager windowsManager, IResourcesManager resourcesManager,
			IPlayerData playerData, IProcessOwner processOwner, IConfigs configs, IModifiedMoneyByCrewMembers valueModifier, ICalculateIndexStar calculateIndexStar, 
			IPoolManager poolManager, BoostData reward)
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

			// The view prefab is looked up by the window type's enum name.
			CreateView<ConfirmPopupDouble>(windowType.ToString(), GuiLayer.POST, (ConfirmPopupDouble wnd) =>
			{
				_confirmPopupDouble = wnd;
				Initialize();
			});
		}

		private void Initialize()
		{
			var binder = _poolManager.Create<Binder<LogicAtomEnumDoublePopup>>();
			_confirmPopupDouble.SetDependencies(binder);
			
			// IsValid accepts every click, so OnClickButton runs on each press.
			binder.BindAction(LogicAtomEnumDoublePopup.Button, this.IsValid, OnClickButton);
			SetReward();
		}

		private bool IsValid(string name, string buttonName, Action<object[]> args)
		{
			return true;
		}

		private void OnClickButton()
		{
			_windowsManager.CloseWindow(this);
			_processOwner.AddProcess(_doubleReward, false);
		}

		private void SetReward()
		{
			// Doubles coef, coef2 and Duration on the GetClone result; a reward with coef 50 and
			// Duration 30 is shown and granted as coef 100 and Duration 60.
			_doubleReward = _reward.GetClone();
			_doubleReward.coef *= 2f;
			_doubleReward.coef2 *= 2f;
			_doubleReward.Duration *= 2f;

			var msg = HelpersUtils.GetDesc(_doubleReward, _valueModifier, _calculateIndexStar, _playerData, _configs);
			// An empty sprite name falls back to the reward type as the sprite cache key.
			var key = _doubleReward.sprite.name == string.Empty ? _doubleReward.type : _doubleReward.sprite.name;

			_confirmPopupDouble.SetReward(msg, SpritesCache.Find(key));
		}
	}
}
