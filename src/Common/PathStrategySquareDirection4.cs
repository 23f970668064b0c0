using System;

namespace Common
{
    /// <summary>
    /// Класс искользует четырёхсторонний поиск пути
    /// </summary>
    public class PathStrategySquareDirection4 : IPathStrategy
    {

        /// <summary>
        /// Проверка соседних клеток 
        /// </summary>
        /// <param name="x">Координата по x</param>
        /// <param name="y">Координата по y</param>
        /// <param name="Width">Ширина поля</param>
        /// <param name="Height">Высота поля</param>
        /// <param name="m_SearchSpace"></param>
        /// <param name="inNeighbors">Список соседних клеток</param>
        public void FillNeibors<T>(int x, int y, int Width, int Height, T[] m_SearchSpace, T[] inNeighbors) where T : class
        {
            // Slots are 0 = x-1, 1 = x+1, 2 = y-1 and 3 = y+1. A slot is null at the grid border,
            // and SearchEx skips null.
            if (x > 0) inNeighbors[0] = m_SearchSpace[(x - 1) + Width * (y)];
            else inNeighbors[0] = null;

            if (x < Width - 1) inNeighbors[1] = m_SearchSpace[(x + 1) + Width * (y)];
            else inNeighbors[1] = null;

            if (y > 0) inNeighbors[2] = m_SearchSpace[(x) + Width * (y - 1)];
            else inNeighbors[2] = null;

            if (y < Height - 1) inNeighbors[3] = m_SearchSpace[(x) + Width * (y + 1)];
            else inNeighbors[3] = null;

        }

        /// <summary>
        /// распеделение нодов по стратегии
        /// </summary>
        public T[] GetNodesArray<T>() where T : class
        {
            // Size 4 matches the four slots FillNeibors writes.
            return new T[4];
        }

        /// <summary>
        /// 1. MANHATTAN(4 только прямоугольные клетки, 8 как шахмат.клетки)
        /// 2. SQUARE(как 1, только S*S;берем его %)
        /// 3. MIN(dx, dy)
        /// 4. MULTIPLICATION
        /// 5. EUCLID
        /// </summary>
        /// <param name="inStart_X">Х координата начальной позиции</param>
        /// <param name="inStart_Y">Y координата начальной позиции</param>
        /// <param name="inEnd_X">Х координата конечной позиции</param>
        /// <param name="inEnd_Y">Y координата конечной позиции</param>
        /// <returns></returns>
        public double Heuristic(int inStart_X, int inStart_Y, int inEnd_X, int inEnd_Y)
        {
            // Fixed to 4, so only the Manhattan distance is returned. From (0,0) to (3,4) that gives
            // 7, the number of orthogonal steps. Through PathSolver this is also the step
            // cost: an orthogonal step costs 1 and a diagonal step costs 2.
            int type = 4;//выбор типа рассчета

            int dx = Math.Abs(inStart_X - inEnd_X);
            int dy = Math.Abs(inStart_Y - inEnd_Y);

            if (type == 0)
                return Math.Sqrt(dx * dx + dy * dy);//EUCLID//sqrt
            else if (type == 1)
                return dx * dx + dy * dy;//SQUARE
            else if (type == 2)
                return Math.Min(dx, dy);//MIN
            else if (type == 3)
                return dx * dy + dx + dy;//MULTIP;    
            else return Math.Abs(inStart_X - inEnd_X) + Math.Abs(inStart_Y - inEnd_Y);//Manhattan
        }


        /// <summary>
        /// Случайный целевой узел
        /// </summary>
        public bool Randomize
        {
            get;
            set;
        }




    }
}
