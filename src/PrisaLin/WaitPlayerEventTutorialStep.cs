/*
 * Tutorial step that finishes once the player event named in its data has been reported the
 * configured number of times, then pays the soft, intel and prestige reward. While it is the
 * current step, other listed events hide or show the tutorial arrow. Hiding can also send the
 * tutorial back to an earlier step.
 */
using System;
using UnityEngine;
using Common;

namespace PrisaLin {
	public class WaitPlayerEventTutorialStep : BaseTutorialStep {
		/// <summary>
		/// Running total of counts from matching events, compared with data.count.
		/// </summary>
		float _counter = 0f;
		readonly ITutorial _tutor;
		readonly IPlayerData _playerData;
		readonly IPlayerWallet _playerWallet;
		public WaitPlayerEventTutorialStep(IWindowsManager windowsManager, ITutorial tutor,ITutorialArrow arrow,IPlayerData playerData,IPlayerWallet playerWallet) {
			_Arrow = arrow;
			_PopupManager = windowsManager;
			_tutor = tutor;
			_playerData = playerData;
			_playerWallet = playerWallet;
		}

        public override TypeOfPlayerEvent GetTutorialTypeOfPlayerEvent()
        {
			// data.param must be an exact enum member name, or Parse throws.
			TypeOfPlayerEvent tp = (TypeOfPlayerEvent)(int)Enum.Parse(typeof(TypeOfPlayerEvent),data.param);	
			return tp;
		}

		public override void PlayerEvent(TypeOfPlayerEvent tp, double count, bool isCurrent)
		{
			string tpStr = tp.ToString();

			// A lose_boss step also finishes on any current-step event once the last boss battle
			// was lost; there is no return here, so the matching branch below can still run.
			if(isCurrent && data.param == TypeOfPlayerEvent.lose_boss.ToString() && _playerData.LastBossBattleLoose) {
				OnFinishStep();
			}

            if (tpStr == data.param) {
				_counter += (float)count;

				if(_counter >= data.count) {
					OnFinishStep();

					MoneyData moneyData = new MoneyData();
					moneyData.softCurrency = data.rewardSC;
					moneyData.intelCurrency = data.rewardIC;
					moneyData.prestigeCurrency = data.rewardPP;
					_playerWallet.Add(moneyData,true);
				}
			}else if(isCurrent) {
				// An event found in both lists hides the arrow and never reaches the show check.
				if(data.nameEventsHide.Contains(tpStr)) {
					_Arrow.ShowArrow(false);
					CheckGotoToPrevStep(tpStr);
					return;
				}

				if(data.nameEventsShow.Contains(tpStr)) {
					_Arrow.ShowArrow(true);
					_Arrow.ReInit();
					return;
				}

			}
		}

		void CheckGotoToPrevStep(string tpStr)
		{
			// Only the first entry matching this event is used.
			foreach(PrevStepData prevStepData in data.nameEventsToPrevStep) {
				if(prevStepData.nameEvent == tpStr) {
					_tutor.SetStep(prevStepData.nameStep,false);
					break;
				}
			}
		}
	}
}
