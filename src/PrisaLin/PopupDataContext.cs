/*
 * Property bag handed to popups. It carries shared game services (wallet, configs, ship, missions,
 * crew, timers, store, saving, backend and more) together with values and callbacks for one
 * particular popup. Every property is a plain auto-property with no default, so anything the
 * caller does not set stays at its default, null for the reference types and false for Enemy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


namespace PrisaLin
{
    public class PopupDataContext
    {
        public IPlayerEventsListener PlayerEventsListener { get; set; }

        public IPlayerWallet PlayerMoney { get; set; }

        public IProcessOwner ProcessOwner { get; set; }

        public IConfigs Configs { get; set; }

        public ITravelling Travelling { get; set; }

        public IShip Ship { get; set; }

        public IPlayerData PlayerData { get; set; }

        public IUpgadesOwner Upgrade { get; set; }

        public IMissionsPool MissionsPool { get; set; }

        public ICrewMembersOwner CrewOwner { get; set; }

        public ITimersManager TimerManager { get; set; }

        public IAchievements Achievements { get; set; }

        public IIAPStore IapStore { get; set; }

        public IStatisticsManager StatisticsManager { get; set; }

        public IModifiedMoneyByCrewMembers ModifiedMoneyByCrewMembers { get; set; }



        /// <summary>
        /// From here on, the properties describe the content and actions of a single popup rather
        /// than shared services.
        /// </summary>
        public string Title { get; set; }

        public bool Enemy { get; set; }

        public string SpriteName { get; set; }

        public string ButtonText { get; set; }

        public BoostData Reward { get; set; }

        public Action ReloadAction { get; set; }

        public Action CloseAction { get; set; }

        public Action OpenTeamAction { get; set; }

        /// <summary>
        /// Typed as IAchievements like the Achievements property above, but it is a separate slot
        /// that callers set on their own.
        /// </summary>
        public IAchievements TasksOwner { get; set; }

        public List<PayProcessData> Processes { get; set; }

        public List<RegularMemberData> Regulars { get; set; }

        /// <summary>
        /// Callback that receives a BusinessListStorePopup.
        /// </summary>
        public Action<BusinessListStorePopup> PostAction { get; set; }

        /// <summary>
        /// Selection callbacks in two forms, one taking a bool and one an int.
        /// </summary>
        public Action<bool> SelectAction { get; set; }

        public Action<int> SelectActionInt { get; set; }

        public List<string> ButtonTexts { get; set; }

        /// <summary>
        /// Same window manager interface that BaseEditor.SetDependencies accepts.
        /// </summary>
        public IWindowsManager PopupsManager { get; set; }

        public Action ResetGame { get; set; }

        /// <summary>
        /// Success and cancel callbacks are separate properties; a popup invokes whichever applies,
        /// and unset ones remain null.
        /// </summary>
        public Action ActionSuccess { get; set; }

        public Action ActionCancel { get; set; }

        public Dictionary<string, object> Friends { get; set; }

        public MissionData MissionData { get; set; }

        public MoneyData MoneyData { get; set; }

        public Action CommandCallBack { get; set; }

        public IClickScreenHandler ClickHandler { get; set; }

        public ICalculateClickRevenue CalculateClickRevenue { get; set; }

        public ICalculateRevenuePerTime CalculateRevenuePerTime { get; set; }

        public ITutorial Tutorial { get; set; }

        public ISkipMission SkipMission { get; set; }

        public Common.ICommandProcessor Commands { get; set; }

        public ISaveManager SaveManager { get; set; }

        public IFacebookController FacebookController { get; set; }

        public IBackendService BackendService { get; set; }

        public ISpaceMapMediator SpaceMapMediator { get; set; }

        public Common.IResourcesManager ResourcesManager { get; set; }

        public ICalculateIndexStar CalculateIndexStar { get; set; }

        public Common.IBuildConfig BuildConfig { get; set; }
    }
}
