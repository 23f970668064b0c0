// Contract of the achievements list view (AchievementsListPopup); nothing is called through it.
namespace PrisaLin
{
    public interface IAchievementsListPopup
    {
    }
}
