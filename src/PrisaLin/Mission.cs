/*
 * A mission process that stays in its owner's list when finished. It marks itself completed on the
 * first ProcessUpdate at which its progress reaches the configured duration.
 */
namespace PrisaLin
{
    public class Mission : Process
    {
        public Mission(IProcessOwner processOwner, IModifiedInvestmentRevenue valueModifier, IModifiedMoneyByCrewMembers crewModifier, IPlayerEventsListener playerEventsListener, IPlayerData playerData, ICalculateClickRevenue calculateClickRevenue, IConfigs configs, ICalculateIndexStar calculateIndexStar) : base (
            processOwner, valueModifier, crewModifier, playerEventsListener, playerData, calculateClickRevenue, configs, calculateIndexStar)
        {
        }

        public override bool RemoveOnFinish()
        {
            return false;
        }

        public void OnFinishTotal()
        {
        }

        public override void ProcessUpdate()
        {
            // Reaching or passing Duration sets IsCompleted. Progress itself is not clamped here.
            if (Progress >= Data.Duration)
            {
                IsCompleted = true;
            }
        }
    }
}
