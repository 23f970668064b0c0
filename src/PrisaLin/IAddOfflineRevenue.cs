// Service contract: credits the revenue earned while the game was closed (AddOfflineRevenue).
using System;

namespace PrisaLin
{
    public interface IAddOfflineRevenue
    {
        event EventHandler<EventArgsGeneric<double>> OfflineRevenueTaked;

        void Add(double offlineRevenue);
    }
}
