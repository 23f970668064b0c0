/*
 * Owns the crew roster and raises CrewMemberCreated and CrewMemberRemoved with the member as
 * payload. Members are found by name or by business, added from CrewMemberData, fired one at a
 * time or all at once, and saved to and loaded from IPlayerData. BeginReset and EndReset are
 * separate calls around a reset.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PrisaLin
{
    public interface ICrewMembersOwner
    {
        event EventHandler<EventArgsGeneric<ICrewMember>> CrewMemberCreated;
        event EventHandler<EventArgsGeneric<ICrewMember>> CrewMemberRemoved;
        ReadOnlyCollection<CrewMember> GetCrewMembers();
        List<CrewMember> GetOccupied(string businessName);
        CrewMember FindMember(string memberName);
        /// <summary>
        /// Returns a bool, so an add can report that it did not happen.
        /// </summary>
        bool AddMember(CrewMemberData memberData);

        void ResetOccupationAndCoolDown();

        void AddVIP(VIPMemberData vipData, Func<bool> doCompleteVisit, Action onFinish);

        void FireMember(ICrewMember member);

        void FireAllMembers();
        ReadOnlyCollection<CrewMember> GetRegulars();

        void Save(IPlayerData data);
        void Load(IPlayerData _playerData);

        void BeginReset();

        void EndReset();
    }
}
