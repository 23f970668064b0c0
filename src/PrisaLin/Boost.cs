/*
 * A boost process that pays out in one of two ways, chosen by its bonus type. Instant-money types
 * compute one payment when the process starts. The tap-holding type pays scaled click revenue for
 * each full second the primary mouse button stays held. Both kinds of payment go out through the
 * base class's OnRevenueAction.
 */
using UnityEngine;

namespace PrisaLin
{
    public class Boost : Process
    {
        private float accomulatedTime = 0f;

        public Boost(IProcessOwner processOwner, IModifiedInvestmentRevenue valueModifier, IModifiedMoneyByCrewMembers crewModifier, IPlayerEventsListener playerEventsListener, IPlayerData playerData, ICalculateClickRevenue calculateClickRevenue, IConfigs configs, ICalculateIndexStar calculateIndexStar) : base (
            processOwner, valueModifier, crewModifier, playerEventsListener, playerData, calculateClickRevenue, configs, calculateIndexStar)
        {
        }

        public override void OnStart()
        {
            // Only the six instant bonus types pay at start. Every other type, tap-holding
            // included, does nothing here.
            if (IsType(ValueType.InstantIc) ||
                IsType(ValueType.InstantPc) ||
                IsType(ValueType.InstantSc) ||
                IsType(ValueType.TutorialInstantSc) ||
                IsType(ValueType.InstantHc) ||
                IsType(ValueType.InstantModSc))
            {
                MoneyData income = HelpersUtils.GetInstantMoney((BoostData)Data, _crewModifier, _calculateIndexStar, _playerData, _configs);
                // A null result from GetInstantMoney means there is nothing to pay, so no revenue
                // is raised.
                if (income != null)
                {
                    OnRevenueAction(income);
                }
            }
        }

        public override void OnFinishTotal()
        {
            base.OnFinishTotal();
        }

        private bool IsType(ValueType type)
        {
            return (((BoostData)Data).typeBonus == type);
        }

        public override void Update(float time)
        {
            // The hold timer only advances for tap-holding boosts. For other types, Update goes
            // straight to the base implementation.
            if (IsType(ValueType.TapHolding))
            {
                if (Input.GetMouseButton(0))
                {
                    accomulatedTime += time;
                    // The counter resets to zero rather than subtracting one second, so any
                    // overshoot is dropped. With ticks of 0.4, the totals run 0.4, 0.8, 1.2; the
                    // third tick pays, and the extra 0.2 is lost.
                    if (accomulatedTime >= 1f)
                    {
                        accomulatedTime = 0f;
                        MoneyData income = _calculateClickRevenue.GetClickRevenu();
                        BoostData data = ((BoostData)Data);
                        // Only soft and hard currency are scaled by the boost coefficient. Other
                        // currencies in the click revenue pass through unchanged.
                        income.softCurrency *= data.coef;
                        income.hardCurrency *= data.coef;
                        OnRevenueAction(income);
                    }
                }
                else
                {
                    // Releasing the button discards the partial second, so the hold must be
                    // continuous to earn a payout.
                    accomulatedTime = 0;
                }
            }

            base.Update(time);
        }
    }
}
