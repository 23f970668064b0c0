/*
 * Provides a base for crew states: it holds the member set by Initialize, offers an overridable
 * empty Start and lets subclasses raise StateEnd. A Zenject factory builds states from a
 * LogicCrewState value.
 */
using System;
using Zenject;

namespace PrisaLin
{
    public abstract class CrewStateBase : ICrewState
    {
        public event EventHandler StateEnd;

        protected ICrewMember _currentMember;

        public void Initialize(ICrewMember member)
        {
            _currentMember = member;
        }

        public virtual void Start()
        {
        }

        protected void OnStateEnd()
        {
            var handler = StateEnd;
            if (handler != null)
            {
                handler(this, HelpersUtils.EmptyEventArgs);
            }
        }
    }

    public class CrewStateFactory : Factory<LogicCrewState, ICrewState>
    {
    }
}
