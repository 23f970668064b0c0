using System;

namespace Common
{
    /// <summary>
    /// Класс искользует стратегию 8-стороннего поиска пути
    /// </summary>
    public class PathStrategySquareDirection8 : IPathStrategy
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
            // Slots 0–3 are the orthogonal neighbours, in the same order as the four-way strategy.
            if (x > 0) inNeighbors[0] = m_SearchSpace[(x - 1) + Width * (y)];
            else inNeighbors[0] = null;

            if (x < Width - 1) inNeighbors[1] = m_SearchSpace[(x + 1) + Width * (y)];
            else inNeighbors[1] = null;

            if (y > 0) inNeighbors[2] = m_SearchSpace[(x) + Width * (y - 1)];
            else inNeighbors[2] = null;

            if (y < Height - 1) inNeighbors[3] = m_SearchSpace[(x) + Width * (y + 1)];
            else inNeighbors[3] = null;

            // Slots 4–7 are the diagonals (+x+y, -x+y, -x-y, +x-y). A diagonal is offered even
            // when both orthogonal cells beside it are blocked, because SearchEx checks only the
            // target cell.
            if (y < Height - 1 && x < Width - 1) inNeighbors[4] = m_SearchSpace[(x + 1) + Width * (y + 1)];
            else inNeighbors[4] = null;

            if (y < Height - 1 && x > 0) inNeighbors[5] = m_SearchSpace[(x - 1) + Width * (y + 1)];
            else inNeighbors[5] = null;

            if (y > 0 && x > 0) inNeighbors[6] = m_SearchSpace[(x - 1) + Width * (y - 1)];
            else inNeighbors[6] = null;

            if (y > 0 && x < Width - 1) inNeighbors[7] = m_SearchSpace[(x + 1) + Width * (y - 1)];
            else inNeighbors[7] = null;

        }

        /// <summary>
        /// распеделение нодов по стратегии
        /// </summary>
        public T[] GetNodesArray<T>() where T:class
        {
            // Size 8 matches the eight slots FillNeibors writes.
            return new T[8];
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
			// Fixed to 1, so the squared distance is returned. As a step cost, a diagonal costs 2,
			// equal to two orthogonal steps. From (0,0) to (3,4) the value is 25.
			int type = 1;//выбор типа рассчета

			int dx = Math.Abs(inStart_X - inEnd_X);
			int dy = Math.Abs(inStart_Y - inEnd_Y);

			if (type == 0)
				return Math.Sqrt (dx*dx + dy*dy);//EUCLID//sqrt
			else if (type == 1)
				return dx*dx + dy*dy;//SQUARE
			else if (type == 2)
				return Math.Min (dx, dy);//MIN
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
