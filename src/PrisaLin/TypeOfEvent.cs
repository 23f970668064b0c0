/*
 * Counters for IStatisticsManager; count equals 5, the number of kinds.
 */
namespace PrisaLin
{
    public enum TypeOfEvent
    {
        lifetime_earning,
        total_taps,
        total_restarts,
        bosses_beaten,
        planets_visited,
        count,
    }
}
