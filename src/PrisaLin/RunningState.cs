/*
 * A crew member state with only the base timer behavior.
 */
using UnityEngine;

namespace PrisaLin
{
    public class RunningState : CrewMemberState
    {
    }
}
