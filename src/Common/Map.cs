using UnityEngine;
using PrisaLin;

namespace Common
{
    /// <summary>
    /// Класс карты поля
    /// </summary>
    public class Map<T> : IMap<T>
        where T : INodeWalkable
    {
        /// <summary>
        /// Классы поиска пути
        /// </summary>
        PathSolver<MyPathNode, INodeWalkable> mapPathSolver;

        /// <summary>
        /// Массив игровых клеток
        /// </summary>
        MyPathNode[] grid;

        /// <summary>
        /// Ширина и высота игровой клетки
        /// </summary>
        private float _cellWidth;
        private float _cellHeight;

        /// <summary>
        /// Кол-во клеток по горизонтали и вертикали
        /// </summary>
        private int _cellCountX;
        private int _cellCountY;

        /// <summary>
        /// Смещения для изометрической проекции
        /// </summary>
        private Vector2 _offset;

        /// <summary>
        /// Свойства для получения ширины и высоты карты
        /// </summary>
        public int Width { get { return _cellCountX; } }
        public int Height { get { return _cellCountY; } }

        /// <summary>
        /// Получить направление движения между индексами
        /// </summary>
        /// <param name="indexFrom"></param>
        /// <param name="indexTo"></param>
        /// <returns></returns>
        public CrewDirection GetDirection(int indexFrom, int indexTo)
        {
            if (IsValidCell(indexFrom) && IsValidCell(indexTo))
            {
                // Берем ноды, определяем направление
                MyPathNode from = grid[indexFrom], to = grid[indexTo];
                // X is checked before Y, so a diagonal step reports Left or Right. A larger X maps
                // to Left because CalculateVisualPosition negates the X index. The same cell in
                // both arguments falls through to Undefined.
                if (to.X > from.X) return CrewDirection.Left;
                else if (to.X < from.X) return CrewDirection.Right;
                else if (to.Y < from.Y) return CrewDirection.Top;
                else if (to.Y > from.Y) return CrewDirection.Bottom;
            }
            return CrewDirection.Undefined;

        }

        /// <summary>
        /// Проверка правильности индекса ссылке на клетку
        /// </summary>
        /// <param name="idx">Индекс одномерного массива</param>
        /// <returns>Корректность значения</returns>
        public bool IsValidCell(int idx)
        {
            // Calling any cell accessor before Initialize throws here instead of failing later on
            // a null array.
            if (grid == null)
                throw new UnityEngine.UnityException("grid==null");
            return idx >= 0 && idx < grid.Length;
        }


        /// <summary>
        /// Получить новую позицию по X и Y
        /// </summary>
        public Vector3 GetVisualPosition(int x, int y)
        {
            // Only the flat index is range-checked, so an X past the row end wraps into the next
            // row. With width 10, (12, 0) gives index 12, the cell (2, 1).
            int index = x + _cellCountX * y;
            return GetVisualPosition(index);
        }

              /// <summary>
        /// Получить позицию нового узла карты по индексу
        /// </summary>
        public Vector3 GetVisualPosition(int index)
        {
            // An out-of-range index yields Vector3.zero rather than an exception.
            if (!IsValidCell(index))
                return Vector3.zero;
            return grid[index].VisualPosition;
        }

        /// <summary>
        /// Инициализация матрицы игрового поля
        /// </summary>
        /// <param name="cellWidth">Ширина клетки</param>
        /// <param name="cellHeight">Высота клетки</param>
        /// <param name="cellCountX">Кол-во клеток по X</param>
        /// <param name="cellCountY">Кол-во клеток по Y</param>
        /// <param name="offset">Смещение изометрической проекции</param>
        /// <param name="dx">Смещение линии клеток по X</param>
        /// <param name="dy">Смещение линии клеток по Y</param>
        public void Initialize(int cellWidth, int cellHeight, int cellCountX, int cellCountY, Vector2 offset,
                            float dx, float dy)
        {
            _cellWidth = 1;
            _cellHeight = 1;
            _cellCountX = cellCountX;
            _cellCountY = cellCountY;
            _offset = offset;


            // Массив игрового поля инициализируем
            grid = new MyPathNode[_cellCountX * _cellCountY];
            // Row-major layout, index = x + countX * y. With countX = 10, i = 23 is x = 3, y = 2.
            // PathSolver's constructor derives X and Y the same way, so the two must stay in step.
            for (int i = 0; i < grid.Length; i++)
            {
                int indexY = (i / _cellCountX);
                int indexX = (i % _cellCountX);
                int cost = 0;
                // The depth argument receives the cost value, 0 here. Every cell starts empty
                // (walkable by type) until SetPassability changes it.
                grid[i] = new MyPathNode(cost, TypeOfTile.empty, indexX, indexY, i, CalculateVisualPosition(indexX, indexY));
            }
            // INIT pathFinder
            InitSolver();
        }

        /// <summary>
        /// Установить тип клетки по координатам
        /// </summary>
        public void SetPassability(int x, int y, TypeOfTile tp)
        {
            int index = x + y * _cellCountX;
            SetPassability(index, tp);
        }

        /// <summary>
        /// Установить тип клетки по индексу
        /// </summary>
        /// <param name="index">Индекс одномерного массива</param>
        public void SetPassability(int index, TypeOfTile tp)
        {
            // An invalid index is ignored silently. The change is made on the node object the
            // solver already wraps, so later searches see it without rebuilding the solver.
            if (IsValidCell(index))
                grid[index].TypeTile = tp;
        }

        public PathSolver<MyPathNode, INodeWalkable> GetSolver()
        {
            return mapPathSolver;
        }

        public TypeOfTile GetTile(int point)
        {
            if (!IsValidCell(point))
            {
                // Reporting out-of-range cells as walls lets callers treat the map edge as
                // impassable.
                return TypeOfTile.wall;
            }
            else return grid[point].TypeTile;
        }

        /// <summary>
        /// Создает алгоритм рассчитывающий пути
        /// </summary>
        private void InitSolver()
        {
            // Must run after the grid is filled. The base constructor throws on a null node.
            // Calling Initialize again creates a new solver, and a solver obtained earlier keeps
            // the old grid.
            mapPathSolver = new PathSolver<MyPathNode, INodeWalkable>(grid, _cellCountX, _cellCountY);
        }

        /// <summary>
        /// Определение виртуальных позиций для ячеек масива игрового поля
        /// </summary>
        private Vector3 CalculateVisualPosition(int indexX, int indexY)
        {
            // Both indices are negated before the isometric transform. The cast to Vector2 drops
            // z.
            return HelpersUtils.TwoDToIso((Vector2)new Vector3(-indexX * _cellWidth + _offset.x,
                  -indexY * _cellHeight + _offset.y, 0));
        }




    }
}
