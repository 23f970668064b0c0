/*
 * Shows one achievement row. SetAchievement reads the target, progress and collection state from
 * the IAchievements owner, then fills the text, icon, stars, progress bar and one action button
 * set up through TuneButton. Collecting happens in the button's click handler, which collects the
 * task, draws this row again and then calls the list's reload callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace PrisaLin
{
    public class AchievementItemPanel : ItemPanel
    {

        [SerializeField] private Text progressText;
        [SerializeField] private Button button;
        [SerializeField] private Transform completedGroup;
        [SerializeField] private Text buttonText;
        [SerializeField] private Text text;
        [SerializeField] private CurrencyPanel currencyPanel;
        [SerializeField] private Image icon;
        [SerializeField] private Image filling;
        [SerializeField] private List<Image> stars = new List<Image>();


        /// <summary>
        /// Uses the serialized button unless btn is given. Listeners are cleared first, so drawing
        /// the row again after a collect does not stack click handlers. text is a localization key,
        /// not display text, and a null money leaves the currency panel as it was.
        /// </summary>
        protected void TuneButton(Action onClick, bool enable, string text, MoneyData money, Button btn = null)
        {
            var btnPlay = button;
            if (btn != null) btnPlay = btn;

            btnPlay.onClick.RemoveAllListeners();
            if (onClick != null)
                btnPlay.onClick.AddListener(() =>
                {
                    onClick();
                });

            if (buttonText) buttonText.text = Localization.GetString(text);

            if (money != null) currencyPanel.SetMoney(money);
        }

        public void SetAchievement(Task task, IAchievements tasksOwner, Action reloadList)
        {
            var taskCounter = tasksOwner.GetTaskCounter(task);

            // The task counts as done once its counter reaches the owner's target. For example, 3
            // of 10 shows "achievement_reward" with the reward, 10 of 10 not yet collected shows
            // "achievement_collect", and once collected it shows "achievement_all_done" with no
            // money.
            var isDone = task.Counter >= taskCounter;

            var collected = tasksOwner.WasRewardCollected(task);

            text.text = string.Format(task.data.format, UnityUtils.GetText(taskCounter));

            TuneButton(
                () =>
                {
                    tasksOwner.CollectTask(task);
                    SetAchievement(task, tasksOwner, reloadList);
                    reloadList();
                },
                isDone && !collected,
                isDone ? collected ? "achievement_all_done" : "achievement_collect" : "achievement_reward",
                isDone && collected ? null : tasksOwner.GetReward(task)
            );

            if (icon != null && task.data.sprite != null)
            {
                icon.sprite = SpritesCache.Find(task.data.sprite.name);
            }

            // One star lights per collected reward: with 2 collected and 3 stars, the first two
            // are white and the third is transparent.
            for (var i = 0; i < stars.Count; i++)
            {
                stars[i].color = i < tasksOwner.GetTaskRewardCollected(task) ? Color.white : Color.clear;
            }

            progressText.text = isDone
                ? Localization.GetString("achievement_complete")
                : UnityUtils.GetText(task.Counter) + "\\" + UnityUtils.GetText(taskCounter);

            // For example, counter 3 and target 10 fill the bar to 0.3, and the progress text
            // above reads the two numbers with a backslash between them.
            filling.fillAmount = isDone ? 1 : (float) task.Counter / (float) taskCounter;

            var isAllDone = isDone && collected;

            button.gameObject.SetActive(!isAllDone);
            completedGroup.gameObject.SetActive(isAllDone);
        }
    }
}
