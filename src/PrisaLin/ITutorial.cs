/*
 * Tutorial controller contract: loaded from player data, it starts, steps, stops and restarts,
 * reports finished and active state, and answers gating queries for clicks, red alerts, combat and
 * enabled elements. Listeners added through AddEnabledChangeListener receive a string predicate.
 */
using System;

namespace PrisaLin
{
    public interface ITutorial
    {
        event EventHandler BeforeStep;
        event EventHandler<EventArgsGeneric<ITutorialStep>> FinishStep;
        void Start();

        bool IsCurrentStep(string step);

        void Load(IPlayerData data);
        void AddEnabledChangeListener(Action<Func<string, bool>> listener, bool add);
        bool IsFinished();
        bool IsActive();
        void Stop(bool all);
        void MarkAllStartPointsAsPassed();
        void Restart();
        void CreateWaitingStartPoints();

        /// <summary>
        /// withSave defaults to false here, whereas CreateCurrentStep requires it explicitly.
        /// </summary>
        void SetStep(string stepName, bool withSave = false);
        void CreateCurrentStep(string stepName, bool withSave);
        void UpdateDisablings();
        void Update();
        bool IsEnabled(string type);
        bool IsPossibleClick(string nameElement);
        bool IsPossibleRedAlertEvent();
        bool IsPossibleCombat();
    }
}
