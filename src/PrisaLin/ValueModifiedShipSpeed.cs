/*
 * Scales ship speed by the ShipSpeed bonuses of all crew members, whether they have an occupation
 * or not; the other method passes speed through unchanged.
 */
using System.Collections.ObjectModel;
using Zenject;

namespace PrisaLin {
  public class ValueModifiedShipSpeed : IValueModifiedShipSpeed
  {
    private readonly ICrewMembersOwner _crewOwner;

    [Inject]
    public ValueModifiedShipSpeed(ICrewMembersOwner crewOwner) {
      _crewOwner = crewOwner;
    }

    public float GetModifiedShipSpeedDelta(float shipSpeed) {
      ReadOnlyCollection<CrewMember> crewMembers = _crewOwner.GetCrewMembers();

      foreach (CrewMember crewMember in crewMembers) {
        // Factors compound: speed 10 with coefficients 1.2 and 1.5 becomes 18.
        ModifierUtils.Apply(ref shipSpeed, crewMember.GetBonusses(), ValueType.ShipSpeed);
      }

      return shipSpeed;
    }

    public float GetModifiedShipSpeed(float shipSpeed, float warpSpeed) {
      return shipSpeed;
    }
  }
}
