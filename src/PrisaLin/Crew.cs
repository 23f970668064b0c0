/*
 * Keeps the ship's list of crew members and drives it from outside events. Fixed ticks update each
 * member, and ship loading hides the members, then reloads and shows them. Player changes and save
 * requests read from or write to player data, and a started mission hides its members while a
 * completed one clears their occupation and gives them cooldowns. Members come from the pool
 * manager and are announced through CrewMemberCreated, and removals raise CrewMemberRemoved. Save
 * writes parallel arrays indexed by list position and Load reads them back by the same index, so
 * list order is what ties each member to its saved state.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Common;
using Zenject;

namespace PrisaLin
{
    public class Crew : ICrewMembersOwner, ICrewMembersVisible
    {
        /// <summary>
        /// Set by Load. Until then Save returns early, so a list that was never loaded is not
        /// written into player data.
        /// </summary>
        private bool _inited;
        /// <summary>
        /// True between BeginReset and EndReset, and Save is skipped while it is set.
        /// </summary>
        private bool _isReset;

        private readonly IConfigs _configs;
        private readonly IShip _ship;
        private readonly IGalacticGameLoop _gameLoop;
        private readonly ITalkerTextsManager _talkerTextMngr;
        private readonly IPlayerData _playerData;
        private readonly ISaveManager _saveManager;
        private readonly IProcessOwner _processOwner;
       
        private readonly IShipCameraController _cameraController;
        
        /// <summary>
        /// Members in creation and load order. A member's index here is the index Save uses in
        /// every saved array.
        /// </summary>
        private readonly List<CrewMember> _membersDbg = new List<CrewMember>();
        private readonly IPoolManager _poolManager;

        public event EventHandler<EventArgsGeneric<ICrewMember>> CrewMemberCreated;
        public event EventHandler<EventArgsGeneric<ICrewMember>> CrewMemberRemoved;

        public Crew(IShip ship, IConfigs configs, IGalacticGameLoop gameLoop, 
            ITalkerTextsManager talkerTextMngr, IPlayerData playerData, ISaveManager saveManager, IProcessOwner processOwner,
            IShipCameraController cameraController,IPoolManager poolManager
            )
        {
            _configs = configs;
            _gameLoop = gameLoop;
            _talkerTextMngr = talkerTextMngr;
                       
            _playerData = playerData;
            // Every fixed tick runs OnTick, which counts down each member's cooldown.
            _gameLoop.TickFixed += OnTick;

            _ship = ship;
            _processOwner = processOwner;
            
            _cameraController = cameraController;
            // Both zoom handlers have empty bodies here but stay virtual for subclasses.
            _cameraController.BeforeZoomLevelChanged += OnBeforeVisualStateChanged;
            _cameraController.AfterZoomLevelChanged += OnAfterVisualStateChanged;
            
            _ship.BeforeShipLoading += OnBeforeShipLoad;
            _ship.AfterShipLoaded += OnAfterShipLoad;            
            _playerData.PlayerChanged += OnPlayerChanged;

            _saveManager = saveManager;
            _saveManager.BeforeSaving += OnBeforeSaving;

            _processOwner.MissionStarted += OnMissionStarted;
            _processOwner.MissionComplete += OnMissionComplete;
            _poolManager = poolManager;
        }

        /// <summary>
        /// AsReadOnly wraps the live list without copying, so the result reflects later additions
        /// and removals.
        /// </summary>
        public ReadOnlyCollection<CrewMember> GetCrewMembers()
        {
            return _membersDbg.AsReadOnly();
        }

        public void ResetOccupationAndCoolDown()
        {
        }

        /// <summary>
        /// Unlike GetCrewMembers, this returns a snapshot: the list is copied, then members named
        /// President or Security are dropped. The loop runs backwards so RemoveAt does not shift
        /// items that have not been checked yet.
        /// </summary>
        public ReadOnlyCollection<CrewMember> GetRegulars()
        {            
            var clone = new List<CrewMember>();
            clone.AddRange(_membersDbg);

            for (int i = clone.Count - 1; i >= 0; i--)
            {
                if (clone[i].data.name == "President" || clone[i].data.name == "Security")
                {
                    clone.RemoveAt(i);
                }
            }
            return clone.AsReadOnly();
        }

        /// <summary>
        /// Uses exact string comparison. An empty businessName returns every free member, because
        /// free members hold string.Empty.
        /// </summary>
        public List<CrewMember> GetOccupied(string businessName)
        {                       
            return _membersDbg.FindAll(m => m.occupation == businessName);
        }

        /// <summary>
        /// Creates the member at improvement 0 and appends it, and returns false when the data is
        /// null. Load relies on a true result meaning the new member is the last list item.
        /// </summary>
        public bool AddMember(CrewMemberData memberData)
        {
            if (memberData == null)
            {
                Debug.LogWarning("CrewMemberData is null");
                return false;
            }

            // CrewMemberCreated has already fired and Start has already run before the member is
            // added to the list.
            var member = CreateCrewMember(memberData, 0);

            if (member == null)
            {
                Debug.LogWarning("Cannot create member with name " + memberData.name);
                return false;
            }
            _membersDbg.Add(member);
            return true;
        }

        /// <summary>
        /// Returns the first member with that name, or null. If names repeat, the later members
        /// cannot be reached here.
        /// </summary>
        public CrewMember FindMember(string memberName)
        {
            
            return _membersDbg.Find(m => m.data.name == memberName);
        }
        
        public void FireAllMembers()
        {
            Debug.LogError("//TODO FireAllMembers " + _membersDbg.Count);
        }

        /// <summary>
        /// Members with no mediator attached are skipped inside CrewMember.Hide and
        /// CrewMember.Show.
        /// </summary>
        public void HideAllMembers()
        {
            for (int i = 0; i < _membersDbg.Count; i++)
            {
                _membersDbg[i].Hide();
            }
        }

        public void ShowAllMembers()
        {
            for (int i = 0; i < _membersDbg.Count; i++)
            {
                _membersDbg[i].Show();
            }
        }

        void OnPlayerChanged(object sender, EventArgs e)
        {
            Load(_playerData);
        }

        void OnBeforeSaving(object sender, EventArgs e)
        {
            Save(_playerData);
        }

        /// <summary>
        /// The bool in the event args becomes the immediate flag of SendToBusiness.
        /// </summary>
        void OnMissionStarted(object sender, EventArgsGeneric<MissionData, bool> e)
        {
            SendToBusiness(e.SomeFirstObject, e.SomeSecondObject);
        }

        /// <summary>
        /// Clears the mission's members and gives each a random cooldown in the configured range,
        /// then saves at once so those cooldowns persist.
        /// </summary>
        void OnMissionComplete(object sender, EventArgsGeneric<MissionData> e)
        {
            FreeFromBusiness(e.SomeObject, _configs.MinMissionCooldown, _configs.MaxMissionCooldown);
            Save(_playerData);
        }

        /// <summary>
        /// Members are hidden while the ship reloads, and OnAfterShipLoad shows them again after
        /// Load has resynced the list.
        /// </summary>
        protected virtual void OnBeforeShipLoad(object sender, EventArgs e)
        {
            HideAllMembers();
        }

        protected virtual void OnAfterShipLoad(object sender, EventArgs e)
        {
            Load(_playerData);
            ShowAllMembers();
        }

        protected virtual void OnAfterVisualStateChanged(object sender, EventArgsGeneric<ZoomLevel> e)
        {
        }

        protected virtual void OnBeforeVisualStateChanged(object sender, EventArgsGeneric<ZoomLevel> e)
        {
        }

        /// <summary>
        /// Setting each cooldown to zero fires that member's OnCrewFree and OnCoolDownChanged
        /// callbacks.
        /// </summary>
        public void TutorSkipCooldownAll()
        {
            foreach (var member in _membersDbg)
            {
                member.SkipCooldown();
            }
        }
        #region Save Load

        /// <summary>
        /// Writes five arrays with one entry per member, in list order. Load later applies entry i
        /// of each array to the member matched at saved position i.
        /// </summary>
        public void Save(IPlayerData data)
        {
            if (_isReset || !_inited)
            {
                return;
            }

            data.SetCrewList(_membersDbg.ConvertAll(m => m.data.name).ToArray());
            data.SetOccupations(_membersDbg.ConvertAll(m => m.occupation).ToArray());
            data.SetCrewImprovements((_membersDbg.ConvertAll(m => m.Improvement).ToArray()));
            data.SetCooldowns(_membersDbg.ConvertAll(m => m.Cooldown).ToArray());
            data.SetStartCooldowns(_membersDbg.ConvertAll(m => m.CooldownStart).ToArray());
        }

        /// <summary>
        /// Save stays blocked from here until EndReset is called.
        /// </summary>
        public void BeginReset()
        {
            _isReset = true;
            FireAllMembers();
        }

        public void EndReset()
        {
            _isReset = false;
        }

        /// <summary>
        /// Reconciles the live list with the saved names instead of rebuilding it. First it removes
        /// members whose name is absent. Then, for each saved name, it either updates the matching
        /// live member or creates a new one from config.
        /// </summary>
        public void Load(IPlayerData data)
        {
            ReadOnlyCollection<string> crewList = data.CrewList;
            if (data != null && crewList != null)
            {
                // Runs backwards so that RemoveAt keeps the lower indices valid. Each removed
                // member raises CrewMemberRemoved.
                for (int i = _membersDbg.Count - 1; i >= 0; i--)
                {
                    CrewMember fromData = _membersDbg[i];
                    if (!crewList.Contains(fromData.data.name))
                    {
                        _membersDbg.RemoveAt(i);
                        OnCrewMemberRemoved(fromData);
                    }
                }

                for (int i = 0; i < crewList.Count; i++)
                {
                    string nameFromData = crewList[i];
                    // Counts earlier entries with the same name, so the k-th duplicate in the
                    // saved list binds to the k-th live member of that name. Example: for saved
                    // [A, B, A] at i = 2, occurrence is 1, which selects the second live A; if
                    // only one A exists, a new A is created.
                    int occurrence = 0;
                    for (int j = 0; j < i; j++)
                    {
                        if (crewList[j] == nameFromData) occurrence++;
                    }
                    List<CrewMember> sameName = _membersDbg.FindAll(m => m.data.name == nameFromData);
                    CrewMember member = occurrence < sameName.Count ? sameName[occurrence] : null;
                    if (member == null)
                    {
                        // When config gives null for this name, AddMember logs a warning and
                        // returns false, and this saved entry is skipped.
                        CrewMemberData memberData = _configs.FindRegulars(nameFromData);
                        
                        if (AddMember(memberData))
                        {
                            // AddMember appends, so the member just created is the last item.
                            CrewMember crewMember = _membersDbg[_membersDbg.Count - 1];
                            UpdateMember(crewMember, i, data);
                        }
                    }
                    else
                    {
                        UpdateMember(member, i, data);
                    }
                }
            }
            // Set after Load has run, which allows Save to write from now on.
            _inited = true;
        }

        /// <summary>
        /// Applies saved entry index to the member. Past the end of the saved arrays it uses
        /// defaults: cooldown 0, start 0, empty occupation and improvement 0. Setting Cooldown
        /// fires the member's busy or free callbacks, and UpdateUpgrade pushes the improvement
        /// level to the visual.
        /// </summary>
        private void UpdateMember(CrewMember member, int index, IPlayerData data)
        {
            member.Cooldown = index < data.Occupations.Count ? data.Cooldowns[index] : 0;
            member.CooldownStart = index < data.Occupations.Count ? data.StartCooldowns[index] : 0;
            member.occupation = index < data.Occupations.Count  ? data.Occupations[index] : string.Empty;
            member.Improvement = index < data.CrewImprovements.Count ? data.CrewImprovements[index] : 0;
            member.UpdateUpgrade();
        }
        #endregion
        #region Update
        protected virtual void OnTick(object sender, EventArgs e)
        {
            for (int i = 0; i < _membersDbg.Count; i++)
            {
                _membersDbg[i].Update();
            }
        }

        public int GetNumber(string memberName)
        {
            // Counts every member with that name, so duplicates are included.
            return _membersDbg.FindAll(m => m.data.name == memberName).Count;
        }

        /// <summary>
        /// Gives the same count as GetOccupied(businessName).Count without building a list.
        /// </summary>
        public int GetOccupiedCount(string businessName)
        {
            int counter = 0;
            for (int i = 0; i < _membersDbg.Count; i++)
            {
                if(_membersDbg[i].occupation == businessName) counter++;
            }
            return counter;
        }       

        /// <summary>
        /// Frees every member assigned to oldBusiness. Only data whose runtime type is exactly
        /// MissionData gives a cooldown: a random float in [min, max], adjusted per member, which
        /// is also stored as CooldownStart.
        /// </summary>
        public void FreeFromBusiness(BusinessData oldBusiness, float minCooldown, float maxCooldown)
        {
            for (int i = 0; i < _membersDbg.Count; i++)
            {
                if (_membersDbg[i].occupation == oldBusiness.name)
                {
                    _membersDbg[i].occupation = string.Empty;
                    if (oldBusiness.GetType() == typeof (MissionData))
                    {
                        _membersDbg[i].Cooldown = ModifierUtils.GetModifiedCooldown(UnityEngine.Random.Range(minCooldown, maxCooldown), _membersDbg[i]);
                        _membersDbg[i].CooldownStart = _membersDbg[i].Cooldown;
                    }
                }
            }
        }

        /// <summary>
        /// Hides each member whose occupation matches the business name.
        /// </summary>
        public void SendToBusiness(BusinessData business, bool immediate)
        {            
            for (int i = 0; i < _membersDbg.Count; i++)
            {
                if (_membersDbg[i].occupation == business.name)
                {                   
                    if(immediate) _membersDbg[i].Hide(); else _membersDbg[i].Hide();                                        
                }
            }
        }

        /// <summary>
        /// Reassigns only the first member matching both name and old business, so with duplicate
        /// names one call moves one member. With no match nothing changes. Pass string.Empty as the
        /// old business to assign a free member.
        /// </summary>
        public void SetOccupation(string memberName, string oldBusinessName, string newBusinessName)
        {
            for (int i = 0; i < _membersDbg.Count; i++)
            {
                if (_membersDbg[i].occupation == oldBusinessName && _membersDbg[i].data.name == memberName)
                {
                    _membersDbg[i].occupation = newBusinessName;
                    return;
                }
            }
        }

        #endregion
        #region VIP

        /// <summary>
        /// Adds the VIP data through AddMember, the same path as any other member.
        /// </summary>
        public void AddVIP(VIPMemberData vipData, Func<bool> doCompleteVisit, Action onFinish)
        {
            var added = AddMember(vipData);
        }

        private void AddGuard(CrewMember vip)
        {
            Debug.LogError("//TODO AddGuard >>>>>>>>>>>");
        }

        #endregion

        #region All About Crew

        /// <summary>
        /// Takes an instance from the pool manager and sets improvement and data. It raises
        /// CrewMemberCreated, then calls Start. Subscribers therefore see the member before Start
        /// runs and before it is in the list.
        /// </summary>
        private CrewMember CreateCrewMember(CrewMemberData memberData, int improvement)
        {                        
            var crew = _poolManager.Create<CrewMember>();            
            crew.Improvement = improvement;
            crew.data = memberData;
            OnCrewMemberCreated(crew);
            crew.Start();
            return crew;
        }

        public void FireMember(CrewMemberData memberData)
        {
            // Matches with == on the data object, not by name.
            CrewMember member = _membersDbg.Find(m => m.data == memberData);

            if (member == null)
            {
                Debug.LogWarning("No member with name " + memberData.name + " in crew");
                return;
            }

            FireMember(member);           
        }

        /// <summary>
        /// Ignores null. Otherwise it removes the member from the list, destroys its visual through
        /// Remove, and then raises CrewMemberRemoved.
        /// </summary>
        public void FireMember(ICrewMember member)
        {
            if (member == null)
            {
                return;
            }
            _membersDbg.Remove((CrewMember)member);
            member.Remove();
            OnCrewMemberRemoved(member);
        }

        protected virtual void OnCrewMemberCreated(ICrewMember member)
        {
            // The delegate is copied to a local so that a handler unsubscribing between the null
            // check and the call cannot lead to a null invocation.
            var handler = CrewMemberCreated;
            if (handler != null) handler(this, new EventArgsGeneric<ICrewMember>(member));
        }

        protected virtual void OnCrewMemberRemoved(ICrewMember member)
        {
            var handler = CrewMemberRemoved;
            if (handler != null) handler(this, new EventArgsGeneric<ICrewMember>(member));
        }


        #endregion
    }    

}
