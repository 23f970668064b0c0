/*
 * Action and state enums for binders and the window manager. Every one begins with Undefined at 0,
 * so a default or unset value maps to no real member. Members are numbered implicitly, so
 * inserting one shifts every later value.
 */
namespace PrisaLin
{
    public enum LogicAtomAchievement
    {
        Undefined,
        Close,
    }

    public enum LogicAtomEnumActiveMission
    {
        Undefined,
        SkipTime,
        Claim,
    }

    public enum LogicAtomEnumAdButton
    {
        Undefined,
        AdButton,
    }

    public enum LogicAtomEnumConfirm
    {
        Undefined,
        ButtonShowDouble,
        ButtonCancel,
    }

    public enum LogicAtomEnumDoublePopup
    {
        Undefined,
        Button,
    }

    public enum LogicAtomEnumMenuPanel
    {
        Undefined,
        OpenInvestment,
        OpenShip,
        OpenMission,
        OpenTeam,
        OpenStore,
        Zoom,
        StartTask,
    }

    public enum LogicAtomEnumMessagePopup
    {
        Undefined,
        Button,
    }

    public enum LogicAtomEnumMissionItem
    {
        Undefined,
        StartMissionButton,
        ExpandMissionPanel,
        NextCrew,
        PrevCrew,
        ExpandMissionPanelBtnDown,
        ExpandMissionPanelBtnUp,
        ExpandMissionPanelRegion,
        ScrollCrewChanged,
        CrewBusy,
    }

    /// <summary>
    /// With Undefined at 0, Button_1 to Button_3 carry the values 1 to 3.
    /// </summary>
    public enum LogicAtomEnumRedAlert
    {
        Undefined,
        Button_1,
        Button_2,
        Button_3,
    }

    public enum LogicAtomEnumSettingsPopup
    {
        Undefined,
        RateUs,
        Sound,
        Music,
        Notifications,
        AchieveMents,
        LeaderBoard,
        Profile,
        Facebook,
        Close,
    }

    /// <summary>
    /// Only buy and use, ordered UseRoom 1 to BuyShip 4, while LogicAtomShipPopup numbers them
    /// BuyShip 5 to UseRoom 8, so values do not carry over between the two types.
    /// </summary>
    public enum LogicAtomEnumShipPopup
    {
        Undefined,
        UseRoom,
        UseShip,
        BuyRoom,
        BuyShip,
    }

    public enum LogicAtomEnumSpaceMap
    {
        Undefined,
        CloseButton,
    }

    public enum LogicAtomEnumStoreItem
    {
        Undefined,
        BuyBoost,
        BuyIAP,
    }

    /// <summary>
    /// AdButton is 2 here but 1 in LogicAtomEnumAdButton; they are separate types.
    /// </summary>
    public enum LogicAtomHUD
    {
        Undefined,
        MapButton,
        AdButton,
        CallBossButton,
        AccButton,
        SettingsButton,
        OpenMarket,
    }

    public enum LogicAtomShipPopup
    {
        Undefined,
        ShipNext,
        ShipPrev,
        RoomNext,
        RoomPrev,
        BuyShip,
        BuyRoom,
        UseShip,
        UseRoom,
    }

    public enum LogicAtomTeamPopup
    {
        Undefined,
        Restart,
    }

    /// <summary>
    /// Window types passed to IWindowsManager.CreateWindow and carried by its BeforeOpenWindow
    /// event; TutorialHint is 1.
    /// </summary>
    public enum LogicAtomWindow
    {
        Undefined,
        TutorialHint,
        ShipPopup,
        ProfilePopup,
        MissionsListPopup,
        MissionActivePopup,
        MessagePopupRed,
        SpaceMap,
        MailPopup,
        LootPopup,
        FacebookFriendsPopup,
        ConfirmPopupSingle,
        ConfirmPopupDouble,
        ChoicePopup,
        BusinessTeamListPopup,
        BusinessListStorePopup,
        BusinessListInvestmentsPopup,
        BossCombatFail,
        AdvertisementsPopupSingle,
        AdvertisementsPopupDouble,
        AchievementsListPopup,
        BubbleEnemy,
        BubbleVip,
        Hud,
        Menu,
        MessagePopupGreen,
        Settings,
    }

    /// <summary>
    /// Crew states; unlike the button enums above, these describe what a crew member is doing.
    /// </summary>
    public enum LogicCrewState
    {
        Undefined,
        Idle,
        Walk,
        Work,
        Removed,
        VipInspect,
    }

    /// <summary>
    /// Logic unit triggers: tick, screen click and travelling.
    /// </summary>
    public enum LogicUnitEnum
    {
        Undefined,
        Tick,
        ClickScreen,
        Travelling,
    }
}
