using Common;

namespace PrisaLin
{
    public class StartSessionCommand : Command
    {        
        private readonly IBuildConfig _buildConfig;
        private readonly ITravelling _travelling;

        public StartSessionCommand(IBuildConfig buildConfig, ITravelling travelling)
        {
            _buildConfig = buildConfig;
            _travelling = travelling;
        }

        /// <summary>
        /// The session start is tracked on the Infinario singleton before the level-start analytic,
        /// so the level event falls inside the session.
        /// </summary>
        public override void Do(System.Action callback)
        {
        
            Infinario.Infinario infinario = Infinario.Infinario.GetInstance();
            infinario.TrackSessionStart();
            _travelling.AnalyticLevelStart();

            callback();
        }
    }
}
