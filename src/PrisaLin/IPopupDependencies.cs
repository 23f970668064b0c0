/*
 * Popup wiring with a windows manager and a PopupDataContext.
 */
namespace PrisaLin
{
    public interface IPopupDependencies
    {
        void SetDependencies(IWindowsManager windowsManager, PopupDataContext context);
    }
}
