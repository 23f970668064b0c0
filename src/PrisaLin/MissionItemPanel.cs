// Row of the missions list (missing project type; view of MissionListItemMediator): the mission's
// texts, duration, level, wanted crew, price, a crew picker and the start button.
using System;
using System.Collections.Generic;
using Common;
using UnityEngine;
using UnityEngine.UI;

namespace PrisaLin
{
    /// <summary>
    /// A list row: its crew picker keeps its own selection state, while the start and expand
    /// buttons go to the mediator through the binder.
    /// </summary>
    public class MissionItemPanel : ItemPanel, IMissionItemPanel
    {
        [SerializeField]
        Text titleText;
        [SerializeField]
        Text descText;
        [SerializeField]
        Text rewardText;
        [SerializeField]
        Image icon;
        [SerializeField]
        IconAndTextComponent durationInfo;
        [SerializeField]
        IconAndTextComponent levelInfo;
        [SerializeField]
        IconAndTextComponent humansInfo;
        [SerializeField]
        CurrencyPanel currencyPanel;
        [SerializeField]
        Button button;
        [SerializeField]
        Text buttonText;
        [SerializeField]
        BuyButtonDisabler _buyButtonDisabler;
        [SerializeField]
        Transform crewGroup;
        [SerializeField]
        Transform noWorkersGroup;
        [SerializeField]
        Button nextCrewButton;
        [SerializeField]
        Button prevCrewButton;
        [SerializeField]
        Image crewIcon;
        [SerializeField]
        Text crewName;

        /// <summary>
        /// Rebuilt by FillCrews; SelectCrew indexes into it, and while it is empty the picker
        /// buttons do nothing.
        /// </summary>
        private readonly List<IBaseItem> _crewItems = new List<IBaseItem>();
        /// <summary>
        /// When FillCrews gets an empty list, SelectCrew returns early and the old index stays, but
        /// nothing reads it until members exist again.
        /// </summary>
        private int _crewIndex;

        /// <summary>
        /// Raised on every selection, including the automatic first pick in FillCrews and picking
        /// the same member again; the row's name and icon change only when UpdateSelectedMember is
        /// called back.
        /// </summary>
        public event EventHandler<EventArgsGeneric<IBaseItem>> SelectedChanged;

        public void SetDependencies(IBinder<LogicAtomEnumMissionItem> binder)
        {
            binder.BindSource(LogicAtomEnumMissionItem.StartMissionButton, new ButtonEventSource(button));
            binder.BindSource(LogicAtomEnumMissionItem.ExpandMissionPanelBtnDown, new ButtonEventSource(_ButtonFoldoutDown));
            binder.BindSource(LogicAtomEnumMissionItem.ExpandMissionPanelBtnUp, new ButtonEventSource(_ButtonFoldoutUp));
            binder.BindSource(LogicAtomEnumMissionItem.ExpandMissionPanelRegion, new ButtonEventSource(_buttonExpandRegion));

            // The crew picker belongs to the row; the choice is reported through SelectedChanged.
            nextCrewButton.onClick.RemoveAllListeners();
            // Listeners are removed first so that a second SetDependencies call does not stack
            // handlers, which would move two members per click.
            nextCrewButton.onClick.AddListener(() => { SelectCrew(_crewIndex + 1); });
            prevCrewButton.onClick.RemoveAllListeners();
            prevCrewButton.onClick.AddListener(() => { SelectCrew(_crewIndex - 1); });
        }

        public void SetMoney(MoneyData money)
        {
            currencyPanel.SetMoney(money);
        }

        public void DisableButton()
        {
            button.interactable = false;
            // The button's interactable flag and the disabler's state are always set together
            // here.
            _buyButtonDisabler.UpdateState(false);
        }

        public void EnableButton()
        {
            button.interactable = true;
            _buyButtonDisabler.UpdateState(true);
        }

        public void Destroy()
        {
            // Destroys the whole row's game object, not just this component.
            UnityUtils.Destroy(gameObject);
        }

        /// <summary>
        /// The start button's object name is what the tutorial checks clicks against.
        /// </summary>
        public void SetNameButton(string name)
        {
            button.gameObject.name = name;
        }

        public void SetButtonText(string text)
        {
            buttonText.text = text;
        }

        /// <summary>
        /// text is the expected reward; the level is shown counted from 1.
        /// </summary>
        public void SetMission(MissionData missionData, string text, int missionLevel)
        {
            titleText.text = Localization.GetString(missionData.type);
            descText.text = missionData.GetDesc();
            rewardText.text = text;
            icon.sprite = SpritesCache.Find(missionData.sprite.name);
            // The duration is truncated to whole seconds, so 90.7 is shown as 90 seconds.
            durationInfo.Init(HelpersUtils.FormatTime(new TimeSpan(0, 0, (int)missionData.Duration)), SpritesCache.Find(SmallIcons.MissionClock.ToString()));
            levelInfo.Init((missionLevel + 1).ToString(), SpritesCache.Find(SmallIcons.MissionLevel.ToString()));
            // The wanted crew names are joined with commas, and an empty list gives empty text.
            humansInfo.Init(string.Join(", ", missionData.humans.ToArray()), SpritesCache.Find(SmallIcons.MissionHero.ToString()));
        }

        /// <summary>
        /// Replaces the picker's members and selects the first one.
        /// </summary>
        public void FillCrews(List<CrewMember> crews)
        {
            _crewItems.Clear();
            for (int i = 0; i < crews.Count; i++)
            {
                // Each member gets a fresh CrewItem wrapping its model; the old items are dropped,
                // not reused.
                CrewItem item = new CrewItem();
                item.Initialize(crews[i].GetModel());
                _crewItems.Add(item);
            }
            SelectCrew(0);
        }

        public void ShowButtonStateShipHasWorkers(bool shipHasWorkers)
        {
            crewGroup.gameObject.SetActive(shipHasWorkers);
            noWorkersGroup.gameObject.SetActive(!shipHasWorkers);
            // Without workers the start button is disabled, but with workers it is left unchanged,
            // so enabling it is up to the caller.
            if (!shipHasWorkers)
            {
                DisableButton();
            }
        }

        public void UpdateSelectedMember(IBaseItem selectedMember)
        {
            // Reads only the model's Name and SpriteName, so selectedMember and its Model must be
            // non-null.
            crewName.text = selectedMember.Model.Name;
            crewIcon.sprite = SpritesCache.Find(selectedMember.Model.SpriteName);
        }

        /// <summary>
        /// The picker wraps round at both ends.
        /// </summary>
        private void SelectCrew(int index)
        {
            int count = _crewItems.Count;
            if (count == 0)
            {
                return;
            }
            // The double modulo also wraps negative indices: with 3 members, -1 gives ((-1 % 3) +
            // 3) % 3 = 2 and 3 gives 0.
            _crewIndex = ((index % count) + count) % count;
            // The handler is copied to a local first so that an unsubscribe between the null check
            // and the call cannot leave it null.
            EventHandler<EventArgsGeneric<IBaseItem>> handler = SelectedChanged;
            if (handler != null)
            {
                handler(this, new EventArgsGeneric<IBaseItem>(_crewItems[_crewIndex]));
            }
        }
    }
}
