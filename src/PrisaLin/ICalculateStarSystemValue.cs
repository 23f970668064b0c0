// Service contract: the value factor of the current star system (CalculateStarSystemValue).
namespace PrisaLin
{
    public interface ICalculateStarSystemValue
    {
        double Calculate();
    }
}
