/*
 * Profile dialog bound through LogicAtomEnumSettingsPopup, the same key ISettingsDlg uses.
 */
using Common;

namespace PrisaLin
{
    public interface IProfileDlg
    {
        void SetDependencies(IBinder<LogicAtomEnumSettingsPopup> binder);
        void SetAvatar();
    }
}
