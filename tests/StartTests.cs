// J24 start and load, J23 save, J25 first-start wipe.
using System;
using System.IO;
using PrisaLin;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test uses one or two Sandbox runs. A second run passes laterStart: true and must find
    /// the state the first run left on disk.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void J24_TheStartBringsTheGameToItsRunningState() => Sandbox.Run(static () =>
        {
            Game.Start();

            Assert.Null(UnityEngine.Object.FindObjectOfType<Splash>());
            HUD hud = UnityEngine.Object.FindObjectOfType<HUD>();
            Text money = Game.Field<Text>(Game.Field<CurrencyPanelEx>(hud, "_currencyPanelSc"), "text");
            Assert.Equal(UnityUtils.GetText(Game.Resolve<IPlayerWallet>().MoneyData.softCurrency), money.text);
            Assert.True(UnityEngine.Object.FindObjectOfType<ShipHolder>().RootObject.childCount > 0);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<MenuPanel>());
            Assert.Empty(Game.Exceptions);
        });

        [Fact]
        public void J23_SavesAreWrittenAndASecondStartLoadsThem()
        {
            Sandbox.Run(static () =>
            {
                Game.Start();
                Game.Resolve<IPlayerWallet>().Add(new MoneyData { softCurrency = 12345 });
                // Running one second past SaveUserInterval makes the periodic save write at least
                // once.
                Game.Run(Configs.Instance.SaveUserInterval + 1);

                Assert.True(File.Exists(Path.Combine(Game.SaveFolder, "playerdata.json")));
                Assert.True(File.Exists(Path.Combine(Game.SaveFolder, "statisticsmanager.json")));
                // AppContext data carries values to the second run: the soft balance at save time
                // and the account id then in use.
                AppContext.SetData("saved", Game.Resolve<IPlayerWallet>().MoneyData.softCurrency);
                AppContext.SetData("account", UserAccount.UserDbID);
            });
            Sandbox.Run(static () =>
            {
                Game.Start();
                // The stored balance is read back as a double. The check allows more than 12345
                // and compares the loaded wallet with the stored value itself.
                double saved = (double)AppContext.GetData("saved");
                Assert.True(saved >= 12345);
                Assert.Equal(saved, Game.Resolve<IPlayerWallet>().MoneyData.softCurrency);

                // This server has no document under the stored account, so the start makes a new one.
                Assert.NotEqual((string)AppContext.GetData("account"), UserAccount.UserDbID);
                bool found = false;
                // The storage service is asked for the new account id in the users collection of
                // the build's environment, and the callback's ok flag is recorded in found.
                new com.shephertz.app42.paas.sdk.csharp.ServiceAPI("", "").BuildStorageService().FindDocumentById("PRISALIN",
                    "users" + Game.Resolve<Common.IBuildConfig>().Environment, UserAccount.UserDbID, new StorageResponseDoc((ok, json) => found = ok));
                Assert.True(found);
            }, laterStart: true);
        }

        [Fact]
        public void J25_OnlyTheFirstStartWipesOldSaveFiles()
        {
            Sandbox.Run(static () =>
            {
                // The save folder is created and seeded with old.txt before the first Start, which
                // must delete it.
                Directory.CreateDirectory(Game.SaveFolder);
                File.WriteAllText(Path.Combine(Game.SaveFolder, "old.txt"), "old");
                Game.Start();
                Assert.False(File.Exists(Path.Combine(Game.SaveFolder, "old.txt")));
                // kept.txt is written after Start has run, so only a wipe by the second start
                // could remove it.
                File.WriteAllText(Path.Combine(Game.SaveFolder, "kept.txt"), "kept");
            });
            Sandbox.Run(static () =>
            {
                // With laterStart: true, Start leaves the folder's files in place.
                Game.Start();
                Assert.True(File.Exists(Path.Combine(Game.SaveFolder, "kept.txt")));
            }, laterStart: true);
        }
    }
}
