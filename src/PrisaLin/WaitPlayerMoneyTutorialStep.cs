/*
 * Tutorial step that finishes when the wallet balance of the currency named in its data reaches
 * the target count, then adds the configured reward. Balances are checked again only on game start
 * and currency earn events.
 */
using Common;

namespace PrisaLin {
	public class WaitPlayerMoneyTutorialStep : BaseTutorialStep {
		private IPlayerWallet _playerWallet;

		public WaitPlayerMoneyTutorialStep(IWindowsManager windowsManager, IPlayerWallet plMoney) {
			_PopupManager = windowsManager;
			_playerWallet = plMoney;
		}

		public override void Start() {
			base.Start();
		}

        public override TypeOfPlayerEvent GetTutorialTypeOfPlayerEvent()
        {
			TypeOfPlayerEvent tp = (TypeOfPlayerEvent)(int)System.Enum.Parse(typeof(TypeOfPlayerEvent),data.param);	
			return tp;
		}

        public override void PlayerEvent(TypeOfPlayerEvent tp, double count, bool isCurrent)
		{
			if(tp == TypeOfPlayerEvent.start_game || tp == TypeOfPlayerEvent.earn_sc||
				tp == TypeOfPlayerEvent.earn_hc || tp == TypeOfPlayerEvent.earn_pc||
				tp == TypeOfPlayerEvent.earn_ic) {
				// earn_sc selects soft, earn_hc hard and earn_ic intel currency, and any other
				// param selects prestige. With param "earn_hc" and count 50, the step finishes
				// once hard currency reaches 50.
				double money = _playerWallet.MoneyData.softCurrency;

				if(data.param == TypeOfPlayerEvent.earn_sc.ToString()) {
					money = _playerWallet.MoneyData.softCurrency;
				}else if(data.param == TypeOfPlayerEvent.earn_hc.ToString()){
					money = _playerWallet.MoneyData.hardCurrency;
				}else if(data.param == TypeOfPlayerEvent.earn_ic.ToString()){
					money = _playerWallet.MoneyData.intelCurrency;
				}else {
					money = _playerWallet.MoneyData.prestigeCurrency;
				}

				// This compares the balance, not a sum of events, so currency held before the step
				// began also counts.
				if(money >= data.count) {
					OnFinishStep();

					MoneyData moneyData = new MoneyData();
					moneyData.softCurrency = data.rewardSC;
					moneyData.intelCurrency = data.rewardIC;
					moneyData.prestigeCurrency = data.rewardPP;
					_playerWallet.Add(moneyData,true);
				}
			}
		}
	}
}
