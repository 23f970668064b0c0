/*
 * Shows a tutorial hint: a character portrait, localized text, and either a reward line or a
 * message group, with one localized label put on both the reward button and the message button.
 * The view starts hidden and appears once SetCharacterImage runs. SetDependencies registers the
 * two close buttons with a binder under TutorialEnum keys so another class can attach actions to
 * them.
 */
using UnityEngine;
using UnityEngine.UI;


namespace PrisaLin
{
    public class TutorialHint : BaseView, ITutorialHint
    {
        [SerializeField]
        private Text text;

        [SerializeField]
        private Image portrait;

        [SerializeField]
        private GameObject root;

        [SerializeField]
        private RectTransform bubble;

        [SerializeField]
        private IconAndTextComponent _coinRewardIconAndText;

        [SerializeField]
        private Text _rewardDescription;

        [SerializeField]
        private LocalizedText buttonText;

        [SerializeField]
        private LocalizedText buttonMsgText;

        [SerializeField]
        private Text rewardText;

        [SerializeField]
        private Button _rewardButton;

        [SerializeField]
        private Button _messageButton;

        [SerializeField]
        private Transform _rewardGroup;

        [SerializeField]
        private Transform _messageGroup;


        private void Awake()
        {
            // Stays hidden until SetCharacterImage activates it.
            gameObject.SetActive(false);
        }

        public void Close()
        {
            CloseView();
        }

        public void SetDependencies(Common.Binder<TutorialEnum> binder)
        {
            binder.BindSource(TutorialEnum.CloseMessageButton, new Common.ButtonEventSource(_messageButton));
            binder.BindSource(TutorialEnum.CloseRewardButton, new Common.ButtonEventSource(_rewardButton));
        }

        public void SetCharacterImage(Sprite sprite)
        {
            if (portrait)
            {
                portrait.sprite = sprite;
                // White leaves the sprite's colors untinted.
                portrait.color = Color.white;
            }
            gameObject.SetActive(true);
        }

        public void ShowText(string textKey)
        {
            text.text = Localization.GetString(textKey);

            // Texts under 100 characters are centered; longer ones keep the alignment already set.
            if (text.text.Length < 100) {
                text.alignment = TextAnchor.MiddleCenter;
            }
        }

        /// <summary>
        /// Money takes precedence over a boost reward; with neither, the reward group hides and the
        /// message group shows. Either reward path hides the message group but leaves the reward
        /// group's active state as it was.
        /// </summary>
        public void ShowRewards(BoostData reward, MoneyData money) {
            if (money != null) {
                _messageGroup.gameObject.SetActive(false);

                string currency;
                double amount;
                UnityUtils.GetCurrencyAndIcon(money, out currency, out amount);
                _coinRewardIconAndText.Init(UnityUtils.GetText(amount), SpritesCache.Find(currency));
            } else if (reward != null) {
                _messageGroup.gameObject.SetActive(false);

                // A zero coefficient hides the icon and text but leaves the description untouched;
                // instant boost types get an empty description.
                if (reward.coef != 0) {
                    _coinRewardIconAndText.Init(UnityUtils.GetText(reward.coef), SpritesCache.Find(reward.sprite.name));

                    if (reward.type.Contains("Instant")) {
                        _rewardDescription.text = string.Empty;
                    } else {
                        _rewardDescription.text = Localization.GetString(reward.GetDesc());
                    }
                } else {
                    _coinRewardIconAndText.gameObject.SetActive(false);
                }
            } else {
                _rewardGroup.gameObject.SetActive(false);
                _messageGroup.gameObject.SetActive(true);
            }
        }

        public void SetButtonText(string buttonLocaleKey)
        {
            buttonText.text = Localization.GetString(buttonLocaleKey);
            buttonMsgText.text = Localization.GetString(buttonLocaleKey);
        }

        private void OnDestroy()
        {
            // Clearing the sprite drops the portrait's reference to it when the view is destroyed.
            portrait.sprite = null;
        }
    }
}
