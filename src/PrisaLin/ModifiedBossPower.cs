/*
 * Scales a boss power value by the BossPower bonuses of every crew member, applying them one after
 * another as multiplications.
 */
using System.Collections.ObjectModel;
using Zenject;

namespace PrisaLin {
  public class ModifiedBossPower : IModifiedBossPower
  {
    private ICrewMembersOwner _crewOwner;
    private IProcessOwner _process;

    [Inject]
    public ModifiedBossPower(ICrewMembersOwner crewOwner) {
      _crewOwner = crewOwner;
    }

    public float GetModifiedBossPower(float power) {
      ReadOnlyCollection<CrewMember> crewMembers = _crewOwner.GetCrewMembers();

      foreach (CrewMember crewMember in crewMembers) {
        // Factors compound across members: power 100 with coefficients 1.5 and 2 ends at 300.
        ModifierUtils.Apply(ref power, crewMember.GetBonusses(), ValueType.BossPower);
      }

      return power;
    }

  }
}
