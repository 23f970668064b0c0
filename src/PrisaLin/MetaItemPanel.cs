/*
 * One row in a meta-task list, filled by Init with the owner's total of completed tasks against a
 * target. The row shows a progress label and fill, shows the reward while it is still to be
 * collected, and lights the shining once the target is met. It enables the claim button only when
 * the target is met and reward i has not been collected. The click handler hides the button,
 * collects reward i and calls reloadAction.
 */
namespace PrisaLin
{
    using UnityEngine;
    using UnityEngine.UI;

    public class MetaItemPanel : MonoBehaviour
    {
        public Image image;
        
        public Image progressBack;

        public Image progressFilling;

        public Image shining;

        public Text progress;

        public CurrencyPanel reward;

        public Button button;

        public void Init(int i, TaskData taskData, IAchievements tasksOwner, System.Action reloadAction)
        {
            int completeTasks = tasksOwner.GetCompleteTasks();

            this.progress.text = completeTasks + @"\" + taskData.count1;
            // The division is done in integers before the cast, so with a target of 5, 3 done
            // gives 0 and 5 done gives 1; a count1 of 0 throws.
            this.progressFilling.fillAmount = (float)(completeTasks / taskData.count1);

            bool isDone = completeTasks >= taskData.count1;
            bool isItemCollected = tasksOwner.WasMetaRewardCollected(i);

            // The reward is left as it was only when the target is met and the reward has been
            // collected; otherwise it is shown.
            MoneyData money = isDone && isItemCollected ? null : taskData.reward;

            if (money != null)
            {
                this.reward.SetMoney(money);
            }

            this.button.gameObject.SetActive(isDone && !isItemCollected);
            this.shining.gameObject.SetActive(isDone);

            // Clearing the listeners first keeps a reused row from running several claim handlers
            // on one click.
            this.button.onClick.RemoveAllListeners();
            this.button.onClick.AddListener(() =>
            {
                // The button is hidden before the collect call, so a second click cannot reach it.
                this.button.gameObject.SetActive(false);

                tasksOwner.CollectMetaReward(i);
                reloadAction();
            });
        }
    }
}
