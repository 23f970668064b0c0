/*
 * Mission pool that is loaded, generated and listed. It creates missions by index and difficulty,
 * picks a reward index or name for a mission and its crew, and takes completed missions.
 */
using System.Collections.Generic;

namespace PrisaLin
{
    public interface IMissionsPool
    {
        void Load();

        MissionData CreateMission(int missionIndex, int dificult);



        int GetRewardIndex(MissionData data, List<CrewMember> members);

        string GetRewardName(MissionData data, List<CrewMember> members);

        void OnComplete(MissionData data);

        void Generate();

        List<MissionData> GetMissions();
    }
}
