// J13 VIP guest, J14 red alert, J15 loot, J16 boosts, J17 "double it" offers, J18 banner boost.
using System.Linq;
using PrisaLin;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test hands a static lambda to Sandbox.Run, so it starts a fresh game with fresh statics
    /// and its own save folder. The helpers below read live state again on every access, through
    /// Game's reflection and container lookups.
    /// </summary>
    public class EventsTests
    {
        /// <summary>The started game, the tutorial's welcome message closed and the tutorial ended.</summary>
        static void Begin()
        {
            // SkipTutorial looks for the open TutorialHint, so Start must first have run its
            // frames, which default to 20 seconds.
            Game.Start();
            Game.SkipTutorial();
        }

        /// <summary>The ship jumps to the second star, where guests and debris start.</summary>
        static void ReachSecondStar()
        {
            // The jump takes simulated time. The star index reads 0 until the ship arrives, so
            // frames run in 0.1-second steps until it changes.
            Game.Resolve<ITravelling>().GoToNextStarSystem();
            while (Game.Resolve<ICalculateIndexStar>().Calculate() == 0)
            {
                Game.Run(0.1f);
            }
        }

        static Configs Data => Configs.Instance;
        /// <summary>
        /// CommonData is read from the private field "common" of the shared Configs instance.
        /// Assigning through this property (for example redAlertSuccessChance) changes the live
        /// config for the rest of the sandboxed run.
        /// </summary>
        static CommonData Common => Game.Field<CommonData>(Configs.Instance, "common");
        static MoneyData Wallet => Game.Resolve<IPlayerWallet>().MoneyData;
        /// <summary>
        /// Only the softCurrency part of the tap revenue is compared. Boosts and the banner are
        /// judged by how this value moves.
        /// </summary>
        static double TapIncome => Game.Resolve<ICalculateClickRevenue>().GetClickRevenu().softCurrency;
        /// <summary>
        /// A boost counts as active when any running boost carries that exact name. A duplicate
        /// name still counts once here.
        /// </summary>
        static bool Active(string boost) => Game.Resolve<IBoostsOwner>().GetBoosts().Any(b => b.name == boost);
        static Button StartTask => Game.Field<Button>(Game.Find<MenuPanel>(), "_buttonStartTask");
        static Button Named(Component view, string field) => Game.Field<Button>(view, field);

        /// <summary>Only this reward can be drawn from the list.</summary>
        static void Only(System.Collections.Generic.IEnumerable<BoostData> rewards, string name)
        {
            // The config's BoostData objects are changed in place: the named reward gets
            // probability 100 and every other reward 0. If the name is absent, every reward ends
            // up at 0.
            foreach (BoostData b in rewards)
            {
                b.probability = b.name == name ? 100 : 0;
            }
        }

        /// <summary>Zooms out, waits until the debris floats near the screen's middle, taps it.</summary>
        static void TapDebris()
        {
            // Turning zoom out on matters because the debris stays hidden while the camera is
            // zoomed in (see the J15 zoom test).
            Game.Field<Toggle>(Game.Find<MenuPanel>(), "_toggleCameraZoom").isOn = true;
            Transform loot = Game.Field<LootObject>(Game.Find<DebrisController>(), "_lootObj").transform;
            Vector3 p = Vector3.zero;
            // The loop runs at most 2000 frames of 0.1 s, which is 200 simulated seconds. It stops
            // once the loot is active and its screen x lies within 100 px of the centre. With
            // width 1920 the centre is 960, so x must be between 860 and 1060. p starts at zero,
            // so the first check only passes on very narrow screens.
            for (int i = 0; i < 2000 && !(loot.gameObject.activeInHierarchy && Mathf.Abs(p.x - Screen.width / 2) < 100); i++)
            {
                EngineLoop.RunFrame(0.1f);
                p = Camera.main.WorldToScreenPoint(loot.position);
            }
            // Only visibility is checked after the loop. A loop that ran out its 2000 frames with
            // the loot active but off-centre still passes this line.
            Assert.True(loot.gameObject.activeInHierarchy);
            // The tap uses the last projected point. Touch.position is a Vector2, so the depth
            // from WorldToScreenPoint is dropped.
            EngineLoop.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Began, position = p });
            // One short frame delivers the touch. The next two seconds let the pickup play out,
            // and the loot must be hidden afterwards.
            EngineLoop.RunFrame(0.02f);
            Game.Run(2);
            Assert.False(loot.gameObject.activeInHierarchy);
        }

        static void BuyBoost(string name)
        {
            // First throws when no row shows the localized name, so the store must already be
            // open. A refused button leaves the purchase undone without failing here.
            BoostItemPanel row = Object.FindObjectsOfType<BoostItemPanel>()
                .First(r => Game.Field<Text>(r, "text").text == Localization.GetString(name));
            Game.Click(Named(row, "button"));
        }

        [Fact]
        public void J13_AVipGuestsTaskIsTakenFollowedAndRewarded() => Sandbox.Run(static () =>
        {
            Begin();
            ReachSecondStar();
            // The guest's timer only matters from the second star on. The extra second is margin.
            Game.Run(Data.FirstVipAppearInterval + 1);

            Game.Click(StartTask);
            Game.Run(2);
            // Taking the task hides the start button.
            Assert.False(StartTask.gameObject.activeSelf);
            IPlayerData player = Game.Resolve<IPlayerData>();
            TutorialHint bubble = Game.Find<TutorialHint>();
            // The phrase key pads TaskDialogIndex to three digits, so index 7 gives
            // "vip_phrase_007".
            Assert.Equal(Localization.GetString("vip_phrase_" + player.TaskDialogIndex.ToString("000")), Game.Field<Text>(bubble, "text").text);
            // The reward button on the dialog accepts the task and opens the banner's task group.
            Game.Click(Named(bubble, "_rewardButton"));
            VipTaskComponent banner = Game.Find<VipTaskComponent>();
            Assert.True(Game.Field<Transform>(banner, "_taskGroup").gameObject.activeSelf);
            Assert.StartsWith("Tap the screen", Game.Field<Text>(banner, "_taskText").text);

            // The loop makes count1 + 1 taps, since i runs from 0 through count1. With count1 = 10
            // that is 11 taps.
            for (int i = 0; i <= Data.VipTasks[0].count1; i++)
            {
                Game.Tap(new Vector2(100, 100));
            }
            Assert.Equal(Localization.GetString("menu_panel_task_complete"), Game.Field<Text>(banner, "_taskText").text);
            Game.Run(2);
            // Closing the completion message is the step that grants the reward checked below.
            Game.Click(Named(Game.Find<TutorialHint>(), "_messageButton"));

            Assert.True(Active(player.VipRewardBoost.name));
            // After the first task is rewarded, the task index moves to 1 and the counter goes
            // back to -1.
            Assert.Equal(1, player.CurrentTask);
            Assert.Equal(-1d, player.TaskCounter);
            Assert.False(Game.Field<Transform>(banner, "_taskGroup").gameObject.activeSelf);
            // Exceptions collects every exception that the handler added in Game.Start logged
            // during this run.
            Assert.Empty(Game.Exceptions);
        });

        [Fact]
        public void J13_NoGuestBeforeTheFirstStarAndTapsCountOnlyOnceTheTaskIsTaken() => Sandbox.Run(static () =>
        {
            Begin();
            // Waiting 5 seconds past the interval at the first star shows that no guest comes
            // there.
            Game.Run(Data.FirstVipAppearInterval + 5);
            Assert.False(StartTask.gameObject.activeSelf);

            ReachSecondStar();
            Game.Run(Data.FirstVipAppearInterval + 1);
            Assert.True(StartTask.gameObject.activeSelf);
            // These five taps happen before the task is taken, so they must not count.
            for (int i = 0; i < 5; i++)
            {
                Game.Tap(new Vector2(100, 100));
            }
            Game.Click(StartTask);
            Game.Run(2);
            Game.Click(Named(Game.Find<TutorialHint>(), "_rewardButton"));
            Game.Tap(new Vector2(100, 100));
            string text = Game.Field<Text>(Game.Find<VipTaskComponent>(), "_taskText").text;
            // A single counted tap leaves count1 - 1 in the format; with count1 = 10 it shows 9.
            // The five earlier taps would have lowered it further.
            Assert.Equal(string.Format(Data.VipTasks[0].format, Data.VipTasks[0].count1 - 1), text);
        });

        [Fact]
        public void J14_ATappedRedAlertsGoodChoiceGivesItsBoost() => Sandbox.Run(static () =>
        {
            Begin();
            // A chance of 1 makes the outcome good. The next line narrows the reward to the click
            // boost.
            Common.redAlertSuccessChance = 1f;
            Only(Data.RedAlertBoosts, "boost_click_x2");
            double income = TapIncome;

            Game.Run(Data.FirstRedAlertInterval + 1);
            Game.Click(Named(Game.Find<RedAlertHandler>(), "_button"));
            Game.Run(2);
            // Tapping the alert removes its handler object, and the choice popup opens.
            Assert.Null(Game.Find<RedAlertHandler>());
            ChoicePopup choice = Game.Find<ChoicePopup>();
            // The first button's label must be one of the configured variants' button texts.
            Assert.Contains(choice.buttons[0].GetComponentInChildren<Text>().text,
                Data.Events.SelectMany(e => e.variants).Select(v => v.buttonText));
            Game.Click(choice.buttons[1]);
            Game.Run(2);

            ConfirmPopupSingle confirm = Game.Find<ConfirmPopupSingle>();
            Assert.StartsWith(Localization.GetString("red_alert_good"), confirm.textDescSingle.text);
            // buttonNo takes the single reward. buttonYes leads to the doubling offer instead (see
            // J17).
            Game.Click(confirm.buttonNo);
            Game.Run(2);
            Assert.Null(Game.Find<ConfirmPopupSingle>());
            Assert.True(Active("boost_click_x2"));
            Assert.True(TapIncome > income);
            Assert.Empty(Game.Exceptions);
        });

        [Fact]
        public void J14_TheAlertWaitsForOpenPopupsAndABadChoiceGivesNothing() => Sandbox.Run(static () =>
        {
            Begin();
            Toggle store = Game.Field<Toggle>(Game.Find<MenuPanel>(), "_openStore");
            // While the store is open, the first alert must not appear.
            store.isOn = true;
            Game.Run(Data.FirstRedAlertInterval + 1);
            Assert.Null(Game.Find<RedAlertHandler>());
            store.isOn = false;

            Common.redAlertSuccessChance = 0f;
            // With the store closed and a chance of 0, the next alert comes after
            // RedAlertInterval.
            Game.Run(Data.RedAlertInterval + 1);
            Game.Click(Named(Game.Find<RedAlertHandler>(), "_button"));
            Game.Run(2);
            Game.Click(Game.Find<ChoicePopup>().buttons[0]);
            Game.Run(2);
            MessagePopup message = Game.Find<MessagePopup>();
            Assert.Contains(message.textMessage.text, Data.Events.SelectMany(e => e.variants).Select(v => v.badText));
            Game.Click(Named(message, "button"));
            Assert.Null(Game.Find<ConfirmPopupSingle>());
            // A bad choice grants no red-alert boost and no intel.
            Assert.DoesNotContain(Game.Resolve<IBoostsOwner>().GetBoosts(), b => Data.RedAlertBoosts.Any(r => r.name == b.name));
            Assert.Equal(0, Wallet.intelCurrency);

            // The next alert is due RedAlertInterval after this one. It is absent at interval - 5
            // and present one second after the full interval.
            Game.Run(Data.RedAlertInterval - 5);
            Assert.Null(Game.Find<RedAlertHandler>());
            Game.Run(6);
            Assert.NotNull(Game.Find<RedAlertHandler>());
        });

        [Fact]
        public void J15_TappingFloatingDebrisPaysAFreeLoot() => Sandbox.Run(static () =>
        {
            Begin();
            // The reward is narrowed before reaching the second star, so the debris that appears
            // there draws from this list.
            Only(Data.LootRewards, "boost_intel");
            ReachSecondStar();

            TapDebris();
            // The free intel loot pays its coef straight into the wallet without a confirmation
            // popup.
            Assert.Equal(Data.LootRewards.First(b => b.name == "boost_intel").coef, Wallet.intelCurrency);
            Assert.Null(Game.Find<ConfirmPopupSingle>());
            Assert.Empty(Game.Exceptions);
        });

        [Fact]
        public void J15_DebrisHidesWhenZoomedInAndALootThatIsNotFreeAsksFirst() => Sandbox.Run(static () =>
        {
            Begin();
            Only(Data.LootRewards, "boost_click_x2");
            ReachSecondStar();
            Game.Run(Data.FirstVipAppearInterval + 2);
            // The loot manager already reports active loot, yet the object stays hidden while
            // zoomed in.
            Assert.True(Game.Field<bool>(Game.Resolve<ILootManager>(), "_isActiveLoot"));
            Assert.False(Game.Field<LootObject>(Game.Find<DebrisController>(), "_lootObj").gameObject.activeSelf);

            TapDebris();
            // This loot is not free: the boost waits for the popup's answer.
            Assert.False(Active("boost_click_x2"));
            // buttonNo accepts the reward without the doubling offer.
            Game.Click(Game.Find<ConfirmPopupSingle>().buttonNo);
            Assert.True(Active("boost_click_x2"));
        });

        [Fact]
        public void J16_ABoostBoughtInTheStoreWorksForItsDurationOnTheBoostsPanel() => Sandbox.Run(static () =>
        {
            Begin();
            // Ten crystals are added. The drop to 8 shows a price of 2 for this boost.
            Game.Resolve<IPlayerWallet>().Add(new MoneyData { hardCurrency = 10 });
            double income = TapIncome;
            Game.Field<Toggle>(Game.Find<MenuPanel>(), "_openStore").isOn = true;
            Game.Run(1);

            BuyBoost("boost_click_x2");
            Assert.Equal(8, Wallet.hardCurrency);
            Assert.True(TapIncome > income);
            BoostsPanel panel = Game.Find<BoostsPanel>();
            var slots = Game.Field<System.Collections.Generic.List<Image>>(panel, "_images");
            // Two slots are visible, one for the bought boost. After it expires one slot remains.
            Assert.Equal(2, slots.Count(s => s.transform.parent.gameObject.activeSelf));

            // Five seconds past the configured duration leaves a margin for the expiry.
            Game.Run(Data.Boosts.First(b => b.name == "boost_click_x2").Duration + 5);
            Assert.False(Active("boost_click_x2"));
            Assert.Equal(income, TapIncome);
            Assert.Equal(1, slots.Count(s => s.transform.parent.gameObject.activeSelf));
            Assert.Empty(Game.Exceptions);
        });

        [Fact]
        public void J16_TheStoreIsRefusedByTheTutorialAndABoostByWantOfCrystalsOrWhileActive() => Sandbox.Run(static () =>
        {
            Game.Start();
            // Only the welcome message is closed, so the tutorial is still on and refuses the
            // market button.
            Game.Click(Game.Field<Button>(Game.Find<TutorialHint>(), "_messageButton"));
            Game.Click(Game.Field<Button>(Game.Find<HUD>(), "_buttonOpenMarket"));
            Assert.Null(Game.Find<BusinessListStorePopup>());
            Game.SkipTutorial();

            Game.Click(Game.Field<Button>(Game.Find<HUD>(), "_buttonOpenMarket"));
            Game.Run(1);
            Assert.NotNull(Game.Find<BusinessListStorePopup>());
            // With no crystals yet, the purchase is refused and no boost starts.
            BuyBoost("boost_click_x2");
            Assert.False(Active("boost_click_x2"));

            Game.Resolve<IPlayerWallet>().Add(new MoneyData { hardCurrency = 9 });
            BuyBoost("boost_click_x2");
            // The second purchase of a running boost is refused. Nine crystals drop to 7, so only
            // one price of 2 was charged.
            BuyBoost("boost_click_x2");
            Assert.Equal(7, Wallet.hardCurrency);
        });

        [Fact]
        public void J16_InstantWarpAndTapHoldingBoostsAct() => Sandbox.Run(static () =>
        {
            Begin();
            // Eleven crystals cover exactly these three boosts, which leave the wallet at 0.
            Game.Resolve<IPlayerWallet>().Add(new MoneyData { hardCurrency = 11 });
            Game.Field<Toggle>(Game.Find<MenuPanel>(), "_openStore").isOn = true;
            Game.Run(1);

            BuyBoost("boost_prestige");
            // The prestige boost pays its coef at once rather than running over time.
            Assert.Equal(Data.Boosts.First(b => b.name == "boost_prestige").coef, Wallet.prestigeCurrency);
            BuyBoost("boost_warp");
            Assert.True(Game.Resolve<IShipEngine>().IsWarpSpeed());
            BuyBoost("boost_tap_holding");
            Assert.Equal(0, Wallet.hardCurrency);
            double before = Wallet.softCurrency;
            // Holding the mouse button down for three seconds must earn soft currency without any
            // separate taps.
            EngineLoop.SetMouseButton(0, true);
            Game.Run(3);
            Assert.True(Wallet.softCurrency > before);
        });

        [Fact]
        public void J17_TheHudsAdOfferGivesADoubledBoost() => Sandbox.Run(static () =>
        {
            Begin();
            Only(Data.RewardsAd, "boost_income_x2");
            int shown = 0;
            // The counter only rises for an interstitial that was shown.
            Object.FindObjectOfType<AdHandler>().AdEventAction += (type, e) =>
                shown += type == AdHandler.AdType.Interstitial && e == AdHandler.AdEventType.Showed ? 1 : 0;
            GameObject adButton = Game.Find<HUD>().GetElement(HudElements.AdMsgButton);
            Assert.False(adButton.activeSelf);
            // The HUD's ad button appears only after MaxTimeShowAd seconds.
            Game.Run(Data.MaxTimeShowAd + 1);

            Game.Click(adButton.GetComponent<Button>());
            Game.Run(2);
            Assert.False(adButton.activeSelf);
            Game.Click(Named(Game.Find<AdvertisementsPopupSingle>(), "_buttonShowDouble"));
            Game.Run(2);
            // Choosing the double option shows exactly one interstitial.
            Assert.Equal(1, shown);
            Game.Click(Named(Game.Find<ConfirmPopupDouble>(), "button"));
            BoostData boost = Game.Resolve<IBoostsOwner>().GetBoosts().First(b => b.name == "boost_income_x2");
            BoostData offered = Data.RewardsAd.First(b => b.name == "boost_income_x2");
            // The granted boost doubles both values: coef 2 with duration 60 would give coef 4
            // with duration 120.
            Assert.Equal(2 * offered.coef, boost.coef);
            Assert.Equal(2 * offered.Duration, boost.Duration);
            Game.Run(Data.MaxTimeShowAd + 1);
            Assert.True(adButton.activeSelf);

            // An offer of a boost that is still running turns into coins, and the offer stays as configured.
            Game.Resolve<IProcessOwner>().AddProcess(offered.GetClone(), false);
            Game.Click(adButton.GetComponent<Button>());
            Game.Run(2);
            Game.Click(Named(Game.Find<AdvertisementsPopupSingle>(), "_buttonShowDouble"));
            Game.Run(2);
            Game.Click(Named(Game.Find<ConfirmPopupDouble>(), "button"));
            // Only the running clone remains under that name, with the configured coef. No doubled
            // second copy was added.
            Assert.Equal(new[] { offered.coef }, Game.Resolve<IBoostsOwner>().GetBoosts().Where(b => b.name == offered.name).Select(b => b.coef));
            // The configured offer keeps type "InvestmentsIncome" and coef 2, so doubling does not
            // alter the config object.
            Assert.Equal(("InvestmentsIncome", 2f), (offered.type, offered.coef));
            Assert.Empty(Game.Exceptions);
        });

        [Fact]
        public void J17_RedAlertAndLootOffersDoubleTheirRewardAndTheHudOfferCanBeDeclined() => Sandbox.Run(static () =>
        {
            Begin();
            Game.Run(Data.MaxTimeShowAd + 1);
            Game.Click(Game.Find<HUD>().GetElement(HudElements.AdMsgButton).GetComponent<Button>());
            Game.Run(2);
            // Cancelling leaves no doubling popup and grants no ad reward.
            Game.Click(Named(Game.Find<AdvertisementsPopupSingle>(), "_buttonCancel"));
            Game.Run(2);
            Assert.Null(Game.Find<ConfirmPopupDouble>());
            Assert.DoesNotContain(Game.Resolve<IBoostsOwner>().GetBoosts(), b => Data.RewardsAd.Any(r => r.name == b.name));

            Common.redAlertSuccessChance = 1f;
            Only(Data.RedAlertBoosts, "boost_intel");
            Game.Run(Data.FirstRedAlertInterval + 1);
            Game.Click(Named(Game.Find<RedAlertHandler>(), "_button"));
            Game.Run(2);
            Game.Click(Game.Find<ChoicePopup>().buttons[0]);
            Game.Run(2);
            // buttonYes takes the doubling route, so intel becomes twice the configured coef.
            Game.Click(Game.Find<ConfirmPopupSingle>().buttonYes);
            Game.Run(2);
            Game.Click(Named(Game.Find<ConfirmPopupDouble>(), "button"));
            Assert.Equal(2 * Data.RedAlertBoosts.First(b => b.name == "boost_intel").coef, Wallet.intelCurrency);

            Only(Data.LootRewards, "boost_click_x2");
            ReachSecondStar();
            TapDebris();
            Game.Click(Game.Find<ConfirmPopupSingle>().buttonYes);
            Game.Run(2);
            Game.Click(Named(Game.Find<ConfirmPopupDouble>(), "button"));
            // The doubled click boost is checked against a fixed 4, not against the config.
            Assert.Equal(4, Game.Resolve<IBoostsOwner>().GetBoosts().First(b => b.name == "boost_click_x2").coef);
        });

        [Fact]
        public void J18_TheAdButtonsBannerBoostMultipliesIncomeWhileTheBannerShows() => Sandbox.Run(static () =>
        {
            Begin();
            Button button = Game.Field<Button>(Game.Find<AdButtonHolder>(), "_button");
            AdHandler ads = Object.FindObjectOfType<AdHandler>();
            // This waits out the banner boost that a first start grants by itself, so the baseline
            // below is unboosted.
            Game.Run(Data.BoostAdsPanel.Duration + 5);
            Assert.False(ads.GetBannerVisibility());
            double income = TapIncome;

            Game.Click(button);
            Assert.True(ads.GetBannerVisibility());
            Assert.False(button.interactable);
            // While the banner shows, tap income is multiplied: income 5 with a coefficient of 2
            // gives 10.
            Assert.Equal(income * Data.BoostAdsPanelCoeff, TapIncome);
            double before = Wallet.softCurrency;
            Game.Tap(new Vector2(100, 100));
            // One tap pays exactly the boosted income. The comparison is exact equality on
            // doubles.
            Assert.Equal(income * Data.BoostAdsPanelCoeff, Wallet.softCurrency - before);

            Game.Run(Data.BoostAdsPanel.Duration + 5);
            Assert.False(ads.GetBannerVisibility());
            Assert.True(button.interactable);
            // When the boost ends, the banner hides, the button works again and income returns to
            // its baseline.
            Assert.Equal(income, TapIncome);
            Assert.Empty(Game.Exceptions);
        });

        [Fact]
        public void J18_OnlyTheFirstStartGivesTheBannerBoostByItself()
        {
            // The first run starts in a new save folder, where the banner boost starts by itself.
            Sandbox.Run(static () =>
            {
                Game.Start();
                Assert.True(Game.Resolve<IProcessOwner>().IsActiveBoostAdvertisement);
                Assert.False(Game.Field<Button>(Game.Find<AdButtonHolder>(), "_button").interactable);
                // This runs past the boost's duration plus one save interval before the run ends.
                // The next start reads the saves this run wrote.
                Game.Run(Configs.Instance.BoostAdsPanel.Duration + Configs.Instance.SaveUserInterval + 5);
            });
            // laterStart keeps the same save folder, so this start is not a first start.
            Sandbox.Run(static () =>
            {
                Game.Start();
                Assert.False(Game.Resolve<IProcessOwner>().IsActiveBoostAdvertisement);
                Assert.False(Object.FindObjectOfType<AdHandler>().GetBannerVisibility());
            }, laterStart: true);
        }
    }
}
