// J38 cheats panel (InitCheatsPanel → CheatsComponent's IMGUI list → Cheats.Apply) and its FPS readout;
// the debug and ad-SDK demo scripts, run as the scene that carries them would.
using PrisaLin;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each fact passes a static lambda to Sandbox.Run, so nothing from the test class is captured.
    /// The offline fact chains three Sandbox.Run calls, and the later ones pass laterStart: true,
    /// so it can check what carries over from one start to the next.
    /// </summary>
    public class DebugToolsTests
    {
        /// <summary>
        /// The second fact asserts that _cheatsButton is inactive until _showOrHideCheatsButton has
        /// been clicked, so the show/hide click must come first.
        /// </summary>
        static CheatsComponent OpenCheats()
        {
            CheatsComponent panel = Game.Find<CheatsComponent>();
            Game.Click(Game.Field<Button>(panel, "_showOrHideCheatsButton"));
            Game.Click(Game.Field<Button>(panel, "_cheatsButton"));
            return panel;
        }

        /// <summary>
        /// GUI.Click matches the IMGUI button text exactly, which is why " reset save" keeps its
        /// leading space. The one 0.1 s frame runs before the caller's assertions.
        /// </summary>
        static void Cheat(string label)
        {
            GUI.Click(label);
            EngineLoop.RunFrame(0.1f);
        }

        [Fact]
        public void J38_CheatsPanelAddsCurrenciesAndShowsTheFrameRate() => Sandbox.Run(static () =>
        {
            Game.Start();
            Game.SkipTutorial();
            CheatsComponent panel = OpenCheats();
            Assert.NotNull(panel.transform.parent.GetComponent<MenuPanel>());
            MoneyData money = Game.Resolve<IPlayerWallet>().MoneyData;
            // The balances are captured first, so the cheats are checked as differences from
            // whatever the start left in the wallet.
            double soft = money.softCurrency, hard = money.hardCurrency, prestige = money.prestigeCurrency;

            Cheat("Add 100 sc");
            Cheat("Add 100 hc");
            Cheat("Add 100 pc");
            Assert.Equal(new[] { soft + 100, hard + 100, prestige + 100 }, new[] { money.softCurrency, money.hardCurrency, money.prestigeCurrency });
            Text hudMoney = Game.Field<Text>(Game.Field<CurrencyPanelEx>(Game.Find<HUD>(), "_currencyPanelSc"), "text");
            // The HUD must show the new soft balance in UnityUtils.GetText form, so the cheat has
            // to reach the display as well as the data.
            Assert.Equal(UnityUtils.GetText(money.softCurrency), hudMoney.text);

            // The expected readout "20" equals 1 / 0.05, the second argument given to Game.Run.
            Game.Run(1.5f, 0.05f);
            Assert.Equal("20", Game.Field<Text>(panel, "_fpsText").text);
            Assert.Empty(Game.Exceptions);
        });

        [Fact]
        public void J38_PanelStartsHiddenStopsTheTutorialAndResetsProgress() => Sandbox.Run(static () =>
        {
            Game.Start();
            CheatsComponent panel = Game.Find<CheatsComponent>();
            GameObject cheatsButton = Game.Field<Button>(panel, "_cheatsButton").gameObject, fps = Game.Field<GameObject>(panel, "_fpsGroup");
            // Both the cheats button and the FPS group start inactive and only appear after the
            // show/hide click.
            Assert.False(cheatsButton.activeSelf || fps.activeSelf);
            OpenCheats();
            Assert.True(cheatsButton.activeSelf && fps.activeSelf);

            ITutorial tutorial = Game.Resolve<ITutorial>();
            // Game.Start without SkipTutorial leaves the tutorial running, which gives "Stop
            // Tutorial" something to stop.
            Assert.True(tutorial.IsActive());
            Cheat("Stop Tutorial");
            Assert.False(tutorial.IsActive());

            // Adding 10^22 first makes the reset visible: soft currency must drop to 0, and
            // RestartNumber must read 1 after one reset.
            Cheat("Add 10 ^ 22 sc");
            Cheat("Reset PRGS");
            Assert.Equal(0, Game.Resolve<IPlayerWallet>().MoneyData.softCurrency);
            Assert.Equal(1, Game.Resolve<IPlayerData>().RestartNumber);

            Game.Click(Game.Field<Button>(panel, "_showOrHideCheatsButton"));
            Assert.False(cheatsButton.activeSelf || fps.activeSelf);
            Assert.Empty(Game.Exceptions);
        });

        [Fact]
        public void J38_OfflineTicksAndSaveResetTakeEffectOnTheNextStart()
        {
            Sandbox.Run(static () =>
            {
                Game.Start();
                Game.SkipTutorial();
                // Owning investment 1 gives the offline ticks an income source, and the next run
                // expects that income to exceed 1,000,000.
                Game.Resolve<IProcessOwner>().AddProcess(Configs.Instance.Investments[1]);
                OpenCheats();
                Cheat("Add 100k ticks");
                EngineLoop.Quit();
            });
            Sandbox.Run(static () =>
            {
                Game.Start();
                Assert.True(Game.Resolve<IPlayerData>().AccumulatedMoney > 1000000);
                OpenCheats();
                Cheat("Add 100 hc");
                // The reset cheat should ask the engine loop to quit. The third run then checks
                // that the money, the 100 hc added just before, and the finished tutorial are all
                // gone.
                Cheat(" reset save");
                Assert.True(EngineLoop.QuitRequested);
                EngineLoop.Quit();
            }, laterStart: true);
            Sandbox.Run(static () =>
            {
                Game.Start();
                Assert.Equal(0, Game.Resolve<IPlayerData>().AccumulatedMoney);
                Assert.Equal(0, Game.Resolve<IPlayerWallet>().MoneyData.hardCurrency);
                Assert.True(Game.Resolve<ITutorial>().IsActive());
            }, laterStart: true);
        }

        [Fact]
        public void DemoAndDebugScriptsRunOnTheEngine() => Sandbox.Run(static () =>
        {
            Game.Start();
            // CreatePlaceholder("Scene0") is expected to return an object that already carries
            // Scene0Buttons, which stands in for loading that scene.
            GameObject scene0 = GameObject.CreatePlaceholder("Scene0");
            Scene0Buttons start = scene0.GetComponent<Scene0Buttons>();
            EngineLoop.RunFrame(0.1f);
            Assert.Equal("a_test_app", start.ShortName.text);
            start.ShortName.text = "demo";
            start.SetShortName();
            // The short name "demo" set here must survive destroying scene0, because
            // AdHandler.Instance reports it once Scene1 exists.
            start.btStartAdTest();
            Object.Destroy(scene0);
            EngineLoop.RunFrame(0.1f);

            Scene1Buttons ads = GameObject.CreatePlaceholder("Scene1").GetComponent<Scene1Buttons>();
            EngineLoop.RunFrame(0.1f);
            Assert.Equal("demo", AdHandler.Instance.ShortName);
            Assert.Contains("Ad initied: True", ads.LogOutput.text);
            // SwitchWidth is called twice, and the banner width is then expected to be 420.
            ads.SwitchWidth();
            ads.SwitchWidth();
            Assert.Equal(420, AdHandler.Instance.GetBannerWidth());

            UploadTest upload = new GameObject("UploadTest").AddComponent<UploadTest>();
            EngineLoop.RunFrame(0.1f);
            GUI.Click("Load JsonDoc");
            Game.Run(2f);
            Assert.Contains("'config'", upload.success);
            string loaded = null, file = System.IO.Path.Combine(Game.SaveFolder, "config.json");
            System.IO.File.WriteAllText(file, "{}");
            new FileResponse(text => loaded = text, e => { }, Game.Resolve<Common.IResourcesManager>())
                .OnSuccess(new com.shephertz.app42.paas.sdk.csharp.upload.Upload("config", "file://" + file));
            Game.Run(2f);
            Assert.Equal("{}", loaded);

            DbgScript dbg = GameObject.CreatePlaceholder("Dbg").GetComponent<DbgScript>();
            dbg.DbgTime("hello");
            Assert.Equal("hello", Game.Field<Text>(dbg, "dbgText").text);
            // After 10.5 s the debug text is expected to be empty, so DbgTime's message is cleared
            // within that time.
            Game.Run(10.5f);
            Assert.Equal(string.Empty, Game.Field<Text>(dbg, "dbgText").text);
            Assert.Empty(Game.Exceptions);
        });
    }
}
