/*
 * Raises ClickButton with no payload.
 */
using System;

namespace PrisaLin
{
    public interface IRedAlertHandler
    {
        event EventHandler ClickButton;
    }
}
