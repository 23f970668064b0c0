/*
 * Turns gameplay, advertising, tutorial, store and purchase events into analytics events. The
 * constructor subscribes handlers to the injected services. Each handler builds its own property
 * dictionary and passes it to TrackEventCommon. TrackEventCommon adds shared context (build
 * environment, star index, session and restart counts, versions, device, audio and notification
 * settings) and the stored attribution conversion data, then sends the event through
 * AnalyticsComponent.TrackEvent. Conversion data arrives through AppsFlyerTrackerCallbacks and is
 * kept in appsflyerDic, which every later event and the purchase country read. Mission
 * completions, and level starts at two star indices, also go to AppsFlyer, but only in the
 * Production environment.
 */
using System;
using System.Collections.Generic;
using Common;
using Zenject;
using OnePF;
using UnityEngine;

namespace PrisaLin
{
	public class GameAnalytics : IGameAnalytics
	{
		/// <summary>
		/// Property keys for a currency balance before a spend; INTEL_BEFORE, UNOBTANIUM_BEFORE and
		/// COINS_BEFORE appear in the mission skip, in-app purchase and ship purchase payloads.
		/// </summary>
		public const string PRESTIGE_BEFORE = "Prestige_points_balance_before";
		public const string UNOBTANIUM_BEFORE = "Unobtanium_balance_before";
		public const string COINS_BEFORE = "coins_balance_before";
		public const string INTEL_BEFORE = "Intel_balance_before";

		/// <summary>
		/// Property keys for the amount of a currency spent; INTEL_SPENT and COINS_SPENT are used
		/// in the mission skip and ship purchase payloads.
		/// </summary>
		public const string PRESTIGE_SPENT = "Prestige_spent";
		public const string UNOBTANIUM_SPENT = "Unobtanium_spent";
		public const string COINS_SPENT = "coins_spent";
		public const string INTEL_SPENT = "Intel_spent";

		readonly IBuildConfig _buildConfig;
		readonly IPlayerEventsListener _playerEventsListener;
		readonly IPlayerWallet _playerWallet;
		readonly IProcessOwner _processOwner;
		readonly IBackendService _service;
		readonly IConfigs _configs;
		readonly ITravelling _travelling;
		readonly IShip _ship;
		readonly IPlayerData _playerData;
		readonly IMissionsPool _missionsPool;
		readonly IUpgadesOwner _upgradesOwner;
		readonly IWindowsManager _popupsManager;
		readonly ICrewMembersOwner _crewOwner;
		readonly ITimersManager _timeManager;
		readonly IIAPStore _iapStore;
		readonly ISaveManager _saveManager;
		readonly IClickScreenHandler _clickScreenHandler;
		readonly ICalculateClickRevenue _calculateClickRevenue;
		readonly IAdvertisement _advertisement;
		readonly IShipCameraController _shipCameraController;
		readonly IBoostsOwner _boostsOwner;
		readonly ICalculateRevenuePerTime _calculateRevenuePerTime;
		readonly ITutorial _tutorial;
		readonly ISkipMission _skipMission;
		readonly IAddOfflineRevenue _addOfflineRevenue;
		readonly IStartGame _startGame;
		readonly IBossBattle _bossBattle;
		readonly IGuestVisit _guestVisit;
		readonly ICalculateIndexStar _calculateIndexStar;
		readonly IInputManager _inputManager;

		/// <summary>
		/// Latest attribution conversion data. It starts empty, so FillAppsFlyer merges nothing
		/// until OnReceiveConversionData replaces it with a decoded JSON object.
		/// </summary>
		Dictionary<string, object> appsflyerDic = new Dictionary<string, object>();

		[Inject]
		public GameAnalytics(
			IBuildConfig buildConfig,
			IPlayerWallet playerWallet,
			IShip ship,
			IProcessOwner processOwner,
			IPlayerEventsListener playerEventsListener,
			IBackendService service,

			IConfigs configs,
			ITravelling travelling,
			IPlayerData playerData,
			IUpgadesOwner upgradesOwner,
			IMissionsPool missionsPool,
			IWindowsManager popupsManager,
			ITimersManager timeManager,
			ICrewMembersOwner crewOwner,
			ISaveManager saveManager,
			IClickScreenHandler clickScreenHandler,
			ICalculateClickRevenue calculateClickRevenue,
			IAdvertisement advertisement,
			IShipCameraController shipCameraController,
			IBoostsOwner boostsOwner,
			ICalculateRevenuePerTime calculateRevenuePerTime,
			ITutorial tutorial,
			ISkipMission skipMission,
			IAddOfflineRevenue addOfflineRevenue,
			IStartGame startGame,
			IBossBattle bossBattle,
			IGuestVisit guestVisit,
			ICalculateIndexStar calculateIndexStar,
			IIAPStore iapStore,
			IInputManager inputManager)
		{
			_buildConfig = buildConfig;
			_playerWallet = playerWallet;
			_ship = ship;
			_processOwner = processOwner;
			_playerEventsListener = playerEventsListener;
			_service = service;

			_configs = configs;
			_travelling = travelling;
			_playerData = playerData;
			_missionsPool = missionsPool;
			_upgradesOwner = upgradesOwner;
			_popupsManager = popupsManager;
			_timeManager = timeManager;
			_crewOwner = crewOwner;
			_saveManager = saveManager;
			_clickScreenHandler = clickScreenHandler;
			_calculateClickRevenue = calculateClickRevenue;
			_advertisement = advertisement;
			_shipCameraController = shipCameraController;
			_calculateRevenuePerTime = calculateRevenuePerTime;
			_tutorial = tutorial;
			_skipMission = skipMission;
			_addOfflineRevenue = addOfflineRevenue;
			_startGame = startGame;
			_bossBattle = bossBattle;
			_calculateIndexStar = calculateIndexStar;
			_guestVisit = guestVisit;
			_iapStore = iapStore;
			_inputManager = inputManager;

			// Subscribing from the constructor means the handlers are attached as soon as the
			// container builds this object, before any of the injected services raise events.
			Initialize();
		}

		/// <summary>
		/// The AppsFlyerTrackerCallbacks lookup needs that component to exist in the loaded scene
		/// when this object is built; FindObjectOfType returns null otherwise, and adding the
		/// handler then throws NullReferenceException.
		/// </summary>
		void Initialize()
		{
			_skipMission.Skip += OnSkipMissionTime;
			_travelling.ContinueLevel += OnContinueLevel;
			_advertisement.FullScreenAdShow += OnFullScreenAdShow;
			_advertisement.BannerChanged += OnBannerChanged;
			_advertisement.BannerClicked += OnBannerClicked;

			_addOfflineRevenue.OfflineRevenueTaked += OnOfflineRevenuTaked;
			_startGame.StartEvent += OnStartGame;
			_travelling.LevelFinished += OnLevelFinished;
			_travelling.LevelStarted += OnLevelStarted;
			_bossBattle.BeforeBossBattleEvent += OnBeforeBossBattleEvent;
			_bossBattle.Finish += TrackEventFightEnd;

			_tutorial.FinishStep += TrackEventFinishStep;
			_iapStore.IAPPurchase += TrackEventIAPPurchase;
			_processOwner.MissionComplete += OnMissionComplete;
			_processOwner.MissionStarted += OnMissionStarted;
			_guestVisit.BeginTask += OnBeginTask;
			_guestVisit.FinishTask += OnFinishTask;

			_playerWallet.ItemPurchased += OnItemPurchased;

			_popupsManager.BeforeOpenWindow += OnBeforeOpenedWindow;
			StartUp startUp = GameObject.FindObjectOfType<StartUp>();
			AppsFlyerTrackerCallbacks flyerTrackerCallbacks = GameObject.FindObjectOfType<AppsFlyerTrackerCallbacks>();
			flyerTrackerCallbacks.ReceiveConversionData += OnReceiveConversionData;
		}

		private void OnMissionStarted(object sender, EventArgsGeneric<MissionData, bool> e)
		{
			
		}
		/// <summary>
		/// Ignores null or empty payloads and any JSON whose top level is not an object. A valid
		/// object replaces the stored conversion data wholesale rather than merging into it, and
		/// then triggers a user property update.
		/// </summary>
		void OnReceiveConversionData(object sender, EventArgsGeneric<string> e)
		{
			if (!string.IsNullOrEmpty(e.SomeObject))
			{
				object jsonOutput = MiniJSON.jsonDecode(e.SomeObject);
				if (jsonOutput != null && jsonOutput is Dictionary<string, object>)
				{
					appsflyerDic = (Dictionary<string, object>)jsonOutput;
					UpdateInfinario();
				}
			}
		}

		/// <summary>
		/// Pushes the same shared context that TrackEventCommon adds, minus the settings flags, as
		/// user properties.
		/// </summary>
		void UpdateInfinario()
		{
			int starIndex = _calculateIndexStar.Calculate();

			Dictionary<string, object> dic = new Dictionary<string, object>
			{
				{ "environment", _buildConfig.Environment.ToString() },
				{ "level_number", starIndex.ToString() },
				{ "session_number", _playerData.SessionNumber.ToString() },
				{ "restart_number", _playerData.RestartNumber.ToString() },
				{ "app_version", _buildConfig.Version },
				{ "install_game_version", _playerData.InstallVersion },
				{ "platform" , Application.platform },
				{ "device_type" , SystemInfo.deviceType },
				{ "device_model" , SystemInfo.deviceModel },
				{ "device_brand" , SystemInfo.deviceName }
			};
			// registration_date is set only once the star index passes 1. It holds the current
			// local day, month and year joined by dots, without zero padding.
			if (starIndex > 1)
			{
				dic.Add("registration_date", DateTime.Now.Day + "." + DateTime.Now.Month + "." + DateTime.Now.Year);
			}

			// Conversion data fills only keys the dictionary lacks, so the computed context values
			// take precedence over attribution fields with the same name.
			FillAppsFlyer(dic);

			AnalyticsComponent.UpdateInfinario(dic);
		}

		/// <summary>
		/// Only the Settings window is tracked, as menu_page_opened with source "main"; opening any
		/// other window sends nothing.
		/// </summary>
		private void OnBeforeOpenedWindow(object sender, EventArgsGeneric<LogicAtomWindow> e)
		{
			if (e.SomeObject == LogicAtomWindow.Settings)
			{
				Dictionary<string, object> dic = new Dictionary<string, object>
				{
					{ "Name", "settings" },
					{ "source", "main" },
					{ "level_number", _calculateIndexStar.Calculate().ToString() },
					{ "app_version", _buildConfig.Version },
					{ "session_number", _playerData.SessionNumber.ToString() },
					{ "restart_number", _playerData.RestartNumber.ToString() }
				};

				AnalyticsComponent.TrackEvent("menu_page_opened", dic);
			}
		}

		/// <summary>
		/// When the event carries a dictionary, that same instance is filled in place and sent;
		/// otherwise a fresh empty one is used. The second payload object is used as the event
		/// name.
		/// </summary>
		void OnItemPurchased(object sender, EventArgsGeneric<Dictionary<string, object>, string> e)
		{
			Dictionary<string, object> dicAnalytics = new Dictionary<string, object>();
			if (e != null && e.SomeFirstObject != null)
			{
				dicAnalytics = e.SomeFirstObject;
			}
			TrackEventCommon(e.SomeSecondObject, dicAnalytics);
		}

		/// <summary>
		/// Uses Dictionary.Add for every shared key, so the caller's dictionary must not already
		/// contain any of them (for example "environment" or "coins"); otherwise ArgumentException
		/// is thrown before anything is sent. The settings flags read PlayerPrefs defaults. Music
		/// and sound count as on when their key is missing (default 1). Notifications count as off
		/// (default 0). Any non-zero stored value reads as "True".
		/// </summary>
		void TrackEventCommon(string NameEvent, Dictionary<string, object> dicAnalytics)
		{
			int starIndex = _calculateIndexStar.Calculate();

			dicAnalytics.Add("environment", _buildConfig.Environment.ToString());
			dicAnalytics.Add("level_number", starIndex.ToString());
			dicAnalytics.Add("session_number", _playerData.SessionNumber.ToString());
			dicAnalytics.Add("restart_number", _playerData.RestartNumber.ToString());
			dicAnalytics.Add("app_version", _buildConfig.Version);
			dicAnalytics.Add("install_game_version", _playerData.InstallVersion);
			dicAnalytics.Add("platform", Application.platform);
			dicAnalytics.Add("device_type", SystemInfo.deviceType);
			dicAnalytics.Add("device_model", SystemInfo.deviceModel);
			dicAnalytics.Add("device_brand", SystemInfo.deviceName);
			if (starIndex > 1)
			{
				dicAnalytics.Add("registration_date", DateTime.Now.Day + "." + DateTime.Now.Month + "." + DateTime.Now.Year);
			}
			dicAnalytics.Add("music_on", (PlayerPrefs.GetInt("MUSIC_VOLUME", 1) != 0).ToString());
			dicAnalytics.Add("sound_on", (PlayerPrefs.GetInt("SOUND_FX_VOLUME", 1) != 0).ToString());
			dicAnalytics.Add("notifications_on", (PlayerPrefs.GetInt("NOTIFICATIONS", 0) != 0).ToString());

			FillAppsFlyer(dicAnalytics);

			AnalyticsComponent.TrackEvent(NameEvent, dicAnalytics);
		}

		/// <summary>
		/// Whatever menu it describes, the event is always sent as store_opened. The name and type
		/// from the caller are kept as properties alongside all four wallet balances.
		/// </summary>
		void TrackEvent(string name, string propositions, string source, string mission_status)
		{
			Dictionary<string, object> DicAnalitics = new Dictionary<string, object>
			{
				{ "Name", name },
				{ "Type", propositions },
				{ "source", source },
				{ "coins", _playerWallet.MoneyData.softCurrency },
				{ "Unobtanium", _playerWallet.MoneyData.hardCurrency },
				{ "Intel", _playerWallet.MoneyData.intelCurrency },
				{ "Prestige_points", _playerWallet.MoneyData.prestigeCurrency }
			};

			// mission_status is included only when the caller supplies a non-empty value.
			if (!string.IsNullOrEmpty(mission_status))
			{
				DicAnalitics.Add("mission_status", mission_status);
			}

			TrackEventCommon("store_opened", DicAnalitics);
		}

		/// <summary>
		/// The Intel balance before the skip comes from the event's money snapshot, not from the
		/// wallet. The spent amount is the mission's Intel price.
		/// </summary>
		void OnSkipMissionTime(object sender, EventArgsGeneric<MissionData, MoneyStruct> e)
		{
			MissionData missionData = e.SomeFirstObject;
			MoneyStruct moneyStruct = e.SomeSecondObject;

			double intel_before_d = moneyStruct.IntelCurrency;
			// The skip is labelled "tutorial" only while the tutorial sits on step
			// waitMissionStarted7; every other skip is labelled "speed_up".
			bool tutorial = _tutorial.IsCurrentStep("waitMissionStarted7");
			Dictionary<string, object> dic = new Dictionary<string, object>
			{
				{ "location", "mission" },
				{ "name", missionData.name },
				{ "mission_type", missionData.type },
				{ "mission_level", missionData.dificult.ToString() },
				{ "mission_duration", missionData.Duration.ToString() },
				{ "type", (tutorial ? "tutorial" : "speed_up") },
				{ INTEL_SPENT, missionData.price.intelCurrency.ToString() },
				{ INTEL_BEFORE, intel_before_d.ToString() }
			};
			TrackEventCommon("soft_purchase_Intel", dic);
		}

		/// <summary>
		/// The level's distance is reported as objective_goal under level_continued.
		/// </summary>
		void OnContinueLevel(object sender, EventArgsGeneric<StarSystemData> e)
		{
			StarSystemData starSystemData = e.SomeObject;
			Dictionary<string, object> dic = new Dictionary<string, object>
			{
				{ "objective_goal", starSystemData.distance.ToString() }
			};

			TrackEventCommon("level_continued", dic);
		}

		/// <summary>
		/// Full-screen ad displays are reported as rewarded_ad_presented with is_clicked fixed to
		/// "false".
		/// </summary>
		void OnFullScreenAdShow(object sender, EventArgs e)
		{
			Dictionary<string, object> dic = new Dictionary<string, object>
			{
				{ "ad_type", "fullscreen" },
				{ "is_clicked", "false" }
			};

			TrackEventCommon("rewarded_ad_presented", dic);
		}

		/// <summary>
		/// coins is the player's accumulated offline money and coins_after is the wallet's soft
		/// currency when the handler runs.
		/// </summary>
		void OnOfflineRevenuTaked(object sender, EventArgsGeneric<double> e)
		{
			bool investment = _tutorial.IsCurrentStep("waitShipUpgrade2") ||
							   _tutorial.IsCurrentStep("waitStartInvestment3");
			Dictionary<string, object> dic = new Dictionary<string, object>
			{
				{ "coins", _playerData.AccumulatedMoney.ToString() },
				{ "coins_after", _playerWallet.MoneyData.softCurrency.ToString() }
			};

			TrackEventCommon("passive_income_gained", dic);
		}

		void OnStartGame(object sender, EventArgs e)
		{
			Dictionary<string, object> dic = new Dictionary<string, object>
			{
				{ "duration", Time.realtimeSinceStartup },
				{ "success", "true" },
				{ "error", string.Empty }
			};
		}

		/// <summary>
		/// Public entry point that unpacks a TrackData into TrackEvent, so the result is a
		/// store_opened event.
		/// </summary>
		public void OnOpenMenutWnd(object sender, EventArgsGeneric<TrackData> e)
		{
			TrackEvent(e.SomeObject.Name, e.SomeObject.Propositions, e.SomeObject.Source, e.SomeObject.MissionStatus);
		}

		/// <summary>
		/// avg_tap_speed comes from the input manager's running average, reported as a string next
		/// to the four wallet balances.
		/// </summary>
		public void OnLevelFinished(object sender, EventArgs e)
		{
			Dictionary<string, object> dic = new Dictionary<string, object>
			{
				{ "avg_tap_speed", _inputManager.AvgTap.ToString() },
				{ "coins", _playerWallet.MoneyData.softCurrency },
				{ "Unobtanium", _playerWallet.MoneyData.hardCurrency },
				{ "Intel", _playerWallet.MoneyData.intelCurrency },
				{ "Prestige_points", _playerWallet.MoneyData.prestigeCurrency }
			};

			TrackEventCommon("level_end", dic);
		}

		public void OnLevelStarted(object sender, EventArgs e)
		{
			Dictionary<string, object> dic = new Dictionary<string, object>
			{
				{ "coins", _playerWallet.MoneyData.softCurrency },
				{ "Unobtanium", _playerWallet.MoneyData.hardCurrency },
				{ "Intel", _playerWallet.MoneyData.intelCurrency },
				{ "Prestige_points", _playerWallet.MoneyData.prestigeCurrency }
			};
			// The shared context is added to dic here, which is why it is cleared before being
			// reused below.
			TrackEventCommon("level_start", dic);
			int index = _calculateIndexStar.Calculate();
			// The AppsFlyer level_start is sent only at star index 3 or 40 and only in Production.
			// Clearing the dictionary leaves af_level as its only property.
			if (index == 3 || index == 40)
			{
				if (_buildConfig.Environment == EEnvironment.Production)
				{
					dic.Clear();
					dic.Add("af_level", _calculateIndexStar.Calculate().ToString());
					AnalyticsComponent.TrackEventAppsFlyer("level_start", dic);
				}
			}
		}

		/// <summary>
		/// The second event argument is reported as boss_goal and the first as cause.
		/// </summary>
		public void OnBeforeBossBattleEvent(object sender, EventArgsGeneric<string, string> e)
		{
			Dictionary<string, object> dic = new Dictionary<string, object>
			{
				{ "boss_goal", e.SomeSecondObject },
				{ "cause", e.SomeFirstObject },
				{ "coins", _playerWallet.MoneyData.softCurrency },
				{ "Unobtanium", _playerWallet.MoneyData.hardCurrency },
				{ "Intel", _playerWallet.MoneyData.intelCurrency },
				{ "Prestige_points", _playerWallet.MoneyData.prestigeCurrency }
			};

			TrackEventCommon("boss_fight_start", dic);
		}

		/// <summary>
		/// Banner events report a fixed "bottom" type and an empty banner ID. OnBannerClicked and
		/// OnBannerChanged differ only in event name.
		/// </summary>
		void OnBannerClicked(object sender, EventArgs e)
		{
			Dictionary<string, object> dic = new Dictionary<string, object>
			{
				{ "banner_type", "bottom" },
				{ "banner_ID", string.Empty }
			};

			TrackEventCommon("banner_clicked", dic);
		}

		void OnBannerChanged(object sender, EventArgs e)
		{
			Dictionary<string, object> dic = new Dictionary<string, object>
			{
				{ "banner_type", "bottom" },
				{ "banner_ID", string.Empty }
			};

			TrackEventCommon("banner_presented", dic);
		}
		/// <summary>
		/// Object1 is the purchased item's name, Object2 the coins balance before the purchase, and
		/// Object3 the coins spent.
		/// </summary>
		void OnBuyShip(object sender, EventArgsGeneric<string, double, double> e)
		{
			Dictionary<string, object> dic = new Dictionary<string, object>
			{
				{ "location", "ships-rooms" },
				{ "name", e.Object1 },
				{ "type", "ship" },
				{ COINS_SPENT, e.Object3.ToString() },
				{ COINS_BEFORE, e.Object2.ToString() }
			};

			TrackEventCommon("soft_purchase_coins", dic);
		}

		/// <summary>
		/// result is "success" when the first argument is true and "fail" otherwise.
		/// </summary>
		public void TrackEventFightEnd(object sender, EventArgsGeneric<bool, string> e)
		{
			Dictionary<string, object> dic = new Dictionary<string, object>
			{
				{ "avg_tap_speed", _inputManager.AvgTap.ToString() },
				{ "objective_goal", e.SomeSecondObject },
				{ "result", (e.SomeFirstObject)? "success" : "fail" },
				{ "coins", _playerWallet.MoneyData.softCurrency },
				{ "Unobtanium", _playerWallet.MoneyData.hardCurrency },
				{ "Intel", _playerWallet.MoneyData.intelCurrency },
				{ "Prestige_points", _playerWallet.MoneyData.prestigeCurrency }
			};

			TrackEventCommon("boss_fight_end", dic);
		}

		/// <summary>
		/// The step's wait time is cast to int, which truncates toward zero; 12.9 seconds is
		/// reported as "12".
		/// </summary>
		public void TrackEventFinishStep(object sender, EventArgsGeneric<ITutorialStep> e)
		{
			Dictionary<string, object> dic = new Dictionary<string, object>
			{
				{ "status", "progress" },
				{ "step_time", ((int)e.SomeObject.GetTimeWait()).ToString() },
				{ "step_name", e.SomeObject.StepName },
				{ "step", e.SomeObject.Index }
			};


			TrackEventCommon("tutorial", dic);
		}

		/// <summary>
		/// The SKU is looked up in the configured currency IAPs, copied into a List so that Find
		/// can be used. An SKU with no match reports 0 Unobtanium instead of failing.
		/// </summary>
		private void TrackEventIAPPurchase(object sender, EventArgsGeneric<Purchase, double> e)
		{
			Purchase purchase = e.SomeFirstObject;
			double unobtanium_before_d = e.SomeSecondObject;
			List<CurrencyIAPData> currencyIAPDatas = new List<CurrencyIAPData>();
			currencyIAPDatas.AddRange(_configs.CurrencyIAPs);
			CurrencyIAPData currencyIAPData = currencyIAPDatas.Find(iap => iap.sku == purchase.Sku);

			double amount_of_Unobtanium_d = 0;
			if (currencyIAPData != null)
			{
				amount_of_Unobtanium_d = currencyIAPData.revenue.hardCurrency;
			}

			string country = string.Empty;
			// Country comes from the attribution data only when it has a "country" key, and the
			// cast expects that value to be a string; otherwise the country stays empty.
			if (appsflyerDic.ContainsKey("country"))
			{
				country = (string)appsflyerDic["country"];
			}
			string price = HelpersUtils.GetClearPrice(_configs.GetPrice(purchase.Sku));
			Dictionary<string, object> dic = new Dictionary<string, object>
			{
				{ "country", country },
				{ UNOBTANIUM_BEFORE, unobtanium_before_d.ToString() },
				{ "amount_of_Unobtanium", amount_of_Unobtanium_d.ToString() },
				{ "location", "Boosts" },
				{ "name", purchase.Sku },
				{ "payment_system", "Google Play Store" },
				{ "price", price },
				{ "item_tag", "none" },
				{ "receipt", purchase.OriginalJson },
				{ "purchase_token", purchase.Token },
				{ "product_id", purchase.Sku }
			};

			TrackEventCommon("hard_purchase", dic);
		}

		/// <summary>
		/// boost_amount is duration × 100 / BoostAmmount; a 30 duration with a BoostAmmount of 60
		/// gives 50. The division is floating-point, so a zero BoostAmmount yields infinity, or NaN
		/// if the duration is also zero.
		/// </summary>
		private void OnMissionComplete(object sender, EventArgsGeneric<MissionData> e)
		{
			MissionData missionData = e.SomeObject;

			Dictionary<string, object> dic = new Dictionary<string, object>
			{
				{ "mission_type", missionData.type },
				{ "mission_level", missionData.level },
				{ "mission_duration", missionData.duration.ToString() },
				{ "boost_amount", (missionData.duration * 100f) / _playerData.BoostAmmount },
				{ "Intel_balance_after", _playerWallet.MoneyData.intelCurrency },
				{ "coins", _playerWallet.MoneyData.softCurrency.ToString() },
				{ "Unobtanium", _playerWallet.MoneyData.hardCurrency.ToString() },
				{ "Intel", _playerWallet.MoneyData.intelCurrency.ToString() },
				{ "Prestige_points", _playerWallet.MoneyData.prestigeCurrency.ToString() }
			};
			TrackEventCommon("mission_complete", dic);

			// In Production, the same dictionary is cleared after the analytics send and reused,
			// so the AppsFlyer mission_complete carries only af_level.
			if(_buildConfig.Environment == EEnvironment.Production)
			{
				dic.Clear();
				dic.Add("af_level", _calculateIndexStar.Calculate().ToString());
				AnalyticsComponent.TrackEventAppsFlyer("mission_complete", dic);
			}
		}

		/// <summary>
		/// Task start and finish send identical payloads of tap count and the four reward
		/// currencies. Only the event name differs: task_started or task_completed.
		/// </summary>
		void OnBeginTask(object sender, EventArgsGeneric<Task> e)
		{
			Task task = e.SomeObject;
			Dictionary<string, object> dic = new Dictionary<string, object>
			{
				{ "type", "regular" },
				{ "mission_taps", task.data.counts },
				{ "reward_soft", task.data.reward.softCurrency },
				{ "reward_uno", task.data.reward.hardCurrency },
				{ "reward_intel", task.data.reward.intelCurrency },
				{ "reward_prestige", task.data.reward.prestigeCurrency }
			};

			TrackEventCommon("task_started", dic);

		}

		void OnFinishTask(object sender, EventArgsGeneric<Task> e)
		{
			Task task = e.SomeObject;
			Dictionary<string, object> dic = new Dictionary<string, object>
			{
				{ "type", "regular" },
				{ "mission_taps", task.data.counts },
				{ "reward_soft", task.data.reward.softCurrency },
				{ "reward_uno", task.data.reward.hardCurrency },
				{ "reward_intel", task.data.reward.intelCurrency },
				{ "reward_prestige", task.data.reward.prestigeCurrency }
			};

			TrackEventCommon("task_completed", dic);

		}

		/// <summary>
		/// Copies each attribution entry whose key the target lacks; keys already present keep
		/// their own values.
		/// </summary>
		void FillAppsFlyer(Dictionary<string, object> dic)
		{
			if (appsflyerDic != null)
			{
				foreach (var item in appsflyerDic)
				{
					if (!dic.ContainsKey(item.Key))
					{
						dic.Add(item.Key, item.Value);
					}
				}
			}
		}
	}

	/// <summary>
	/// Carries the name, type, source and optional mission status that OnOpenMenutWnd forwards into
	/// a store_opened event.
	/// </summary>
	public class TrackData
	{
		public TrackData() { }
		public string Name { get; set; }
		public string Propositions { get; set; }
		public string Source { get; set; }
		public string MissionStatus { get; set; }
	}
}
