// Service contract: banners and full-screen ads (Advertisement).
using System;

namespace PrisaLin
{
    /// <summary>
    /// Callers learn of banner changes, banner clicks, full-screen shows and resets only through
    /// the four events, because none of the three methods returns anything.
    /// </summary>
    public interface IAdvertisement
    {
        event EventHandler BannerChanged;
        event EventHandler BannerClicked;
        event EventHandler FullScreenAdShow;
        event EventHandler Reset;

        void Initialize();

        void ShowFullScreen();

        void LeaveBanner(bool leave);
    }
}
