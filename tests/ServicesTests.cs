// J32 Facebook, J33 e-mail account, J34 leaderboard, J35 in-app purchase, J36 analytics.
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using OnePF;
using PrisaLin;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ServicesTests
    {
        static void Press(object view, string button)
        {
            // Clicks a button that is kept in a field of the view, read through reflection.
            Game.Click(Game.Field<Button>(view, button));
        }

        /// <summary>The HUD's settings button: the settings popup.</summary>
        static SettingsDlg Settings()
        {
            Game.Click(Game.Find<HUD>().GetElement(HudElements.SettingsButton).GetComponent<Button>());
            return Game.Find<SettingsDlg>();
        }

        /// <summary>Settings → Profile, then one of its buttons.</summary>
        static void Profile(string button)
        {
            Press(Settings(), "_profileButton");
            // Half a unit of game time lets the profile popup appear before its child button is
            // looked up.
            Game.Run(0.5f);
            ProfileButton(button);
        }

        static void ProfileButton(string button)
        {
            // Finds the button by its child name under the popup. A missing child makes the
            // GetComponent call throw.
            Game.Click(Game.Find<ProfilePopup>().transform.Find(button).GetComponent<Button>());
        }

        /// <summary>Profile → Mail: the e-mail dialog, the address typed in (and finished), then the password.</summary>
        static EmailDlg Mail(string address, string password)
        {
            Profile("MailButton");
            // The e-mail dialog needs time to open. The address is finished so that it is
            // validated, while the password is only typed.
            Game.Run(2);
            EmailDlg dlg = Game.Find<EmailDlg>();
            Type(dlg, "emailInput", address, true);
            Type(dlg, "passInput", password, false);
            return dlg;
        }

        /// <summary>The player types into a field of the view, and finishes typing (leaves the field) if done.</summary>
        static void Type(object view, string field, string text, bool done)
        {
            InputField input = Game.Field<InputField>(view, field);
            input.text = text;
            if (done)
            {
                // EndEdit runs the field's end-of-editing handlers, which is where the dialogs
                // validate their input.
                input.EndEdit();
            }
            // One frame of 0.1 lets the dialog react to the new text before the caller checks it.
            EngineLoop.RunFrame(0.1f);
        }

        static string Text(object view, string field)
        {
            return Game.Field<Text>(view, field).text;
        }

        static void TapUntilTheNextStar()
        {
            // Taps until the star index leaves 0, up to 200 taps of 0.3 each, or 60 units of game
            // time. Five more units let the jump finish.
            for (int i = 0; i < 200 && Game.Resolve<ICalculateIndexStar>().Calculate() == 0; i++)
            {
                Game.Tap(new Vector2(300, 300));
                Game.Run(0.3f);
            }
            Game.Run(5);
        }

        /// <summary>The store's currency-pack rows (HUD market).</summary>
        static BoostItemPanel[] Packs()
        {
            Game.Click(Game.Field<Button>(Game.Find<HUD>(), "_buttonOpenMarket"));
            Game.Run(1);
            // Only rows directly under itemsParent whose green buy button is active count as
            // currency packs.
            return UnityEngine.Object.FindObjectsOfType<BoostItemPanel>()
                .Where(p => p.transform.parent.name == "itemsParent" && p.button_green.gameObject.activeSelf).ToArray();
        }

        static double Hard()
        {
            return Game.Resolve<IPlayerWallet>().MoneyData.hardCurrency;
        }

        [Fact]
        public void J32_SettingsFacebookLogsInWithThePlayersNameAndIdProfileFacebookLogsOut() => Sandbox.Run(static () =>
        {
            Game.Start();
            Game.SkipTutorial();
            SettingsDlg settings = Settings();
            IPlayerData player = Game.Resolve<IPlayerData>();
            Assert.False(FB.IsLoggedIn);

            // The settings social button logs in. The player's name becomes the OS user name, an
            // id is stored and the button shows the on label.
            Press(settings, "_facebookButton");
            Game.Run(1);
            Assert.True(FB.IsLoggedIn);
            Assert.Equal(Environment.UserName, player.UserName);
            Assert.NotEmpty(player.FacebookID);
            Assert.Equal(Localization.GetString("settings_state_on"), Text(settings, "_facebookButtonText"));
            Press(settings, "_closeButton");

            // The profile's social button logs out, clears the token and the id, and shows the add
            // label instead. No exception may have been recorded.
            Profile("FacebookButton");
            Assert.False(FB.IsLoggedIn);
            Assert.Empty(player.FacebookToken);
            Assert.Empty(player.FacebookID);
            Assert.Equal(Localization.GetString("profile_add_facebook"), Text(Game.Find<ProfilePopup>(), "facebookBindText"));
            Assert.Empty(Game.Exceptions);
        });

        [Fact]
        public void J32_ProfileFacebookFetchesTheFriendsWhomTheFriendsPopupShowsAndClosesAndALaterStartLogsInAgain()
        {
            Sandbox.Run(static () =>
            {
                // The friends are seeded before the start so that the login fetch returns them.
                // Statics start clean in each sandbox run, so the later run seeds them again.
                FB.TestFriends.AddRange(new[] { "Ann", "Bob" });
                Game.Start();
                Game.SkipTutorial();
                Profile("FacebookButton");
                Game.Run(1);
                Assert.True(FB.IsLoggedIn);
                Assert.NotEmpty(Game.Resolve<IPlayerData>().FacebookToken);
                // After the login the profile's input shows the player's name, and the friends
                // list holds exactly the seeded names in order.
                Assert.Equal(Game.Resolve<IPlayerData>().UserName, Game.Field<InputField>(Game.Find<ProfilePopup>(), "input").text);
                Assert.Equal(new[] { "Ann", "Bob" }, FriendsManager.GetFriends().Select(f => f.name));

                // The friends button replaces the profile popup with the friends dialog, which has
                // one row per friend.
                ProfileButton("FriendsButton");
                Game.Run(2);
                Assert.Null(Game.Find<ProfilePopup>());
                FacebookFriendDlg friends = Game.Find<FacebookFriendDlg>();
                Assert.Equal(new[] { "Ann", "Bob" }, UnityEngine.Object.FindObjectsOfType<FriendInfo>().Select(f => Text(f, "friendName")));

                // Closing the friends dialog leaves settings available again.
                Game.Click(friends.transform.Find("CloseButton").GetComponent<Button>());
                Game.Run(0.5f);
                Assert.Null(Game.Find<FacebookFriendsPopup>());
                Assert.NotNull(Settings());
                Assert.Empty(Game.Exceptions);
            });
            // The later start logs in again from the stored token, with no click.
            Sandbox.Run(static () =>
            {
                FB.TestFriends.AddRange(new[] { "Ann", "Bob" });
                Game.Start();
                Game.SkipTutorial();
                Assert.True(FB.IsLoggedIn);
                Assert.Equal(new[] { "Ann", "Bob" }, FriendsManager.GetFriends().Select(f => f.name));
                Profile("FriendsButton");
                Game.Run(2);
                Assert.Equal(new[] { "Ann", "Bob" }, UnityEngine.Object.FindObjectsOfType<FriendInfo>().Select(f => Text(f, "friendName")));
                Assert.NotEmpty(Game.Resolve<IPlayerData>().FacebookToken);
                Assert.Empty(Game.Exceptions);
            }, laterStart: true);
        }

        [Fact]
        public void J33_ProfileMailBindsTheAddressToAServerAccount() => Sandbox.Run(static () =>
        {
            Game.Start();
            Game.SkipTutorial();
            EmailDlg dlg = Mail("pilot@example.com", "secret");

            // The first login with a new address creates the server account, stores the mail and
            // enables logout.
            Press(dlg, "loginButton");
            Assert.Equal(Localization.GetString("maillogin_user_created_success"), Text(dlg, "errorHolder"));
            Assert.Equal("pilot@example.com", Game.Resolve<IPlayerData>().Mail);
            Assert.True(Game.Field<Button>(dlg, "logoutButton").interactable);

            // Another device saved this account under another name; the next login loads it.
            IPlayerData player = Game.Resolve<IPlayerData>();
            // The replacement only happens if the serialized name pair matches exactly. Otherwise
            // the JSON is unchanged and the name check below fails.
            string json = player.ToJson().Replace("\"userName\":\"" + player.UserName + "\"", "\"userName\":\"Other\"");
            new com.shephertz.app42.paas.sdk.csharp.ServiceAPI("", "").BuildStorageService().UpdateDocumentByDocId("PRISALIN",
                "users" + Game.Resolve<Common.IBuildConfig>().Environment, UserAccount.UserDbID, json, new StorageResponseSaveUser(() => { }, d => { }));
            // A second login finds the stored document and loads its name into the player data.
            Press(dlg, "loginButton");
            Assert.Equal(Localization.GetString("maillogin_user_updated"), Text(dlg, "errorHolder"));
            Assert.Equal("Other", player.UserName);
            Assert.Empty(Game.Exceptions);
        });

        [Fact]
        public void J33_MailRefusesABadAddressLogsOutResetsThePasswordAndCloses() => Sandbox.Run(static () =>
        {
            Game.Start();
            Game.SkipTutorial();
            IPlayerData player = Game.Resolve<IPlayerData>();
            // An address without a domain gives the format error. The login button stays disabled
            // even after a finished password, and no mail is stored.
            EmailDlg dlg = Mail("pilot@", "secret");
            Assert.Equal(Localization.GetString("email_format_error"), Text(dlg, "errorHolder"));
            Type(dlg, "passInput", "secret", true);
            Assert.False(Game.Field<Button>(dlg, "loginButton").interactable);
            Assert.Empty(player.Mail);

            Type(dlg, "emailInput", "pilot@example.com", true);
            Press(dlg, "loginButton");
            Assert.Equal("pilot@example.com", player.Mail);
            // Logout clears the mail and disables itself.
            Press(dlg, "logoutButton");
            Assert.Empty(player.Mail);
            Assert.False(Game.Field<Button>(dlg, "logoutButton").interactable);

            Type(dlg, "passInput", "secret", true);
            // The forgotten-password button clears the stored password. A wrong password then
            // gives the invalid authentication message.
            Press(dlg, "forgottButton");
            Assert.Empty(player.Password);
            Type(dlg, "passInput", "wrong", true);
            Assert.Equal(Localization.GetString("maillogin_invalid_auth"), Text(dlg, "errorHolder"));

            // Closing the mail dialog leaves settings reachable.
            Game.Click(dlg.transform.Find("CloseButton").GetComponent<Button>());
            Game.Run(0.5f);
            Assert.Null(Game.Find<MailPopup>());
            Assert.NotNull(Settings());
            Assert.Empty(Game.Exceptions);
        });

        [Fact]
        public void J34_ASignedInPlayerSendsTheScoreOnAJumpAndSeesTheLeaderboard() => Sandbox.Run(static () =>
        {
            Game.Start();
            Game.SkipTutorial();
            var shown = new List<string>();
            Application.logMessageReceived += (text, stack, type) => shown.Add(text);
            // Opening and closing the achievements list is the only step this test has that the
            // no-sign-in test below lacks. With it, the first star's score of 1 is reported.
            Press(Settings(), "_achievementsButton");
            Press(Game.Find<AchievementsListPopup>(), "closeButton");

            TapUntilTheNextStar();
            Assert.Equal(1, Social.ReportedScores["YOUR_LEADERBOARD_ID"]);

            // With sign-in, the leaderboard button shows the UI, as the log line shows, and closes
            // the settings dialog.
            Press(Settings(), "_leaderBoardButton");
            Assert.Contains("[Social] ShowLeaderboardUI", shown);
            Assert.Null(Game.Find<SettingsDlg>());
            Assert.Empty(Game.Exceptions);
        });

        [Fact]
        public void J34_WithoutSignInNoScoreIsSentAndNoLeaderboardShown() => Sandbox.Run(static () =>
        {
            Game.Start();
            Game.SkipTutorial();
            var shown = new List<string>();
            Application.logMessageReceived += (text, stack, type) => shown.Add(text);

            TapUntilTheNextStar();
            // The star is reached, yet nothing is reported and the leaderboard log line never
            // appears.
            Assert.Equal(1, Game.Resolve<ICalculateIndexStar>().Calculate());
            Assert.Empty(Social.ReportedScores);
            Press(Settings(), "_leaderBoardButton");
            Assert.DoesNotContain("[Social] ShowLeaderboardUI", shown);
        });

        [Fact]
        public void J35_APaidCurrencyPackReachesTheWallet() => Sandbox.Run(static () =>
        {
            // Billing support is set before the start so that the store sees it while the game
            // starts up. Six units pass before the market opens.
            OpenIAB.TestBillingSupported = true;
            Game.Start();
            Game.SkipTutorial();
            Game.Run(6);
            BoostItemPanel pack = Packs()[0];
            Assert.Equal("$0.99", Game.Field<Text>(pack.currencyPanelGreen, "_text").text);

            // Buying the first pack adds 50 hard currency and sends exactly one receipt with the
            // pack's content type.
            Game.Click(pack.button_green);
            Game.Run(2);
            Assert.Equal(50, Hard());
            Assert.Equal("hc_pack_small", AppsFlyer.Receipts.Single()["af_content_type"]);
            Assert.Empty(Game.Exceptions);
        });

        [Fact]
        public void J35_UnpaidBillingRefusesThePurchase() => Sandbox.Run(static () =>
        {
            Game.Start();
            Game.SkipTutorial();
            BoostItemPanel pack = Packs()[0];
            // Without billing support the price label is unknown. The purchase adds no currency
            // and sends no receipt.
            Assert.Equal(Localization.GetString("Unknown price"), Game.Field<Text>(pack.currencyPanelGreen, "_text").text);

            Game.Click(pack.button_green);
            Game.Run(2);
            Assert.Equal(0, Hard());
            Assert.Empty(AppsFlyer.Receipts);
        });

        [Fact]
        public void J36_TheSessionAndThePlayersStepsReachInfinarioFlurryAndAppsFlyer() => Sandbox.Run(static () =>
        {
            Game.Start();
            Game.SkipTutorial();
            Infinario.Infinario infinario = Infinario.Infinario.GetInstance();
            // The session's last update and the analytics setup are checked before any player
            // action.
            Assert.Equal("Organic", infinario.Updates.Last()["af_status"]);
            Assert.Equal("android_api_key", Analytics.MonoSingleton<Analytics.Flurry>.Instance.ApiKey);

            Packs();
            // Returns the properties of the only tracked event of the given type. Single throws if
            // there are none or several at the moment it is called.
            Func<string, Dictionary<string, object>> sent = type => infinario.TrackedEvents.Where(e => (string)e["type"] == type)
                .Select(e => (Dictionary<string, object>)e["properties"]).Single();
            Assert.Equal("Organic", sent("store_opened")["af_status"]);
            Assert.Equal(Game.Resolve<Common.IBuildConfig>().Version, sent("store_opened")["app_version"]);
            Assert.Contains(Analytics.FlurryAndroid.Events, e => e.Key == "store_opened" && e.Value["af_status"] == "Organic");

            // A mission from the menu; its completion's properties, which the game then clears and reuses for AppsFlyer.
            Game.Resolve<IPlayerWallet>().Add(new MoneyData { softCurrency = 1000 });
            Game.Field<Toggle>(Game.Find<MenuPanel>(), "_openMission").OnPointerClick(new PointerEventData(EventSystem.current));
            Game.Run(0.1f);
            Game.Click(Game.Field<Button>(UnityEngine.Object.FindObjectsOfType<MissionItemPanel>()[0], "button"));
            string mission = ((MissionData)Game.Resolve<IProcessOwner>().GetActiveMission().Data).type;
            // Twenty-five units let the mission complete. Its event carries the mission type, and
            // its AppsFlyer rich event carries the star index as the level.
            Game.Run(25);
            Assert.Equal(mission, sent("mission_complete")["mission_type"]);
            Assert.Equal(Game.Resolve<ICalculateIndexStar>().Calculate().ToString(), AppsFlyer.RichEvents.Single(e => e.Key == "mission_complete").Value["af_level"]);

            // Quitting adds the session end, and the whole event order is checked from the session
            // start onward.
            EngineLoop.Quit();
            Assert.Equal(new[] { "session_start", "level_start", "tutorial", "store_opened", "store_opened", "soft_purchase_coins", "mission_complete", "session_end" }, infinario.TrackedEvents.Select(e => (string)e["type"]));
        });
    }
}
