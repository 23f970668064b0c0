/*
 * Static helpers that apply bonus coefficients to floats and money, and read single crew bonuses
 * for mission rewards and cooldowns. The Apply overloads multiply by every modifier of the
 * matching ValueType in list order, while the crew lookups take only each member's first match.
 */
using System;
using System.Collections.ObjectModel;

namespace PrisaLin {
  public static class ModifierUtils {
    public static void Apply(ref float value, ReadOnlyCollection<ModifierData> modifiers, ValueType type) {
      foreach (ModifierData modifier in modifiers) {
        if (modifier.typeBonus == type) {
          value = value * modifier.coef;
        }
      }
    }

    /// <summary>
    /// Each currency is rounded up before multiplying, so soft 10.2 with coefficient 2 becomes 11 *
    /// 2 = 22.
    /// </summary>
    public static void Apply(ref MoneyData money, ReadOnlyCollection<ModifierData> modifiers, ValueType type) {
      foreach (ModifierData modifier in modifiers) {
        if (modifier.typeBonus == type) {
          money.softCurrency = Math.Ceiling(money.softCurrency) * modifier.coef;
          money.hardCurrency = Math.Ceiling(money.hardCurrency) * modifier.coef;
        }
      }
    }

    /// <summary>
    /// Only soft currency changes, and the star system value is added after every matching boost:
    /// 100 with coefficients 2 and 3 plus value 5 gives 205, then 620. A null list leaves money
    /// unchanged.
    /// </summary>
    public static void Apply(ref MoneyData money, ReadOnlyCollection<BoostData> modifiers, ValueType type, double starSystemValue) {
      if (modifiers == null) {return;}

      foreach (BoostData modifier in modifiers) {
        if (modifier.typeBonus == type) {
          money.softCurrency = (money.softCurrency * modifier.coef) + starSystemValue;
        }
      }
    }

    /// <summary>
    /// Sums, rather than multiplies, the first MissionReward coefficient of each crew member;
    /// coefficients 0.1 and 0.25 give 0.35, and an empty crew gives 0.
    /// </summary>
    public static float GetMissionRewardBonuses(ReadOnlyCollection<CrewMember> crewMembers) {
      float reward = 0.0f;
      foreach (CrewMember crewMember in crewMembers) {
        var bonuses = crewMember.GetBonusses();
        ModifierData bonus = null;
        foreach (ModifierData modifier in bonuses) {
          if (modifier.typeBonus == ValueType.MissionReward) {
            bonus = modifier;
            break;
          }
        }
        if (bonus != null) {
          reward += bonus.coef;
        }
      }
      return reward;
    }

    /// <summary>
    /// Multiplies the cooldown by the member's first SelfCooldown coefficient, or returns it
    /// unchanged when there is none.
    /// </summary>
    public static float GetModifiedCooldown(float cooldown, CrewMember crewMember) {
      ModifierData missionCooldownModifier = null;
      var bonuses = crewMember.GetBonusses();
      foreach (ModifierData modifier in bonuses) {
        if (modifier.typeBonus == ValueType.SelfCooldown) {
          missionCooldownModifier = modifier;
          break;
        }
      }
      if (missionCooldownModifier != null) {
        cooldown *= missionCooldownModifier.coef; 
      }

      return cooldown;
    }

    /// <summary>
    /// Extension that rounds each of the four currencies up, multiplies by coef, writes the results
    /// back into money and returns it.
    /// </summary>
    public static MoneyData Multiply(this MoneyData money, double coef) {
      money.softCurrency = Math.Ceiling(money.softCurrency) * coef;
      money.hardCurrency = Math.Ceiling(money.hardCurrency) * coef;
      money.intelCurrency = Math.Ceiling(money.intelCurrency) * coef;
      money.prestigeCurrency = Math.Ceiling(money.prestigeCurrency) * coef;
      return money;
    }

  }

}
