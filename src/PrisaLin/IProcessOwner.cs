/*
 * Owner of running processes. It adds them from ProcessData, including from a save, looks them up,
 * tracks the active mission, and calculates revenue per second and the amounts tied to a progress
 * reset. Money goes out as events rather than return values: AddMoney carries MoneyData with a
 * HowToAddMoney mode, AddMoneyFromInvestment carries MoneyData, and InvestmentRevenue and
 * OfflineRevenue carry doubles. MissionStarted and MissionComplete carry MissionData.
 * SetDependencies supplies the crew, click and investment revenue calculators.
 */
using System;

namespace PrisaLin
{
    public interface IProcessOwner
    {
        #region Events

        event EventHandler<EventArgsGeneric<IProcess>> AddProcessEvent;

        event EventHandler<EventArgsGeneric<IProcess>> RemoveProcessEvent;

        event EventHandler AddBoostAdvertisement;

        event EventHandler RemoveBoostAdvertisement;

        event EventHandler<EventArgsGeneric<double>> InvestmentRevenue;

        event EventHandler<EventArgsGeneric<double>> OfflineRevenue;

        event EventHandler<EventArgsGeneric<MoneyData, HowToAddMoney>> AddMoney;

        event EventHandler<EventArgsGeneric<MoneyData>> AddMoneyFromInvestment;

        event EventHandler<EventArgsGeneric<MissionData, bool>> MissionStarted;

        event EventHandler<EventArgsGeneric<MissionData>> MissionComplete;

		event EventHandler<EventArgsGeneric<MoneyData>> ClickScreen;
        #endregion



        

        int ShipImprovementLevel { get; }

        bool IsActiveBoostWarpSpeed { get; }

        bool IsActiveBoostAdvertisement { get; }

        void Reset();



        float GetProcessProgress(ProcessData proc);

        IProcess AddProcess(ProcessData data, bool fromSave = false);

        IProcess GetProcess(ProcessData data);

        bool IsUnlocked(ProcessData data);

        bool IsUnlockedInvestment(ProcessData data);

        float GetMissionProgress();
        IProcess GetActiveMission();

        IInvestmentPriceCache GetPriceCache();

		void LoadAccumulatedMoney();

		double CalculateRevenuePerSecond();

        /// <summary>
        /// The reset amount splits into a total revenue and three double parts for the current
        /// system, the level and the ship; only GetResetCurrSystem also takes IConfigs.
        /// </summary>
        MoneyData GetRevenuForResetProgress(IPlayerData data, ResetGameData resetData);

        double GetResetCurrSystem(IPlayerData data, ResetGameData resetData, IConfigs configs);

        double GetResetLevel(IPlayerData data, ResetGameData resetData);

        double GetResetShip(IPlayerData data, ResetGameData resetData);

        double BannerCoef();
        void SetDependencies(IModifiedMoneyByCrewMembers crewModifier, ICalculateClickRevenue calculateClickRevenue, IModifiedInvestmentRevenue revenueModifier);

        /// <summary>
        /// Takes the concrete Process class rather than IProcess.
        /// </summary>
        void Complete(Process process);

        int GetCountUnlockedInvestment();
        int GetInvestmentsCount();

        void ResetActiveMission();
    }
}
