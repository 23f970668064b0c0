/*
 * Double-choice popup: it receives a binder keyed by LogicAtomEnumDoublePopup and shows reward
 * text with an icon.
 */
using UnityEngine;
using Common;

namespace PrisaLin
{
    public interface IConfirmPopupDouble
    {
        void SetDependencies(IBinder<LogicAtomEnumDoublePopup> binder);

        void SetReward(string text, Sprite icon);
    }
}
