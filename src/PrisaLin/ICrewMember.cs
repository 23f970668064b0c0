/*
 * One crew member: a prefab name and ID, a per-frame Update, movement to an int point that reports
 * back the member, animation setting and removal.
 */
using UnityEngine;
using System;

namespace PrisaLin
{
    public interface ICrewMember
    {
		string Prefab { get; }

        int ID { get; }

        void Update();

        void MoveToPoint(int point, Action<ICrewMember> onDone);

        void Initialize(CrewMediator crewMediator);

		void SetAnimation(TypeOfAnimation idle);

        void Remove();
    }
}
