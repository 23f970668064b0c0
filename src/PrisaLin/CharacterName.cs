/*
 * Hands out character and enemy names from the configs in a cycle. Each list keeps its own static
 * index, which starts at a random position on the first call. Both lists need at least one entry,
 * or the lookup throws.
 */
using Common;
using UnityEngine;

namespace PrisaLin
{
    public static class CharacterName
    {
        private static int characterIndex = -1;
        private static int enemyCharacterIndex = -1;

        public static string GetCharacterName(IConfigs configs)
        {
            // The -1 sentinel means the cycle has not started. The first call picks a random
            // start, then advances past it before reading. For example, with 5 names and a random
            // start of 4, the index goes to 5, wraps to 0, and the first name is returned.
            if(characterIndex == -1)
            {
                characterIndex = Random.Range(0, configs.Characters.Count);
            }

            characterIndex++;

            if (characterIndex >= configs.Characters.Count)
            {
                characterIndex = 0;
            }
            return configs.Characters[characterIndex];
        }

        public static string GetEnemyName(IConfigs configs)
        {
            // Same cycle as for characters, kept separately for enemies.
            if(enemyCharacterIndex == -1)
            {
                enemyCharacterIndex = Random.Range(0, configs.Enemies.Count);
            }

            enemyCharacterIndex++;

            if (enemyCharacterIndex >= configs.Enemies.Count)
            {
                enemyCharacterIndex = 0;
            }
            return configs.Enemies[enemyCharacterIndex];
        }
    }
}
