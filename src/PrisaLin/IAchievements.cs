// Service contract: achievement tasks, their counters and rewards (Achievements).
using System.Collections.Generic;

namespace PrisaLin
{
    public interface IAchievements
    {
        List<Task> GetTasks();

        /// <summary>
        /// Returns a double while GetTaskRewardCollected returns an int, so a task's counter and
        /// its collected rewards are separate values.
        /// </summary>
        double GetTaskCounter(Task task);

        int GetTaskRewardCollected(Task task);

        bool WasRewardCollected(Task task);

        void CollectTask(Task task);

        MoneyData GetReward(Task task);

        int GetCompleteTasks();

        /// <summary>
        /// Meta rewards are identified by an int index rather than a Task; CollectMetaReward takes
        /// the same index.
        /// </summary>
        bool WasMetaRewardCollected(int i);

        void CollectMetaReward(int i);

        void Save(IPlayerData playerData);

        void SetDependencies(IPlayerWallet playerWallet);
    }
}
