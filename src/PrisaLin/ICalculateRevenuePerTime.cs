// Service contract: income per interval, reported by an event (CalculateRevenuePerTime).
using System;

namespace PrisaLin
{
    public interface ICalculateRevenuePerTime
    {
        event EventHandler<EventArgsGeneric<double>> RevenuePerTime;

        void Reset();
    }
}
