// J8 take, follow and collect a mission; J9 skip a mission's time; the mission log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PrisaLin;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Exercises the mission flow through the player's own inputs: the menu's mission toggle, the
    /// list rows' buttons and the active popup's skip and claim buttons. Each test starts the game
    /// inside Sandbox.Run, mostly skips the tutorial and funds the wallet, then runs simulated 0.1
    /// s frames. It checks the effects through the game's services from the container and through
    /// private view fields read by reflection. The helpers at the top wrap those inputs and
    /// lookups. The log test runs two sandboxes in turn, the second with laterStart, and passes the
    /// first run's shown log to the second through AppContext data.
    /// </summary>
    public class MissionTests
    {
        /// <summary>The player's press on the menu's mission button (a toggle).</summary>
        static void PressMissions()
        {
            // The toggle gets the click directly, and one frame then runs so that the press has
            // taken effect before callers look for the popup it opens.
            Game.Field<Toggle>(Game.Find<MenuPanel>(), "_openMission").OnPointerClick(new PointerEventData(EventSystem.current));
            EngineLoop.RunFrame(0.1f);
        }

        /// <summary>
        /// Both helpers read private view fields by name, so a renamed field makes Game.Field throw
        /// MissingFieldException.
        /// </summary>
        static Button Part(object view, string name) => Game.Field<Button>(view, name);

        static string Text(object view, string name) => Game.Field<Text>(view, name).text;

        /// <summary>Opens the list and starts the mission of the given row; returns the running mission.</summary>
        static IProcess StartMission(int row)
        {
            PressMissions();
            // Row indexes the array FindObjectsOfType returns; the first J8 test checks that the
            // rows' titles follow the pool's order.
            Game.Click(Part(UnityEngine.Object.FindObjectsOfType<MissionItemPanel>()[row], "button"));
            // Null when the start was refused, which the second J8 test relies on.
            return Game.Resolve<IProcessOwner>().GetActiveMission();
        }

        static MissionActivePopup OpenActive()
        {
            PressMissions();
            return Game.Find<MissionActivePopup>();
        }

        static void RunUntil(Func<bool> done)
        {
            // Capped at 3000 frames of 0.1 s, that is 300 simulated seconds; if done never holds,
            // the loop stops and the asserts that follow fail instead of hanging.
            for (int i = 0; i < 3000 && !done(); i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
        }

        static CrewMember Member(string name) => Game.Resolve<ICrewMembersOwner>().FindMember(name);

        [Fact]
        public void J8_AMissionFromTheMenuRunsCompletesAndPaysAndItsSlotIsRenewed() => Sandbox.Run(static () =>
        {
            Game.Start();
            Game.SkipTutorial();
            IPlayerWallet wallet = Game.Resolve<IPlayerWallet>();
            wallet.Add(new MoneyData { softCurrency = 1000 });
            Configs.Instance.common.probabilityInterimAward = -1; // no interim awards: the log's one reward is its fixed InstantSc 10
            List<MissionData> pool = Game.Resolve<IMissionsPool>().GetMissions();

            PressMissions();
            MissionItemPanel[] rows = UnityEngine.Object.FindObjectsOfType<MissionItemPanel>();
            // Titles must match the pool's mission types, localized and in the same order, which
            // ties rows[0] to pool[0] below.
            Assert.Equal(pool.Select(m => Localization.GetString(m.type)), rows.Select(r => Text(r, "titleText")));
            double soft = wallet.MoneyData.softCurrency;
            Game.Click(Part(rows[0], "button"));
            IProcess mission = Game.Resolve<IProcessOwner>().GetActiveMission();
            Assert.Equal("Mission0", mission.Data.name);
            // Starting charges pool[0]'s soft price; precision 0 compares the values rounded to
            // whole units.
            Assert.Equal(soft - pool[0].price.softCurrency, wallet.MoneyData.softCurrency, 0);
            // The row's crew member, the Captain here, takes the mission's name as occupation.
            Assert.Equal("Mission0", Member("Captain").occupation);
            Assert.Null(Game.Find<MissionsListPopup>());

            RunUntil(() => mission.IsCompleted);
            // On completion the Captain is freed, but he gets a cooldown.
            Assert.Equal(string.Empty, Member("Captain").occupation);
            Assert.True(Member("Captain").Cooldown > 0);
            MissionActivePopup popup = OpenActive();
            Assert.Equal(Localization.GetString("mission_complete"), Text(popup, "progressText"));
            soft = wallet.MoneyData.softCurrency;
            Game.Click(Part(popup, "claimButton"));
            // The claim pays the log's fixed 10 soft times the banner coefficient; a coefficient
            // of 2, for example, pays 20.
            Assert.Equal(soft + 10 * Game.Resolve<IProcessOwner>().BannerCoef(), wallet.MoneyData.softCurrency, 0);
            Assert.Null(Game.Resolve<IProcessOwner>().GetActiveMission());
            List<MissionData> renewed = Game.Resolve<IMissionsPool>().GetMissions();
            // Only the claimed slot gets a new MissionData; slot 1 must stay the very same object.
            Assert.NotSame(pool[0], renewed[0]);
            Assert.Same(pool[1], renewed[1]);
            PressMissions();
            Assert.NotNull(Game.Find<MissionsListPopup>());
            Assert.Empty(Game.Exceptions);
        });

        [Fact]
        public void J8_StartIsRefusedByTheTutorialForWantOfMoneyOrAFreeCrewMemberAndClaimWhileRunning() => Sandbox.Run(static () =>
        {
            Game.Start();
            PressMissions();
            // While the tutorial runs, the press opens no list.
            Assert.Null(Game.Find<MissionsListPopup>());

            Game.SkipTutorial();
            IPlayerWallet wallet = Game.Resolve<IPlayerWallet>();
            // The price is the balance less 200, so 200 soft remain if the purchase goes through;
            // with 1500, for example, the price is 1300.
            wallet.BuyItem(new MoneyData { softCurrency = wallet.MoneyData.softCurrency - 200 }, null);
            // A cooldown makes the Captain busy, so row 0's button shows his busy text and is not
            // interactable.
            Member("Captain").Cooldown = 30;
            PressMissions();
            MissionItemPanel[] rows = UnityEngine.Object.FindObjectsOfType<MissionItemPanel>();
            Assert.False(Part(rows[0], "button").interactable);
            Assert.Equal(Member("Captain").GetBusyString(), Text(rows[0], "buttonText"));
            Game.Click(Part(rows[0], "nextCrewButton"));
            // The next-crew button switches row 0 to the Pilot, who is free, and that enables its
            // button.
            Assert.Equal("Pilot", Text(rows[0], "crewName"));
            Assert.True(Part(rows[0], "button").interactable);
            Game.Click(Part(rows[2], "nextCrewButton"));
            Assert.False(Part(rows[2], "button").interactable);
            // Game.Click on a button that is not interactable is refused, so no mission starts.
            Game.Click(Part(rows[2], "button"));
            Assert.Null(Game.Resolve<IProcessOwner>().GetActiveMission());

            Game.Click(Part(rows[0], "button"));
            Assert.Equal("Mission0", Member("Pilot").occupation);
            MissionActivePopup popup = OpenActive();
            // A running mission can't be claimed: the click leaves it active.
            Assert.False(Part(popup, "claimButton").interactable);
            Game.Click(Part(popup, "claimButton"));
            Assert.NotNull(Game.Resolve<IProcessOwner>().GetActiveMission());
            Assert.Empty(Game.Exceptions);
        });

        [Fact]
        public void J9_SkipCutsTheMissionsTimeForIntel() => Sandbox.Run(static () =>
        {
            Game.Start();
            Game.SkipTutorial();
            IPlayerWallet wallet = Game.Resolve<IPlayerWallet>();
            wallet.Add(new MoneyData { softCurrency = 1000, intelCurrency = 10 });
            IProcess mission = StartMission(2);
            MissionActivePopup popup = OpenActive();
            string timeLeft = Text(popup, "progressText");
            float progress = mission.Progress;

            Game.Click(Part(popup, "skipButton"));
            // Intel must fall by the mission's skip price from 10; a price of 3, for example,
            // leaves 7.
            Assert.Equal(10 - ((MissionData)mission.Data).skipPrice.intelCurrency, wallet.MoneyData.intelCurrency);
            // One skip must advance Progress by 10% to 25% of Duration, with 1.1 of slack on top;
            // for a Duration of 100 that is a gain of 10 to 26.1.
            Assert.InRange(mission.Progress - progress, 0.1f * mission.Duration, 0.25f * mission.Duration + 1.1f);
            Assert.NotEqual(timeLeft, Text(popup, "progressText"));
            Assert.Empty(Game.Exceptions);
        });

        [Fact]
        public void J9_SkipIsRefusedWithoutIntelAndASkipToTheEndCompletesTheMission() => Sandbox.Run(static () =>
        {
            Game.Start();
            Game.SkipTutorial();
            IPlayerWallet wallet = Game.Resolve<IPlayerWallet>();
            // Adds 2 minus the current intel, so intel becomes exactly 2; with 5 held, it adds -3.
            wallet.Add(new MoneyData { softCurrency = 1000, intelCurrency = 2 - wallet.MoneyData.intelCurrency });
            IProcess mission = StartMission(2);
            MissionActivePopup popup = OpenActive();
            float progress = mission.Progress;
            Game.Click(Part(popup, "skipButton"));
            Assert.Equal(2, wallet.MoneyData.intelCurrency);
            // The refused skip spends no intel, and progress moves by at most the frame's own
            // time.
            Assert.InRange(mission.Progress - progress, 0f, 1.1f);

            wallet.Add(new MoneyData { intelCurrency = 1 });
            // With 3 intel, frames run until less than a tenth of Duration is left, so one skip
            // now reaches the end.
            RunUntil(() => mission.Duration - mission.Progress < 0.1f * mission.Duration);
            Assert.False(mission.IsCompleted);
            Game.Click(Part(popup, "skipButton"));
            // That skip completes the mission at once, enables the claim and frees the Captain.
            Assert.True(mission.IsCompleted);
            Assert.True(Part(popup, "claimButton").interactable);
            Assert.Equal(string.Empty, Member("Captain").occupation);
            Assert.Empty(Game.Exceptions);
        });

        [Fact]
        public void MissionLog_ShowsTheMissionsEventsUpToItsProgressAndKeepsThemForTheNextStart()
        {
            Sandbox.Run(static () =>
            {
                Game.Start();
                Game.SkipTutorial();
                Game.Resolve<IPlayerWallet>().Add(new MoneyData { softCurrency = 1000 });
                IProcess mission = StartMission(2);
                // 25 simulated seconds, that is 250 frames of 0.1 s.
                Game.Run(25);
                OpenActive();
                string[] shown = LogShown();
                // One entry per TickUpdateMissionLogs of progress, plus the first; a progress of
                // 25 with a tick of 10 gives (int)2.5 + 1 = 3 entries.
                Assert.Equal((int)(mission.Progress / Configs.Instance.TickUpdateMissionLogs) + 1, shown.Length);
                var log = new MissionLogData(null);
                log.FromJson(File.ReadAllText(Path.Combine(Game.SaveFolder, "missionlogdata.json")));
                for (int i = 0; i < shown.Length; i++)
                {
                    // Each shown line ends with a space and the localized text of the saved item
                    // at the same index; mission_reward items get an empty suffix, so their check
                    // always passes.
                    Assert.EndsWith(log.logItems[i].localeKey == "mission_reward" ? "" : " " + Localization.GetString(log.logItems[i].localeKey), shown[i]);
                }
                // AppContext data carries the shown log over to the second sandbox run.
                AppContext.SetData("log", string.Join("\n", shown));
                EngineLoop.Quit();
            });
            Sandbox.Run(static () =>
            {
                Game.Start();
                Game.SkipTutorial();
                OpenActive();
                // The log after the later start must begin with the first run's lines, so earlier
                // entries were kept; more may follow as time ran on.
                Assert.StartsWith((string)AppContext.GetData("log"), string.Join("\n", LogShown()));
                Assert.Empty(Game.Exceptions);
            }, laterStart: true);
        }

        /// <summary>The mission log's entries as the player reads them, oldest first.</summary>
        static string[] LogShown() => UnityEngine.Object.FindObjectsOfType<LogItemComponent>()
            .OrderBy(l => l.time.text).Select(l => l.time.text + " " + l.text.text).ToArray();
    }
}
