/*
 * Shared base for tutorial steps. Each step keeps its TutorialStepData, exposes that data's fields
 * through read-only properties, and signals completion by raising FinishStep through OnFinishStep.
 * The base Start, Update and PlayerEvent do nothing, so subclasses override the ones they need.
 * SetData must run before any property or IsPossibleClick is read, because they all read data.
 */
using System;
using UnityEngine;

namespace PrisaLin
{
    public abstract class BaseTutorialStep : ITutorialStep
    {
        public TutorialStepData data;

        protected IWindowsManager _PopupManager;
        protected ITutorialArrow _Arrow;

        /// <summary>
        /// Captured when the step object is constructed, so GetTimeWait returns the seconds elapsed
        /// since creation, not since Start.
        /// </summary>
        private float time = Time.time;

        public event EventHandler FinishStep;

        public virtual TypeOfPlayerEvent GetTutorialTypeOfPlayerEvent()
        {
            return TypeOfPlayerEvent.Undefined;
        }

        public float GetTimeWait()
        {
            return Time.time - time;
        }

        public string StepName
        {
            get { return data.name; }
        }

        public bool isSave
        {
            get { return data.save; }
        }

        public int Index
        {
            get { return data.Index; }
        }

        public bool StartPoint
        {
            get { return data.startPoint; }
        }

        public bool IsPossibleCombat
        {
            get { return data.IsPossibleCombat; }
        }

        public virtual void Start()
        {

        }

        public virtual void Update()
        {

        }

        public virtual void PlayerEvent(TypeOfPlayerEvent tp, double count, bool isCurrent)
        {

        }

        /// <summary>
        /// A click is refused only when the element name appears in this step's namesDisabledUI
        /// list.
        /// </summary>
        public bool IsPossibleClick(string name)
        {
            return !data.namesDisabledUI.Contains(name);
        }

        public void SetData(TutorialStepData tutorialStepData)
        {
            data = tutorialStepData;
        }

        protected virtual void OnFinishStep()
        {
            var handler = FinishStep;
            if (handler != null)
            {
                handler(this, HelpersUtils.EmptyEventArgs);
            }
        }
    }
}
