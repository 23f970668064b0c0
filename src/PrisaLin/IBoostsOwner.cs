// Service contract: the boosts the player owns (ProcessOwner).
using System.Collections.ObjectModel;

namespace PrisaLin
{
    public interface IBoostsOwner
    {
        ReadOnlyCollection<BoostData> GetBoosts();
    }
}
