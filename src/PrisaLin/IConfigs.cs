/*
 * Read-only game tuning source. It holds scalar coefficients, time intervals and min/max ranges.
 * It also holds catalogs of ships, boosts, tasks, bosses, events, star systems, investments, rooms
 * and purchases, with lookup helpers over them. Depending on the member, catalogs come back either
 * as ReadOnlyCollection or as List. Load reports completion through a callback. AddConfigs and
 * Update take further data, as another Configs or as a JSON string.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Common;
using System.Collections.ObjectModel;

namespace PrisaLin
{
    public interface IConfigs
    {
        int SaveUserInterval { get; }

        float TapRevenuCoeff { get; }

        float ShipUpgradeCoeff { get; }

        List<ShipInfo> ShipsInfo { get; }

        string BoostAdsPanelName { get; }

        TutorialData TutorialObj { get; }

		ReadOnlyCollection<BoostData> LootRewards { get; }

		ReadOnlyCollection<TaskData> VipTasks { get; }

		ReadOnlyCollection<TaskData> VipRandomTasks { get; }

        double BoostAdsPanelCoeff { get; }

		string GuestShipPrefab { get;}

        BoostData BoostAdsPanel { get; }

        int ResetStarSystemLevel { get; }

		/// <summary>
		/// Integer bound; MaxDurationBossBattle below is the matching upper value.
		/// </summary>
		int MinDurationBossBattle { get; }

		int MaxDurationBossBattle { get; }

		CameraData CameraDataProperty {	get; }

        ResetGameData ResetGame { get; }

		CrewStatesData CrewStates { get; }

		ShipSpeedData ShipSpeed { get; }

		ReadOnlyCollection<StarSystemData> StarSystems { get; }

		float CrewMemberImprovementCoef { get; }

		float InvestmentImprovementPriceCoef { get; }

		float InvestmentImprovementRevenuCoef { get; }

		int[] HeroAnimationControllerLevelsForUpgrade { get; }

		MissionsPoolData MissionsPoolProperty { get; }

		ReadOnlyCollection<RegularMemberData> Regulars { get; }

		List<TaskData> AchievementTasks { get; }

		List<TaskData> MetaAchievementTasks { get; }

		List<BoostData> RedAlertBoosts { get; }

		List<EventData> Events { get; }

		float RedAlertSuccessChance { get; }

		ReadOnlyCollection<string> Characters { get; }

		ReadOnlyCollection<string> Enemies { get; }

		/// <summary>
		/// Float bound; MaxMissionCooldown below is the matching upper value, and
		/// MissionAccelerateMin/Max form a second such pair.
		/// </summary>
		float MinMissionCooldown { get; }

		float MaxMissionCooldown { get; }

		float MissionAccelerateMin { get; }

		float MissionAccelerateMax { get;}

		float TimeCameraZoom { get; }

		int AmmountBossPhrases { get; }

		int AmmountStarsInClaster { get; }

		List<BossData> Bosses { get; }

		List<BoostData> Boosts { get; }

        /// <summary>
        /// Each First-prefixed interval in this group has a same-named counterpart without the
        /// prefix, and all of them are floats.
        /// </summary>
        float FirstVipAppearInterval { get; }

        float VipAppearInterval { get; }

        float FirstPostAppearInterval { get; }

        float PostAppearInterval { get; }

        float FirstRedAlertInterval { get; }

        float RedAlertInterval { get; }

		Vector3 StarMapStarOffset { get; }

		Vector3 StarMapFirstStarOffset { get; }

  		float DistanceBetweenStars { get; }

		int CountEnvironmentVisualSpaces { get; }

        #region Interface
        ReadOnlyCollection<BoostData> RewardsAd { get; }

		float MinRadiusReachedStar { get; }

		float MaxRadiusReachedStar { get; }

        float TickUpdateMissionProgress { get; }

		float TickUpdateMissionLogs { get; }

        ReadOnlyCollection<InvestmentData> Investments { get; }

        ReadOnlyCollection<RoomData> UpgradedRooms { get; }

        ReadOnlyCollection<BoostData> Rewards { get; }

        ReadOnlyCollection<CurrencyIAPData> CurrencyIAPs { get; }

        /// <summary>
        /// String-to-string map keyed by sku, the same shape GetPrice uses when it returns a string
        /// for a sku.
        /// </summary>
        Dictionary<string, string> DicSkuPrice { get; }

		float LootLifeTime { get; }
        string LootPrefabName { get; }

		int MinCountVisibleInvestments { get;}

        float MinTimeShowAd { get;}

        float MaxTimeShowAd { get;}

        #endregion

        /// <summary>
        /// There is no return value. Completion arrives through callbackDone, which may run after
        /// this call has returned.
        /// </summary>
        void Load(Action callbackDone);
        
        /// <summary>
        /// Takes the concrete Configs class rather than IConfigs, so only that class or a subclass
        /// can be merged in.
        /// </summary>
        void AddConfigs(Configs source);

        void Update(string json);
        
        ShipData GetShipByName(string name);
          
        RoomData FindRoom(string name);

        #region Configs functions
        /// <summary>
        /// Picks from a collection passed in by the caller, unlike GetRandomReward and
        /// GetRandomVip, which take no source.
        /// </summary>
        BoostData GetRandomBoost(ReadOnlyCollection<BoostData> arr);

        CrewMemberData FindRegulars(string name);

		RegularMemberData GetRegularMemberFunction();

        GuardMemberData GetVIPGuardFunction();

        BoostData GetRandomReward();

        VIPMemberData GetRandomVip();

        StarClasterData GetStarClaster(int p);
        /// <summary>
        /// Matches by a runtime System.Type over the given mission list, while GetProcessData below
        /// matches by a string name over the same kind of list.
        /// </summary>
        List<ProcessData> GetAllProcessesOfSameType(Type type,List<MissionData> list);

        ProcessData GetProcessData(string name, List<MissionData> list);
        #endregion
        string GetPrice(string sku);
    }
}
