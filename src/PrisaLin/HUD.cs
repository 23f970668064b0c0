/*
 * Game HUD view. Awake indexes named child transforms by HudElements value, and every show, hide,
 * lookup and button binding goes through that index. Other methods switch element visibility for
 * flight and boss-battle states, update the currency panels and progress bars, and play
 * coin-flight animations. Start chains random localized news lines on the scene's ticker.
 * SetDependencies wires the HUD buttons to logic atoms through the binder, using elements that
 * Awake found.
 */
using Common;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace PrisaLin
{

    public class HUD : MonoBehaviour, IHud
    {
        /// <summary>
        /// News keys run from news_0 to news_96, because Random.Range with int arguments excludes
        /// the upper bound.
        /// </summary>
        const int COUNT_NEWS_STRING = 97;

        private IShipEngine _shipEngine;

        public GameObject GameObject
        {
            get { return gameObject; }
        }

        [SerializeField]
        private CurrencyPanelEx _currencyPanelSc;
        [SerializeField]
        private CurrencyPanelEx _currencyPanelHc;


        /// <summary>
        /// Maps each recognised child's name to its transform; it is filled once in Awake.
        /// </summary>
        private Dictionary<HudElements, Transform> _elements = new Dictionary<HudElements, Transform>();

        Camera uiCamera = null;

        [SerializeField]
        CoinTemplate softSingleTemplate;
        [SerializeField]
        CoinTemplate softMultipleTemplate;

        [SerializeField]
        CoinTemplate hardSingleTemplate;
        [SerializeField]
        CoinTemplate hardMultipleTemplate;

        [SerializeField]
        Transform targetSc;
        [SerializeField]
        Transform targetHc;

        [SerializeField]
        Text _revenuePerSecond;

        [SerializeField]
        ShipTraveling _shipTravelling;

        [SerializeField]
        ShipAndBossTraveling _shipAndBossTravelling;

        [SerializeField]
        Button _buttonOpenMarket;

        private Text _distanceText;

        /// <summary>
        /// Kept after EnabledChanged runs, but nothing else in this class reads it.
        /// </summary>
        protected Func<string, bool> _enabledFunc;

        private MoveTextHandler tickerObj;

        private void Awake()
        {
            var obj = GameObject.Find("UI_Camera");
            if (obj)
                uiCamera = obj.GetComponent<Camera>();

            var names = new Dictionary<string, HudElements>();


            // The name table covers HudElements values 0 through 14. A child whose name matches
            // none of them is not indexed.
            for (var i=0;i< 15;i++)
            {
                var name = (HudElements)i;
                names.Add(name.ToString(), name);
            }

            // Inactive children are included, so hidden elements can be shown later. Two matching
            // children with the same name would make Dictionary.Add throw.
            foreach (var child in gameObject.transform.GetComponentsInChildren<Transform>(true))
            {
                if (names.ContainsKey(child.name))
                    _elements.Add(names[child.name], child);
            }

            // A child named FlyInfoText with a Text component must exist, otherwise Awake fails
            // here.
            _distanceText = GetElement(HudElements.FlyInfoText).GetComponent<Text>();
        }

        void Start()
        {
            tickerObj = GameObject.FindObjectOfType<MoveTextHandler>();
            ShowNews();
        }

        public void ShowNews()
        {
            int n = UnityEngine.Random.Range(0, COUNT_NEWS_STRING);
            var text = Localization.GetString("news_"+n);

            // Passing ShowNews as the callback makes the ticker ask for another random line each
            // time it calls back.
            tickerObj.SetText( text , ShowNews );
        }


        public void ShowElement(HudElements hudElement, bool isShow)
        {
            if (_elements.ContainsKey(hudElement))
                _elements[hudElement].gameObject.SetActive(isShow);
        }

        public GameObject GetElement(HudElements name)
        {
            if (_elements.ContainsKey(name))
                return _elements[name].gameObject;

            return null;
        }

        public Text GetText(HudElements name)
        {
            if (_elements.ContainsKey(name))
                return _elements[name].GetComponent<Text>();

            return null;
        }

        /// <summary>
        /// Returns null when the element is missing or has no component of type T.
        /// </summary>
        public T GetCurrencyPanel<T>(HudElements name) where T: class
        {
            if (_elements.ContainsKey(name))
                return _elements[name].GetComponent<T>();

            return null;
        }
                
        public void EnabledChanged(Func<string, bool> enabledFunc)
        {
            _enabledFunc = enabledFunc;

            // Each indexed element that has a Button becomes interactable as the function returns
            // for that button's GameObject name.
            foreach (var item in _elements)
            {
                var btn = item.Value.GetComponent<Button>();
                if (btn)
                {
                    btn.interactable = enabledFunc(btn.name);
                }
            }
        }

        public void SetActive(bool enabled)
        {
            Debug.Log("//TODO");
        }

        void OnApplicationQuit()
        {
        }

        public void ShowFlying(Vector3 fromPos, SmallIcons tpCurrency, bool isSingle, double amount, Action onFinishAction)
        {
            var template = softSingleTemplate;
            var color = Color.white;
            Transform target = null;
            // Only CurrencySoft, Blanc and CurrencyHard set a target; callers must pass one of
            // them, since target.position is read below.
            switch (tpCurrency)
            {
                case SmallIcons.CurrencySoft:
                case SmallIcons.Blanc:
                    template = isSingle ? softSingleTemplate : softMultipleTemplate;
                    color = ColorsConfig.GetColorData(TypeColor.SC).color;
                    target = targetSc;
                    break;
                case SmallIcons.CurrencyHard:
                    template = isSingle ? hardSingleTemplate : hardMultipleTemplate;
                    color = ColorsConfig.GetColorData(TypeColor.HC).color;
                    target = targetHc;
                    break;
            }
            
            // The template is activated only for cloning, so the clone starts active and the
            // template stays hidden.
            template.gameObject.SetActive(true);
            var temp = template.gameObject.InstantiateTemplate<CoinTemplate>(GuiLayer.PREV);
            template.gameObject.SetActive(false);

            // fromPos is taken as a screen position and turned into world space through the UI
            // camera found in Awake.
            var start = uiCamera.ScreenToWorldPoint(fromPos);


            var templatesFaraway = new List<Transform>();

            temp.GetComponent<CoinTemplate>().Fly(color, amount, start, target.position, 1.0f, templatesFaraway, () =>
            {
                onFinishAction();

            });
        }

        public void StartBossBattle()
        {
            ShowElement(HudElements.CallBoss, false);
            ShowElement(HudElements.bossbattleTime, true);
            ShowElement(HudElements.ShipTravelingProgress, false);
        }

        /// <summary>
        /// A win shows the travel progress again. A loss keeps it hidden and brings back the
        /// CallBoss button.
        /// </summary>
        public void OnFinishBossBattle(bool result)
        {
            ShowFlyProgress(result);
            ShowBossBattleProgress(false);
            if(!result)
                ShowElement(HudElements.CallBoss, true);
        }

        public void ShowFlyProgress(bool showProgress)
        {
            ShowElement(HudElements.ShipTravelingProgress, showProgress);
        }

        public void ShowBossBattleProgress(bool showProgress)
        {
            ShowElement(HudElements.bossbattleTime, showProgress);
        }


        public void SetFlyState(FlyState state)
        {
            // CallBoss shows only while waiting for combat and travel progress only while flying;
            // the boss timer is always hidden.
            ShowElement(HudElements.CallBoss, state == FlyState.WaitCombat);
            ShowElement(HudElements.ShipTravelingProgress, state == FlyState.Fly);
            ShowElement(HudElements.bossbattleTime, false);
        }

        public void SetPlayer(MoneyData money)
        {
            UpdateCurrency(money);
        }

        public void UpdateCurrency(MoneyData moneyData)
        {
            _currencyPanelSc.SetMoney(moneyData);
            _currencyPanelHc.SetMoney(moneyData);
        }

        public void SetRevenueForClickScreen(MoneyData moneyFly, MoneyData moneyTotal)
        {
            // Clicks that earn no soft currency skip the animation.
            if (moneyFly.softCurrency == 0.0)
                return;

            var start = uiCamera.ScreenToWorldPoint(Input.mousePosition);

            _currencyPanelSc.ShowFlying(moneyFly.softCurrency, start, () =>
            {
                // The total is written only after the coin reaches the panel, so the counter does
                // not jump before the animation.
                _currencyPanelSc.SetMoney(moneyTotal);
            });
        }

        public void SetRevenuePerTime(double val)
        {
            _revenuePerSecond.text = UnityUtils.GetText( val);
        }
        public void SetMoney(MoneyData money)
        {
            _currencyPanelSc.SetMoney(money);
            _currencyPanelHc.SetMoney(money);
        }

        public void BeginFlightToAnotherSystem()
        {
            var b = GetElement(HudElements.StarMap);
            if (b != null)
            {
                // The StarMap check allows a missing element, but ShipTravelingProgress below has
                // no check and must exist.
                b.GetComponent<ButtonSound>().interactable = false;
            }

            b = GetElement(HudElements.ShipTravelingProgress);
            b.SetActive(false);
        }

        public void EndFlightToAnotherSystem()
        {
            var b = GetElement(HudElements.StarMap);
            if (b != null)
            {
                b.GetComponent<ButtonSound>().interactable = true;
            }

            b = GetElement(HudElements.ShipTravelingProgress);
            b.SetActive(true);
        }


        public void OnShowElement(HudElements tp, bool isShow)
        {
                ShowElement(tp, isShow);
        }

        public void SetTravellingProgress(double value, double normalizedProgress)
        {
            _distanceText.text = UnityUtils.GetText( value);
            // The normalized progress is narrowed to float for the progress bar; the raw distance
            // value is formatted as text.
            _shipTravelling.UpdateProgress((float)normalizedProgress);
        }

        public void SetBattleProgress(double normalizedPlayerProgress, double normalizedBossProgress)
        {
            _shipAndBossTravelling.UpdateProgress((float)normalizedPlayerProgress, (float)normalizedBossProgress);
        }

        /// <summary>
        /// Each named element must exist and have a Button, otherwise GetComponent is called on
        /// null. The market button comes from a serialized field instead of the index.
        /// </summary>
        public void SetDependencies(IBinder<LogicAtomHUD> binder)
        {

            var btn = GetElement(HudElements.SettingsButton).GetComponent<Button>();
            binder.BindSource(LogicAtomHUD.SettingsButton, new ButtonEventSource(btn));

            btn = GetElement(HudElements.AdMsgButton).GetComponent<Button>();
            binder.BindSource(LogicAtomHUD.AdButton, new ButtonEventSource(btn));

            btn = GetElement(HudElements.CallBoss).GetComponent<Button>();
            binder.BindSource(LogicAtomHUD.CallBossButton, new ButtonEventSource(btn));

            btn = GetElement(HudElements.StarMap).GetComponent<Button>();
            binder.BindSource(LogicAtomHUD.MapButton, new ButtonEventSource(btn));

            btn = GetElement(HudElements.AccButton).GetComponent<Button>();
            binder.BindSource(LogicAtomHUD.AccButton, new ButtonEventSource(btn));

            binder.BindSource(LogicAtomHUD.OpenMarket, new ButtonEventSource(_buttonOpenMarket));
        }

    }

}
