namespace Common
{
    /// <summary>
    /// Позволяет пользователю менять стратегию определения размера
    /// рассчета и кол-во соседних клеток 
    /// </summary>
    internal static class PathStrategy
    {
        /// <summary>
        /// статический метод для создания пользовательских стратегий 
        /// </summary>
        /// <param name="tp">Тип стратегии</param>
        /// <returns>Возвращает ссылку на созданную страттегию вычисления точек</returns>
        internal static IPathStrategy Create(TypeOfPassStrategy tp)
        {
            // An unknown type is logged and gives null. Passing that null to SearchEx fails at the
            // first strategy call.
            switch (tp)
            {
                case TypeOfPassStrategy.square_direction_8:
                    return new PathStrategySquareDirection8();
                case TypeOfPassStrategy.square_direction_4:
                    return new PathStrategySquareDirection4();
                default:
                    UnityEngine.Debug.LogError("ERROR Invalid strategy type: " + tp);
                    return null;
            }
        }
    }
}
