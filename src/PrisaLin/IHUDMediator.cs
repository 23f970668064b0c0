// Contract of the HUD window (HUDMediator); it adds nothing to IWindow.
namespace PrisaLin
{
    public interface IHUDMediator : IWindow
    {
    }
}
