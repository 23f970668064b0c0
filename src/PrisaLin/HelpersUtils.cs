/*
 * Shared static helpers for game logic and UI. They convert between isometric and flat
 * coordinates, choose the next boss and store its index in player data, build boost descriptions
 * and instant money rewards, format times and percentages, map menu buttons to popup windows and
 * platform names, and strip price strings. Most methods are stateless; GetBossData writes
 * LastBossIndex, and EmptyEventArgs hands out one shared instance.
 */
using System;
using System.Collections.Generic;

using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;


namespace PrisaLin
{
    public static class HelpersUtils
    {
        public const string MUSIC_VOLUME = "MUSIC_VOLUME";
        public const string SOUND_FX_VOLUME = "SOUND_FX_VOLUME";
        public const string SOUND_AMBIENCE_VOLUME = "SOUND_AMBIENCE_VOLUME";
        public const string NOTIFICATIONS = "NOTIFICATIONS";
        public const string KEY = "GalactiXpress";
        public static float[] VOLUME = { 0, 0.5f, 1 };
        static readonly EventArgs _emptyEventsArgs = new EventArgs();

        /// <summary>
        /// Inverse of TwoDToIso: for pt (2, 4), x = (8 + 2) / 2 = 5 and y = (8 - 2) / 2 = 3, and
        /// TwoDToIso(5, 3) gives back (2, 4). The Vector2 is widened to a Vector3 with z = 0.
        /// </summary>
        public static Vector3 IsoTo2D(Vector2 pt)
        {
            return new Vector2
            {
                x = (2 * pt.y + pt.x) / 2,
                y = (2 * pt.y - pt.x) / 2
            };
        }

        public static Vector3 TwoDToIso(Vector2 pt)
        {
            return TwoDToIso(pt.x, pt.y);
        }

        /// <summary>
        /// For (5, 3), x = 5 - 3 = 2 and y = (5 + 3) / 2 = 4; z of the returned Vector3 is 0.
        /// </summary>
        public static Vector3 TwoDToIso(float x, float y)
        {
            var tempPt = Vector2.zero;
            tempPt.x = x - y;
            tempPt.y = (x + y) / 2;
            return tempPt;
        }

        /// <summary>
        /// With no configured bosses, a default BossData comes back and the stored index is left
        /// alone. After a win, the index advances by one and wraps; after a loss, the same boss is
        /// offered again. The chosen index is written back into pData.
        /// </summary>
        public static BossData GetBossData(string bossName, IPlayerData pData, IConfigs configs)
        {
            List<BossData> bosses = configs.Bosses;
            if (bosses.Count == 0)
            {
                return new BossData();
            }
            else if (!pData.LastBossBattleLoose)
            {
                // On the first call a random start is chosen, but the boss returned is the one
                // after it, because the increment below still runs.
                if (pData.LastBossIndex == -1)
                {
                    pData.LastBossIndex = UnityEngine.Random.Range(0, bosses.Count);
                }
                // With 3 bosses and a stored index of 2, idx becomes 3 and wraps to 0.
                int idx = pData.LastBossIndex + 1;
                if (idx >= bosses.Count)
                {
                    idx = 0;
                }
                pData.LastBossIndex = idx;
                return bosses[idx];
            }
            else
            {
                // An index out of range (for example, after the boss list shrank) falls back to
                // the first boss and resets the stored index.
                if (pData.LastBossIndex > -1 && pData.LastBossIndex < bosses.Count)
                {
                    return bosses[pData.LastBossIndex];
                }
                else
                {
                    pData.LastBossIndex = 0;
                    return bosses[0];
                }
            }
        }

        /// <summary>
        /// Returns only the first line of the bytes. For an empty array, StreamReader.ReadLine
        /// returns null, so the result is null rather than an empty string.
        /// </summary>
        public static string GetText(byte[] data)
        {
            string text = string.Empty;
            using (MemoryStream stream = new MemoryStream(data))
            {
                using (var reader = new StreamReader(stream))
                {
                    text = reader.ReadLine();
                }
            }

            return text;
        }

        /// <summary>
        /// Builds a compact string from the hour, minute and second components; zero parts are
        /// skipped, so 1h 0m 5s gives "1h5sec". The days component is ignored, and a span under one
        /// second yields an empty string.
        /// </summary>
        public static string FormatTime(TimeSpan timeSpan)
        {
            var timeStr = new StringBuilder();
            if (timeSpan.Hours > 0)
            {
                timeStr.Append(timeSpan.Hours);
                timeStr.Append("h");
            }
            if (timeSpan.Minutes > 0)
            {
                timeStr.Append(timeSpan.Minutes);
                timeStr.Append("m");
            }
            if (timeSpan.Seconds > 0)
            {
                timeStr.Append(timeSpan.Seconds);
                timeStr.Append("sec");
            }
            return timeStr.ToString();
        }

        /// <summary>
        /// Only an object whose exact type is BoostData gets a description; subclasses also return
        /// empty. &amp;value becomes the computed instant soft currency or coef, depending on the
        /// bonus type, and otherwise stays "some".
        /// </summary>
        public static string GetDesc(ProcessData data, IModifiedMoneyByCrewMembers valueModifier, ICalculateIndexStar calculateIndexStar, IPlayerData playerData, IConfigs configs)
        {
            if (data.GetType() != typeof(BoostData))
            {
                return string.Empty;
            }
            string money = "some";
            var d = (BoostData)data;
            if (d.typeBonus == ValueType.InstantSc)
            {
                money = UnityUtils.GetText(HelpersUtils.GetInstantMoney(d, valueModifier, calculateIndexStar, playerData, configs).softCurrency);
            }
            if (d.typeBonus == ValueType.TutorialInstantSc || d.typeBonus == ValueType.InstantHc || d.typeBonus == 0 || d.typeBonus == ValueType.TapHolding || d.typeBonus == ValueType.InvestmentsIncome)
            {
                money = UnityUtils.GetText(d.coef);
            }
            var span = TimeSpan.FromSeconds(d.Duration);
            // &time becomes hours:minutes without zero padding, so a Duration of 3900 seconds
            // gives "1:5"; days and seconds are dropped.
            string comment = Localization.GetString(d.desc).Replace("&value", money).Replace("&time", span.Hours + ":" + span.Minutes);
            return comment;
        }

        /// <summary>
        /// Only these five bonus types count as instant; every other value returns false.
        /// </summary>
        static internal bool IsInstant(ValueType typeBonus)
        {
            switch (typeBonus)
            {
                case ValueType.InstantPc:
                case ValueType.InstantIc:
                case ValueType.InstantModSc:
                case ValueType.TutorialInstantSc:
                case ValueType.InstantHc:
                    return true;
                default:
                    return false;
            }
        }

        public static EventArgs EmptyEventArgs
        {
            get
            {
                return _emptyEventsArgs;
            }
        }

        /// <summary>
        /// A coef of 1.25 gives "+25%", 0.8 gives "-20%", and exactly 1 gives "0%" because the plus
        /// sign needs a positive difference.
        /// </summary>
        public static string GetPercentText(float coef)
        {
            return ((coef - 1.0f > 0) ? "+" : string.Empty) + Mathf.Round((coef - 1) * 100.0f) + "%";
        }

        /// <summary>
        /// Each bonus type fills one currency field from coef; an unmatched type returns an
        /// all-zero MoneyData.
        /// </summary>
        public static MoneyData GetInstantMoney(BoostData data, IModifiedMoneyByCrewMembers valueModifier, ICalculateIndexStar calculateIndex, IPlayerData playerData, IConfigs configs)
        {
            var money = new MoneyData();
            if (data.typeBonus == ValueType.InstantSc)
            {
                money.softCurrency = data.coef;
            }
            // The reward scales with current click income plus a star index term: coef 2 with 100
            // click money, plus coef2 3 with an index of 10, gives 2*100 + 3*10 = 230 soft
            // currency.
            if (data.typeBonus == ValueType.InstantModSc)
            {
                money = valueModifier.GetModifiedMoneyByCrewMembers(ValueType.ClickMoney);
                var val1 = data.coef * money.softCurrency;
                var val2 = data.coef2 * calculateIndex.Calculate();
                money.softCurrency = val1 + val2;
                Debug.Log("MONEY = " + money.softCurrency);
            }
            if (data.typeBonus == ValueType.TutorialInstantSc)
            {
                money.softCurrency = data.coef;
            }
            if (data.typeBonus == ValueType.InstantHc)
            {
                money.hardCurrency = data.coef;
            }
            if (data.typeBonus == ValueType.InstantPc)
            {
                money.prestigeCurrency = data.coef;
            }
            if (data.typeBonus == ValueType.InstantIc)
            {
                money.intelCurrency = data.coef;
            }
            return money;
        }

        /// <summary>
        /// Any button without a mapped window throws rather than returning a default.
        /// </summary>
        static internal LogicAtomWindow GetTypeWindowByButton(MenuButtons element)
        {
            switch (element)
            {
                case MenuButtons.InvestmentsButton:
                    return LogicAtomWindow.BusinessListInvestmentsPopup;
                case MenuButtons.ShipButton:
                    return LogicAtomWindow.ShipPopup;
                case MenuButtons.MissionsButton:
                    return LogicAtomWindow.MissionsListPopup;
                case MenuButtons.CrewButton:
                    return LogicAtomWindow.BusinessTeamListPopup;
                case MenuButtons.ShopButton:
                    return LogicAtomWindow.BusinessListStorePopup;
                default:
                    throw new UnityException("Invalid element " + element);
            }
        }

        /// <summary>
        /// The strings name platform variants, and any platform not listed falls through to
        /// "WP8Player".
        /// </summary>
        public static string GetPlatform()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.OSXPlayer:
                    return "StandaloneOSXUniversal";
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.WindowsPlayer:
                    return "StandaloneWindows";
                case RuntimePlatform.WP8Player:
                    return "WP8Player";
                case RuntimePlatform.WebGLPlayer:
                    return "WindowsWebPlayer";
                case RuntimePlatform.Android:
                    return "Android";
                case RuntimePlatform.IPhonePlayer:
                    return "iOS";
            }
            return "WP8Player";
        }

        /// <summary>
        /// Commas become dots, then every character except digits and dots is removed, so "1,99 €"
        /// becomes "1.99". A value with both separators, such as "1.234,56", becomes "1.234.56".
        /// </summary>
        public static string GetClearPrice(string price)
        {
            price = price.Replace(",", ".");
            if (!string.IsNullOrEmpty(price))
            {
                var sb = new StringBuilder();
                for (int idx = 0; idx < price.Length; idx++)
                {
                    char ch = price[idx];
                    if (Char.IsDigit(ch) || ch == '.') { sb.Append(ch); }
                }
                price = sb.ToString();
            }
            return price;
        }
    }
}
