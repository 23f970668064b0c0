// Service contract: the game's server account and cloud save (BackendServiceApp42).
using System;

namespace PrisaLin
{
    public interface IBackendService
    {
        void Save(bool force = false, bool fromQuit = false);

        void UpdatePlayer();

        void BindEmailOrLoginUser(string mail, string pass, Action done, Action<string, bool> status);

        void LogoutEmail(Action done);

        void ResetEmailPassword(Action done);
    }
}
