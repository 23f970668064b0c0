// Common.IMap<T>: the crew tile map with its path solver (missing project type; implemented by Map<T>).
using UnityEngine;

namespace Common
{
    public interface IMap<T>
    {
        PathSolver<MyPathNode, INodeWalkable> GetSolver();

        Vector3 GetVisualPosition(int index);

        CrewDirection GetDirection(int indexFrom, int indexTo);

        void SetPassability(int x, int y, TypeOfTile tp);

        void Initialize(int cellWidth, int cellHeight, int cellCountX, int cellCountY, Vector2 offset, float dx, float dy);
    }
}
