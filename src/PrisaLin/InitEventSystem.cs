/*
 * A startup command that receives the tutorial, guest visit, achievements and player events
 * services through its constructor and stores them. Do only invokes the callback, so the chain
 * moves on at once.
 */
using Common;

namespace PrisaLin
{
    public class InitEventSystem : Command
    {
        private readonly ITutorial _tutorial;
        private readonly IGuestVisit _guestVisit;
        private readonly IAchievements _achievements;
        private readonly IPlayerEventsListener _playerEventListener;

        public InitEventSystem(
            ITutorial tutorial, 
            IGuestVisit guestVisit,
            IAchievements achievements,
            IPlayerEventsListener playerEventListener
        )
        {
            _tutorial = tutorial;
            _guestVisit = guestVisit;
            _achievements = achievements;
            _playerEventListener = playerEventListener;
        }


        public override void Do(System.Action callback)
        {
            callback();
        }
    }
}
