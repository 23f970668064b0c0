// View of the active-mission popup (missing project type; the cached window "MissionActivePopup"):
// progress, mission log and rewards, crew member, skip price and claim button.
using Common;
using UnityEngine;
using UnityEngine.UI;

namespace PrisaLin
{
    /// <summary>
    /// A passive view: it only writes the texts, sprites and button states its mediator pushes in,
    /// and its two buttons reach the mediator through the binder sources registered in
    /// SetDependencies.
    /// </summary>
    public class MissionActivePopup : BaseView, IMissionActivePopup
    {
        [SerializeField]
        private Text title;
        [SerializeField]
        private Text descText;
        [SerializeField]
        private Image icon;
        [SerializeField]
        private Transform progressGroup;
        [SerializeField]
        private Transform completeGroup;
        [SerializeField]
        private Image progressFill;
        [SerializeField]
        private Text progressText;
        [SerializeField]
        private CurrencyPanel cornerCurrencyPanel;
        [SerializeField]
        private CurrencyPanel skipPricePanel;
        [SerializeField]
        private Button skipButton;
        [SerializeField]
        private Button claimButton;
        [SerializeField]
        private IconAndTextComponent member;
        [SerializeField]
        private MissionLog missionLog;
        [SerializeField]
        private RewardPanelHandler rewardPanel;

        /// <summary>
        /// The window is cached by MenuWindowsCache, so closing only hides it.
        /// </summary>
        public override bool IsDestroy
        {
            get { return false; }
        }

        public void SetDependencies(IBinder<LogicAtomEnumActiveMission> binder)
        {
            // Each button is wrapped as an event source under its enum key, and the mediator binds
            // its guarded actions to the same SkipTime and Claim keys, so the keys must match on
            // both sides.
            binder.BindSource(LogicAtomEnumActiveMission.SkipTime, new ButtonEventSource(skipButton));
            binder.BindSource(LogicAtomEnumActiveMission.Claim, new ButtonEventSource(claimButton));
        }

        public void SetMission(MissionData data)
        {
            // The mission type doubles as the localization key for the title.
            title.text = Localization.GetString(data.type);
            descText.text = data.GetDesc();
            // The sprite is looked up in SpritesCache by the asset's name rather than assigned
            // directly, so data.sprite must be non-null.
            icon.sprite = SpritesCache.Find(data.sprite.name);
        }

        /// <summary>
        /// The progress group (bar, time left, skip) and the completed group show in turn.
        /// </summary>
        public void ShowProgressGroup(bool isShow)
        {
            progressGroup.gameObject.SetActive(isShow);
            completeGroup.gameObject.SetActive(!isShow);
        }

        public void SetMoney(MoneyData money)
        {
            cornerCurrencyPanel.SetMoney(money);
        }

        public void SetSkipPrice(MoneyData money)
        {
            skipPricePanel.SetMoney(money);
        }

        public void UpdateLog(float progress, float duration)
        {
            // Progress and duration are passed on unchanged; the mediator calls this only when
            // progress enters a new log tick, and once with the duration as both values when the
            // mission completes.
            missionLog.UpdateLog(progress, duration);
        }

        public void UpdateProgressText(string localizedText)
        {
            progressText.text = localizedText;
        }

        public void UpdateProgressSprite(float progress)
        {
            // progress here is a fraction from 0 to 1: the mediator divides elapsed time by the
            // duration first, so 30 of 120 seconds fills a quarter of the bar.
            progressFill.fillAmount = progress;
        }

        public void UpdateMember(string dataStr, Sprite sprite)
        {
            // The mediator passes the name and icon of the first crew member occupied by the
            // mission.
            member.Init(dataStr, sprite);
        }

        public void MissionComplete()
        {
            // The bar is forced full because the mediator ignores progress events once the process
            // is completed, so the last drawn value may be short of the end.
            progressFill.fillAmount = 1f;
            ShowProgressGroup(false);
        }

        public void InitLogs(IResourcesManager resourcesManager, float progress, float duration)
        {
            // The log receives the same reward panel that the mediator clears just before this
            // call.
            missionLog.Initialize(resourcesManager, progress, duration, rewardPanel);
        }

        /// <summary>
        /// The mediator disables claim while the mission runs and enables it in ShowCompleted; its
        /// IsPossibleClaim guard also checks completion on its own.
        /// </summary>
        public void DisableClaimButton()
        {
            claimButton.interactable = false;
        }

        public void EnableClaimButton()
        {
            claimButton.interactable = true;
        }

        public void ClearRewards()
        {
            rewardPanel.Clear();
        }
    }
}
