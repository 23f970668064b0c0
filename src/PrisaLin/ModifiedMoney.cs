/*
 * Applies one money bonus type in three stages: modifiers of the ship engine's current interval,
 * then bonuses of crew members with no occupation, then active boosts unless they are ignored. The
 * order matters because each boost step adds the star system value after multiplying.
 */
using System.Collections.ObjectModel;
using Zenject;

namespace PrisaLin {
  public class ModifiedMoney : IModifiedMoney
  {
    private ICrewMembersOwner _crewOwner;
    private IShipEngine _shipEngine;
    private IBoostsOwner _boostsOwner;

    [Inject]
    public ModifiedMoney(ICrewMembersOwner crewOwner, IShipEngine shipEngine, IBoostsOwner boostsOwner) {
      _crewOwner = crewOwner;
      _shipEngine = shipEngine;
      _boostsOwner = boostsOwner;
    }

    public MoneyData GetModifiedMoney(MoneyData money, ValueType type, bool createNew, double starSystemValue, bool ignoreBoosts) {
      // A fresh object carries over only soft and hard currency; its other currencies start at
      // their defaults.
      MoneyData adjustedMoney = createNew ? new MoneyData {softCurrency = money.softCurrency,
                                                           hardCurrency = money.hardCurrency} : money;

      ModifierUtils.Apply(ref adjustedMoney, _shipEngine.CurrentInterval.modifiers.AsReadOnly(), type);

      ReadOnlyCollection<CrewMember> crewMembers = _crewOwner.GetCrewMembers();
      foreach (CrewMember crewMember in crewMembers) {
        if (crewMember.occupation == string.Empty) {
          ModifierUtils.Apply(ref adjustedMoney, crewMember.GetBonusses(), type);
        }
      }

      // Leaving boosts null makes the boost stage a no-op, since that Apply overload returns at
      // once on null.
      ReadOnlyCollection<BoostData> boosts = null;
      if (ignoreBoosts == false) {
        boosts = _boostsOwner.GetBoosts();
      }
      ModifierUtils.Apply(ref adjustedMoney, boosts, type, starSystemValue);

      return adjustedMoney;
    }
  }
}
