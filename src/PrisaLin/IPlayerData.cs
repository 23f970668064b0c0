/*
 * Persistent player profile covering money, progress, crew, tutorial, achievements, missions,
 * ships, rooms and account identifiers. It serializes through FromJson and ToJson and stores
 * through Save and Load. Collections are exposed only as ReadOnlyCollection, so through this
 * interface they change only via the Set and Add methods of the Data region. PlayerChanged,
 * ProgressReseted and UpdateOtherComponets notify listeners, and Load reports completion through a
 * callback.
 */
using Common;
using System;
using System.Collections.ObjectModel;

namespace PrisaLin
{
    public interface IPlayerData
    {
        event EventHandler PlayerChanged;

        event EventHandler ProgressReseted;

        event EventHandler UpdateOtherComponets;

        void Save();

        /// <summary>
        /// No return value; data may be ready only when the callback runs.
        /// </summary>
        void Load(Action callback);

        /// <summary>
        /// Reports success as a bool; Update below also takes JSON, together with an upTime flag.
        /// </summary>
        bool FromJson(string json);

        string ToJson();

        void Update(string json, bool upTime);

        double PassedDistance { get; set; }

        int LastBossColorIndex { get; set; }

        bool LastBossBattleLoose { get; set; }


        int CurrentClasterIndex { get; set; }

        int CurrentIndexInStarSystem { get; set; }

        string InstallVersion { get; }
        /// <summary>
        /// Sits beside IsResetAvaible, which callers can set directly rather than it being derived
        /// here.
        /// </summary>
        void ResetProgress();

        bool IsResetAvaible { get; set; }
        #region Facebook
        string FacebookToken { get; set; }
        string FacebookID { get; set; }
        #endregion

        #region MissionPool

        /// <summary>
        /// Read-only view that changes through SetMissionsPoolLst and AddMissionsPoolLst.
        /// </summary>
        ReadOnlyCollection<MissionData> MissionsPoolLst { get; }


		#endregion

        /// <summary>
        /// CurrentShip and the Ships list are ints, while ship status is read and written by string
        /// name, so ships are addressed both ways.
        /// </summary>
        int CurrentShip { get; set; }

		//Business Getters
        RoomObject GetRoomObject(string type, string name);

        /// <summary>
        /// Overload without the type argument; the form above also takes a type string.
        /// </summary>
        RoomObject GetRoomObject(string name);

        /// <summary>
        /// Room state is written from a RoomData, but GetRoomsByState reads it back per state as a
        /// string array.
        /// </summary>
        void SetRoomState(RoomData v, ItemState eObjState);

        ItemState GetShipStatus(string name);

        void AddNewShip(string p);

        void ResetOccupations();

        BoostData VipRewardBoost { get; set; }

        int TaskDialogIndex { get; set; }

        string TaskCharacterName { get; set; }

        int LastVipRndTask { get; set; }

        string FacebookTokenTmp { get; set; }

        string UpdateAt { get; set; }

        int PrevSeconds { get; set; }

        string UserName { get; set; }

        string StatisticsID { get; set; }

        string Token { get; set; }

        string FacebookIDTmp { get; set; }

        string Mail { get; set; }

        string Password { get; set; }

        string GameCentrID { get; set; }

        MoneyData Money { get; set; }

        ReadOnlyCollection<string> Businesses { get; }

        ReadOnlyCollection<ProgressData> Progresses { get; }

        ReadOnlyCollection<int> ProcessImprovements { get; }

        int RestartNumber { get; set; }

        int SessionNumber { get; set; }

        bool IsAuthGameCenter { get; set; }

        bool LeaveBanner { get; set; }

        /// <summary>
        /// CrewList, Occupations, CrewImprovements, StartCooldowns and Cooldowns each have their
        /// own array setter, so this interface does not keep their lengths in step.
        /// </summary>
        ReadOnlyCollection<string> CrewList { get; }

        ReadOnlyCollection<string> Occupations { get; }

        ReadOnlyCollection<int> CrewImprovements { get; }

        ReadOnlyCollection<float> StartCooldowns { get; }

        ReadOnlyCollection<float> Cooldowns { get; }

        /// <summary>
        /// The current step is a single string, while passed start points are kept separately
        /// through SaveTutorialPassedStartPoints.
        /// </summary>
        string TutorialCurrentStep { get; set; }

		ReadOnlyCollection<string> TutorialPassedStartPoints { get; }

        bool IsMailConfirm { get; set; }

        void AddToOpenWindows(string p);

        int LastEvent { get; set; }

        double AccumulatedMoney { get; set; }

        string[] GetRoomsByState(ItemState eObjState);

        int CollectedMetaAchievement { get; set; }

        /// <summary>
        /// Achievement names, counters and collected indices are separate collections with separate
        /// Set and Add methods; AchievementCounterStrs has no setter on this interface.
        /// </summary>
        ReadOnlyCollection<string> Achievements { get; }

        ReadOnlyCollection<double> AchievementCounters { get; }

        ReadOnlyCollection<int> CollectedAchievements { get; }

        ReadOnlyCollection<string> AchievementCounterStrs { get; }

        RoomData GetCurrentRoomByType(string type);

        bool IsRandomTasks { get; set; }

        double TaskCounter { get; set; }

        int CurrentTask { get; set; }

        int LastBossIndex { get; set; }

        int BoostAmmount { get; set; }

        ReadOnlyCollection<ObjectState> StateRooms { get; }

        ReadOnlyCollection<int> Ships { get; }

        int LastIndexSpaceEnvironment { get; set; }

        #region Data
        /// <summary>
        /// Set methods in this region take whole arrays, while Add methods take one item.
        /// </summary>
        void SaveTutorialPassedStartPoints(string[] arr);

        void SaveTutorialPassedSteps(string[] passedSteps);

        void SetCrewList(string[] arr);

        void SetOccupations(string[] arr);

        void SetCrewImprovements(int[] arr);

        void SetCooldowns(float[] arr);

        void SetStartCooldowns(float[] arr);

        void SetBusinesses(string[] v);

        void SetProgresses(ProgressData[] v);

        void SetProcessImprovements(int[] v);

        void AddCollectedAchievement(int v);

        void SetAchievements(string[] v);

        void SetAchievementCounters(double[] v);

        void SetCollectedAchievements(int[] v);

        void AddAchievement(string name);

        void AddAchievementCounter(double counter);

		/// <summary>
		/// IsFirstOpen and AddToOpenWindows both take a string name.
		/// </summary>
		bool IsFirstOpen(string name);

        void AddBusinesses(string v);

        void AddProcessImprovements(int v);

        void AddShip(int index);

        void SetShipStatus(string name, ItemState state);

        void SetMissionsPoolLst(MissionData[] missionData);

        void AddMissionsPoolLst(MissionData missionData);

        /// <summary>
        /// Mission levels are kept per type string as an int, read and written through this getter
        /// and setter pair.
        /// </summary>
        int GetLevelMissionLevel(string type);

        void SetLevelMissionLevel(string type, int i);
        #endregion

        /// <summary>
        /// Read-only flag that no method on this interface sets directly.
        /// </summary>
        bool IsPlayerInited { get; }
    }
}
