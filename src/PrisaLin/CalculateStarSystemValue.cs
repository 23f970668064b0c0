/*
 * Returns the current star system's coeffBoost times its level, e.g. 1.5 at level 4 gives 6. It
 * indexes StarSystems by the player's position within the star system alone, and an index past the
 * list gives 0.
 */
namespace PrisaLin
{
    public class CalculateStarSystemValue : ICalculateStarSystemValue
    {
        private IPlayerData _playerData;
        private IConfigs _configs;

        public CalculateStarSystemValue(IPlayerData playerData, IConfigs configs)
        {
            _playerData = playerData;
            _configs = configs;
        }

        public double Calculate()
        {
            StarSystemData systemData = _playerData.CurrentIndexInStarSystem < _configs.StarSystems.Count ?
        _configs.StarSystems [_playerData.CurrentIndexInStarSystem] :
        null;

            if (systemData == null)
                return 0;

            return systemData.coeffBoost * systemData.level;
        }
    }
}
