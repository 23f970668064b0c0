// Service contract: the index of the player's current star (CalculateIndexStar).
namespace PrisaLin
{
    public interface ICalculateIndexStar
    {
        int Calculate();
    }
}
