/*
 * Declares icon and currency enums; each ends with Number, whose value equals the count of members
 * before it, 13 and 4.
 */
using UnityEngine;

namespace PrisaLin
{
    public enum SmallIcons
    {
        Empty,
        Blanc,
        LockedRoom,
        MissionLevel,
        MissionClock,
        MissionHero,
        CrewMemberAvailable,
        CrewMemberBusy,
        CrewMemberDisable,
        CurrencySoft,
        CurrencyHard,
        CurrencyPrestige,
        CurrencyIntel,
        Number,
    }

    public enum TypeCurrency
    {
        /// <summary>
        /// Names match SmallIcons entries 9 to 12, but here they are valued 0 to 3.
        /// </summary>
        CurrencySoft,
        CurrencyHard,
        CurrencyPrestige,
        CurrencyIntel,
        Number,
    }
}
