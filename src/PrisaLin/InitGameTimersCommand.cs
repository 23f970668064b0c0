/*
 * A startup command built with a timers manager and configs, which it keeps in fields; its Do body
 * is empty.
 */
using Common;

namespace PrisaLin
{
    public class InitGameTimersCommand : Command
    {
        private readonly ITimersManager _timerManager;
        private readonly IConfigs _configs;

        public InitGameTimersCommand(ITimersManager timerManager, IConfigs configs)
        {
            _timerManager = timerManager;
            _configs = configs;
        }

        public override void Do(System.Action callback)
        {

        }
    }
}
