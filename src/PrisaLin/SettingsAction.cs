/*
 * Settings actions from Undefined; Advertisement has no counterpart in LogicAtomEnumSettingsPopup.
 */
namespace PrisaLin
{
    public enum SettingsAction
    {
        Undefined,
        Sound,
        Music,
        Notification,
        Achievement,
        Leaderboard,
        Profile,
        RateUs,
        Facebook,
        Advertisement,
    }
}
