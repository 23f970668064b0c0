/*
 * Settings dialog driven by an IBinder keyed by LogicAtomEnumSettingsPopup. Its setters change the
 * colors and texts of the sound, music and notification buttons, the Facebook login state, and a
 * version string.
 */
using Common;
using UnityEngine;

namespace PrisaLin
{
    public interface ISettingsDlg
    {
        void SetDependencies(IBinder<LogicAtomEnumSettingsPopup> binder);
        void SetColorToButtonSound(Color color);
        void SetTextToButtonSound(string text);
        void SetTextToButtonMusic(string text);
        void SetStateToFacebook(bool isLogged);
        void SetColorToButtonMusic(Color color);
        void SetColorToNotificationButton(Color p);
        void SetTextToButtonNotification(string v);
        void SetVersion(string version);
    }
}
