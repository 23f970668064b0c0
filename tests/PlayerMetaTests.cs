// J21 tutorial, J20 achievements, J30 settings, J31 profile, J27 notifications.
using System;
using System.IO;
using System.Linq;
using PrisaLin;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class PlayerMetaTests
    {
        static IPlayerWallet Wallet => Game.Resolve<IPlayerWallet>();

        /// <summary>
        /// Reads the tutorial's private current step through reflection; the null-conditional turns
        /// a missing step into null, which is how the tests see that the tutorial has ended.
        /// </summary>
        static string Step => Game.Field<ITutorialStep>(Game.Resolve<ITutorial>(), "_CurrentStep")?.StepName;

        static void TapScreen(int times)
        {
            for (int i = 0; i < times; i++)
            {
                // Each tap goes to the middle of the screen. Integer division drops the half pixel
                // on odd sizes, for example 801 / 2 = 400.
                Game.Tap(new Vector2(Screen.width / 2, Screen.height / 2));
            }
        }

        static void ClickToggle(Toggle toggle)
        {
            // Simulates a pointer click on the toggle directly, then runs the game on so the menu
            // has opened or closed before the caller asserts anything.
            toggle.OnPointerClick(new PointerEventData(EventSystem.current));
            Game.Run(1);
        }

        static Toggle MenuButton(string name) => Game.Field<Toggle>(Game.Find<MenuPanel>(), name);

        /// <summary>
        /// The text of the message panel's label, where a refused click shows its reason.
        /// </summary>
        static string RefusalMessage => Game.Field<Text>(Game.Find<MessagePanel>(), "_label").text;

        static void CloseTutorialMessage()
        {
            // The tutorial hint's button closes the current message. The tutorial steps that wait
            // on a message only move on after this click.
            Game.Click(Game.Field<Button>(Game.Find<TutorialHint>(), "_messageButton"));
            Game.Run(1);
        }

        static T OpenFromSettings<T>(string button) where T : UnityEngine.Object
        {
            // Opens settings from the HUD and, if a button field is named, presses it on the
            // settings dialog. Passing null leaves the settings dialog open and returns it, since
            // T is then SettingsDlg.
            Game.Click(Game.Find<HUD>().GetElement(HudElements.SettingsButton).GetComponent<Button>());
            Game.Run(1);
            if (button != null)
            {
                Game.Click(Game.Field<Button>(Game.Find<SettingsDlg>(), button));
                Game.Run(1);
            }
            return Game.Find<T>();
        }

        [Fact]
        public void J21_TheTutorialRunsItsStepsThroughThePlayersClicks() => Sandbox.Run(static () =>
        {
            Game.Start();
            // A fresh start must begin at the first welcome message and show its localized text.
            Assert.Equal("showStartGameMessage1", Step);
            Assert.Equal(Localization.GetString("tutorial_msg_welcome"), Game.Field<Text>(Game.Find<TutorialHint>(), "text").text);
            CloseTutorialMessage();

            Assert.Equal("waitTapCoins", Step);
            // Three taps must earn at least 10 soft currency and move the step on to the ship
            // upgrade. The tutorial arrow must then point at the investment menu button.
            TapScreen(3);
            Assert.True(Wallet.MoneyData.softCurrency >= 10);
            Assert.Equal("waitShipUpgrade2", Step);
            Assert.Same(MenuButton("_openInvestment").gameObject, Game.Field<GameObject>(Game.Find<TutorialArrow>(), "_target"));

            ClickToggle(MenuButton("_openInvestment"));
            InvestmentItemPanel shipRow = UnityEngine.Object.FindObjectsOfType<InvestmentItemPanel>()
                .First(p => Game.Field<Button>(p, "button").name == "UpgradeShipButton");
            double before = Wallet.MoneyData.softCurrency;
            // The price is read from the price cache for one unit before the click, so the
            // expected balance does not depend on configured numbers.
            double price = Game.Resolve<IProcessOwner>().GetPriceCache().GetPriceAndRevenue(Game.Field<InvestmentData>(shipRow, "_investmentData").name, 1, Wallet)._price;
            Game.Click(Game.Field<Button>(shipRow, "button"));
            // The upgrade costs its price and the tutorial pays 50 back. For example, 12 before
            // and a price of 10 must leave 52.
            Assert.Equal(before - price + 50, Wallet.MoneyData.softCurrency);
            Assert.Equal("waitMissionsOpened", Step);

            // Closing investments and opening missions is the next step. After it, the intel
            // currency must be 5 and the finish message must show.
            ClickToggle(MenuButton("_openInvestment"));
            ClickToggle(MenuButton("_openMission"));
            Game.Run(2);
            Assert.Equal(5, Wallet.MoneyData.intelCurrency);
            Assert.Equal("showFinishMessage", Step);
            Assert.Equal(Localization.GetString("tutorial_msg_finish"), Game.Field<Text>(Game.Find<TutorialHint>(), "text").text);
            // Closing the missions menu first and then the finish message ends the tutorial, so
            // the step reads null.
            ClickToggle(MenuButton("_openMission"));
            CloseTutorialMessage();

            Assert.Null(Step);
            Assert.True(Game.Resolve<ITutorial>().IsFinished());
            // Running one unit past the save interval makes sure a periodic save has written the
            // file. The saved current step is an empty string, while the first step's name is
            // still found elsewhere in the file.
            Game.Run(Configs.Instance.SaveUserInterval + 1);
            string saved = File.ReadAllText(Path.Combine(Game.SaveFolder, "playerdata.json"));
            Assert.Contains("\"tutorialCurrentStep\":\"\"", saved);
            Assert.Contains("showStartGameMessage1", saved);
        });

        [Fact]
        public void J21_TheStepsGateClicksAndTheJump() => Sandbox.Run(static () =>
        {
            Game.Start();
            bool jumped = false;
            // The flag is hooked before any tap, so a jump during the gated phase would show up.
            Game.Resolve<ITravelling>().BeginFlightToAnotherSystem += (s, e) => jumped = true;
            // While the tutorial holds, the ship menu stays shut and the refusal message appears.
            // Taps still add distance but cause no jump while the message is open.
            ClickToggle(MenuButton("_openShip"));
            Assert.Null(Game.Find<ShipPopup>());
            Assert.Equal(Localization.GetString("impossible_click"), RefusalMessage);
            TapScreen(5);
            Assert.True(Game.Resolve<IPlayerData>().PassedDistance > 0);
            Assert.False(jumped);

            // Only after the message is closed does one more tap start the jump and move to the
            // ship upgrade step.
            CloseTutorialMessage();
            TapScreen(1);
            Assert.Equal("waitShipUpgrade2", Step);
            Assert.True(jumped);
            ClickToggle(MenuButton("_openInvestment"));
            var popup = Game.Find<BusinessListInvestmentsPopup>();
            // Clicking the second multiplier toggle in the investment popup must leave the
            // multiplier at 1.
            ClickToggle(Game.Field<System.Collections.Generic.List<Toggle>>(popup, "toggles")[1]);
            Assert.Equal(1, Game.Field<int>(popup, "_multiplier"));
        });

        [Fact]
        public void J21_ALaterStartResumesAtTheSavedStepWithItsUnlocks()
        {
            // The first run plays up to the mission step. The second run is a later start on the
            // same save folder.
            Sandbox.Run(static () =>
            {
                Game.Start();
                CloseTutorialMessage();
                TapScreen(3);
                ClickToggle(MenuButton("_openInvestment"));
                Game.Click(Game.Field<Button>(UnityEngine.Object.FindObjectsOfType<InvestmentItemPanel>()
                    .First(p => Game.Field<Button>(p, "button").name == "UpgradeShipButton"), "button"));
                Assert.Equal("waitMissionsOpened", Game.Resolve<IPlayerData>().TutorialCurrentStep);
            });
            Sandbox.Run(static () =>
            {
                Game.Start();
                // The later start must resume at the saved step. The ship menu must stay locked,
                // while investments and missions must work as they did before the save, including
                // the intel reward of 5.
                Assert.Equal("waitMissionsOpened", Step);
                ClickToggle(MenuButton("_openShip"));
                Assert.Null(Game.Find<ShipPopup>());
                ClickToggle(MenuButton("_openInvestment"));
                Assert.NotNull(Game.Find<BusinessListInvestmentsPopup>());
                ClickToggle(MenuButton("_openInvestment"));
                ClickToggle(MenuButton("_openMission"));
                Assert.Equal(5, Wallet.MoneyData.intelCurrency);
            }, laterStart: true);
        }

        /// <summary>
        /// Finds the first achievement row whose text starts with the task name. First throws if no
        /// row matches.
        /// </summary>
        static AchievementItemPanel AchievementRow(string task) => UnityEngine.Object.FindObjectsOfType<AchievementItemPanel>()
            .First(p => Game.Field<Text>(p, "text").text.StartsWith(task));

        [Fact]
        public void J20_TapsCountTowardATaskThatIsCollectedFromSettingsAndReported() => Sandbox.Run(static () =>
        {
            Game.Start();
            // Twelve taps after skipping the tutorial finish the first taps task, so its button
            // shows the collect label.
            Game.SkipTutorial();
            TapScreen(12);
            var popup = OpenFromSettings<AchievementsListPopup>("_achievementsButton");
            AchievementItemPanel taps = AchievementRow("Taps");
            Assert.Equal(Localization.GetString("achievement_collect"), Game.Field<Text>(taps, "buttonText").text);

            double soft = Wallet.MoneyData.softCurrency;
            // Collecting pays 50 soft currency and 2 hard currency. The row then moves to its next
            // target, "Taps: 100".
            Game.Click(Game.Field<Button>(taps, "button"));
            Assert.Equal(soft + 50, Wallet.MoneyData.softCurrency);
            Assert.Equal(2, Wallet.MoneyData.hardCurrency);
            Assert.Equal("Taps: 100", Game.Field<Text>(taps, "text").text);

            // The first meta item pays 5 more hard currency once a task is collected, so 2 + 5 =
            // 7.
            Game.Click(popup.metaItems[0].button);
            Assert.Equal(7, Wallet.MoneyData.hardCurrency);

            TapScreen(90);
            // Ninety more taps report the progress to the social service, compared to three
            // decimal places.
            Assert.Equal(200 / 3d, Social.ReportedProgress["YOUR_ACHIEVEMENT_ID_TAP"], 3);
        });

        [Fact]
        public void J20_UnfinishedOrCollectedRewardsArentPaidAndCollectsAreSaved()
        {
            Sandbox.Run(static () =>
            {
                Game.Start();
                Game.SkipTutorial();
                TapScreen(12);
                Game.Run(30); // the jump to the next star, while saving pauses
                var popup = OpenFromSettings<AchievementsListPopup>("_achievementsButton");
                // Before any task is collected, the meta item's button is hidden.
                Assert.False(popup.metaItems[0].button.gameObject.activeSelf);
                // Coins is unfinished, so its click pays nothing and hard currency stays 0.
                Game.Click(Game.Field<Button>(AchievementRow("Coins"), "button"));
                Assert.Equal(0, Wallet.MoneyData.hardCurrency);
                Game.Click(Game.Field<Button>(AchievementRow("Taps"), "button"));
                // The meta item is clicked twice, but the total stays 7 (2 from taps plus 5), so
                // the second click pays nothing.
                Game.Click(popup.metaItems[0].button);
                Game.Click(popup.metaItems[0].button);
                Assert.Equal(7, Wallet.MoneyData.hardCurrency);
            });
            Sandbox.Run(static () =>
            {
                Game.Start();
                // The later start adds 10000 soft currency so that the Coins task can complete its
                // levels. The collected Taps level has survived the restart.
                Game.Resolve<IPlayerWallet>().Add(new MoneyData { softCurrency = 10000 }, true);
                OpenFromSettings<AchievementsListPopup>("_achievementsButton");
                Assert.Equal("Taps: 100", Game.Field<Text>(AchievementRow("Taps"), "text").text);

                double hard = Wallet.MoneyData.hardCurrency;
                AchievementItemPanel coins = AchievementRow("Coins");
                for (int level = 0; level < 4; level++)
                {
                    // Four clicks raise hard currency by 2 + 4 + 6 = 12 in total. The button is
                    // hidden afterwards.
                    Game.Click(Game.Field<Button>(coins, "button"));
                }
                Assert.Equal(hard + 2 + 4 + 6, Wallet.MoneyData.hardCurrency);
                Assert.False(Game.Field<Button>(coins, "button").gameObject.activeSelf);
            }, laterStart: true);
        }

        /// <summary>
        /// Reads the text of a label field on the settings dialog.
        /// </summary>
        static string ButtonText(SettingsDlg dlg, string text) => Game.Field<Text>(dlg, text).text;

        [Fact]
        public void J30_SettingsCycleSoundMusicAndNotificationsShowTheVersionRateAndClose()
        {
            Sandbox.Run(static () =>
            {
                Game.Start();
                Game.SkipTutorial();
                // One pause and resume before the dialog opens, so the later empty-schedule checks
                // follow a pause that happened with notifications still on.
                EngineLoop.Pause(true);
                EngineLoop.Pause(false);
                var dlg = OpenFromSettings<SettingsDlg>(null);
                Assert.Equal(Game.Resolve<Common.IBuildConfig>().Version, ButtonText(dlg, "_version"));
                Assert.Equal("Sound: Medium", ButtonText(dlg, "_soundButtonText"));
                // Each button steps its setting once: sound goes from Medium to Max, music ends at
                // Max, and notifications are turned Off.
                Game.Click(Game.Field<Button>(dlg, "_soundButton"));
                Game.Click(Game.Field<Button>(dlg, "_musicButton"));
                Game.Click(Game.Field<Button>(dlg, "_notificationsButton"));
                Assert.Equal("Sound: Max", ButtonText(dlg, "_soundButtonText"));
                Assert.Equal("Music: Max", ButtonText(dlg, "_musicButtonText"));
                Assert.Equal("Notifications: Off", ButtonText(dlg, "_notificationsButtonText"));
                // With notifications off, even a pause schedules nothing.
                Assert.Empty(LocalNotification.Scheduled);
                EngineLoop.Pause(true);
                Assert.Empty(LocalNotification.Scheduled);
                EngineLoop.Pause(false);
                // Music at Max sets the ambience source to full volume.
                Assert.Equal(1f, Game.Field<AudioSource>(Game.Find<AudioManager>(), "ambience").volume);

                string url = null;
                // The rate button's URL is caught from the log line that starts with the OpenURL
                // call.
                Application.logMessageReceived += (text, stack, type) => url = text.StartsWith("Application.OpenURL") ? text : url;
                Game.Click(Game.Field<Button>(dlg, "_rateButton"));
                Assert.Contains("1090819726", url);
                // The close button must destroy the settings dialog.
                Game.Click(Game.Field<Button>(dlg, "_closeButton"));
                Assert.Null(Game.Find<SettingsDlg>());
            });
            Sandbox.Run(static () =>
            {
                Game.Start();
                var manager = Game.Find<AudioManager>();
                // The later start loads the saved volumes of 1 and the Off notification state.
                Assert.Equal(1f, Game.Field<float>(manager, "_soundFxVolume"));
                Assert.Equal(1f, Game.Field<float>(manager, "_musicVolume"));
                Game.SkipTutorial();
                var dlg = OpenFromSettings<SettingsDlg>(null);
                Assert.Equal("Notifications: Off", ButtonText(dlg, "_notificationsButtonText"));
                // Sound wraps from Max to Off and the effect volume becomes 0. Notifications turn
                // back On, so a pause schedules keys 0 and 2.
                Game.Click(Game.Field<Button>(dlg, "_soundButton"));
                Game.Click(Game.Field<Button>(dlg, "_notificationsButton"));
                Assert.Equal("Sound: Off", ButtonText(dlg, "_soundButtonText"));
                Assert.Equal(0f, Game.Field<float>(manager, "_soundFxVolume"));
                Assert.Equal("Notifications: On", ButtonText(dlg, "_notificationsButtonText"));
                EngineLoop.Pause(true);
                Assert.Equal(new[] { 0, 2 }, LocalNotification.Scheduled.Keys.OrderBy(k => k));
                EngineLoop.Pause(false);
                // One more click continues the cycle from Off back to Medium.
                Game.Click(Game.Field<Button>(dlg, "_soundButton"));
                Assert.Equal("Sound: Medium", ButtonText(dlg, "_soundButtonText"));
            }, laterStart: true);
        }

        static ProfilePopup Rename(string name)
        {
            // Opens the profile from settings, types the name and presses the popup's ApplyButton
            // child. The popup is returned for further checks.
            var popup = OpenFromSettings<ProfilePopup>("_profileButton");
            Game.Field<InputField>(popup, "input").text = name;
            Game.Click(popup.transform.Find("ApplyButton").GetComponent<Button>());
            return popup;
        }

        [Fact]
        public void J31_TheProfileShowsStatisticsAndARenameReachesTheBackend() => Sandbox.Run(static () =>
        {
            Game.Start();
            Game.SkipTutorial();
            TapScreen(12);
            var popup = OpenFromSettings<ProfilePopup>("_profileButton");
            // The statistics show the 12 taps. Lifetime earnings equal the current soft balance,
            // since nothing has been spent.
            Assert.Equal("12", Game.Field<Text>(popup.statistics, "total_taps").text);
            Assert.Equal(Wallet.MoneyData.softCurrency.ToString(), Game.Field<Text>(popup.statistics, "lifetime_earning").text);
            Game.Click(popup.transform.Find("CloseButton").GetComponent<Button>());
            Assert.Null(Game.Find<ProfilePopup>());

            // A rename must update the player data and reach the server storage document.
            Rename("Zed");
            Assert.Equal("Zed", Game.Resolve<IPlayerData>().UserName);
            string doc = null;
            // Reads the user document by the account's id from the users collection for this
            // build's environment. The callback has set doc before the assertion reads it.
            new com.shephertz.app42.paas.sdk.csharp.ServiceAPI("", "").BuildStorageService().FindDocumentById("PRISALIN",
                "users" + Game.Resolve<Common.IBuildConfig>().Environment, UserAccount.UserDbID, new StorageResponseDoc((ok, json) => doc = json));
            Assert.Contains("\"userName\":\"Zed\"", doc);
        });

        [Fact]
        public void J31_ANameOfOneOr128LettersIsRefused() => Sandbox.Run(static () =>
        {
            Game.Start();
            Game.SkipTutorial();
            string before = Game.Resolve<IPlayerData>().UserName;
            var popup = OpenFromSettings<ProfilePopup>("_profileButton");
            // "Z" and 128 letters are refused with the error text. The name stays unchanged and
            // the same popup stays open.
            foreach (string name in new[] { "Z", new string('x', 128), "Zo" })
            {
                Game.Field<InputField>(popup, "input").text = name;
                Game.Click(popup.transform.Find("ApplyButton").GetComponent<Button>());
                if (name != "Zo")
                {
                    Assert.Equal("The name must have 1 to 128 letters", Game.Field<Text>(popup, "errorHolder").text);
                    Assert.Equal(before, Game.Resolve<IPlayerData>().UserName);
                    Assert.Same(popup, Game.Find<ProfilePopup>());
                }
            }
            // The two-letter name is accepted and the popup closes.
            Assert.Equal("Zo", Game.Resolve<IPlayerData>().UserName);
            Assert.Null(Game.Find<ProfilePopup>());
        });

        [Fact]
        public void J27_PauseAndQuitScheduleTheNotificationsAndTheNextStartCancelsThem() => Sandbox.Run(static () =>
        {
            Game.Start();
            Game.SkipTutorial();
            // A pause schedules keys 0 and 2 and no mission notification, since no mission runs.
            EngineLoop.Pause(true);
            Assert.Equal(new[] { 0, 2 }, LocalNotification.Scheduled.Keys.OrderBy(k => k));
            // Key 0 fires about timerLastGameTime minutes ahead, with 5 seconds allowed for the
            // time the test takes. For example, 60 minutes gives a range of 3595 to 3600 seconds.
            double comeBack = (LocalNotification.Scheduled[0].FireTimeUtc - DateTime.UtcNow).TotalSeconds;
            Assert.InRange(comeBack, Configs.Instance.common.timerLastGameTime * 60 - 5, Configs.Instance.common.timerLastGameTime * 60);
            Assert.Equal(Localization.GetString("notification_alert_revenue_body"), LocalNotification.Scheduled[2].Message);
            EngineLoop.Pause(false);
            // Clearing first shows that quitting schedules the two notifications again by itself.
            LocalNotification.Scheduled.Clear();
            EngineLoop.Quit();
            Assert.Equal(2, LocalNotification.Scheduled.Count);

            // The next start after the reset must cancel all scheduled notifications.
            EngineLoop.Reset();
            Game.Start();
            Assert.Empty(LocalNotification.Scheduled);
        });

        [Fact]
        public void J27_ARunningMissionAddsItsEndNotification() => Sandbox.Run(static () =>
        {
            Game.Start();
            Game.SkipTutorial();
            // Twenty taps give enough currency to start the first mission from the missions menu.
            TapScreen(20);
            ClickToggle(MenuButton("_openMission"));
            Game.Click(Game.Field<Button>(Game.Find<MissionItemPanel>(), "button"));
            Mission mission = (Mission)Game.Resolve<IProcessOwner>().GetActiveMission();
            EngineLoop.Pause(true);
            Assert.Equal(new[] { 0, 1, 2 }, LocalNotification.Scheduled.Keys.OrderBy(k => k));
            // Key 1 fires when the mission ends, that is, after Duration minus Progress seconds,
            // with 2 seconds allowed. For example, Duration 20 and Progress 5 give a range of 13
            // to 15.
            double end = (LocalNotification.Scheduled[1].FireTimeUtc - DateTime.UtcNow).TotalSeconds;
            Assert.InRange(end, mission.Duration - mission.Progress - 2, mission.Duration - mission.Progress);
        });
    }
}
