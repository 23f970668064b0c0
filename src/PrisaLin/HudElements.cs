// HUD children looked up by name: each value's name is the name of a child object of the HUD (HUD.Awake).
namespace PrisaLin
{
    public enum HudElements
    {
        FlyInfoText,
        ShipTravelingProgress,
        bossbattleTime,
        CallBoss,
        StarMap,
        SettingsButton,
        AdMsgButton,
        AccButton,
    }
}
