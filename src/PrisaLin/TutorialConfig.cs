/*
 * Holds tutorial steps and the names of locked UI elements in a config asset; the steps can be
 * replaced from parsed data and then numbered.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace PrisaLin
{
    public class TutorialConfig : ScriptableObject 
    {
        [SerializeField]
        private List<string> _lockedUIElements = new List<string>();

        [SerializeField]
        public List<TutorialStepData> steps = new List<TutorialStepData>();

        public void UpdateConfig(List<object> data)
        {
            steps.Clear();
            for (int i = 0; i < data.Count; i++)
            {
                var t = new TutorialStepData();
                // Each item must be a Dictionary<string, object>, or the cast throws.
                t.DeSerialize((Dictionary<string, object>)data[i]);
                steps.Add(t);
            }
        }

        /// <summary>
        /// Sets each Index to its list position; UpdateConfig doesn't do this, so call this after
        /// it.
        /// </summary>
        internal void CreateIndecies()
        {
            for (int i = 0; i < steps.Count; i++)
            {
                steps[i].Index = i;
            }
        }

        public ReadOnlyCollection<string> GetLockedUIElements()
        {
            return _lockedUIElements.AsReadOnly();
        }
    }
}
