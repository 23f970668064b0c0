// Service contract: the boss battle and its progress events (BossBattle).
using System;

namespace PrisaLin
{
    public interface IBossBattle
    {
        event EventHandler<EventArgsGeneric<string, string>> BeforeBossBattleEvent;
        event EventHandler BeforeBossBattleDialog;
        event EventHandler Start;
        /// <summary>
        /// Finish carries a bool and a string and BattleProgressChanged carries two doubles, while
        /// each of the two revenue events carries one double.
        /// </summary>
        event EventHandler<EventArgsGeneric<bool, string>> Finish;
        event EventHandler<EventArgsGeneric<double>> PlayerRevenueChanged;
        event EventHandler<EventArgsGeneric<double>> BossRevenueChanged;
        event EventHandler<EventArgsGeneric<double, double>> BattleProgressChanged;

        bool IsCombat { get; }

        /// <summary>
        /// battleDone is optional and defaults to null, but cause must always be given.
        /// </summary>
        void StartBossBattle(string cause, Action battleDone = null);
    }
}
