/*
 * Timer categories, Undefined at 0 then seventeen kinds; values follow declaration order, so
 * inserting a member renumbers everything after it.
 */
namespace PrisaLin
{
    public enum TimerType
    {
        Undefined,
        WaitLoot,
        BossBattle,
        RedAlert,
        GuestVisit,
        Post,
        Investment,
        RewardAd,
        SaveUserInterval,
        ClickRevenuePerTime,
        RevenuePerTime,
        UpdateSpace,
        CollectPlayerData,
        BoostPanel,
        UpdateMissionLog,
        GameEvents,
        PostAvaible,
        VipInspect,
    }
}
