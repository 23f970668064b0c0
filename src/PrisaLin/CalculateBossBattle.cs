/*
 * Computes a boss fight's goal as c1 + level² × c2 and its per-tick boss income as half the goal
 * over the duration, e.g. 100 + 9 × 50 = 550 and 550 / 55 / 2 = 5.
 */
using Zenject;
using UnityEngine;

namespace PrisaLin
{
    public class CalculateBossBattle : ICalculateBossBattle
    {
        private readonly IConfigs _configs;

        [Inject]
        public CalculateBossBattle(IConfigs configs)
        {
            _configs = configs;
        }

        public void Claculate(out double goal, out double tapRevenue, StarSystemData starSystemData, float battleDuration)
        {
            var cluster = _configs.GetStarClaster(starSystemData.refToClaster);
            goal = cluster.bossBattleCoeff1 + Mathf.Pow(starSystemData.level, 2) * cluster.bossBattleCoeff2;
            tapRevenue = goal / battleDuration * 0.5;
        }
    }
}
