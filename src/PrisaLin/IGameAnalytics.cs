/*
 * Analytics sink whose handler has the EventHandler shape for TrackData, so it can subscribe
 * directly to IMenuMediator.OpenWindowEvent.
 */
using Common;

namespace PrisaLin
{
    public interface IGameAnalytics
    {
        void OnOpenMenutWnd(object sender, EventArgsGeneric<TrackData> e);
    }
}
