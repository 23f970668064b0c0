/*
 * Computes the money one tap earns: ship level cubed times the tap coefficient, passed through the
 * click-money modifiers with the current star system value, then scaled by the banner coefficient.
 * The parameterless overload uses the current ship level with boosts applied.
 */
using System;
using Zenject;

namespace PrisaLin
{
    public class CalculateClickRevenue : ICalculateClickRevenue
    {
        private readonly ICalculateStarSystemValue _calculateStarSystemValue;
        private readonly IModifiedMoney _modifiedMoney;
        private readonly IProcessOwner _processOwner;
		private readonly IConfigs _configs;

        [Inject]
        public CalculateClickRevenue(IModifiedMoney modifiedMoney, ICalculateStarSystemValue calculateStarSystemValue, IProcessOwner processOwner, IConfigs configs)
        {
            _modifiedMoney = modifiedMoney;
            _calculateStarSystemValue = calculateStarSystemValue;
            _processOwner = processOwner;
			_configs = configs;
        }

        public MoneyData GetClickRevenu()
        {
            return GetClickRevenu(_processOwner.ShipImprovementLevel, false, _processOwner.BannerCoef());
        }

        public MoneyData GetClickRevenu(int shipLevel, bool ignoreBoosts, double bannerCoeff)
        {
            MoneyData newmoney = new MoneyData();
            // E.g. level 4 with coefficient 2 gives 64 × 2 = 128 before modifiers.
            newmoney.softCurrency = Math.Pow(shipLevel, 3) * _configs.TapRevenuCoeff;
            double starSystemValue = _calculateStarSystemValue.Calculate();
            MoneyData modifiedMoney = ModifierUtils.Multiply(_modifiedMoney.GetModifiedMoney(newmoney, ValueType.ClickMoney, true, starSystemValue, ignoreBoosts), bannerCoeff);
            return modifiedMoney;
        }
    }
}
