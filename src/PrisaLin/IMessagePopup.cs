/*
 * Popup with replaceable text and actions bound through LogicAtomEnumMessagePopup.
 */
using Common;

namespace PrisaLin
{
    public interface IMessagePopup
    {
        void SetText(string newText);
        void SetDependencies(IBinder<LogicAtomEnumMessagePopup> binder);
    }
}
