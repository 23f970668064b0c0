/*
 * One entry in the mission list. It is filled from MissionData with text and a level, expanded or
 * contracted, and given crews and the selected member, and its button can be enabled, disabled,
 * named or relabelled. SelectedChanged carries an IBaseItem, the same type UpdateSelectedMember
 * accepts.
 */
using System;
using System.Collections.Generic;

using Common;

namespace PrisaLin
{
    public interface IMissionItemPanel
    {
        event EventHandler<EventArgsGeneric<IBaseItem>> SelectedChanged;
        void SetMoney(MoneyData money);
        void DisableButton();
        void EnableButton();
        void Destroy();
        void SetDependencies(IBinder<LogicAtomEnumMissionItem> binder);
        void SetNameButton(string name);
        void SetButtonText(string text);
        void SetMission(MissionData missionData, string text, int missionLevel);
        void Contract();
		void Expand();

        void FillCrews(List<CrewMember> crews);

        void ShowButtonStateShipHasWorkers(bool shipHasWorkers);

        void UpdateSelectedMember(IBaseItem selectedMember);
    }
}
