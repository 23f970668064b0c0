/*
 * Marks the start of a play session. It tracks the session start with the analytics singleton,
 * reports the level start to travelling and initializes social features, then continues
 * synchronously.
 */
using Common;

namespace PrisaLin
{
    public class StartSessionCommand : Command
    {        
        private readonly IBuildConfig _buildConfig;
        private readonly ITravelling _travelling;
        private readonly IFacebookController _facebookController;

        public StartSessionCommand(IBuildConfig buildConfig, ITravelling travelling, IFacebookController facebookController)
        {
            _buildConfig = buildConfig;
            _travelling = travelling;
            _facebookController = facebookController;
        }

        public override void Do(System.Action callback)
        {
        
            // The analytics client is taken from its static instance rather than injected, unlike
            // the other services.
            Infinario.Infinario infinario = Infinario.Infinario.GetInstance();
            infinario.TrackSessionStart();
            _travelling.AnalyticLevelStart();
            _facebookController.InitSocial();

            callback();
        }
    }
}
