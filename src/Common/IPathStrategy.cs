// Common.IPathStrategy: neighbour layout and step cost for path finding (missing project type; PathStrategySquareDirection4/8).
namespace Common
{
    public interface IPathStrategy
    {
        void FillNeibors<T>(int x, int y, int Width, int Height, T[] m_SearchSpace, T[] inNeighbors) where T : class;

        T[] GetNodesArray<T>() where T : class;

        double Heuristic(int inStart_X, int inStart_Y, int inEnd_X, int inEnd_Y);
    }
}
