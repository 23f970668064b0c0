/*
 * Room that exposes its Transform.
 */
using UnityEngine;

namespace PrisaLin
{
    public interface IRoom
    {
        Transform GetTransform();
    }
}
