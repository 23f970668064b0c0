// Service contract: goal and tap revenue of a boss battle (CalculateBossBattle; the name keeps its typo).
namespace PrisaLin
{
    public interface ICalculateBossBattle
    {
        void Claculate(out double goal, out double tapRevenue, StarSystemData starSystemData, float battleDuration);
    }
}
