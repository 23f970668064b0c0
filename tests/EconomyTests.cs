// J1 tap, J2 idle income, J3 investments, J4 ship level, J12 speed and warp, J19 offline revenue, J26 menu hints.
using System;
using System.Collections.Generic;
using PrisaLin;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Every fact runs inside Sandbox.Run. The helpers resolve services each time they are used, so
    /// they always act on the game of the current run.
    /// </summary>
    public class EconomyTests
    {
        /// <summary>
        /// The point that Game.Tap hits. J1 expects a tap there to count unless the pointer is
        /// marked as over the UI.
        /// </summary>
        static readonly Vector2 Screen = new Vector2(100, 100);

        static IPlayerWallet Wallet => Game.Resolve<IPlayerWallet>();

        static double Money => Wallet.MoneyData.softCurrency;

        static void Give(double soft, double prestige = 0)
        {
            // Only soft and prestige currency are set, so hard currency stays unchanged.
            Wallet.Add(new MoneyData { softCurrency = soft, prestigeCurrency = prestige }, false);
        }

        static string HudMoney()
        {
            return Game.Field<Text>(Game.Field<CurrencyPanelEx>(Game.Find<HUD>(), "_currencyPanelSc"), "text").text;
        }

        static void Press(Toggle toggle)
        {
            // The click goes straight to the Toggle's OnPointerClick with an event for the current
            // EventSystem, and one 0.1 s frame follows.
            toggle.OnPointerClick(new PointerEventData(EventSystem.current));
            EngineLoop.RunFrame(0.1f);
        }

        /// <summary>The Menu's investments button; the list popup, or null if nothing opened.</summary>
        static BusinessListInvestmentsPopup OpenInvestments()
        {
            // One second runs after the press before the popup is searched for, and the search
            // gives null when nothing opened.
            Press(Game.Field<Toggle>(Game.Find<MenuPanel>(), "_openInvestment"));
            Game.Run(1);
            return Game.Find<BusinessListInvestmentsPopup>();
        }

        static InvestmentItemPanel Row(BusinessListInvestmentsPopup popup, int index)
        {
            // Row indices follow the config list: row 0 is the ship row (J4), and row n otherwise
            // matches Investments[n], as Owned(1) and RowButton(popup, 1) are paired below.
            return (InvestmentItemPanel)Game.Field<List<MonoBehaviour>>(popup, "_items")[index];
        }

        static Button RowButton(BusinessListInvestmentsPopup popup, int index)
        {
            return Game.Field<Button>(Row(popup, index), "button");
        }

        /// <summary>The x1/x10/x100 toggle (0, 1, 2), wired to its handler as the prefab wires it.</summary>
        static void Multiplier(BusinessListInvestmentsPopup popup, int index)
        {
            Press(Game.Field<List<Toggle>>(popup, "toggles")[index]);
        }

        static IProcess Owned(int investment)
        {
            // The tests expect null here for an investment that has not been bought yet.
            return Game.Resolve<IProcessOwner>().GetProcess(Game.Resolve<IConfigs>().Investments[investment]);
        }

        /// <summary>The money expected, give or take one second of idle income landing in the same frame.</summary>
        static void AssertMoney(double expected)
        {
            // The low bound allows 1e-6 of rounding, and the high bound allows one second of idle
            // income. For example, expecting 500 at 3 per second accepts anything from 499.999999
            // to 503.
            Assert.InRange(Money, expected - 1e-6, expected + Game.Resolve<IProcessOwner>().CalculateRevenuePerSecond());
        }

        static bool Flashing(string flash)
        {
            return Game.Field<FlushComponent>(Game.Find<MenuPanel>(), flash).GetComponent<Image>().enabled;
        }

        [Fact]
        public void J1_ATapOnTheScreenPaysTheTapRevenueAndCountsATap() => Sandbox.Run(static () =>
        {
            Game.Start();
            Game.SkipTutorial();
            // The expected balance is the click revenue rounded up, so a revenue of 1.2 means one
            // tap should leave 2.
            double revenue = Math.Ceiling(Game.Resolve<ICalculateClickRevenue>().GetClickRevenu().softCurrency);

            Game.Tap(Screen);

            Assert.True(revenue > 0);
            Assert.Equal(revenue, Money);
            Assert.Equal(UnityUtils.GetText(revenue), HudMoney());
            Assert.Equal(1, Game.Resolve<IStatisticsManager>().GetValue(TypeOfEvent.total_taps));
            Game.Run(1);
            Assert.Empty(Game.Exceptions);
        });

        [Fact]
        public void J1_ATapOverTheUiPaysNothing() => Sandbox.Run(static () =>
        {
            Game.Start();
            Game.SkipTutorial();
            // The pointer is marked as over a UI object, so the tap must neither pay nor count.
            EventSystem.current.SetPointerOverGameObject(true);

            Game.Tap(Screen);

            Assert.Equal(0, Money);
            Assert.Equal(0, Game.Resolve<IStatisticsManager>().GetValue(TypeOfEvent.total_taps));
        });

        [Fact]
        public void J2_OwnedInvestmentsPayEverySecondAndTheHudShowsTheRate() => Sandbox.Run(static () =>
        {
            Game.Start();
            Game.SkipTutorial();
            Game.Run(3);
            // After 3 s with nothing owned, the balance must still be 0.
            Assert.Equal(0, Money);

            IProcessOwner owner = Game.Resolve<IProcessOwner>();
            owner.AddProcess(Game.Resolve<IConfigs>().Investments[1]);
            owner.AddProcess(Game.Resolve<IConfigs>().Investments[2]);
            double perSecond = owner.CalculateRevenuePerSecond();
            Game.Run(10);

            Assert.True(perSecond > 0);
            // Ten seconds allow for nine to eleven payouts. The zero remainder requires income to
            // arrive in whole-second amounts, so at 2.5 per second the balance should be 22.5, 25
            // or 27.5.
            Assert.InRange(Money, 9 * perSecond, 11 * perSecond);
            Assert.Equal(0, Money % perSecond);
            Assert.Equal(UnityUtils.GetText(perSecond), Game.Field<Text>(Game.Find<HUD>(), "_revenuePerSecond").text);
        });

        [Fact]
        public void J3_BuyingAnInvestmentAndLevellingItUpByOneTenAndAHundred() => Sandbox.Run(static () =>
        {
            Game.Start();
            Game.SkipTutorial();
            // One billion ensures that no price in this fact is refused for lack of money.
            Give(1e9);
            BusinessListInvestmentsPopup popup = OpenInvestments();
            InvestmentData mining = Game.Resolve<IConfigs>().Investments[1];

            double before = Money;
            Game.Click(RowButton(popup, 1));
            Assert.Equal(1, Owned(1).improvement);
            AssertMoney(before - mining.price.softCurrency);

            // The first x1 pass presses no toggle, because x1 is the popup's starting mode. The
            // last x1 presses toggle 0 to switch back from x100. Each pass adds the prices of the
            // levels it crosses: at level 2 with x10 it adds levels 2 to 11.
            foreach (int multiplier in new[] { 1, 10, 100, 1 })
            {
                if (multiplier > 1 || Owned(1).improvement > 1)
                {
                    Multiplier(popup, multiplier == 1 ? 0 : multiplier == 10 ? 1 : 2);
                }
                int level = Owned(1).improvement;
                double price = 0;
                for (int l = level; l < level + multiplier; l++)
                {
                    price += mining.GetImprovement(l).price.softCurrency;
                }
                before = Money;
                Game.Click(RowButton(popup, 1));
                Assert.Equal(level + multiplier, Owned(1).improvement);
                AssertMoney(before - price);
            }
            // Levels go 1 (purchase), then +1, +10, +100 and +1, which gives 113. The closing ")"
            // is trimmed in case the name text wraps the level in brackets.
            Assert.EndsWith("113", Game.Field<Text>(Row(popup, 1), "_nameText").text.TrimEnd(')'));

            // Row 3 stays hidden until investment 2 is owned, so each purchase reveals the next
            // row.
            Assert.False(Row(popup, 3).gameObject.activeSelf);
            Game.Click(RowButton(popup, 2));
            Assert.NotNull(Owned(2));
            Assert.True(Row(popup, 3).gameObject.activeSelf);
            Assert.Empty(Game.Exceptions);
        });

        [Fact]
        public void J3_TheTutorialAndShortMoneyRefuseInvestmentClicks() => Sandbox.Run(static () =>
        {
            Game.Start();
            // While the tutorial runs, pressing the menu toggle must open no investments popup.
            Assert.Null(OpenInvestments());

            Game.SkipTutorial();
            BusinessListInvestmentsPopup popup = OpenInvestments();
            Assert.False(RowButton(popup, 0).interactable);
            Assert.False(RowButton(popup, 1).interactable);
            // A click on a disabled row with no money must buy nothing.
            Game.Click(RowButton(popup, 1));
            Assert.Null(Owned(1));

            Give(10);
            Assert.True(RowButton(popup, 1).interactable);
            Game.Click(RowButton(popup, 1));
            Assert.NotNull(Owned(1));
            // Ten is enough to buy investment 1, but the row then disables again because the next
            // level costs more than what is left.
            Assert.False(RowButton(popup, 1).interactable);
            IInvestmentPriceCache prices = Game.Resolve<IProcessOwner>().GetPriceCache();
            Assert.False(prices.CanImprove(Owned(1).Data.name, Wallet, 10));
            Give(1e9);
            Assert.True(prices.CanImprove(Owned(1).Data.name, Wallet, 10));
        });

        [Fact]
        public void J4_TheShipRowRaisesTheShipLevelTapRevenueAndUnlocksShipsAndRooms() => Sandbox.Run(static () =>
        {
            Game.Start();
            Game.SkipTutorial();
            IPlayerData player = Game.Resolve<IPlayerData>();
            Assert.Equal(ItemState.Locked, player.GetShipStatus("ship_info_1"));
            Assert.Equal(ItemState.Locked, player.GetRoomObject("room_engine_1").objectState.state);
            // One tap at ship level one sets the baseline tap payout.
            Game.Tap(Screen);
            double levelOneTap = Money;
            Give(10);
            BusinessListInvestmentsPopup popup = OpenInvestments();

            Game.Click(RowButton(popup, 0));

            Assert.Equal(2, Game.Resolve<IProcessOwner>().ShipImprovementLevel);
            // The balance returns to exactly the one-tap amount, so the ship upgrade cost the
            // whole 10 given. No idle income interferes because nothing is owned yet.
            Assert.Equal(levelOneTap, Money);
            Assert.EndsWith("2", Game.Field<Text>(Row(popup, 0), "_nameText").text);
            Assert.Equal(ItemState.New, player.GetShipStatus("ship_info_1"));
            Assert.Equal(ItemState.New, player.GetRoomObject("room_engine_1").objectState.state);
            Game.Tap(Screen);
            Assert.True(Money - levelOneTap > levelOneTap);
        });

        [Fact]
        public void J12_TapsSpeedTheShipUpToWarpWhichPaysMorePerTapAndSpeedDecays() => Sandbox.Run(static () =>
        {
            Game.Start();
            Game.SkipTutorial();
            IShipEngine engine = Game.Resolve<IShipEngine>();
            SpeedBar bar = Game.Find<SpeedBar>();
            List<IntervalVisual> lines = Game.Field<List<IntervalVisual>>(bar, "_speedLines");
            Assert.False(lines[0].gameObject.activeSelf || lines[1].gameObject.activeSelf);
            Game.Tap(Screen);
            double atRest = Money;

            // The 20-tap cap ends the loop if warp never comes, and the assertion after it then
            // fails.
            for (int i = 0; i < 20 && !engine.IsWarpSpeed(); i++)
            {
                Game.Tap(Screen);
            }
            Assert.True(engine.IsWarpSpeed());
            Assert.False(lines[0].gameObject.activeSelf);
            Assert.True(lines[1].gameObject.activeSelf);
            Assert.Equal(1f, Game.Field<Image>(bar, "filled").fillAmount);
            double before = Money;
            Game.Tap(Screen);
            Assert.True(Money - before > atRest);

            Game.Run(10);
            Assert.False(engine.IsWarpSpeed());
            // After 10 s without taps, warp must have ended and the speed must have dropped below
            // 0.8.
            Assert.True(engine.GetSpeed() < 0.8f);
        });

        [Fact]
        public void J19_AStartAfterTimeAwayOffersTheOfflineRevenueOnTheHud()
        {
            Sandbox.Run(static () =>
            {
                Game.Start();
                Game.SkipTutorial();
                Game.Run(11);
                Assert.False(Game.Find<HUD>().GetElement(HudElements.AccButton).activeSelf);
                Game.Resolve<IProcessOwner>().AddProcess(Game.Resolve<IConfigs>().Investments[1]);
                // Moving PrevSeconds back by 100 makes the saved game look 100 s older. The run
                // then lasts one second past SaveUserInterval before quitting.
                Game.Resolve<IPlayerData>().PrevSeconds -= 100;
                Game.Run(Configs.Instance.SaveUserInterval + 1);
            });
            Sandbox.Run(static () =>
            {
                Game.Start(5);
                GameObject accButton = Game.Find<HUD>().GetElement(HudElements.AccButton);
                double offline = Game.Resolve<IPlayerData>().AccumulatedMoney;
                // The offline money must cover 100 to 130 seconds of investment 1's one-second
                // revenue, which leaves room for time that passed between the runs.
                Assert.InRange(offline, 100 * Owned(1).GetRevenueTillTime(1), 130 * Owned(1).GetRevenueTillTime(1));
                Assert.False(accButton.activeSelf);
                Game.Run(10);
                // The offer button stays hidden at start and is expected only after 10 s of play.
                Assert.True(accButton.activeSelf);

                double before = Money;
                double earned = 0;
                Game.Resolve<IPlayerEventsListener>().PlayerEvent += (sender, e) =>
                    earned += e.SomeFirstObject == TypeOfPlayerEvent.earn_sc ? e.SomeSecondObject : 0;
                Game.Click(accButton.GetComponent<Button>());
                AssertMoney(before + offline);
                // Collecting must raise exactly one earn_sc total equal to the offline money, then
                // hide the button and clear AccumulatedMoney.
                Assert.Equal(offline, earned);
                Assert.False(accButton.activeSelf);
                Assert.Equal(0, Game.Resolve<IPlayerData>().AccumulatedMoney);
            }, laterStart: true);
        }

        [Fact]
        public void J26_TheMenuFlashesForAffordableInvestmentsNewShipsOrRoomsAndCrewUpgrades() => Sandbox.Run(static () =>
        {
            Game.Start();
            Game.SkipTutorial();
            Game.Run(6);
            Assert.False(Flashing("_flashInvest"));
            Assert.False(Flashing("_flashTeam"));
            // After 6 s with no money, only the ship/room flash is on.
            Assert.True(Flashing("_flashShipRoom"));

            // Giving 10 soft and 1 prestige should light both the investment flash and the team
            // flash after another 6 s.
            Give(10, 1);
            Game.Run(6);
            Assert.True(Flashing("_flashInvest"));
            Assert.True(Flashing("_flashTeam"));
        });
    }
}
