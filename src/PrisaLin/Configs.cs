/*
 * Holds the game configuration as public lists and nested data objects, exposes it through the
 * IConfigs properties, and converts it to and from a dictionary tree and JSON. The constructor
 * stores the injected managers, calls Load, then Initialize, and only then publishes itself
 * through the static Instance. Initialize sorts the weighted reward lists by probability, builds
 * name lookups for ships and upgraded rooms, loads sound clips and derives star system values.
 * Lookups and weighted picks therefore depend on Initialize having run after the lists last
 * changed. The remaining methods are lookups, random picks and merging another Configs into this
 * one.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Common;
using UnityEngine;

namespace PrisaLin
{
	/// <summary>
	/// Besides Unity's field serialization enabled here, the class converts itself to a dictionary
	/// tree in Serialize and reads one back in DeSerialize.
	/// </summary>
	[Serializable]
	public class Configs : DataContext, IConfigs, IDataSerializable
	{
		/// <summary>
		/// Starts with one default BossData; DeSerialize assigns a new list, so this default lasts
		/// only until data is parsed.
		/// </summary>
		public List<BossData> bosses = new List<BossData>(){ new BossData()};
		public List<InvestmentData> investments = new List<InvestmentData>();
		public List<RegularMemberData> regulars = new List<RegularMemberData>();
		public List<GuardMemberData> guards = new List<GuardMemberData>();
		public List<VIPMemberData> vips = new List<VIPMemberData>();
		public List<TaskData> vipTasks = new List<TaskData>();
		public List<TaskData> vipRandomTasks = new List<TaskData>();
		public List<TaskData> achievementTasks = new List<TaskData>();
		public List<TaskData> metaAchievementTasks = new List<TaskData>();
		public List<BoostData> redAlertBoosts = new List<BoostData>();
		public List<EventData> events = new List<EventData>();
		public List<BoostData> boosts = new List<BoostData>();
		public List<BoostData> lootRewards = new List<BoostData>();
		public List<CurrencyIAPData> currencyIAPs = new List<CurrencyIAPData>();
		/// <summary>
		/// Source of GetShipByName: InitShips keys every non-null entry by name, so two ships with
		/// the same name make Initialize throw.
		/// </summary>
		public List<ShipData> ships = new List<ShipData>();
		/// <summary>
		/// Starts with one default entry that DeSerialize replaces, like bosses.
		/// </summary>
		public List<ShipInfo> shipsInfo = new List<ShipInfo>(){ new ShipInfo() };
		/// <summary>
		/// Source of FindRoom: InitRooms keys every non-null entry by name, so duplicate names make
		/// Initialize throw.
		/// </summary>
		public List<RoomData> upgradedRooms = new List<RoomData>(){ new RoomData() };
		/// <summary>
		/// Plain room names, written as a string array rather than through SerializeArray; FindRoom
		/// does not search this list.
		/// </summary>
		public List<string> rooms = new List<string>();
		/// <summary>
		/// Each star system points into clasters by index (refToClaster), which InitStarSystems
		/// reads to fill its galaxy name and distance.
		/// </summary>
		public List<StarSystemData> starSystems = new List<StarSystemData> ();
		public List<StarClasterData> clasters = new List<StarClasterData> ();

		public CommonData common = new CommonData ();
		public TutorialData tutorial = new TutorialData ();
		public LootData loot = new LootData ();
		public List<ShipLevel> shipLevels = new List<ShipLevel> ();
		public List<BoostData> rewards = new List<BoostData>();
		public List<MissionRewardData> missionRewards = new List<MissionRewardData>();
		public List<BoostData> missionBoosts = new List<BoostData>();
		/// <summary>
		/// Five only for a freshly constructed object; DeSerialize sets 0 when the key is missing.
		/// </summary>
		public int missionChanceBoost = 5;

		/// <summary>
		/// Asset names kept in code; neither Serialize nor DeSerialize touches this list.
		/// </summary>
		public List<string> characters = new List<string> ()
		{
			"Character-Team-Guard-1024x1024",
			"Character-Team-Captain-1024x1024",
			"Character-Team-Scientist-1024x1024",
			"Character-Team-Mechanic-1024x1024",
			"Character-Team-Operator-1024x1024",
			"Character-Team-Pilot-1024x1024",
			"Character-VIP-01-01-1024x1024",
			"Character-VIP-01-02-1024x1024",
			"Character-VIP-01-03-1024x1024",
			"Character-VIP-02-01-1024x1024",
			"Character-VIP-02-02-1024x1024",
			"Character-VIP-02-03-1024x1024",
			"Character-VIP-03-01-1024x1024",
			"Character-VIP-03-02-1024x1024",
			"Character-VIP-03-03-1024x1024",
			"Character-VIP-04-01-1024x1024",
			"Character-VIP-04-02-1024x1024",
			"Character-VIP-04-03-1024x1024",
			"Character-VIP-Huckster-1024x1024",
			"Character-VIP-Spacegirl-01-1024x1024",
			"Character-VIP-Spacegirl-02-1024x1024",
			"Character-VIP-Spacegirl-03-1024x1024",
		};

		/// <summary>
		/// Unlike characters, Serialize writes this list and DeSerialize replaces it, passing an
		/// empty list as the fallback.
		/// </summary>
		public List<string> enemies = new List<string> ()
		{
			"Character-Enemy-Boss-01-01-1024x1024",
			"Character-Enemy-Boss-01-02-1024x1024",
			"Character-Enemy-Boss-01-03-1024x1024",
			"Character-Enemy-Boss-01-04-1024x1024",
			"Character-Enemy-Boss-02-01-1024x1024",
			"Character-Enemy-Boss-02-02-1024x1024",
			"Character-Enemy-Boss-02-03-1024x1024",
			"Character-Enemy-Boss-03-01-1024x1024",
			"Character-Enemy-Boss-03-02-1024x1024",
			"Character-Enemy-Boss-03-03-1024x1024",
			"Character-Enemy-Boss-03-04-1024x1024",
			"Character-Enemy-Boss-04-01-1024x1024",
			"Character-Enemy-Boss-04-02-1024x1024",
			"Character-Enemy-Boss-04-03-1024x1024",
			"Character-Enemy-Boss-05-01-1024x1024",
			"Character-Enemy-Boss-05-02-1024x1024",
			"Character-Enemy-Boss-05-03-1024x1024",
		};

		/// <summary>
		/// Not part of Serialize or DeSerialize; GetPrice reads it and returns an empty string for
		/// unknown SKUs.
		/// </summary>
		public Dictionary<string, string> dicSkuPrice = new Dictionary<string, string>();

		private const int MIN_SCREEN_HEIGHT = 1024;
		/// <summary>
		/// Reported by CountEnvironmentVisualSpaces instead of coming from the data.
		/// </summary>
		private const int MAX_COUNT_VISUAL_SPACES = 20;

		/// <summary>
		/// Name lookups that InitShips and InitRooms build; they are empty before Initialize and do
		/// not follow later list changes until it runs again.
		/// </summary>
		private Dictionary<string, ShipData> _shipsDic = new Dictionary<string, ShipData>();
		private Dictionary<string, RoomData> _roomsDic = new Dictionary<string, RoomData>();

		/// <summary>
		/// The managers are stored before Load runs, and Instance is set only after Initialize, so
		/// the static accessor never exposes an object whose lookups are unbuilt.
		/// </summary>
		public Configs(IResourcesManager resourcesManager, IBuildConfig buildConfig, IPoolManager poolManager)
		{
			this._ResourcesManager = resourcesManager;
			this._BuildConfig = buildConfig;
			this._PoolManager = poolManager;
			// No completion callback is passed.
			this.Load(null);
			Initialize ();
			Instance = this;
		}

		/// <summary>
		/// Each constructor call overwrites this, so the most recently constructed Configs wins.
		/// </summary>
		public static Configs Instance { set; get;}

		#region IConfigs
		public float intervalWallet { get{ return common.saveWalletInterval;}}
		public List<BoostData> getBoosts { get {return boosts;}}

		/// <summary>
		/// AsReadOnly wraps the live list without copying: callers cannot add or remove items, but
		/// they see later changes and share the element objects.
		/// </summary>
		public ReadOnlyCollection<InvestmentData> Investments {
			get { return investments.AsReadOnly(); }
		}

		public int SaveUserInterval { 
			get { return common.saveUserInterval; }
		}

		public float TapRevenuCoeff {
			get { return common.tapRevenuCoeff; }
		}

		public float ShipUpgradeCoeff {
			get { return common.shipUpgradeCoeff; }
		}

		public List<ShipInfo> ShipsInfo {get {return shipsInfo;}}
		/// <summary>
		/// Both this and BoostAdsPanelCoeff read fields of the same common.boostAdsPanel object
		/// that BoostAdsPanel returns.
		/// </summary>
		public string BoostAdsPanelName { get { return common.boostAdsPanel.name; } }
		public TutorialData TutorialObj {get{ return tutorial;}}
		public ReadOnlyCollection<BoostData> LootRewards { get { return lootRewards.AsReadOnly (); } }
		public double BoostAdsPanelCoeff { get { return common.boostAdsPanel.coef; } }
		public ReadOnlyCollection<TaskData> VipTasks { get { return vipTasks.AsReadOnly (); } }
		public ReadOnlyCollection<TaskData> VipRandomTasks { get { return vipRandomTasks.AsReadOnly (); } }
		public string LootPrefabName {get{ return loot.prefab;}}
		public string GuestShipPrefab { get { return common.guestShipPrefab; } }
		public BoostData BoostAdsPanel { get { return common.boostAdsPanel; } }
		public int ResetStarSystemLevel { get { return common.resetStarSystemLevel; } }
		public int MinDurationBossBattle { get { return common.minDurationBossBattle; } }
		public int MaxDurationBossBattle { get { return common.maxDurationBossBattle; } }
		public CameraData CameraDataProperty { get { return common.camera;}}

		public ResetGameData ResetGame { get { return common.resetGame; } }
		/// <summary>
		/// Returns the list itself, so callers can modify it; Initialize has already sorted it by
		/// ascending probability.
		/// </summary>
		public List<BoostData> RedAlertBoosts { get { return redAlertBoosts; } }
		public float RedAlertSuccessChance { get { return common.redAlertSuccessChance; } }

		public List<TaskData> MetaAchievementTasks { get { return metaAchievementTasks; } }

		public CrewStatesData CrewStates { get { return common.crewStates; } }
		public ShipSpeedData ShipSpeed { get { return common.shipSpeed; } }
		public ReadOnlyCollection<StarSystemData> StarSystems { get { return starSystems.AsReadOnly (); } }

		public float CrewMemberImprovementCoef { get { return common.crewMemberImprovementCoef; } }

		public float InvestmentImprovementPriceCoef {get{ return common.investmentImprovementPriceCoef;}}

		public float InvestmentImprovementRevenuCoef {
			get {
				return common.investmentImprovementRevenuCoef;
			}
		}

		/// <summary>
		/// ToArray builds a new array on every call, so changing the result leaves the
		/// configuration untouched.
		/// </summary>
		public int[] HeroAnimationControllerLevelsForUpgrade { get { return common.heroAnimationControllerLevelsForUpgrade.ToArray(); } }

		public MissionsPoolData MissionsPoolProperty { get { return common.missionsPool; } }

		public ReadOnlyCollection<RegularMemberData> Regulars { get { return regulars.AsReadOnly(); } }

		public List<TaskData> AchievementTasks { get { return achievementTasks; } }

		public List<EventData> Events { get { return events; } }

		public float MinMissionCooldown { get { return common.minMissionCooldown; } }
		public float MaxMissionCooldown { get { return common.maxMissionCooldown; } }

		public float MissionAccelerateMin { get { return common.missionAccelerateMin; } }
		public float MissionAccelerateMax { get { return common.missionAccelerateMax; } }

		public float TimeCameraZoom { get { return common.timeCameraZoom; } }

		public int AmmountBossPhrases { get { return common.ammountBossPhrases; } }
		public int AmmountStarsInClaster { get { return common.ammountStarsInClaster; } }

		public List<BossData> Bosses { get { return bosses; } }

		public List<BoostData> Boosts { get { return boosts; } }

		public int MinCountVisibleInvestments { get { return common.minCountVisibleInvestments; } }
		public float FirstVipAppearInterval { get { return common.firstVipAppearInterval; } }
		public float VipAppearInterval { get { return common.vipAppearInterval; } }
		public float FirstPostAppearInterval { get { return common.firstPostAppearInterval; } }
		public float PostAppearInterval { get { return common.postAppearInterval; } }
		public float FirstRedAlertInterval { get { return common.firstRedAlertInterval; } }
		public float RedAlertInterval { get { return common.redAlertInterval; } }
		public Vector3 StarMapStarOffset {get{ return common.starMapStarOffset;}}

		public Vector3 StarMapFirstStarOffset { get { return common.starMapFirstStarOffset; } }
		public float DistanceBetweenStars {get{return common.distanceBetweenStars;}}
		/// <summary>
		/// Fixed at 20 by the constant, whatever the loaded data says.
		/// </summary>
		public int CountEnvironmentVisualSpaces { get { return MAX_COUNT_VISUAL_SPACES; } }
		/// <summary>
		/// Read-only view of a list inside common, wrapped the same way as the other AsReadOnly
		/// properties.
		/// </summary>
		public ReadOnlyCollection<BoostData> RewardsAd { get { return common.rewardsAd.AsReadOnly (); } }
		public float MinRadiusReachedStar { get { return common.minRadiusReachedStar; } }
		public float MaxRadiusReachedStar { get { return common.maxRadiusReachedStar; } }
		public float TickUpdateMissionProgress { get { return common.tickUpdateMissionProgress; } }
		public float TickUpdateMissionLogs { get { return common.tickUpdateMissionLogs; } }
		public ReadOnlyCollection<RoomData> UpgradedRooms { get { return upgradedRooms.AsReadOnly(); } }
		public ReadOnlyCollection<BoostData> Rewards { get { return rewards.AsReadOnly(); } }

		public ReadOnlyCollection<CurrencyIAPData> CurrencyIAPs { get { return currencyIAPs.AsReadOnly(); } }
		public Dictionary<string, string> DicSkuPrice { get { return dicSkuPrice; } }

		public float LootLifeTime { get { return loot.lifeTime; } }
		public float MinTimeShowAd { get { return common.minTimeShowAd; } }
		public float MaxTimeShowAd { get { return common.maxTimeShowAd; } }

		
		#endregion

		

		#region IDataSerializable implementation
		/// <summary>
		/// Writes each list under a key equal to its field name; DeSerialize reads the same keys,
		/// so renaming one side alone breaks the round trip.
		/// </summary>
		public Dictionary<string, object> Serialize ()
		{
			Dictionary<string, object> res = new Dictionary<string, object> ();
			ParseUtils.SerializeArray<BossData> ("bosses", res, bosses);
			ParseUtils.SerializeArray<InvestmentData> ("investments", res, investments);
			ParseUtils.SerializeArray<RegularMemberData> ("regulars", res, regulars);
			ParseUtils.SerializeArray<GuardMemberData> ("guards", res, guards);
			ParseUtils.SerializeArray<VIPMemberData> ("vips", res, vips);
			ParseUtils.SerializeArray<TaskData> ("vipTasks", res, vipTasks);
			ParseUtils.SerializeArray<TaskData> ("vipRandomTasks", res, vipRandomTasks);
			ParseUtils.SerializeArray<TaskData> ("achievementTasks", res, achievementTasks);
			ParseUtils.SerializeArray<TaskData> ("metaAchievementTasks", res, metaAchievementTasks);
			ParseUtils.SerializeArray<BoostData> ("redAlertBoosts", res, redAlertBoosts);
			ParseUtils.SerializeArray<EventData> ("events", res, events);
			ParseUtils.SerializeArray<BoostData> ("boosts", res, boosts);
			ParseUtils.SerializeArray<BoostData> ("lootRewards", res, lootRewards);
			ParseUtils.SerializeArray<CurrencyIAPData> ("currencyIAPs", res, currencyIAPs);
			ParseUtils.SerializeArray<ShipData> ("ships", res, ships);
			ParseUtils.SerializeArray<ShipInfo> ("shipsInfo", res, shipsInfo);
			ParseUtils.SerializeArray<RoomData> ("upgradedRooms", res, upgradedRooms);
			// Stored as a raw string array because the items have no Serialize method of their
			// own.
			res.Add ("rooms", rooms.ToArray ());
			ParseUtils.SerializeArray<StarSystemData> ("starSystems", res, starSystems);
			ParseUtils.SerializeArray<StarClasterData> ("clasters", res, clasters);
			// Nested objects contribute their own dictionaries, producing a tree that MiniJSON can
			// encode.
			res.Add ("common", common.Serialize ());
			ParseUtils.SerializeArray<ShipLevel> ("shipLevels", res, shipLevels);
			ParseUtils.SerializeArray<BoostData> ("rewards", res, rewards);
			ParseUtils.SerializeArray<MissionRewardData> ("missionRewards", res, missionRewards);
			ParseUtils.SerializeArray<BoostData> ("missionBoosts", res, missionBoosts);
			res.Add ("tutorial", tutorial.Serialize ());
			res.Add ("loot", loot.Serialize ());
			// Stored as an int, matching the Parse<int> in DeSerialize.
			res.Add ("missionChanceBoost", missionChanceBoost);
			res.Add ("enemies", enemies.ToArray ());
			return res;
		}

		/// <summary>
		/// Replaces the list fields with newly parsed lists and fills common, tutorial and loot in
		/// place. It does not re-sort or rebuild the name lookups, so call Initialize afterwards
		/// before relying on GetShipByName, FindRoom or the weighted picks.
		/// </summary>
		public void DeSerialize (Dictionary<string, object> dic)
		{
			bosses = ParseUtils.ParseSerializeArray<BossData> ("bosses", dic);
			investments = ParseUtils.ParseSerializeArray<InvestmentData> ("investments", dic);
			regulars = ParseUtils.ParseSerializeArray<RegularMemberData> ("regulars", dic);
			guards = ParseUtils.ParseSerializeArray<GuardMemberData> ("guards", dic);
			vips = ParseUtils.ParseSerializeArray<VIPMemberData> ("vips", dic);
			vipTasks = ParseUtils.ParseSerializeArray<TaskData> ("vipTasks", dic);
			vipRandomTasks = ParseUtils.ParseSerializeArray<TaskData> ("vipRandomTasks", dic);
			achievementTasks = ParseUtils.ParseSerializeArray<TaskData> ("achievementTasks", dic);
			metaAchievementTasks = ParseUtils.ParseSerializeArray<TaskData> ("metaAchievementTasks", dic);
			redAlertBoosts = ParseUtils.ParseSerializeArray<BoostData> ("redAlertBoosts", dic);
			events = ParseUtils.ParseSerializeArray<EventData> ("events", dic);
			boosts = ParseUtils.ParseSerializeArray<BoostData> ("boosts", dic);
			lootRewards = ParseUtils.ParseSerializeArray<BoostData>("lootRewards", dic);
			currencyIAPs = ParseUtils.ParseSerializeArray<CurrencyIAPData> ("currencyIAPs", dic);
			ships = ParseUtils.ParseSerializeArray<ShipData> ("ships", dic);
			shipsInfo = ParseUtils.ParseSerializeArray<ShipInfo> ("shipsInfo", dic);
			upgradedRooms = ParseUtils.ParseSerializeArray<RoomData> ("upgradedRooms", dic);
			rooms = ParseUtils.ParseList<string> ("rooms", dic, new List<string>());
			starSystems = ParseUtils.ParseSerializeArray<StarSystemData> ("starSystems", dic);
			clasters = ParseUtils.ParseSerializeArray<StarClasterData> ("clasters", dic);
			// When the key is missing, an empty dictionary is passed on, so the existing
			// CommonData object is still deserialized rather than replaced.
			Dictionary<string, object> dicCommon = ParseUtils.Parse<Dictionary<string, object>> ("common", dic, new Dictionary<string, object>());
			common.DeSerialize (dicCommon);
			dicCommon = ParseUtils.Parse<Dictionary<string, object>> ("tutorial", dic, new Dictionary<string, object>());
			tutorial.DeSerialize (dicCommon);
			dicCommon = ParseUtils.Parse<Dictionary<string, object>> ("loot", dic, new Dictionary<string, object>());
			loot.DeSerialize (dicCommon);
			shipLevels = ParseUtils.ParseSerializeArray<ShipLevel>("shipLevels", dic);
			rewards = ParseUtils.ParseSerializeArray<BoostData>("rewards", dic);
			missionRewards = ParseUtils.ParseSerializeArray<MissionRewardData> ("missionRewards", dic);
			missionBoosts = ParseUtils.ParseSerializeArray<BoostData> ("missionBoosts", dic);
			// A missing key yields 0, not the field's initial 5.
			missionChanceBoost = ParseUtils.Parse<int>("missionChanceBoost", dic, 0);
			enemies = ParseUtils.ParseList<string> ("enemies", dic, new List<string>());
		}	

		public override string ToJson ()
		{
			// MiniJSON encodes the dictionary tree built by Serialize.
			var jsonStr = MiniJSON.jsonEncode (Serialize ());
			return jsonStr;
		}

		/// <summary>
		/// Returns false instead of throwing. Because DeSerialize assigns field by field, any
		/// fields set before an exception keep their new values.
		/// </summary>
		public override bool FromJson (string json)
		{
			try {
				// The cast throws if the top-level JSON value is not an object; that exception is
				// caught below like one from DeSerialize.
				var dic = (Dictionary<string,object>)MiniJSON.jsonDecode (json);
				DeSerialize (dic);
				return true;
			} catch(Exception ex) {
				Debug.LogError ("Error " + ex.Message);
				return false;
			}
		}
		#endregion

		/// <summary>
		/// Reads the lookup built by InitShips, so it returns null until Initialize has run or when
		/// no ship has that name; a null name makes ContainsKey throw.
		/// </summary>
		public ShipData GetShipByName(string name)
		{
			if (_shipsDic.ContainsKey (name)) {
				return _shipsDic [name];
			}
			return null;
		}

		public ReadOnlyCollection<string> Characters { get { return characters.AsReadOnly (); } }
		public ReadOnlyCollection<string> Enemies { get { return enemies.AsReadOnly (); } }

		/// <summary>
		/// Linear search by name returning the first match or null, typed as the base
		/// CrewMemberData.
		/// </summary>
		public CrewMemberData FindRegulars(string name)
		{
			return regulars.Find (p => p.name == name);
		}

		/// <summary>
		/// Random.Range with int arguments excludes the upper bound, so each index from 0 to
		/// Count-1 is equally likely; with an empty list Range returns 0 and the indexer throws.
		/// </summary>
		public RegularMemberData GetRegularMemberFunction()
		{
			return regulars [UnityEngine.Random.Range (0, regulars.Count)];
		}

		/// <summary>
		/// Same uniform pick as GetRegularMemberFunction, over guards, with the same empty-list
		/// behaviour.
		/// </summary>
		public GuardMemberData GetVIPGuardFunction()
		{
			return guards [UnityEngine.Random.Range (0, guards.Count)];
		}

		/// <summary>
		/// Same uniform pick over vips.
		/// </summary>
		public VIPMemberData GetRandomVip()
		{
			return vips [UnityEngine.Random.Range (0, vips.Count)];
		}

		public string GetPrice(string sku)
		{
			if (dicSkuPrice.ContainsKey (sku)) {
				return dicSkuPrice [sku];
			}
			return string.Empty;
		}

		/// <summary>
		/// Uses the lookup built from upgradedRooms, not from the rooms name list; returns null for
		/// unknown names or before Initialize.
		/// </summary>
		public RoomData FindRoom(string name)
		{
			if (_roomsDic.ContainsKey (name)) {
				return _roomsDic [name];
			}
			return null;
		}

		/// <summary>
		/// Order matters: the sorts put every weighted list in ascending probability, the lookups
		/// are rebuilt from scratch, and InitStarSystems runs last because it reads clasters by
		/// index.
		/// </summary>
		public void Initialize() 
		{
			// List.Sort is not stable, so entries with equal probability may change relative
			// order.
			rewards.Sort (OnSortReward);
			boosts.Sort (OnSortReward);
			missionBoosts.Sort (OnSortReward);
			missionRewards.Sort (OnSortMissionReward);

			redAlertBoosts.Sort (OnSortReward);
			InitRooms ();
			InitShips ();
			// Loads audio for every ship speed interval through Resources, so it needs the Unity
			// runtime.
			InitSpeedIntervals ();
			common.Initialize ();
			InitStarSystems ();
		}

		/// <summary>
		/// Weighted pick over rewards: each entry owns a slice of 0–99 as wide as its probability.
		/// With probabilities 10, 30 and 60, a roll of 25 misses [0,10) and falls in [10,40),
		/// returning the second entry.
		/// </summary>
		public BoostData GetRandomReward()
		{
			// Integer roll from 0 to 99; the upper bound is exclusive.
			int random = UnityEngine.Random.Range (0, 100);
			int count = 0;
			int i1 = 0;
			for (int i=0; i<rewards.Count;i++){
				BoostData boostData = rewards [i];
				// count is the slice start and i1 the exclusive end after adding this entry's
				// probability.
				count = i1;
				i1 += boostData.probability;
				if (random >= count && random < i1) {
					return boostData;
				}
			}
			// Reached when the list is empty or the probabilities add up to no more than the roll,
			// e.g. total 80 with a roll of 85.
			return null;
		}

		/// <summary>
		/// Same slice-based pick as GetRandomReward over the given collection; it does not sort, so
		/// slices follow the collection's current order.
		/// </summary>
		public BoostData GetRandomBoost(ReadOnlyCollection<BoostData> arrBoosts)
		{
			int random = UnityEngine.Random.Range (0, 100);
			int count = 0;
			int i1 = 0;
			for (int i=0; i<arrBoosts.Count;i++){
				BoostData boostData = arrBoosts [i];
				count = i1;
				i1 += boostData.probability;
				if (random >= count && random < i1) {
					return boostData;
				}
			}
			return null;
		}

		/// <summary>
		/// Searches in a fixed order: missions, investments, boosts, rewards, missionBoosts, and
		/// finally the ad panel boost. With duplicate names the earliest source wins; it returns
		/// null if nothing matches.
		/// </summary>
		public ProcessData GetProcessData(string name, List<MissionData> missions)
		{
			ProcessData pd = missions.Find (p => p.name == name);
			if (pd == null) {
				pd = investments.Find (p => p.name == name);
			}
			if (pd == null) {
				pd = boosts.Find (p => p.name == name);
			}
			if (pd == null) {
				pd = rewards.Find (p => p.name == name);
			}
			if (pd == null) {
				pd = missionBoosts.Find (p => p.name == name);
			}
			if (pd == null &&  name == common.boostAdsPanel.name) {
				pd = common.boostAdsPanel;
			}
			return pd;
		}

		/// <summary>
		/// Matches the exact type only: InvestmentData and MissionData get their own lists, and
		/// every other type falls back to boosts. ConvertAll returns a new list, but its elements
		/// are the same objects as in the source.
		/// </summary>
		public List<ProcessData> GetAllProcessesOfSameType(Type type, List<MissionData> missions) 
		{
			if (type == typeof(InvestmentData)) {
				return investments.ConvertAll<ProcessData> ((InvestmentData i) => i);
			}
			if (type == typeof(MissionData)) {
				return missions.ConvertAll<ProcessData> ((MissionData i) => i);
			}
			return boosts.ConvertAll<ProcessData> ((BoostData i) => i);
		}

		/// <summary>
		/// Appends the source's lists onto this object's lists. It does not rebuild the lookups or
		/// re-sort, so call Initialize afterwards; merged ships or rooms that share a name with
		/// existing ones will then make it throw.
		/// </summary>
		public void AddConfigs (Configs source)
		{
			AddRange<BossData> (bosses, source.bosses);
			AddRange<InvestmentData> (investments, source.investments);
			AddRange<RegularMemberData> (regulars, source.regulars);
			AddRange<GuardMemberData> (guards, source.guards);
			AddRange<VIPMemberData> (vips, source.vips);
			AddRange<TaskData> (vipTasks, source.vipTasks);
			AddRange<TaskData> (achievementTasks, source.achievementTasks);
			AddRange<BoostData> (redAlertBoosts, source.redAlertBoosts);
			AddRange<EventData> (events, source.events);
			AddRange<BoostData> (boosts, source.boosts);
			AddRange<CurrencyIAPData> (currencyIAPs, source.currencyIAPs);
			AddRange<ShipData> (ships, source.ships);
			AddRange<string> (rooms, source.rooms);
			AddRange<StarSystemData> (starSystems, source.starSystems);
			AddRange<StarClasterData> (clasters, source.clasters);
			AddRange<TaskData> (vipRandomTasks, source.vipRandomTasks);
		}

		/// <summary>
		/// Checks only the upper bound: with 3 clasters, index 3 logs and returns null, while a
		/// negative index reaches the indexer and throws.
		/// </summary>
		public StarClasterData GetStarClaster(int index)
		{
			if (index < clasters.Count) {
				return clasters [index];
			}
			Debug.LogError ("ERROR Invalid index " + clasters.Count + " " + index);
			return null;
		}

		public void Update(string json)
		{
			
		}

		#region private
		/// <summary>
		/// Clearing first lets Initialize run repeatedly without hitting duplicate-key errors from
		/// the previous build; null entries are skipped.
		/// </summary>
		private void InitRooms()
		{
			_roomsDic.Clear ();
			for (int i = 0, l = upgradedRooms.Count; i<l; i++) {
				RoomData data = upgradedRooms [i];
				if (data != null) {
					_roomsDic.Add (data.name, data);
				}
			}
		}

		/// <summary>
		/// Same rebuild as InitRooms, over ships.
		/// </summary>
		private void InitShips()
		{
			_shipsDic.Clear ();
			for (int i = 0, l = ships.Count; i < l; i++) {
				ShipData data = ships [i];
				if (data != null) {
					_shipsDic.Add (data.name, data);
				}
			}
		}

		/// <summary>
		/// Caches the loaded clips on each interval object; Resources.Load yields null for a path
		/// it cannot find.
		/// </summary>
		private void InitSpeedIntervals()
		{
			for (int i = 0; i < ShipSpeed.intervals.Count; i++) {
				ShipSpeedIntervalData intervalData = ShipSpeed.intervals [i];
				intervalData.clip_0 = Resources.Load<AudioClip>(Common.ResourcesConfig.GetPath(intervalData.sound_0));
				intervalData.clip_1 = Resources.Load<AudioClip> (Common.ResourcesConfig.GetPath(intervalData.sound_1));
			}
		}

		/// <summary>
		/// A null destination is skipped and a null source counts as empty, so a partly filled
		/// source Configs merges without exceptions.
		/// </summary>
		private void AddRange <T>(List<T> dest, List<T> source)
		{
			if (dest == null) {
				return;
			}
			if (source == null) {
				source = new List<T> ();
			}
			dest.AddRange (source);
		}

		/// <summary>
		/// Same ascending order as OnSortReward, but compares the probability of each item's nested
		/// boost, so every item needs a non-null boost.
		/// </summary>
		private int OnSortMissionReward(MissionRewardData b1, MissionRewardData b2) 
		{
			return b1.boost.probability == b2.boost.probability ? 0 : (b1.boost.probability > b2.boost.probability ? 1 : -1);
		}

		/// <summary>
		/// Ascending by probability: comparing 50 with 20 returns 1, so 20 sorts first.
		/// </summary>
		private int OnSortReward(BoostData b1, BoostData b2) 
		{
			return b1.probability == b2.probability ? 0 : (b1.probability > b2.probability ? 1 : -1);
		}

		/// <summary>
		/// Every refToClaster must be a valid index into clasters or the indexer throws, which also
		/// stops the rest of Initialize.
		/// </summary>
		private void InitStarSystems()
		{
			for (int i = 0; i < starSystems.Count; i++) {
				StarSystemData starSystem = starSystems [i];
				StarClasterData s = clasters [starSystem.refToClaster];
				starSystem.galaxyName = s.name;
				// Distance grows with the square of the level: with coefficients 10 and 2 at level
				// 3, it is 10 + 3² × 2 = 28.
				starSystem.distance = s.starTravellingCoeff1 + Mathf.Pow (starSystem.level, 2f) * s.starTravellingCoeff2;
			}
		}
		//====================IConfigs=====================
		void IConfigs.Load(Action callbackDone)
		{
			// Explicit interface member forwarding to the Load this class inherits.
			Load (callbackDone);
		}
		#endregion
	}
}
