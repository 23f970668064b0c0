/*
 * Tracks the player's multi-level achievement tasks: each task's counter is compared against its
 * ascending threshold list to get a level, and the player separately claims one reward per level
 * reached. Load rebuilds the tasks from the configured task list and the saved names, counters and
 * claimed counts. Save writes them back in the same task order, driven by the save manager's
 * BeforeSaving and the player data's PlayerChanged events. Incoming player events are routed
 * through a dictionary keyed by event type, and level-ups are reported to GameCentrHandler as
 * percentages. The wallet must be supplied through SetDependencies before any reward is collected.
 */
namespace PrisaLin
{
    using System;
    using System.Collections.Generic;
    using Zenject;

    public class Achievements : IAchievements
    {
        private readonly IConfigs _configs;
        private readonly IPlayerData _playerData;
        private readonly ISaveManager _saveManager;
        private readonly IPlayerEventsListener _playerEventListener;
        private IPlayerWallet _playerWallet;

        /// <summary>
        /// Tasks in configured order; the index of each task also indexes its claimed-level count
        /// in _collectedAchievements.
        /// </summary>
        private List<Task> _tasks = new List<Task>();
        /// <summary>
        /// One task per event type, so two configured tasks with the same event name make Load's
        /// Add throw.
        /// </summary>
        private Dictionary<TypeOfPlayerEvent, Task> taskDic = new Dictionary<TypeOfPlayerEvent, Task>();

        private List<int> _collectedAchievements = new List<int>();
        /// <summary>
        /// Number of meta rewards claimed so far; at -1, WasMetaRewardCollected is false for every
        /// index from 0 up.
        /// </summary>
        private int _collectedMetaAchievement = -1;

        [Inject]
        public Achievements(IConfigs configs, IPlayerData playerData, ISaveManager saveManager, IPlayerEventsListener playerEventListener)
        {
            _configs = configs;
            _playerData = playerData;
            _playerData.PlayerChanged += OnPlayerChanged;

            _saveManager = saveManager;
            _saveManager.BeforeSaving += OnBeforeSaving;

            _playerEventListener = playerEventListener;
            _playerEventListener.PlayerEvent += PlayerEvent;
        }

        public List<Task> GetTasks()
        {
            return _tasks;
        }

        public Task GetTask(TypeOfPlayerEvent evnt)
        {
            // Returns null when no loaded task listens to this event type.
            if (taskDic.ContainsKey(evnt))
            {
                return taskDic[evnt];
            }
            else
            {
                return null;
            }
        }

        public void Save(IPlayerData playerData)
        {
            // The arrays are emptied first so the Add calls below rebuild them from scratch,
            // keeping the saved order equal to the _tasks order that Load relies on.
            playerData.SetAchievements(new string[] { });
            playerData.SetAchievementCounters(new double[] { });
            playerData.SetCollectedAchievements(new int[] { });

            for (var i = 0; i < _tasks.Count; i++)
            {
                playerData.AddAchievement(_tasks[i].data.name);
                playerData.AddAchievementCounter(_tasks[i].Counter);
                // A claimed count is written only while the collected list is long enough; after
                // Load both lists have the same length.
                if (i < _collectedAchievements.Count)
                {
                    playerData.AddCollectedAchievement(_collectedAchievements[i]);
                }
            }

            playerData.CollectedMetaAchievement = _collectedMetaAchievement;
        }

        public void Load(IPlayerData data)
        {
            _tasks.Clear();
            taskDic.Clear();
            _collectedAchievements.Clear();

            _collectedMetaAchievement = data.CollectedMetaAchievement;

            List<TaskData> achievementTasks = _configs.AchievementTasks;
            for (var i = 0; i < achievementTasks.Count; i++)
            {
                // Saved data is matched by task name, so reordering the config keeps progress; a
                // name missing from the save gives index -1, which starts the task at counter 0
                // and 0 claimed.
                var index = data.Achievements.IndexOf(achievementTasks[i].name);
                var counter = (index > -1 && index < data.AchievementCounters.Count) ? data.AchievementCounters[index] : 0;
                var collectedAchievement = (index > -1 && index < data.CollectedAchievements.Count) ? data.CollectedAchievements[index] : 0;

                _collectedAchievements.Add(collectedAchievement);

                // The collected count picks the threshold of the next unclaimed level; with 2
                // claimed and counts [10,50,100], count1 becomes 100.
                if (collectedAchievement < achievementTasks[i].counts.Count)
                {
                    achievementTasks[i].count1 = achievementTasks[i].counts[collectedAchievement];
                }
                else
                {
                    // With every level claimed, the last threshold is kept as the target.
                    achievementTasks[i].count1 = achievementTasks[i].counts[achievementTasks[i].counts.Count - 1];
                }

                Task task = new Task() { data = achievementTasks[i], Counter = counter };
                _tasks.Add(task);
                // Enum.Parse throws if a configured event name is not a TypeOfPlayerEvent member.
                var ev = (TypeOfPlayerEvent)Enum.Parse(typeof(TypeOfPlayerEvent), task.data.eventName);
                taskDic.Add(ev, task);

                // Reports the loaded progress right away, so the game service matches the saved
                // state.
                SendAchievement(task);
            }
        }

        public int GetTaskRewardCollected(Task task)
        {
            // Tasks are found by reference, so a task from before the last Load or Reset yields 0
            // here.
            var index = _tasks.IndexOf(task);
            if (index < 0 || index >= _collectedAchievements.Count)
            {
                return 0;
            }
            return _collectedAchievements[index];
        }

        public double GetTaskCounter(Task task)
        {
            var lv = GetTaskLevel(task);
            var collectedLevel = GetTaskRewardCollected(task);

            // Takes the lower of the level reached and the levels claimed; for example, level 2
            // with 1 claimed and counts [10,50,100] returns counts[1] = 50.
            var realLv = (lv <= collectedLevel) ? lv : collectedLevel;

            if (realLv < task.data.counts.Count)
            {
                return task.data.counts[realLv];
            }
            else
            {
                return task.data.counts[task.data.counts.Count - 1];
            }
        }

        public int GetCompleteTasks()
        {
            var sum = 0;

            // Sums the claimed levels of all tasks, so a task with three claimed levels counts as
            // 3.
            _collectedAchievements.ForEach(s => sum += s);

            return sum;
        }

        public void PlayerEvent(object sender, EventArgsGeneric<TypeOfPlayerEvent, double> e)
        {
            if (taskDic.ContainsKey(e.SomeFirstObject))
            {
                var task = taskDic[e.SomeFirstObject];

                if (task != null)
                {
                    // Levels are compared before and after the task handles the event, so the game
                    // service is called only when a threshold is crossed.
                    int prevLevel = GetTaskLevel(task);
                    task.PlayerEvent(e.SomeFirstObject, e.SomeSecondObject);
                    int newLevel = GetTaskLevel(task);

                    if (newLevel > prevLevel)
                        SendAchievement(task);
                }
            }
        }

        public void SendAchievement(Task task)
        {
            int taskLevel = GetTaskLevel(task);
            int taskLevelMax = GetTaskLevelMax(task);
            if (taskLevel == taskLevelMax)
            {
                // A fully finished task is sent as exactly 100; otherwise, level 1 of 3 sends
                // 33.33.
                GameCentrHandler.SendAchievement(task.data.name, 100d);
            }
            else
            {
                GameCentrHandler.SendAchievement(task.data.name, taskLevel * 100f / taskLevelMax);
            }
        }

        public bool WasRewardCollected(Task task)
        {
            int lv = GetTaskLevel(task);

            // True once the claimed count has caught up with the level reached.
            return lv <= GetTaskRewardCollected(task);
        }

        public void CollectTask(Task task)
        {
            // Ignores tasks that are not complete, tasks not in _tasks, and tasks with every level
            // already claimed.
            if (!task.IsComplete())
                return;

            var index = _tasks.IndexOf(task);
            if (index == -1)
            {
                return;
            }
            var lv = _collectedAchievements[index];
            if (lv >= task.data.counts.Count)
            {
                return;
            }

            // The reward is taken before the increment, so the multiplier matches the level being
            // claimed now.
            _playerWallet.Add(GetReward(task), true);

            _collectedAchievements[index]++;

            lv = _collectedAchievements[index];
            if (lv < task.data.counts.Count)
            {
                // Advances the task's target to the next threshold; after the final claim the
                // target is left as it was.
                task.data.count1 = task.data.counts[lv];
            }

            // Persists the claim immediately, which runs OnBeforeSaving and with it Save.
            _saveManager.Save(false, false);
        }

        public MoneyData GetReward(Task task)
        {
            var index = _tasks.IndexOf(task);

            if (index < 0 || _collectedAchievements.Count <= index)
            {
                return new MoneyData();
            }

            // The multiplier is the level about to be claimed; with 2 already claimed and a soft
            // reward of 100, the result is 300.
            var crrLv = _collectedAchievements[index] + 1;

            return new MoneyData() { softCurrency = task.data.reward.softCurrency * crrLv, hardCurrency = task.data.reward.hardCurrency * crrLv };
        }

        public bool WasMetaRewardCollected(int i)
        {
            return (_collectedMetaAchievement > i);
        }

        public void CollectMetaReward(int i)
        {
            // Sets the claimed count to i + 1 without checking order, so claiming index 3 also
            // marks indexes 0 to 2 as collected.
            _collectedMetaAchievement = i + 1;
            _playerWallet.Add(_configs.MetaAchievementTasks[i].reward, true);
        }

        public void Reset()
        {
            // Clears the tasks and their lookup but keeps the claimed counts until the next Load.
            _tasks.Clear();
            taskDic.Clear();
        }

        private void OnPlayerChanged(object sender, EventArgs e)
        {
            Load(_playerData);
        }

        private void OnBeforeSaving(object sender, EventArgs e)
        {
            Save(_playerData);
        }

        private int GetTaskLevel(Task task)
        {
            // Starts at the full count, so a counter at or above every threshold yields the
            // maximum level.
            int level = task.data.counts.Count;
            for (int i = 0; i < task.data.counts.Count; i++)
            {
                // The first threshold not yet reached is the level; with counts [10,50,100], a
                // counter of 60 gives 2 and a counter of 150 gives 3.
                if (task.Counter < task.data.counts[i])
                {
                    level = i;
                    break;
                }
            }

            return level;
        }

        public void SetDependencies(IPlayerWallet playerWallet)
        {
            _playerWallet = playerWallet;
        }

        private int GetTaskLevelMax(Task task)
        {
            return task.data.counts.Count;
        }
    }
}
