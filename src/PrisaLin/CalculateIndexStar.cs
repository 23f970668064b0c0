/*
 * Flattens the player's cluster and position within it into one star index, e.g. cluster 2 with 10
 * stars per cluster and position 3 gives 23.
 */
using Zenject;

namespace PrisaLin
{
    public class CalculateIndexStar : ICalculateIndexStar
    {
        private readonly IPlayerData _playerData;
        private readonly IConfigs _configs;

        public CalculateIndexStar(IPlayerData playerData, IConfigs configs)
        {
            _playerData = playerData;
            _configs = configs;
        }

        public int Calculate()
        {
            return _playerData.CurrentClasterIndex * _configs.AmmountStarsInClaster + (_playerData.CurrentIndexInStarSystem);
        }
    }
}
