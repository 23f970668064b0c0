/*
 * Notifications controller whose only dependency is an IProcessOwner.
 */
namespace PrisaLin
{
    public interface INotificationsController
    {
        void SetDependencies(IProcessOwner processOwner);
    }
}
