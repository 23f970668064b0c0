/*
 * A crew work state that can release a claimed workplace: CancelFutureWorkPlace clears the place's
 * User and the reference, and does nothing when no place is held.
 */
using UnityEngine;

namespace PrisaLin
{
    public class WorkingState : CrewMemberState
    {
        public static float duration = 10;

        private PassableObject _workPlace;

        public void SetFutureWorkPlace(PassableObject workPlace)
        {
        }

        public void CancelFutureWorkPlace()
        {
            if (_workPlace != null)
            {
                _workPlace.User = null;
                _workPlace = null;
            }
        }

        public override void Start()
        {
        }

        protected override void OnStop()
        {
        }
    }
}
