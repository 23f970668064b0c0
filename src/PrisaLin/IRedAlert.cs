/*
 * Red alert choice source: a title, button texts, and selection by index.
 */
using System.Collections.Generic;

namespace PrisaLin
{
    public interface IRedAlert
    {
        void OnSelect(int idx);
        List<string> GetButtonTexts();

        string GetWindowTitle();
    }
}
