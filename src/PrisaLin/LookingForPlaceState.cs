/*
 * Runs MakeCheck on a timer. With checkPathInterval 3, a failed check re-arms the timer for about
 * three seconds, while a passing check calls OnGo and leaves the timer expired.
 */
using UnityEngine;

namespace PrisaLin
{
    public class LookingForPlaceState : CrewMemberState
    {
        protected float _timeTillCheckPath;
        public static float checkPathInterval = 3;

        public override void Start()
        {

        }

        /// <summary>
        /// Start leaves the timer at zero, so the first Update checks at once.
        /// </summary>
        public override void Update()
        {
            _timeTillCheckPath -= Time.deltaTime;
            if (_timeTillCheckPath <= 0)
            {
                if (MakeCheck())
                    OnGo();
                else
                    _timeTillCheckPath = checkPathInterval;
            }
        }

        protected virtual void OnGo()
        {
        }

        protected virtual bool MakeCheck()
        {
            return false;
        }
    }
}
