/*
 * Takes click revenue for the current ship improvement level and banner coefficient, then
 * multiplies it by the given bonus type of every crew member with no occupation.
 */
using System;
using System.Collections.ObjectModel;
using Zenject;

namespace PrisaLin {
  public class ModifiedMoneyByCrewMembers : IModifiedMoneyByCrewMembers {
    /// <summary>
    /// These dependencies come through property injection, so they stay null until Zenject has
    /// injected this object.
    /// </summary>
    [Inject]
    public ICalculateClickRevenue CalculateClickRevenue {
      get;
      set;
    }

    [Inject]
    public IPlayerData PlayerData {
      get;
      set;
    }

    [Inject]
    public ICrewMembersOwner CrewOwner {
      get;
      set;
    }

    [Inject]
    public IProcessOwner ProcessOwner {
      get;
      set;
    }

    public MoneyData GetModifiedMoneyByCrewMembers(ValueType type) {
      MoneyData money = CalculateClickRevenue.GetClickRevenu(ProcessOwner.ShipImprovementLevel, createNew: false, coef: ProcessOwner.BannerCoef());

      ReadOnlyCollection<CrewMember> crewMembers = CrewOwner.GetCrewMembers();

      foreach (CrewMember crewMember in crewMembers) {
        if (crewMember.occupation == string.Empty) {
          ModifierUtils.Apply(ref money, crewMember.GetBonusses(), type);
        }
      }

      return money;
    } 
  }
}
