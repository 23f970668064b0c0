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

        static string Step => Game.Field<ITutorialStep>(Game.Resolve<ITutorial>(), "_CurrentStep")?.StepName;

        static void TapScreen(int times)
        {
            for (int i = 0; i < times; i++)
            {
                Game.Tap(new Vector2(Screen.width / 2, Screen.height / 2));
            }
        }

        static void ClickToggle(Toggle toggle)
        {
            toggle.OnPointerClick(new PointerEventData(EventSystem.current));
            Game.Run(1);
        }

        static Toggle MenuButton(string name) => Game.Field<Toggle>(Game.Find<MenuPanel>(), name);

        static string RefusalMessage => Game.Field<Text>(Game.Find<MessagePanel>(), "_label").text;

        static void CloseTutorialMessage()
        {
            Game.Click(Game.Field<Button>(Game.Find<TutorialHint>(), "_messageButton"));
            Game.Run(1);
        }

        static T OpenFromSettings<T>(string button) where T : UnityEngine.Object
        {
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
            Assert.Equal("showStartGameMessage1", Step);
            Assert.Equal(Localization.GetString("tutorial_msg_welcome"), Game.Field<Text>(Game.Find<TutorialHint>(), "text").text);
            CloseTutorialMessage();

            Assert.Equal("waitTapCoins", Step);
            TapScreen(3);
            Assert.True(Wallet.MoneyData.softCurrency >= 10);
            Assert.Equal("waitShipUpgrade2", Step);
            Assert.Same(MenuButton("_openInvestment").gameObject, Game.Field<GameObject>(Game.Find<TutorialArrow>(), "_target"));

            ClickToggle(MenuButton("_openInvestment"));
            InvestmentItemPanel shipRow = UnityEngine.Object.FindObjectsOfType<InvestmentItemPanel>()
                .First(p => Game.Field<Button>(p, "button").name == "UpgradeShipButton");
            double before = Wallet.MoneyData.softCurrency;
            double price = Game.Resolve<IProcessOwner>().GetPriceCache().GetPriceAndRevenue(Game.Field<InvestmentData>(shipRow, "_investmentData").name, 1, Wallet)._price;
            Game.Click(Game.Field<Button>(shipRow, "button"));
            Assert.Equal(before - price + 50, Wallet.MoneyData.softCurrency);
            Assert.Equal("waitMissionsOpened", Step);

            ClickToggle(MenuButton("_openInvestment"));
            ClickToggle(MenuButton("_openMission"));
            Game.Run(2);
            Assert.Equal(5, Wallet.MoneyData.intelCurrency);
            Assert.Equal("showFinishMessage", Step);
            Assert.Equal(Localization.GetString("tutorial_msg_finish"), Game.Field<Text>(Game.Find<TutorialHint>(), "text").text);
            ClickToggle(MenuButton("_openMission"));
            CloseTutorialMessage();

            Assert.Null(Step);
            Assert.True(Game.Resolve<ITutorial>().IsFinished());
            Game.Run(Configs.Instance.SaveUserInterval + 1);
            string saved = File.ReadAllText(Path.Combine(Game.SaveFolder, "playerdata.json"));
            Assert.Contains("\"tutorialCurrentStep\":\"\"", saved);
            Assert.Contains("showStartGameMessage1", saved);
        });
    }
}
