/*
 * Window cache with an Initialize step and a lookup of GameObjects by LogicAtomWindow.
 */
using UnityEngine;

namespace PrisaLin
{
    public interface IMenuWindowsCache
    {
        void Initialize();
        GameObject GetWindowFromCache(LogicAtomWindow windowType);
    }
}
