/*
 * Splash screen contract shown with a callback, closable, raising Close.
 */
using System;

namespace PrisaLin
{
    public interface ISplashScreen
    {
        event EventHandler Close;
        void CloseSplash();
        void Show(Action callbak);
    }
}
