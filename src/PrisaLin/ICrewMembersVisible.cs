/*
 * Hides or shows all crew members together, with no call for a single member.
 */
namespace PrisaLin
{
    public interface ICrewMembersVisible
    {
        void HideAllMembers();

        void ShowAllMembers();
    }
}
