/*
 * A ship investment whose revenue comes from the click revenue calculator at the current
 * improvement level and whose upgrade price grows with the fourth power of the level. It is never
 * removed on finish and collects nothing per cycle.
 */
using UnityEngine;

namespace PrisaLin
{
    public class ShipInvestment : Investment
    {
        public ShipInvestment(IProcessOwner processOwner, IModifiedInvestmentRevenue valueModifier, IModifiedMoneyByCrewMembers crewModifier, 
                              IPlayerEventsListener playerEventsListener, IPlayerData playerData, ICalculateClickRevenue calculateClickRevenue, IConfigs configs,
            ICalculateIndexStar calculateIndexStar) 
            : base(processOwner, valueModifier, crewModifier, playerEventsListener, playerData, calculateClickRevenue, configs, calculateIndexStar) { }

        public override MoneyData GetRevenue(bool ignoreBoosts = false)
        {
            return GetRevenue(improvement, ignoreBoosts);
        }

        public override MoneyData GetRevenue(int lvl, bool ignoreBoosts = false, double bannerCoeff = 1f)
        {
            return _calculateClickRevenue.GetClickRevenu(lvl, ignoreBoosts, bannerCoeff);
        }

        public override MoneyData GetImprovePrice()
        {
            return GetImprovePrice(improvement);
        }

        public override MoneyData GetImprovePrice(int lvl)
        {
            // For example, level 3 costs 3^4 = 81 times ShipUpgradeCoeff in soft currency, and
            // level 0 costs nothing.
            return new MoneyData { softCurrency = Mathf.Pow(lvl, 4) * _configs.ShipUpgradeCoeff };
        }

        public override void Improve(int multiplier = 1)
        {
            improvement += multiplier;
        }

        public override bool CanImprove()
        {
            return true;
        }

        public override void OnFinishCircle()
        {
        }

        public override void CollectReward(MoneyData rev)
        {
        }

        public override bool RemoveOnFinish()
        {
            // Returning false keeps the RemoveOnFinish checks in Process.Update from raising
            // RemoveAction.
            return false;
        }

        public override double GetRevenueTillTime(int sec)
        {
            return 0f;
        }
    }
}
