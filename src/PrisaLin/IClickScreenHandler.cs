// Service contract: revenue from taps on the screen (ClickScreenHandler).
using System;

namespace PrisaLin
{
    public interface IClickScreenHandler
    {
        event EventHandler<EventArgsGeneric<MoneyData>> RevenueForClickScreen;
        event EventHandler<EventArgsGeneric<double>> RevenueForClickScreenPerTime;
    }
}
