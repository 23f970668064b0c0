// Debug cheat keys applied by Cheats.Apply.
namespace PrisaLin
{
    /// <summary>
    /// Values take default numbers 0 to 16 in declaration order, so inserting or reordering members
    /// changes the number of each member after it.
    /// </summary>
    public enum CheatAction
    {
        AddSoftCurrency,
        AddHardCurrency,
        AddPrestigeCurrency,
        AddIntelCurrency,
        AddTicks,
        ResetSave,
        CleanSave,
        StopTutorial,
        RestartTutorial,
        LeaveBanner,
        AutoClick,
        AddBoost,
        ResetProgress,
        ShowSingle,
        RedAlert,
        Enemy,
        Achievement,
    }
}
