using UnityEngine;

namespace PrisaLin
{
    /// <summary>
    /// Crew's state came when crew member just walking around the ship
    /// </summary>
    public class WalkingState : CrewMemberState
    {
        public static float checkTalkInterval = 5;

        float _lastTimeCheckTalk;

        public override void Start()
        {
            base.Start();
            // A random offset of up to checkTalkInterval spreads the first talk checks across
            // members that start together.
            _lastTimeCheckTalk = Time.time + UnityEngine.Random.Range(0, checkTalkInterval);
        }

        /// <summary>
        /// Does not call base, so the base stop timer does not count down in this state.
        /// </summary>
        public override void Update()
        {
        }
    }
}
