/*
 * A step with no action of its own: Start calls the base and finishes immediately, so the tutorial
 * advances past it.
 */
namespace PrisaLin
{
    public class ShowAsteroidTutorialStep : BaseTutorialStep
    {
        public ShowAsteroidTutorialStep(IWindowsManager windowsManager)
        {
            _PopupManager = windowsManager;
        }

        public override void Start()
        {
            base.Start();
            OnFinishStep();
        }

    }
}
