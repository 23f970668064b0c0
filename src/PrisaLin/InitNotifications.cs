/*
 * Gives the process owner to the scene's NotificationsController when one exists, then continues.
 * A scene without the controller is tolerated.
 */
using Common;
using Zenject;

namespace PrisaLin
{
    public class InitNotifications : Command
    {
        private readonly IProcessOwner _processOwner;
      
        public InitNotifications(IProcessOwner processOwner)           
        {
          
            _processOwner = processOwner;
           
        }

        public override void Do(System.Action callback)
        {
            // The as-cast yields null both when no controller is found and when it lacks the
            // interface; either case skips the wiring.
            var notificationsController = UnityEngine.GameObject.FindObjectOfType<NotificationsController>() as INotificationsController;
            if (notificationsController != null)
            {
                notificationsController.SetDependencies(_processOwner);
            }
           
           
            callback();
        }
    }
}
