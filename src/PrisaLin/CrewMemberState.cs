using UnityEngine;

namespace PrisaLin
{
    /// <summary>
    /// State's base functionality
    /// </summary>
    public class CrewMemberState
    {
        /// <summary>
        /// A countdown in seconds. Zero or negative means no timer is armed.
        /// </summary>
        protected float _timeTillStop;
        protected CrewMember _member;

        /// <summary>
        /// State initialization
        /// </summary>
        /// <param name="member">CrewMember who will use state </param>
        public virtual void Init(CrewMember member)
        {
            _member = member;
        }

        /// <summary>
        /// Called on state start
        /// </summary>
        public virtual void Start()
        {

        }

        /// <summary>
        /// Called on state stop
        /// </summary>
        public virtual void Stop()
        {

        }

        /// <summary>
        /// Called every frame
        /// </summary>
        public virtual void Update()
        {
            // Only a positive timer counts down, so OnStop runs once per arming when the timer
            // crosses zero.
            if (_timeTillStop > 0)
            {
                _timeTillStop -= Time.deltaTime;
                if (_timeTillStop <= 0)
                    OnStop();
            }
        }

        /// <summary>
        /// Hook for subclasses. It runs from Update when the armed timer expires.
        /// </summary>
        protected virtual void OnStop()
        {

        }
    }
}
