/*
 * Menu panel bound through an IBinder keyed by LogicAtomEnumMenuPanel. It shows or hides its
 * button panel and start-task button, enables or disables the zoom button, and sets per-window and
 * zoom visual states. It also turns flashing on or off for five specific buttons.
 */
using Common;

namespace PrisaLin
{
    public interface IMenuPanel
    {
        void SetDependencies(IBinder<LogicAtomEnumMenuPanel> binder);
        void DisableZoomButton();
        void EnableZoomButton();
        void ShowButtonPanel();
        void HideButtonPanel();
        void PressButton(LogicAtomWindow typeWindow);
        void FlashInvestment(bool isOn);
        void FlashShipRoom(bool isOn);
        void FlashMissions(bool isOn);
        void FlashTeam(bool isOn);
        void FlashStore(bool isOn);
        void ShowStartTaskButton();
        void HideStartTaskButton();
        void SetButtonVisualState(LogicAtomWindow typeWindow, bool isCheck);
        void SetZoomButtonVisualState(bool _isZoomOn);
    }
}
