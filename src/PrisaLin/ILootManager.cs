/*
 * Loot manager contract whose only entry point is Start.
 */
using UnityEngine;

namespace PrisaLin
{
    public interface ILootManager
    {
        void Start();
    }
}
