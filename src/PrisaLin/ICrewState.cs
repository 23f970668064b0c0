/*
 * One crew behaviour state: bound to a member, started, and ending through the StateEnd event.
 */
using System;

namespace PrisaLin
{
    public interface ICrewState
    {
        event EventHandler StateEnd;

        void Start();

        void Initialize(ICrewMember member);
    }
}
