/*
 * Mission skip contract initialized with mission data, raising Skip with mission and money.
 */
using System;

namespace PrisaLin
{
    public interface ISkipMission
    {
        event EventHandler<EventArgsGeneric<MissionData, MoneyStruct>> Skip;
        void Initialize(MissionData data);
        void SkipTime();
    }
}
