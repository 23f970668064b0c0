/*
 * Single tutorial step contract: configured by SetData, started, updated and fed player events, it
 * raises FinishStep; properties expose name, index, save and start-point flags and combat
 * permission, with a wait time.
 */
using System;

namespace PrisaLin
{
    public interface ITutorialStep
    {
        event EventHandler FinishStep;
        TypeOfPlayerEvent GetTutorialTypeOfPlayerEvent();
        float GetTimeWait();
        string StepName { get; }
        bool isSave { get; }
        int Index { get; }
        bool StartPoint { get; }
        bool IsPossibleCombat { get; }
        void SetData(TutorialStepData tutorialStepData);
        void Start();
        bool IsPossibleClick(string nameElement);
        void Update();
        void PlayerEvent(TypeOfPlayerEvent tp, double count, bool v);
    }
}
