/*
 * Runs a tap-race boss fight: a taunt dialog, a boss ship and HUD, then a race to a shared goal
 * between the player's click and investment income and a fixed boss income per timer tick. The
 * string overload of StartBossBattle builds _battleConfig. When the taunt window closes it calls
 * the config overload, which spawns the boss through CreateBoss and starts the timer. Both revenue
 * setters raise change events and read _battleConfig.goal, so a config must exist before they are
 * set. Reaching the goal calls Win, which tears down timer, visuals and audio and opens the finish
 * dialog.
 */
using UnityEngine;
using System;

namespace PrisaLin
{
    public class BossBattle : IBossBattle
    {
        public event EventHandler<EventArgsGeneric<string, string>> BeforeBossBattleEvent;
        public event EventHandler BeforeBossBattleDialog;
        public event EventHandler Start;
        public event EventHandler<EventArgsGeneric<bool, string>> Finish;

        public event EventHandler<EventArgsGeneric<double>> PlayerRevenueChanged;
        public event EventHandler<EventArgsGeneric<double>> BossRevenueChanged;
        public event EventHandler<EventArgsGeneric<double, double>> BattleProgressChanged;

        private double _playerRevenue;
        /// <summary>
        /// The setter also raises the progress event as fractions of the goal, e.g. 250 of a 1000
        /// goal reports 0.25.
        /// </summary>
        private double PlayerRevenue
        {
            get
            {
                return _playerRevenue;
            }
            set
            {
                _playerRevenue = value;
                OnPlayerRevenueChanged(value);
                OnBattleProgressChanged(value / _battleConfig.goal, BossRevenue / _battleConfig.goal);
            }
        }
        private double _bossRevenue;

        /// <summary>
        /// Mirrors PlayerRevenue for the boss side, reporting the player's current share alongside
        /// the new boss share.
        /// </summary>
        private double BossRevenue
        {
            get
            {
                return _bossRevenue;
            }
            set
            {
                _bossRevenue = value;
                OnBossRevenueChanged(value);
                OnBattleProgressChanged(PlayerRevenue / _battleConfig.goal, value / _battleConfig.goal);
            }
        }

        /// <summary>
        /// Set true in the boss spawn callback and false in Win; while false, player income is
        /// ignored.
        /// </summary>
        public bool IsCombat { get; set; }
        /// <summary>
        /// Reference screen height; CreateBoss divides Screen.height by it to scale the boss's
        /// travel range.
        /// </summary>
        private const float BASE_HEIGHT = 1024f;
        /// <summary>
        /// Fraction of Screen.width used as the boss's half travel distance, e.g. a 1280 px wide
        /// screen gives 57.6.
        /// </summary>
        private const float MOVE_CONSTRAIN_COEFF = 0.045f;
        private const float TIME_TO_MOVE_POSITION = 1f;
        private const float TIME_TO_MOVE_POSITION_BOSS = 2.5f;
        private const float TIME_FADEOUT = 0.2f;
        private const float TIME_FADE_HOLD = -1f;
        private const float TIME_FADE = 3.5f;
        private const float BOSS_REVENUE_INTERVAL = 1f;
        private const float TIME_AMBIENCE = 3f;
        private const float FADE_EFFECT_WAIT = 0.1f;
        private const float FADE_WAIT_AMBIENCE = 0.7f;

        private static readonly Vector3 OFFSET_PLAYER_SHIP = new Vector3(-16f, 10f, 0f);
        private static readonly Vector3 OFFSET_BOSS_SHIP = new Vector3(-8f, -45f, -10f);
        /// <summary>
        /// Sentinel for a taunt index or boss colour index not yet chosen; either is picked
        /// randomly when it is seen.
        /// </summary>
        private const int INVALID_VALUE = -1;
        /// <summary>
        /// Local position (-250, -250, 0) given to the boss right after its move tween is queued.
        /// </summary>
        private static readonly Vector3 BOSS_START_POSITION_OFFSET = -250f * new Vector3(1f, 1f, 0f);
        /// <summary>
        /// HUD panel instantiated for each fight and destroyed in Win.
        /// </summary>
        private GameObject bossPanelVisObj;
        /// <summary>
        /// Spawned boss ship; while it is non-null, CreateBoss destroys it instead of spawning
        /// another.
        /// </summary>
        private GameObject bossVis;

        private readonly IWindowsManager _popupsManager;
        private readonly IPlayerEventsListener _playerEventsListener;
        private readonly IConfigs _configs;
        private readonly IPlayerWallet _playerWallet;
        private readonly IPlayerData _playerData;
        private readonly IStatisticsManager _statisticsManager;
        private readonly IShipHolder _shipHolder;
        private readonly IClickScreenHandler _clickHandler;
        private readonly ITimersManager _timerManager;
        private readonly Common.IResourcesManager _resourceManager;
        private readonly IProcessOwner _processOwner;
        private readonly ICalculateIndexStar _calculateIndexStar;

        /// <summary>
        /// Star system of the current fight, resolved from the star index in the string overload.
        /// </summary>
        StarSystemData _starSystemData;

        private BattleConfig _battleConfig;
        /// <summary>
        /// One-interval, auto-reset timer that adds boss income; it is registered with the timer
        /// manager only while a fight runs.
        /// </summary>
        private Timer _bossRevenueTimer;

        /// <summary>
        /// Shared by the opening taunt and the finish phrase, so both use the same three-digit key
        /// suffix.
        /// </summary>
        private int _indexBossDialog = INVALID_VALUE;
        private string _bossCharacterName = string.Empty;

        private BossShipHolder _bossHolder;

        public BossBattle(IWindowsManager popupsManager, IPlayerEventsListener playerEventsListener, IConfigs configs, IPlayerWallet playerWallet,
        IPlayerData playerData, IStatisticsManager statisticsManager, IShipHolder shipHolder, IClickScreenHandler clickHandler,
        ITimersManager timerManager, Common.IResourcesManager resourcesmanager, IProcessOwner processOwner, ICalculateIndexStar calculateIndexStar)
        {
            _popupsManager = popupsManager;
            _playerEventsListener = playerEventsListener;
            _configs = configs;
            _playerWallet = playerWallet;
            _playerData = playerData;
            _statisticsManager = statisticsManager;
            _shipHolder = shipHolder;
            _clickHandler = clickHandler;
            _timerManager = timerManager;
            _resourceManager = resourcesmanager;
            _processOwner = processOwner;
            _calculateIndexStar = calculateIndexStar;

            // Subscriptions and the timer are set up once here, for the lifetime of this object.
            Initialize();
        }

        private void Initialize()
        {
            _clickHandler.RevenueForClickScreen += OnRevenueForClickScreen;
            _processOwner.AddMoneyFromInvestment += OnAddMoneyFromInvestment;
            _bossRevenueTimer = new Timer(BOSS_REVENUE_INTERVAL, TimerType.BossBattle);
            _bossRevenueTimer.Elapsed += OnBossTimer;
            _bossRevenueTimer.AutoReset = true;
        }

        /// <summary>
        /// Investment income counts toward the player's total exactly like tap income.
        /// </summary>
        private void OnAddMoneyFromInvestment(object sender, EventArgsGeneric<MoneyData> e)
        {
            OnRevenueForClickScreen(sender, e);
        }

        private void OnRevenueForClickScreen(object sender, EventArgsGeneric<MoneyData> e)
        {
            // Income outside a fight is dropped, and the win check runs after every increment, so
            // one large payment can end the fight.
            if (IsCombat)
            {
                // The setter raises PlayerRevenueChanged and BattleProgressChanged before the boss
                // is moved.
                PlayerRevenue += e.SomeObject.softCurrency;
                UpdateBattle();

                if (PlayerRevenue >= _battleConfig.goal)
                {
                    Win(true);
                }
            }
        }

        private void UpdateBattle()
        {
            // Maps the revenue gap to a 0..1 track value where equal totals give 0.5, e.g. goal
            // 1000, player 300, boss 100 gives (100-300)/2000+0.5 = 0.4, and the player at the
            // goal with the boss at 0 gives 0.
            _bossHolder.UpdatePosition((BossRevenue - PlayerRevenue) / (2 * _battleConfig.goal) + 0.5);
        }

        private void Win(bool isPlayerWin)
        {
            // The timer is stopped and unregistered first so no further boss tick lands after the
            // fight ends.
            _bossRevenueTimer.Stop();
            _timerManager.RemoveTimer(_bossRevenueTimer.Key);

            // Only the dialog is requested here; result events and the payout wait until that
            // window closes.
            ShowFinishDialog(isPlayerWin, _battleConfig.rewardBoostData);
            // Stored so the next fight reuses the same boss colour after a loss.
            _playerData.LastBossBattleLoose = !isPlayerWin;
            IsCombat = false;

            RemoveBoss();
            RemoveBossBattleVisual();
            AudioManager.FadeEffect(TIME_FADEOUT, TIME_FADE_HOLD);

            var sound = "env_bossbattle_lose";

            if (isPlayerWin)
            {
                sound = "fx_reward";
            }
            AudioManager.PlayAmbience(Resources.Load<AudioClip>(Common.ResourcesConfig.GetPath(sound)));

            // Music returns to the ambience track TIME_FADE after the result sound starts.
            UtilsMono.Wait<int>(TIME_FADE, (_) =>
            {
                AudioManager.PlayMusic(Resources.Load<AudioClip>(Common.ResourcesConfig.GetPath("music_ambience_1")), TIME_AMBIENCE);
            });

            // Listeners see progress reset to zero, while the revenue fields keep their final
            // values until the next start.
            OnBattleProgressChanged(0d, 0d);
        }

        public void StartBossBattle(BattleConfig battleconfig, Action<bool> onFinish)
        {
            // A null config does nothing, not even the Start event.
            if (battleconfig != null)
            {
                // Start fires before the boss has spawned, since the prefab is instantiated
                // through the resources manager with a callback.
                OnStartBattle();

                // Everything below runs only once the boss has spawned; the revenue setters here
                // read the _battleConfig field, not the battleconfig argument.
                CreateBoss(battleconfig.boss, (BossShipHolder bossShipHolder) =>
                {
                    GameObject battleWithBossViewPrefab = (GameObject) Resources.Load("BattleWithBoss/BattleWithBossView");
                    bossPanelVisObj = UnityEngine.Object.Instantiate(battleWithBossViewPrefab);
                    AudioManager.PlayMusic(Resources.Load<AudioClip>(Common.ResourcesConfig.GetPath("music_boss_battle_loop")), 0.5f, true);

                    bossPanelVisObj.transform.SetParent(GUILayersHolder.GetLayer(GuiLayer.HUDGroup));

                    ShipImage imgShip = bossShipHolder.GetComponentInChildren<ShipImage>();
                    // Tints the boss sprite with the hue chosen in the string overload.
                    imgShip.SetColor(battleconfig.bossColor);

                    bossPanelVisObj.transform.localPosition = Vector3.zero;
                    bossPanelVisObj.transform.localScale = Vector3.one;

                    var bossView = bossPanelVisObj.GetComponent<BossBattleView>();
                    // The view subscribes to the revenue events here, so the zero assignments
                    // below already reach it.
                    bossView.SetDependencies(battleconfig, this);

                    PlayerRevenue = 0;
                    BossRevenue = 0;
                    IsCombat = true;

                    InitializeBossTimer();
                });
            }
        }

        private void InitializeBossTimer()
        {
            _bossRevenueTimer.Start();
            _timerManager.AddTimer(_bossRevenueTimer);
        }

        private void OnBossTimer(object sender, EventArgsGeneric<float> e)
        {
            // Boss income is a flat amount per tick. With tapRevenue = goal / duration / 2 the
            // boss alone needs 2 × duration ticks, e.g. goal 1000 and duration 60 give 8.33 per
            // tick and 120 ticks.
            BossRevenue += CalculateBossRevenue();
            UpdateBattle();

            if (BossRevenue >= _battleConfig.goal)
            {
                Win(false);
            }
        }

        private double CalculateBossRevenue()
        {
            return _battleConfig.tapRevenue;
        }

        private void RemoveBossBattleVisual()
        {
            UnityUtils.Destroy(bossPanelVisObj);
        }

        private void RemoveBoss()
        {
            UnityUtils.Destroy(bossVis);

            // Tweens the player ship back to its local origin over TIME_TO_MOVE_POSITION, keeping
            // its z.
            var hashShipMove1 = iTween.Hash("position", new Vector3(0, 0, _shipHolder.GameObject.transform.localPosition.z), "time", TIME_TO_MOVE_POSITION, "islocal", true);
            iTween.MoveTo(_shipHolder.GameObject, hashShipMove1);
        }

        public void CreateBoss(BossData bossData, Action<BossShipHolder> done)
        {
            Vector3 playerAxeX;
            // The player ship moves to its battle spot in both branches below.
            var shipCenter = DataUtils.CalcBattleShipParams(out playerAxeX, _shipHolder.GameObject.transform, OFFSET_PLAYER_SHIP);
            var hashShipMove = iTween.Hash("position", shipCenter, "time", TIME_TO_MOVE_POSITION, "islocal", true);
            iTween.MoveTo(_shipHolder.GameObject, hashShipMove);

            // Spawns the boss only when none exists; otherwise the existing one is destroyed and
            // done receives null.
            if (bossVis == null)
            {
                Common.PrefabInstanceData data = new Common.PrefabInstanceData();
                data.ResourcePath = Common.ResourcesConfig.GetPath(bossData.name);
                data.parent = _shipHolder.GameObject.transform.parent;

                data.callback = (Common.PrefabInstanceData pd) =>
                {
                    // Scales movement against a 1024-pixel-high reference screen, e.g. 768 px
                    // gives 0.75.
                    float heightCoeff = Screen.height / BASE_HEIGHT;

                    bossVis = pd.gameObjectResult;
                    _bossHolder = bossVis.GetComponent<BossShipHolder>();

                    Vector3 bossAxeX;
                    // The boss centre is the negated result of the same helper used for the player
                    // ship, and it is stored on the holder.
                    var bossCenter = _bossHolder.center = -DataUtils.CalcBattleShipParams(out bossAxeX, bossVis.transform, OFFSET_BOSS_SHIP);
                    var dist = Screen.width * MOVE_CONSTRAIN_COEFF;

                    // point_0 and point_1 lie dist / heightCoeff either side of centre along
                    // bossAxeX, e.g. 57.6 / 0.75 = 76.8 units.
                    _bossHolder.point_0 = _bossHolder.center + dist * bossAxeX / heightCoeff;
                    _bossHolder.point_1 = _bossHolder.center - dist * bossAxeX / heightCoeff;

                    var hashBossMove = iTween.Hash("position", (object) bossCenter, "time", (object) TIME_TO_MOVE_POSITION_BOSS, "islocal", (object) true);
                    iTween.MoveTo(_bossHolder.gameObject, hashBossMove);

                    _bossHolder.transform.localPosition = BOSS_START_POSITION_OFFSET;

                    done(_bossHolder);
                };

                _resourceManager.InstantiatePrefab(data);
            }
            else
            {
                _bossHolder = null;
                UnityUtils.Destroy(bossVis);
                done(null);
            }
        }

        protected virtual void OnStartBattle()
        {
            var handler = Start;
            if (handler != null)
            {
                handler(this, HelpersUtils.EmptyEventArgs);
            }
        }

        protected virtual void OnFinishBattle(bool result, string reward)
        {
            var handler = Finish;
            if (handler != null)
            {
                handler(this, new EventArgsGeneric<bool, string>(result, reward));
            }
        }

        /// <summary>
        /// Because the result is an int, the integer Random.Range is used, which excludes the max.
        /// </summary>
        public int GetBossBattleDuration()
        {
            return UnityEngine.Random.Range(_configs.MinDurationBossBattle, _configs.MaxDurationBossBattle);
        }

        public void StartBossBattle(string cause, Action battleDone)
        {
            // This event fires even when no star system is found and no fight follows.
            OnBeforeBossBattleDialog();

            int index = _calculateIndexStar.Calculate();
            // An index past the configured star systems ends the request at once through
            // battleDone.
            _starSystemData = index < _configs.StarSystems.Count ? _configs.StarSystems[index] : null;
            if (_starSystemData == null)
            {
                battleDone();
                return;
            }

            // The taunt index starts at a random value and then advances one per fight, wrapping
            // at AmmountBossPhrases, e.g. with 5 phrases 4 becomes 5 and wraps to 0.
            if (_indexBossDialog == INVALID_VALUE)
            {
                _indexBossDialog = UnityEngine.Random.Range(0, _configs.AmmountBossPhrases);
            }

            _indexBossDialog++;

            if (_indexBossDialog >= _configs.AmmountBossPhrases)
            {
                _indexBossDialog = 0;
            }

            _bossCharacterName = CharacterName.GetEnemyName(_configs);

            // The reward is an instant soft-currency boost whose sprite shares its type name.
            var rewardBoostData = new BoostData();
            rewardBoostData.type = "InstantSc";
            rewardBoostData.sprite = new SpriteData();
            rewardBoostData.sprite.name = rewardBoostData.type;

            var cluster = _configs.GetStarClaster(_starSystemData.refToClaster);
            // Reward grows with the square of the star index, e.g. coefficients 100 and 2 at index
            // 5 give 100 + 25 × 2 = 150.
            rewardBoostData.coef = (float) (cluster.rewardBossCoeff1 + index * index * cluster.rewardBossCoeff2);

            _popupsManager.CreateWindow(LogicAtomWindow.BubbleEnemy, true, (wnd) =>
            {
                IWindowContent content = ((IWindowContent) wnd);
                // The key pads the index to three digits, e.g. 7 gives boss_combat_taunt_007.
                content.ShowContent(_bossCharacterName, true, Localization.GetString("boss_combat_taunt_" + _indexBossDialog.ToString().PadLeft(3, '0')),
                    rewardBoostData, null, "boss_begin_reward_btn_txt");

                // The fight is set up only when the taunt window closes.
                wnd.BeforeClose += (obj, e) =>
                {
                    OnBeforeBossBattle(cause, rewardBoostData.coef.ToString());
                    AudioManager.FadeEffect(FADE_EFFECT_WAIT, TIME_FADE_HOLD);
                    UtilsMono.Wait<int>(FADE_WAIT_AMBIENCE, (p) =>
                    {
                        AudioManager.PlayAmbience(Resources.Load<AudioClip>(Common.ResourcesConfig.GetPath("env_start_boss_battle")));
                    });

                    // A missing boss for this star system ends the request through battleDone with
                    // no fight.
                    var bossData = HelpersUtils.GetBossData(_starSystemData.boss, _playerData, _configs);
                    if (bossData != null)
                    {
                        _playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.combat_started);

                        _battleConfig = new BattleConfig();
                        _battleConfig.boss = bossData;

                        // After a loss the boss keeps the last colour index. Otherwise the index
                        // advances one step and wraps at the colour count, e.g. with 3 colours 2
                        // becomes 0, and a first fight starts from a random index.
                        if (_playerData.LastBossBattleLoose)
                        {
                            _battleConfig.bossColor = bossData.hueColors[_playerData.LastBossColorIndex];
                        }
                        else
                        {
                            if (_playerData.LastBossColorIndex == INVALID_VALUE)
                            {
                                _playerData.LastBossColorIndex = UnityEngine.Random.Range(0, bossData.hueColors.Count);
                            }

                            int currentIndex = _playerData.LastBossColorIndex + 1;

                            if (currentIndex >= bossData.hueColors.Count)
                            {
                                currentIndex = 0;
                            }

                            _playerData.LastBossColorIndex = currentIndex;

                            _battleConfig.bossColor = bossData.hueColors[currentIndex];
                        }

                        _battleConfig.battleDuration = GetBossBattleDuration();
                        _battleConfig.starSystemData = _starSystemData;
                        _battleConfig.claster = _configs.GetStarClaster(_starSystemData.refToClaster);
                        // Boss reward is the coefficient truncated to an integer, e.g. 150.9 gives
                        // 150.
                        _battleConfig.boss.reward = (int) rewardBoostData.coef;

                        // Goal grows with the square of the star system level, e.g. coefficients
                        // 500 and 100 at level 3 give 500 + 9 × 100 = 1400.
                        _battleConfig.goal = _battleConfig.claster.bossBattleCoeff1 + Mathf.Pow(_starSystemData.level, 2) *
                            _battleConfig.claster.bossBattleCoeff2;
                        _battleConfig.rewardBoostData = rewardBoostData;
                        _battleConfig.tapRevenue = _battleConfig.goal / _battleConfig.battleDuration * 0.5f;

                        // The config overload and the revenue setters read _battleConfig, so it is
                        // fully assigned above before this call.
                        StartBossBattle(_battleConfig, (bool res) =>
                        {
                        });
                    }
                    else
                    {
                        battleDone();
                    }
                };
            });
        }

        protected virtual void OnBeforeBossBattleDialog()
        {
            var handler = BeforeBossBattleDialog;
            if (handler != null)
            {
                handler(this, HelpersUtils.EmptyEventArgs);
            }
        }

        protected virtual void OnBeforeBossBattle(string cause, string reward)
        {
            var handler = BeforeBossBattleEvent;
            if (handler != null)
            {
                handler(this, new EventArgsGeneric<string, string>(cause, reward));
            }
        }

        public void ShowFinishDialog(bool isPlayerWin, BoostData reward)
        {
            // The bubble speaks for the boss, so a player win selects the boss's lost phrase and a
            // player loss its won phrase.
            string phrase = isPlayerWin ? "boss_combat_lost_" : "boss_combat_won_";

            _popupsManager.CreateWindow(LogicAtomWindow.BubbleEnemy, true, (wnd) =>
            {
                IWindowContent content = ((IWindowContent) wnd);
                string finishText = Localization.GetString(phrase + _indexBossDialog.ToString().PadLeft(3, '0'));

                // Only a win shows the reward in the bubble.
                content.ShowContent(_bossCharacterName, true, finishText, isPlayerWin ?reward : null, null, "boss_get_reward_btn_txt");

                wnd.BeforeClose += (obj, e) =>
                {
                    // Reacts only when the closing window has this bubble's window type.
                    if (e.SomeObject.TypeWindow == wnd.TypeWindow)
                    {
                        if (isPlayerWin)
                        {
                            _playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.win_boss);
                            _statisticsManager.AddEvent(TypeOfEvent.bosses_beaten, 1);
                        }
                        else
                        {
                            _playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.lose_boss);
                        }

                        // Finish and the result flow run only after the player dismisses the
                        // finish bubble.
                        OnFinishBattle(isPlayerWin, reward.coef.ToString());
                        ShowResultBattle(isPlayerWin);
                    }
                };
            });
        }

        private void ShowResultBattle(bool isPlayerWin)
        {
            if (isPlayerWin)
            {
                if (_battleConfig.boss.reward > 0)
                {
                    // The payout waits TIME_TO_MOVE_POSITION, the same time RemoveBoss gives the
                    // player ship to move back.
                    UtilsMono.Wait<int>(TIME_TO_MOVE_POSITION, (prm) =>
                    {
                        var money = new MoneyData();
                        money.softCurrency = _battleConfig.boss.reward;
                        _playerWallet.AddFromCenter(money);
                    });
                }
            }
            else
            {
                // A loss loads the BossCombatFail prefab through the resources manager and opens
                // it on the tutorial hint layer.
                _resourceManager.GetResource("BossCombatFail", (resource)=>
                {
                    GameObject imgLoad = resource as GameObject;
                    UnityUtils.CreateWindow<BossCombatFail>(imgLoad.GetComponent<BossCombatFail>(), GuiLayer.TUTORIAL_HINT);
                });
            }
        }

        protected virtual void OnBossRevenueChanged(double value)
        {
            var handler = BossRevenueChanged;
            if (handler != null)
            {
                handler(this, new EventArgsGeneric<double>(value));
            }
        }

        protected virtual void OnPlayerRevenueChanged(double value)
        {
            var handler = PlayerRevenueChanged;
            if (handler != null)
            {
                handler(this, new EventArgsGeneric<double>(value));
            }
        }

        protected virtual void OnBattleProgressChanged(double playerProgress, double bossProgress)
        {
            var handler = BattleProgressChanged;
            if (handler != null)
            {
                handler(this, new EventArgsGeneric<double, double>(playerProgress, bossProgress));
            }
        }
    }
}
