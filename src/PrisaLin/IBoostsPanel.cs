// Contract of the HUD's active-boosts panel (BoostsPanel).
namespace PrisaLin
{
    public interface IBoostsPanel
    {
        void Move();
    }
}
