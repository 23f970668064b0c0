/*
 * One timed revenue process. It advances by time, completes, pays revenue, and can be skipped,
 * accelerated or removed on finish. ProgressEvent, RevenueAction, ProcessCompleted and
 * RemoveAction report its steps. improvement, IsCompleted, Progress, Data and StartedAt are all
 * settable from outside.
 */
using System;

namespace PrisaLin
{
    public interface IProcess
    {
        event EventHandler ProcessCompleted;

        event EventHandler<EventArgsGeneric<float>> ProgressEvent;

        event EventHandler<EventArgsGeneric<MoneyData>> RevenueAction;

        event EventHandler<EventArgsGeneric<ProcessData>> RemoveAction;

        int improvement { get; set; }
        bool IsCompleted { get; set; }

        float Elasped { get; }

        MoneyData GetRevenue(bool ignoreBoosts = false);

        /// <summary>
        /// Overload with an explicit improvement level and a bannerCoeff that defaults to 1.
        /// </summary>
        MoneyData GetRevenue(int impruv, bool ignoreBoosts = false, double bannerCoeff = 1);

        double GetRevenueTillTime(int sec);

        void CollectReward(MoneyData rev);

        void OnFinishTotal();

        bool RemoveOnFinish();

        void OnStart();

        void Skip();

        void Accelerate(float time);

        void UpdateProcess(float time);

        void GetReward();
        #region Process properities
        float Progress { get; set; }
        float Duration { get; }

        ProcessData Data { get; set; }
        int StartedAt { get;  set; }
        #endregion

        #region Cost
        /// <summary>
        /// Returns the improve price for a given index as MoneyData.
        /// </summary>
        MoneyData GetImprovePrice(int idx);
        #endregion



        void Update(float someObject);
    }
}
