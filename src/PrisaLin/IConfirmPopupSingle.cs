/*
 * Confirm popup: it takes a binder keyed by LogicAtomEnumConfirm, reward text with a sprite, and a
 * description string.
 */
using UnityEngine;

namespace PrisaLin
{
    public interface IConfirmPopupSingle
    {
        void SetDependencies(Common.IBinder<LogicAtomEnumConfirm> binder);

        void SetReward(string text, Sprite sprite);

        void SetDescription(string description);
    }
}
