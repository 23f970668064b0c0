/*
 * Zenject factory that turns a TutorialStepType into a new ITutorialStep; Tutorial binds it to
 * TutorialStepFactory.
 */
using Zenject;

namespace PrisaLin
{
    public class StepFactory : Factory<TutorialStepType, ITutorialStep>
    {

    }
}
