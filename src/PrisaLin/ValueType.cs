/*
 * Value kinds ending in count, which equals 17; inside PrisaLin, unqualified ValueType means this
 * enum, not System.ValueType.
 */
namespace PrisaLin
{
    public enum ValueType
    {
        ClickMoney,
        InvestmentsIncome,
        InstantSc,
        InstantHc,
        WarpSpeed,
        TapHolding,
        SelfCooldown,
        MissionReward,
        ShipSpeed,
        BossPower,
        TutorialInstantSc,
        InstantPc,
        InstantIc,
        revenueIncrease,
        probability,
        increaseTime,
        InstantModSc,
        count,
    }
}
