/*
 * A startup command that starts the tutorial service and then continues the chain right away.
 */
using Common;

namespace PrisaLin
{
    public class InitTutorialCommand : Command
    {
        private readonly ITutorial _tutorial;

        public InitTutorialCommand(ITutorial tutorial)           
        {
            _tutorial = tutorial;
        }

        public override void Do(System.Action callback)
        {

            _tutorial.Start();
            callback();
        }
    }
}
