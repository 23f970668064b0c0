// Contract of the three-button choice view (ChoicePopup).
using System.Collections.Generic;

namespace PrisaLin
{
    public interface IChoicePopup
    {
        void SetDependencies(Common.IBinder<LogicAtomEnumRedAlert> binder);

        void SetTitle(string text);

        void SetButtonsText(List<string> buttonTexts);
    }
}
