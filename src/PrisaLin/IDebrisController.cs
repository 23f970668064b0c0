/*
 * Debris object: set up with a sprite, moved by a normalized time, and its loot shown, hidden or
 * removed.
 */
using UnityEngine;

namespace PrisaLin
{
    public interface IDebrisController
    {
        void InitializeDebris(Sprite sprite);

        void Move(double normilizedTime);

        void RemoveLoot();

        void ShowLoot();

        void HideLoot();
    }
}
