using UnityEngine;

namespace Common
{
    /// <summary>
    /// Класс описывает клетку карты
    /// </summary>
    public class MyPathNode : IPathNode<INodeWalkable>
    {
        /// <summary>
        /// Создает новый узел игрового поля
        /// </summary>
        /// <param name="depth">Глубина узла</param>
        /// <param name="typePassability">Тип  непроходимой или проходимой клетки клетки</param>
        public MyPathNode(int depth, TypeOfTile typePassability, int x, int y, int index, Vector3 realPos)
        {
            TypeTile = typePassability;
            X = x;
            Y = y;
            Index = index;
            // Depth ordering is kept in Depth, not in z. Only the constructor zeroes z; the public
            // setter does not.
            realPos.z = 0;
            VisualPosition = realPos;
            Depth = depth;
        }
        /// <summary>
        /// Свойства для получения координат, индекса и глубины узла
        /// </summary>
        public int X { get; private set; }
        public int Y { get; private set; }
        public int Index { get; private set; }
        public Vector3 VisualPosition { get; set; }
        public int Depth { get; private set; }
        public TypeOfTile TypeTile { get; set; }

        /// <summary>
        /// Проверка тайла на проходимость
        /// </summary>
        /// <param name="nodeWalkable"></param>
        /// <returns></returns>
        public bool IsWalkable(INodeWalkable nodeWalkable)
        {
            // Passability is decided by the walker's context, so the same tile can be open to one
            // walker and closed to another.
            return nodeWalkable.IsWalkable(TypeTile);
        }

        /// <summary>
        /// Вывод координат узла
        /// </summary>
        /// <returns>X = {0} Y={1}</returns>
        public string DebugNode()
        {
            return "X = " + X + " Y=" + Y;
        }
    }
}
