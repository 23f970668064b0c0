/*
 * Holds a player's saved game state and converts it to and from a JSON dictionary. DeSerialize
 * reads each key with a fallback and rebuilds the achievement counters from strings. Initialize
 * then builds lookup dictionaries for missions, ships and rooms from the loaded lists and the
 * injected configs, and PlayerChanged is raised last. Serialize does the reverse, first turning
 * the numeric counters back into strings. Update and ResetProgress overwrite fields through
 * reflection, and the mission, ship and room dictionaries hold the same objects as the serialized
 * lists, so a state changed through them is what gets saved next.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using Common;
using UnityEngine;
using Zenject;

namespace PrisaLin
{
    /// <summary>
    /// Keeps three kinds of data: plain fields exposed through properties, lists exposed only as
    /// read-only wrappers and changed through Set/Add methods, and lookup dictionaries that live
    /// only in memory and are rebuilt by Initialize.
    /// </summary>
    [Serializable]
    public class PlayerData : DataContext, IPlayerData, IDataSerializable
    {
        /// <summary>
        /// Raised at the end of DeSerialize, after Initialize has rebuilt the lookup dictionaries.
        /// </summary>
        public event EventHandler PlayerChanged;
        /// <summary>
        /// Raised by OnProgressReset as the last step of ResetProgress.
        /// </summary>
        public event EventHandler ProgressReseted;
        /// <summary>
        /// Raised by Update once the copied fields are in place; Update keeps this object's
        /// existing subscribers across its field copy.
        /// </summary>
        public event EventHandler UpdateOtherComponets;

        /// <summary>
        /// Fields tagged ResetProgressAttr are set by ResetProgress to the value given in the
        /// attribute; untagged fields such as currentShip or restartNumber keep their values across
        /// a reset.
        /// </summary>
        [SerializeField] [ResetProgressAttr(0)] int prevSeconds;
        [SerializeField] [ResetProgressAttr(0)] double accumulatedMoney;
        [SerializeField] MoneyData money = new MoneyData();
        /// <summary>
        /// DeSerialize fills this object in place rather than replacing it, as it does for money.
        /// </summary>
        [SerializeField] BoostData vipRewardBoost = new BoostData();

        [SerializeField] [ResetProgressAttr(0)] double passedDistance;
        [SerializeField] [ResetProgressAttr(0)] int currentClasterIndex;
        [SerializeField] [ResetProgressAttr(false)] bool isResetAvaible;
        [SerializeField] [ResetProgressAttr(0)] int currentIndexInStarSystem;
        [SerializeField] int currentShip;
        [SerializeField] [ResetProgressAttr(false)] bool _isRandomTasks;
        [SerializeField] bool _wasPurchase;
        /// <summary>
        /// Marked NonSerialized, yet Serialize and DeSerialize still write and read it under
        /// "isMailConfirm", since the JSON path lists each key by hand and does not look at these
        /// attributes.
        /// </summary>
        [NonSerialized] bool _isMailConfirm;
        [SerializeField] [ResetProgressAttr(false)] bool lastBossBattleLoose;
        [SerializeField] bool isAuthGameCenter;
        [SerializeField] int restartNumber;
        /// <summary>
        /// Set to true only at the very end of DeSerialize; Update also makes it true by copying it
        /// from its freshly deserialized temporary instance.
        /// </summary>
        [NonSerialized] bool _isPlayerInited;
        [SerializeField] int _boostAmmount;
        /// <summary>
        /// Used by InitRooms, InitShips and GetRoomObject(string) to look up room and ship
        /// definitions by name or index.
        /// </summary>
        protected readonly IConfigs _configs;

        public double PassedDistance
        {
            get { return passedDistance; }
            set { passedDistance = value; }
        }

        public int LastBossColorIndex
        {
            get { return lastBossColorIndex; }
            set { lastBossColorIndex = value; }
        }

        public bool LastBossBattleLoose
        {
            get { return lastBossBattleLoose; }
            set { lastBossBattleLoose = value; }
        }

        public int CurrentClasterIndex
        {
            get { return currentClasterIndex; }
            set { currentClasterIndex = value; }
        }

        public int CurrentIndexInStarSystem
        {
            get { return currentIndexInStarSystem; }
            set { currentIndexInStarSystem = value; }
        }

        public bool IsResetAvaible
        {
            get { return isResetAvaible; }
            set { isResetAvaible = value; }
        }

        public string FacebookToken
        {
            get { return _fbToken; }
            set { _fbToken = value; }
        }

        public string FacebookID
        {
            get { return _fbID; }
            set { _fbID = value; }
        }

        /// <summary>
        /// Each call wraps the list the field holds at that moment; DeSerialize and ResetProgress
        /// replace these lists with new ones, so a wrapper kept from before still shows the old
        /// list.
        /// </summary>
        public ReadOnlyCollection<MissionData> MissionsPoolLst
        {
            get { return _missionsPool.AsReadOnly(); }
        }

        public int CurrentShip
        {
            get { return currentShip; }
            set { currentShip = value; }
        }

        public BoostData VipRewardBoost
        {
            get { return vipRewardBoost; }
            set { vipRewardBoost = value; }
        }

        public int TaskDialogIndex
        {
            get { return taskDialogIndex; }
            set { taskDialogIndex = value; }
        }

        public string TaskCharacterName
        {
            get { return taskCharacterName; }
            set { taskCharacterName = value; }
        }

        public int LastVipRndTask
        {
            get { return lastVipRndTask; }
            set { lastVipRndTask = value; }
        }

        public string FacebookTokenTmp
        {
            get { return FbTokenTmp; }
            set { FbTokenTmp = value; }
        }

        public string UpdateAt
        {
            get { return _updateAt; }
            set { _updateAt = value; }
        }

        public int PrevSeconds
        {
            get { return prevSeconds; }
            set { prevSeconds = value; }
        }

        public string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }

        public string StatisticsID
        {
            get { return statisticsID; }
            set { statisticsID = value; }
        }

        public string Token
        {
            get { return token; }
            set { token = value; }
        }

        public string FacebookIDTmp
        {
            get { return FbIDTmp; }
            set { FbIDTmp = value; }
        }

        public string Mail
        {
            get { return _mail; }
            set { _mail = value; }
        }

        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        public string GameCentrID
        {
            get { return gameCentrID; }
            set { gameCentrID = value; }
        }

        public string InstallVersion
        {
            get
            {
                if (string.IsNullOrEmpty(installVersion))
                {
                    installVersion = _BuildConfig.Version;
                }
                return installVersion;
            }
            set { installVersion = value; }
        }

        public int SessionNumber
        {
            get { return sessionNumber; }
            set { sessionNumber = value; }
        }

        public MoneyData Money
        {
            get { return money; }
            set { money = value; }
        }

        public ReadOnlyCollection<string> Businesses
        {
            get { return _businesses.AsReadOnly(); }
        }

        public ReadOnlyCollection<ProgressData> Progresses
        {
            get { return _progresses.AsReadOnly(); }
        }

        public ReadOnlyCollection<int> ProcessImprovements
        {
            get { return _processImprovements.AsReadOnly(); }
        }

        public int RestartNumber
        {
            get { return restartNumber; }
            set { restartNumber = value; }
        }

        public void ResetOccupations()
        {
            // Leaves no slots at all, while the field initializer and ResetProgress both fill the
            // list with three empty strings.
            _occupations.Clear();
        }

        public bool IsAuthGameCenter
        {
            get { return isAuthGameCenter; }
            set { isAuthGameCenter = value; }
        }

        public bool LeaveBanner
        {
            get { return _leaveBanner; }
            set { _leaveBanner = value; }
        }

        public ReadOnlyCollection<string> CrewList
        {
            get { return _crewList.AsReadOnly(); }
        }

        public ReadOnlyCollection<string> Occupations
        {
            get { return _occupations.AsReadOnly(); }
        }

        public ReadOnlyCollection<int> CrewImprovements
        {
            get { return _crewImprovements.AsReadOnly(); }
        }

        public ReadOnlyCollection<float> StartCooldowns
        {
            get { return _startCooldowns.AsReadOnly(); }
        }

        public ReadOnlyCollection<float> Cooldowns
        {
            get { return _cooldowns.AsReadOnly(); }
        }

        public string TutorialCurrentStep
        {
            get { return _tutorialCurrentStep; }
            set { _tutorialCurrentStep = value; }
        }

        public ReadOnlyCollection<string> TutorialPassedStartPoints
        {
            get { return _tutorialPassedStartPoints.AsReadOnly(); }
        }

        public bool IsMailConfirm
        {
            get { return _isMailConfirm; }
            set { _isMailConfirm = value; }
        }

        public int LastEvent
        {
            get { return lastEvent; }
            set { lastEvent = value; }
        }

        public double AccumulatedMoney
        {
            get { return accumulatedMoney; }
            set { accumulatedMoney = value; }
        }

        public int CollectedMetaAchievement
        {
            get { return collectedMetaAchievement; }
            set { collectedMetaAchievement = value; }
        }

        public ReadOnlyCollection<string> Achievements
        {
            get { return _achievements.AsReadOnly(); }
        }

        public ReadOnlyCollection<double> AchievementCounters
        {
            get { return _achievementCounters.AsReadOnly(); }
        }

        public ReadOnlyCollection<int> CollectedAchievements
        {
            get { return _collectedAchievements.AsReadOnly(); }
        }

        public ReadOnlyCollection<string> AchievementCounterStrs
        {
            get { return achievementCounterStrs.AsReadOnly(); }
        }

        public bool IsRandomTasks
        {
            get { return _isRandomTasks; }
            set { _isRandomTasks = value; }
        }

        public double TaskCounter
        {
            get { return taskCounter; }
            set { taskCounter = value; }
        }

        public int CurrentTask
        {
            get { return currentTask; }
            set { currentTask = value; }
        }

        public int ShipLevel
        {
            get { return 1; }
            set { }
        }

        public int LastBossIndex
        {
            get { return lastBossIndex; }
            set { lastBossIndex = value; }
        }

        public int BoostAmmount
        {
            get { return _boostAmmount; }
            set { _boostAmmount = value; }
        }

        public ReadOnlyCollection<ObjectState> StateRooms
        {
            get { return stateRooms.AsReadOnly(); }
        }

        public ReadOnlyCollection<int> Ships
        {
            get { return _ships.AsReadOnly(); }
        }

        public int LastIndexSpaceEnvironment
        {
            get { return lastIndexSpaceEnvironment; }
            set { lastIndexSpaceEnvironment = value; }
        }

        /// <summary>
        /// ResetProgress restores -1 here, matching the initializer and the DeSerialize fallback.
        /// </summary>
        [ResetProgressAttr(-1)] [SerializeField] double taskCounter = -1;
        [SerializeField] [ResetProgressAttr(0)] int currentTask;
        [SerializeField] int collectedMetaAchievement;
        [SerializeField] List<string> _achievements = new List<string>();
        [SerializeField] List<string> achievementCounterStrs = new List<string>();
        /// <summary>
        /// The numeric counters live only in memory; they are persisted through
        /// achievementCounterStrs, which OnSerializingMethod fills before each Serialize and
        /// AfterDeserializedMethod parses after each DeSerialize.
        /// </summary>
        [NonSerialized] List<double> _achievementCounters = new List<double>();
        [SerializeField] List<int> _collectedAchievements = new List<int>();

        [SerializeField] [ResetProgressAttr] List<string> _businesses = new List<string>();

        [SerializeField] [ResetProgressAttr] List<ProgressData> _progresses = new List<ProgressData>();

        /// <summary>
        /// Starts with one entry; InitRooms reads entry 0 as the ship level used to unlock rooms.
        /// </summary>
        [SerializeField] [ResetProgressAttr] List<int> _processImprovements = new List<int> {1};

        /// <summary>
        /// DeSerialize falls back to an empty list, not these three names, when the "crew" key is
        /// missing.
        /// </summary>
        [SerializeField] List<string> _crewList = new List<string> {"Captain", "Pilot", "Mechanic"};

        [SerializeField] [ResetProgressAttr] List<string> _occupations = new List<string>
        {
            String.Empty,
            String.Empty,
            String.Empty
        };

        /// <summary>
        /// One level entry per mission type, all at level 0; InitMissions indexes these same
        /// objects by typeMission, so a level set through SetLevelMissionLevel lands in this
        /// serialized list.
        /// </summary>
        [SerializeField]
        List<PlayerMissionLevel> playerMissions = new List<PlayerMissionLevel>
        {
            new PlayerMissionLevel {typeMission = "mission_rescue", level = 0},
            new PlayerMissionLevel {typeMission = "mission_conspiracy", level = 0},
            new PlayerMissionLevel {typeMission = "mission_diplomatic", level = 0},
            new PlayerMissionLevel {typeMission = "mission_exploration", level = 0},
            new PlayerMissionLevel {typeMission = "mission_investigation", level = 0}
        };

        /// <summary>
        /// In-memory index over playerMissions keyed by mission type, rebuilt by InitMissions.
        /// </summary>
        Dictionary<string, PlayerMissionLevel> playerMissionsDic = new Dictionary<string, PlayerMissionLevel>();

        /// <summary>
        /// In-memory index over stateShips by ship name, rebuilt by InitShips; its values are the
        /// same ObjectState instances that stateShips holds.
        /// </summary>
        Dictionary<string, ObjectState> newShipsDic = new Dictionary<string, ObjectState>();

        /// <summary>
        /// Rooms grouped by room type and then by room name, rebuilt by InitRooms; each RoomObject
        /// pairs the config entry with the ObjectState stored in stateRooms.
        /// </summary>
        Dictionary<string, Dictionary<string, RoomObject>> rooms = new Dictionary<string, Dictionary<string, RoomObject>>();

        /// <summary>
        /// Three entries each by default, and ResetProgress puts back three zeros in each.
        /// </summary>
        [ResetProgressAttr] [SerializeField] List<float> _cooldowns = new List<float> {0, 0, 0};
        [ResetProgressAttr] [SerializeField] List<float> _startCooldowns = new List<float> {0, 0, 0};
        [ResetProgressAttr] [SerializeField] List<int> _crewImprovements = new List<int> {0, 0, 0};

        [ResetProgressAttr] [SerializeField] List<MissionData> _missionsPool = new List<MissionData>();

        [SerializeField] string _tutorialCurrentStep = "showStartGameMessage1";
        [SerializeField] List<string> _tutorialPassedStartPoints = new List<string>();
        [SerializeField] List<string> _tutorialPassedSteps = new List<string>();

        [SerializeField] bool _leaveBanner = true;
        [SerializeField] string _fbToken = String.Empty;
        [SerializeField] string _fbID = String.Empty;
        [SerializeField] string _mail = String.Empty;
        [SerializeField] string _password = String.Empty;
        [SerializeField] string _userName = String.Empty;
        /// <summary>
        /// Set from local time at construction; Update instead writes UTC time when asked to
        /// refresh it.
        /// </summary>
        [SerializeField] string _updateAt = DateTime.Now.ToString();
        [SerializeField] string token = String.Empty;
        /// <summary>
        /// Social-login values kept only in memory; Serialize never writes them.
        /// </summary>
        [NonSerialized] string FbTokenTmp = String.Empty;
        [NonSerialized] string FbIDTmp = String.Empty;
        [SerializeField] string gameCentrID = String.Empty;
        [SerializeField] [ResetProgressAttr(-1)] int lastEvent = -1;
        [SerializeField] [ResetProgressAttr(-1)] int lastVipRndTask = -1;
        [SerializeField] [ResetProgressAttr(-1)] int lastBossIndex = -1;
        [SerializeField] [ResetProgressAttr(-1)] int lastBossColorIndex = -1;
        [SerializeField] string statisticsID = String.Empty;
        [SerializeField] string taskCharacterName = String.Empty;
        [SerializeField] int taskDialogIndex = -1;
        /// <summary>
        /// Starts with ship index 0; DeSerialize falls back to an empty list when "ships" is
        /// missing.
        /// </summary>
        [SerializeField] List<int> _ships = new List<int> { 0 };
        [SerializeField] List<ObjectState> stateShips = new List<ObjectState>();
        [SerializeField] List<ObjectState> stateRooms = new List<ObjectState>();
        /// <summary>
        /// Room names grouped by their state, filled only by InitRooms; SetRoomState does not
        /// update it, so GetRoomsByState reflects states as of the last InitRooms.
        /// </summary>
        [NonSerialized] Dictionary<ItemState, List<string>> stateRoomsByState = new Dictionary<ItemState, List<string>>();

        [SerializeField] int sessionNumber = 1;
        [SerializeField] string installVersion = String.Empty;
        /// <summary>
        /// Names recorded by AddToOpenWindows; IsFirstOpen is true for any name not in it.
        /// </summary>
        [SerializeField] List<string> openWindows = new List<string>();
        [SerializeField] int lastIndexSpaceEnvironment = -1;

        /// <summary>
        /// Zenject constructor injection; _PoolManager is needed by Update, _BuildConfig by
        /// InstallVersion and _configs by the room and ship setup.
        /// </summary>
        [Inject]
        public PlayerData(IResourcesManager resourcesManager, IBuildConfig buildConfig, IPoolManager poolManager, IConfigs configs)
        {
            _ResourcesManager = resourcesManager;
            _BuildConfig = buildConfig;
            _PoolManager = poolManager;
            _configs = configs;
        }

        public void SaveTutorialPassedStartPoints(string[] arr)
        {
            _tutorialPassedStartPoints.InitializeList(arr);
        }

        public void SaveTutorialPassedSteps(string[] passedSteps)
        {
            _tutorialPassedSteps.InitializeList(passedSteps);
        }
        public void SetCrewList(string[] arr)
        {
            _crewList.InitializeList(arr);
        }

        public void SetOccupations(string[] arr)
        {
            _occupations.InitializeList(arr);
        }

        public void SetCrewImprovements(int[] arr)
        {
            _crewImprovements.InitializeList(arr);
        }

        public void SetCooldowns(float[] arr)
        {
            _cooldowns.InitializeList(arr);
        }

        public void SetStartCooldowns(float[] arr)
        {
            _startCooldowns.InitializeList(arr);
        }

        public void SetBusinesses(string[] arr)
        {
            _businesses.InitializeList(arr);
        }

        public void SetProgresses(ProgressData[] arr)
        {
            _progresses.InitializeList(arr);
        }

        public void SetProcessImprovements(int[] arr)
        {
            _processImprovements.InitializeList(arr);
        }

        public void AddCollectedAchievement(int v)
        {
            // Appends without checking for duplicates.
            _collectedAchievements.Add(v);
        }

        public void SetAchievements(string[] arr)
        {
            _achievements.InitializeList(arr);
        }

        public void SetAchievementCounters(double[] arr)
        {
            _achievementCounters.InitializeList(arr);
        }

        public void SetCollectedAchievements(int[] arr)
        {
            _collectedAchievements.InitializeList(arr);
        }

        public void AddAchievement(string name)
        {
            _achievements.Add(name);
        }

        public void AddAchievementCounter(double counter)
        {
            // Changes only the in-memory counters; their string copy is refreshed at the next
            // Serialize.
            _achievementCounters.Add(counter);
        }

        public void AddBusinesses(string v)
        {
            _businesses.Add(v);
        }

        public void AddProcessImprovements(int v)
        {
            _processImprovements.Add(v);
        }

        public void AddShip(int index)
        {
            // Appends a ship index without a duplicate check and without touching stateShips or
            // the ship state index.
            _ships.Add(index);
        }

        public void SetMissionsPoolLst(MissionData[] missionData)
        {
            _missionsPool.InitializeList(missionData);
        }

        public void AddMissionsPoolLst(MissionData missionData)
        {
            _missionsPool.Add(missionData);
        }

        public bool IsPlayerInited
        {
            get { return _isPlayerInited; }
        }

        public bool IsFirstOpen(string str)
        {
            return !openWindows.Contains(str);
        }

        public void AddToOpenWindows(string str)
        {
            // Appends even if the name is already present; IsFirstOpen only tests membership, so
            // repeats do not change its answer.
            openWindows.Add(str);
        }

        public void OnSerializingMethod()
        {
            // Each counter becomes its ToString form under the current culture, replacing the
            // previous string list as a whole.
            achievementCounterStrs = _achievementCounters.ConvertAll(c => c.ToString());
        }

        /// <summary>
        /// Keeps one entry per string so indexes stay aligned with the achievements; for example
        /// ["12.5", "", "abc"] becomes [12.5, 0, 0], as empty or unparseable strings turn into 0.
        /// Parsing uses the current culture, as ToString did when the strings were written.
        /// </summary>
        public void AfterDeserializedMethod()
        {
            double value = 0;
            _achievementCounters.Clear();
            foreach (string str in achievementCounterStrs)
            {
                if (string.IsNullOrEmpty(str) || !Double.TryParse(str , out value))
                {
                    _achievementCounters.Add(0);
                }
                else
                {
                    _achievementCounters.Add(value);
                }
            }
        }
        public override string ToJson()
        {
            // Encodes the dictionary from Serialize, so exactly the keys listed there appear in
            // the JSON.
            return MiniJSON.jsonEncode(Serialize());
        }

        
        public override bool FromJson(string json)
        {
            // The cast needs the JSON's top level to decode to a dictionary with string keys; the
            // method returns true once DeSerialize finishes.
            Dictionary<string, object> dic = (Dictionary<string, object>)MiniJSON.jsonDecode(json);
            DeSerialize(dic);
            return true;
        }

        /// <summary>
        /// Decodes into a fresh pooled PlayerData and then copies every public and non-public
        /// instance field of this type, except event delegates, onto this object.
        /// The temporary instance runs its own DeSerialize, so its PlayerChanged handlers and its
        /// Initialize step fire, not this object's.
        /// </summary>
        public void Update(string json, bool updateTime)
        {
            Dictionary<string, object> dic = (Dictionary<string, object>)MiniJSON.jsonDecode(json);
            PlayerData tmp = _PoolManager.Create<PlayerData>();
            tmp.DeSerialize(dic);
            // The delegate is kept across the copy loop and put back afterwards, so the subscriber
            // list is the one this object had before.
            var tmpEvent = UpdateOtherComponets;
            foreach (FieldInfo f in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                // Event backing fields are delegates, so skipping them leaves the PlayerChanged,
                // ProgressReseted and UpdateOtherComponets subscribers of this object untouched.
                if (typeof(Delegate).IsAssignableFrom(f.FieldType)) { continue; }
                // References are assigned directly, so afterwards this object and tmp share the
                // same lists, dictionaries and ObjectState instances; _isPlayerInited comes across
                // as true because tmp was just deserialized.
                f.SetValue(this, f.GetValue(tmp));
            }
            UpdateOtherComponets = tmpEvent;      

            // Only when asked, the time stamp copied from the JSON is replaced with the current
            // UTC time, before subscribers are told.
            if (updateTime)
            {
                _updateAt = DateTime.UtcNow.ToString();
            }

			if(UpdateOtherComponets != null)
			{
				UpdateOtherComponets(this, new EventArgs());
			}
        }

		public void ResetProgress()
		{
            var fs = new List<FieldInfo>();

            // Only non-public instance fields are scanned; every tagged field in this class is
            // private, so all of them are found.
            fs.AddRange(
                GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                    .Where(f => Attribute.IsDefined(f, typeof (ResetProgressAttr)))
                    .ToArray()
            );

            for (var i = 0; i < fs.Count; ++i)
            {
                var f = fs[i];
                // Inherited attributes are included, and the first match supplies the value
                // written into the field.
                var attrs = f.GetCustomAttributes(typeof(ResetProgressAttr), true);

                if (attrs == null || attrs.Length <= 0) { continue; }

                var nval = ((ResetProgressAttr)attrs[0]).initialValue;
                f.SetValue(this, nval);
            }

			// These lists are rebuilt by hand after the attribute pass, so their final contents
			// come from here whatever the attributes hold; _processImprovements ends empty, so a
			// later InitRooms falls back to ship level 1.
			_businesses = new List<string>();
			_progresses = new List<ProgressData>();
			_processImprovements = new List<int>();

		    _occupations = new List<string> {
		        string.Empty,
		        string.Empty,
		        string.Empty,
		    };

						
			_crewImprovements = new List<int>
			{
			 0, 0, 0
			};

			_cooldowns = new List<float> { 0, 0, 0 };
			_startCooldowns = new List<float> { 0, 0, 0 };

            _missionsPool = new List<MissionData>();
            // _crewList carries no ResetProgressAttr but is still put back to the default three
            // names.
            _crewList = new List<string> {"Captain", "Pilot", "Mechanic"};

			// Only the two currency fields of money are zeroed; the money object itself stays the
			// same instance.
			money.intelCurrency = 0;
			money.softCurrency =  0;

			PassedDistance = 0;

            // The lookup dictionaries built by Initialize are left as they are; ProgressReseted
            // subscribers run after every field above has been reset.
            OnProgressReset();          
		}

		/// <summary>
		/// Returns a copy of the name list, so callers cannot change the index; null, not an empty
		/// array, when no room has that state.
		/// </summary>
		public String[] GetRoomsByState(ItemState state)
		{
			if (stateRoomsByState.ContainsKey(state))
			{
				return stateRoomsByState[state].ToArray();
			}

			return null;
		}

		/// <summary>
		/// Returns the data of the first room of that type whose state is Current, in dictionary
		/// enumeration order; null when the type is unknown or none is Current.
		/// </summary>
		public RoomData GetCurrentRoomByType(string type)
		{
			if (rooms.ContainsKey(type))
			{
				Dictionary<string, RoomObject> roomObjectByType = rooms [type];
				foreach (var roomData in roomObjectByType) {
					if (roomData.Value.objectState.state == ItemState.Current) {
						return roomData.Value.data;
					}
				}
			}
			return null;
		}

		public RoomObject GetRoomObject(string type, string name)
		{
			// null unless both the type and the name are in the index.
			if (rooms.ContainsKey(type) && rooms [type].ContainsKey (name)) {
				return rooms [type] [name];
			}

			return null;
		}

		public RoomObject GetRoomObject(string name)
		{
			// Resolves the room's type from the configs by name, then looks it up in the index;
			// null when the configs do not know the name.
			var room = _configs.FindRoom(name);
			if (room != null)
			{
				return GetRoomObject(room.type, room.name);
			}
			
			return null;
		}

		public void SetRoomState(RoomData data, ItemState st)
		{
			// Changes the ObjectState shared with stateRooms, so the next Serialize saves the new
			// state; null data and unknown rooms are ignored.
			if (data != null && rooms.ContainsKey(data.type) && rooms[data.type].ContainsKey(data.name)) {
				rooms[data.type][data.name].objectState.state = st;
			}
		}

		/// <summary>
		/// Called from Initialize after InitShips; both indexes are cleared first so repeated calls
		/// start from empty and do not meet keys from a previous run.
		/// </summary>
		void InitRooms()
		{
			rooms.Clear();
			stateRoomsByState.Clear();

			// A save with no room states is seeded from the configs' upgraded rooms, with level-0
			// rooms marked Current and the rest left at the state a new ObjectState starts with.
			if (stateRooms.Count == 0) {
				foreach (var room in _configs.UpgradedRooms) {
					var objState = new ObjectState ();
					objState.name = room.name;

					if (room.level == 0) {
						objState.state = ItemState.Current;
					}

					stateRooms.Add (objState);
					if (!stateRoomsByState.ContainsKey(objState.state))
					{
						stateRoomsByState.Add(objState.state, new List<string>());
					}
					stateRoomsByState[objState.state].Add (objState.name);
				}
			}

			// Ship level is the first process improvement, or 1 when that list is empty.
			int shipLevel = 1;
			if (_processImprovements.Count > 0) {
				shipLevel = _processImprovements [0];
			}
			// Walks backwards so RemoveAt does not shift entries not yet visited; states whose
			// name the configs no longer know are dropped from the saved list.
			for (int i = stateRooms.Count - 1; i >= 0; i--) {
				var objState = stateRooms [i];

				var room = _configs.FindRoom (objState.name);
				if (room == null) {
					stateRooms.RemoveAt (i);
					continue;
				}

				if (!rooms.ContainsKey (room.type)) {
					rooms.Add (room.type, new Dictionary<string, RoomObject>());
				}
				var roomByType = rooms [room.type];

				var roomObject = new RoomObject { data = room, objectState = objState };
				// A Locked room becomes New once the ship level reaches the room's required level;
				// with shipLevel 2, a Locked room needing level 2 becomes New while one needing
				// level 3 stays Locked.
				if (shipLevel >= room.shipLevel && objState.state == ItemState.Locked) {
					objState.state = ItemState.New;
				}

				// Dictionary.Add throws if two stored states share a room name within the same
				// type.
				roomByType.Add(room.name, roomObject); 

				if (!stateRoomsByState.ContainsKey(objState.state))
				{
					stateRoomsByState.Add(objState.state, new List<string>());
				}

				stateRoomsByState[objState.state].Add(objState.name);
			}
		}

		/// <summary>
		/// A known ship moves from Locked to New and keeps any other state; an unknown ship is
		/// appended to stateShips as New and indexed under its name.
		/// </summary>
		public void AddNewShip(string name)
		{
			if (newShipsDic.ContainsKey (name))
			{
				if (newShipsDic [name].state == ItemState.Locked) {
					newShipsDic [name].state = ItemState.New;
				}
				return;
			}

			var objectState = new ObjectState (name, ItemState.New);
			stateShips.Add(objectState);
			newShipsDic.Add (name, objectState);
		}

		public ItemState GetShipStatus(string name)
		{
			// Ships missing from the index count as Locked.
			if (newShipsDic.ContainsKey (name)) {
				return newShipsDic [name].state;
			}

			return ItemState.Locked;
		}

		public void SetShipStatus(string name, ItemState state)
		{
			// A known ship gets the new state; an unknown one is added to both stateShips and the
			// index, so it is saved next time.
			if (newShipsDic.ContainsKey (name))
			{
				newShipsDic [name].state = state;
			} else {
				var objState = new ObjectState ();
				objState.name = name;
				objState.state = state;
				stateShips.Add (objState);
				newShipsDic.Add (name, objState);
			}
		}

		void InitShips()
		{
			newShipsDic.Clear();
			// With no saved ship states, the ship at index CurrentShip in the configs is added as
			// Current, so that index must lie within ShipsInfo.
			if (stateShips.Count == 0) {
				stateShips.Add(new ObjectState{name = _configs.ShipsInfo[CurrentShip].name, state = ItemState.Current});
			}

			foreach (var ship in stateShips) {
				// Dictionary.Add throws if two stored ship states share a name.
				newShipsDic.Add (ship.name, ship);
			}
		}

        protected virtual void OnProgressReset()
		{
			if (ProgressReseted != null) {
				ProgressReseted(this, HelpersUtils.EmptyEventArgs);
			}
		}


		/// <summary>
		/// DeSerialize calls this once every field has been read, so the indexes match the freshly
		/// loaded lists.
		/// </summary>
		public virtual void Initialize()
		{
			InitMissions();
			InitShips();
			InitRooms();
		}

        void InitMissions()
        {
            playerMissionsDic.Clear();
            foreach (var pMission in playerMissions)
            {
                // Dictionary.Add throws if two entries share the same typeMission.
                playerMissionsDic.Add(pMission.typeMission, pMission);
            }
        }

        public virtual Dictionary<string, object> Serialize()
		{
            // Runs first so achievementCounterStrs holds the current numeric counters before they
            // are added below.
            OnSerializingMethod();
			var dic = new Dictionary<string, object>();

			dic.Add("prevSeconds", prevSeconds);
			dic.Add("accumulatedMoney", accumulatedMoney);
			dic.Add("money", money.Serialize());

			dic.Add("vipRewardBoost", vipRewardBoost.Serialize());

			// Written as a double; DeSerialize reads it back through ParseUtils.Parse with an int
			// fallback.
			dic.Add("currentTask", (double)currentTask);
			dic.Add("taskCounter", taskCounter);

			dic.Add("achievements", _achievements.ToArray());
			dic.Add("achievementCounterStrs", achievementCounterStrs.ToArray());
			dic.Add("collectedAchievements", _collectedAchievements.ToArray());
			dic.Add("collectedMetaAchievement", collectedMetaAchievement);

			dic.Add("passedDistance", passedDistance);
			dic.Add("currentClasterIndex", currentClasterIndex);
			dic.Add("isResetAvaible", isResetAvaible);
			dic.Add("currentIndexInStarSystem", currentIndexInStarSystem);
			dic.Add("currentShip", currentShip);
           
            dic.Add("businesses", _businesses.ToArray());
            // Lists of objects go through ParseUtils.SerializeArray, while plain lists are stored
            // as arrays.
            ParseUtils.SerializeArray("progresses", dic, _progresses);
            dic.Add("processImprovements", _processImprovements.ToArray());
            

			dic.Add("crew", _crewList.ToArray()); 
			dic.Add("occupations", _occupations.ToArray()); 

            ParseUtils.SerializeArray("playerMissions", dic, playerMissions);

			dic.Add("cooldowns", _cooldowns.ToArray());
			dic.Add("startCooldowns", _startCooldowns.ToArray());			
			dic.Add("crewImprovements", _crewImprovements.ToArray());

            ParseUtils.SerializeArray("missionsPool", dic, _missionsPool);

			dic.Add("tutorialCurrentStep", _tutorialCurrentStep);
			dic.Add("tutorialPassedStartPoints", _tutorialPassedStartPoints.ToArray());
			
			dic.Add("isRandomTasks", _isRandomTasks);

			dic.Add("wasPurchase", _wasPurchase); 

			dic.Add ("leaveBanner", _leaveBanner);
			dic.Add ("FbToken", _fbToken);
			dic.Add ("FbID", _fbID);
			dic.Add("mail", _mail);
			dic.Add("password", _password);
			dic.Add ("isMailConfirm", _isMailConfirm);
			dic.Add("userName", _userName);
			dic.Add ("updateAt", _updateAt);
			dic.Add ("token", token);
			dic.Add ("gameCentrID", gameCentrID);
			dic.Add ("lastEvent", lastEvent);
			dic.Add ("lastVipRndTask", lastVipRndTask);
			dic.Add ("lastBossIndex", lastBossIndex);
			dic.Add ("lastBossColorIndex", lastBossColorIndex);
			dic.Add ("lastBossBattleLoose", lastBossBattleLoose);
			dic.Add ("statisticsID", statisticsID);
			dic.Add ("taskCharacterName", taskCharacterName);
			dic.Add ("taskDialogIndex", taskDialogIndex);
			dic.Add ("ships", _ships.ToArray());
			dic.Add ("isAuthGameCenter", isAuthGameCenter);
			ParseUtils.SerializeArray("stateShips", dic, stateShips);
			ParseUtils.SerializeArray ("stateRooms", dic, stateRooms);
			dic.Add ("sessionNumber", sessionNumber);
			dic.Add ("restartNumber", restartNumber);
			dic.Add ("installVersion", installVersion);

			dic.Add ("openWindows", openWindows.ToArray());
			dic.Add ("lastIndexSpaceEnvironment", lastIndexSpaceEnvironment);

			return dic;
		}

		public virtual void DeSerialize(Dictionary<string, object> dic)
		{
			// Every key has a fallback when missing; list keys fall back to empty lists rather
			// than the non-empty field initializers, so a save without "cooldowns" leaves
			// _cooldowns empty instead of three zeros.
			prevSeconds = ParseUtils.Parse("prevSeconds", dic, 0);
			accumulatedMoney = ParseUtils.Parse("accumulatedMoney", dic, 0.0d);

			// money and vipRewardBoost are filled in place rather than replaced, so references
			// held elsewhere stay valid.
			var moneyDic = ParseUtils.Parse ("money", dic, new Dictionary<string, object> ());
			money.DeSerialize(moneyDic);

			var rewardBoostDic = ParseUtils.Parse ("vipRewardBoost", dic, new Dictionary<string, object> ());
			vipRewardBoost.DeSerialize (rewardBoostDic);

			currentTask = ParseUtils.Parse("currentTask", dic, 0);
			taskCounter = ParseUtils.Parse("taskCounter", dic, -1d);

			_achievements = ParseUtils.ParseList("achievements", dic, new List<string>());
			achievementCounterStrs = ParseUtils.ParseList("achievementCounterStrs", dic, new List<string>());
			_collectedAchievements = ParseUtils.ParseList("collectedAchievements", dic, new List<int>());
			collectedMetaAchievement = ParseUtils.Parse("collectedMetaAchievement", dic, 0);

			passedDistance = ParseUtils.Parse("passedDistance", dic, 0.0);
			currentClasterIndex = ParseUtils.Parse("currentClasterIndex", dic, 0);
			isResetAvaible = ParseUtils.Parse("isResetAvaible", dic, false);
			currentIndexInStarSystem = ParseUtils.Parse("currentIndexInStarSystem", dic, 0);
			currentShip = ParseUtils.Parse("currentShip", dic, 0);
           
            _businesses = ParseUtils.ParseList("businesses", dic, new List<string>());
            _progresses = ParseUtils.ParseSerializeArray<ProgressData>("progresses", dic);            
            _processImprovements = ParseUtils.ParseList("processImprovements", dic, new List<int>());            
            

			_crewList = ParseUtils.ParseList ("crew", dic, new List<string>()); 
			_occupations = ParseUtils.ParseList ("occupations", dic, new List<string>());

            playerMissions = ParseUtils.ParseSerializeArray<PlayerMissionLevel>("playerMissions", dic);            
			
			_cooldowns = ParseUtils.ParseList ("cooldowns", dic, new List<float>()); 
			_startCooldowns = ParseUtils.ParseList ("startCooldowns", dic, new List<float>()); 
			_crewImprovements = ParseUtils.ParseList ("crewImprovements", dic, new List<int>()); 

            _missionsPool = ParseUtils.ParseSerializeArray<MissionData>("missionsPool", dic);
           
			_tutorialCurrentStep = ParseUtils.Parse("tutorialCurrentStep", dic, "showStartGameMessage1");
			_tutorialPassedStartPoints = ParseUtils.ParseList("tutorialPassedStartPoints", dic, new List<string>());
			
			_isRandomTasks = ParseUtils.Parse("isRandomTasks", dic, false);
			
			_wasPurchase = ParseUtils.Parse("wasPurchase", dic, false); 
			_leaveBanner = ParseUtils.Parse ("leaveBanner", dic, true);
			_fbToken = ParseUtils.Parse ("FbToken", dic, String.Empty);
			_fbID = ParseUtils.Parse ("FbID", dic, String.Empty);
			_mail = ParseUtils.Parse ("mail", dic, String.Empty);
			_password = ParseUtils.Parse ("password", dic, String.Empty);
			_isMailConfirm = ParseUtils.Parse ("isMailConfirm", dic, false);
			_userName = ParseUtils.Parse ("userName", dic, String.Empty);
			_updateAt = ParseUtils.Parse ("updateAt", dic, DateTime.Now.ToString());
			token = ParseUtils.Parse ("token", dic, String.Empty);
			gameCentrID = ParseUtils.Parse ("gameCentrID", dic, String.Empty);
			lastEvent = ParseUtils.Parse ("lastEvent", dic, -1);
			lastVipRndTask = ParseUtils.Parse ("lastVipRndTask", dic, -1);
			lastBossIndex = ParseUtils.Parse ("lastBossIndex", dic, -1);
			lastBossColorIndex = ParseUtils.Parse ("lastBossColorIndex", dic, -1);
			lastBossBattleLoose = ParseUtils.Parse ("lastBossBattleLoose", dic, false);
			statisticsID = ParseUtils.Parse ("statisticsID", dic, String.Empty);
			taskCharacterName = ParseUtils.Parse ("taskCharacterName", dic, String.Empty);
			taskDialogIndex = ParseUtils.Parse ("taskDialogIndex", dic, -1);
			_ships = ParseUtils.ParseList ("ships", dic, new List<int>());
			isAuthGameCenter = ParseUtils.Parse ("isAuthGameCenter", dic, false);
			stateShips = ParseUtils.ParseSerializeArray<ObjectState>("stateShips", dic);
			stateRooms = ParseUtils.ParseSerializeArray<ObjectState>("stateRooms", dic);
			// Falls back to 0 here, while the field initializer starts it at 1.
			sessionNumber = ParseUtils.Parse ("sessionNumber", dic, 0);
			restartNumber = ParseUtils.Parse ("restartNumber", dic, 0);
			installVersion = ParseUtils.Parse ("installVersion", dic, "0.0.0.0");
			openWindows = ParseUtils.ParseList ("openWindows", dic, new List<string>());
			lastIndexSpaceEnvironment = ParseUtils.Parse ("lastIndexSpaceEnvironment", dic, -1);
            // Must come after achievementCounterStrs is read, since it parses that list.
            AfterDeserializedMethod();

			// Runs after all lists are in place, then PlayerChanged fires; the flag is set last,
			// so on the first load PlayerChanged handlers still see IsPlayerInited as false.
			Initialize ();
			
			OnPlayerChanged ();
			_isPlayerInited = true;
		}

        protected virtual void OnPlayerChanged()
        {
            if (PlayerChanged != null)
            {
                PlayerChanged(this, HelpersUtils.EmptyEventArgs);
            }
        }

		public int GetLevelMissionLevel(string missionType)
		{
			// Unknown mission types report level 0.
			if (playerMissionsDic.ContainsKey (missionType)) {
				return playerMissionsDic [missionType].level;
			}

			return 0;
		}

		public void SetLevelMissionLevel(string missionType, int lvl)
		{
			// Unknown mission types are ignored rather than added.
			if (playerMissionsDic.ContainsKey (missionType)) {
				playerMissionsDic [missionType].level = lvl;
			}
		}

		/// <summary>
		/// Explicit interface members that forward to the Save and Load this class inherits.
		/// </summary>
		void IPlayerData.Save()
		{
			Save();
		}

		void IPlayerData.Load(Action callback)
		{
			Load(callback);
		}

		/// <summary>
		/// Zenject factory for IPlayerData; it keeps the container passed to its constructor.
		/// </summary>
		public class Factory : Factory<IPlayerData>
		{
			DiContainer _container;
			public Factory (DiContainer container)
			{
				_container = container;
			}
		}
	}
}
