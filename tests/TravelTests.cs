// J10 travel, J11 boss fight, J28 space map, J22 prestige reset.
using System;
using System.IO;
using PrisaLin;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The tests drive travel by tapping one screen point and closing each tutorial hint that
    /// appears, which is also how boss taunts and fight results are dismissed.
    /// </summary>
    public class TravelTests
    {
        /// <summary>A started game past its tutorial: the tutorial's open message closed, then the rest skipped.</summary>
        static void Play()
        {
            Game.Start();
            Game.SkipTutorial();
        }

        static void CloseBubble(string button = "_rewardButton")
        {
            // Clicks the named button on every hint present, then runs one second so the hints
            // close before the next check.
            foreach (TutorialHint hint in UnityEngine.Object.FindObjectsOfType<TutorialHint>())
            {
                Game.Click(Game.Field<Button>(hint, button));
            }
            Game.Run(1);
        }

        static void Tap()
        {
            Game.Tap(new Vector2(300, 300));
        }

        static int Star()
        {
            // The current star index as ICalculateIndexStar computes it; the J22 tests expect it
            // back at 0 after a reset.
            return Game.Resolve<ICalculateIndexStar>().Calculate();
        }

        static bool Bubble()
        {
            // True while any TutorialHint exists, which the tests take as the sign that a taunt or
            // result message is up.
            return UnityEngine.Object.FindObjectOfType<TutorialHint>() != null;
        }

        /// <summary>Taps until done, fighting each boss met on the way (the taunt closed, the fight tapped, the result closed).</summary>
        static void TapUntil(Func<bool> done)
        {
            // done is checked before each tap, and the loop stops after 3000 taps even if done
            // never holds, leaving the caller's asserts to fail. Any hint a tap raises is closed
            // at once.
            for (int i = 0; i < 3000 && !done(); i++)
            {
                Tap();
                if (Bubble())
                {
                    CloseBubble();
                }
            }
            // Five seconds of play afterwards let the jump or reset that ended the loop settle.
            Game.Run(5);
        }

        static Button HudButton(HudElements element)
        {
            return Game.Find<HUD>().GetElement(element).GetComponent<Button>();
        }

        static double Money(Func<MoneyData, double> currency)
        {
            // Reads the chosen currency at call time, so a value taken before a click can be
            // compared with one taken after.
            return currency(Game.Resolve<IPlayerWallet>().MoneyData);
        }

        [Fact]
        public void J10_IncomeFillsTheDistanceAndTheShipJumpsToTheNextStar() => Sandbox.Run(static () =>
        {
            Play();
            // Game Center authentication is done first with its callback ignored, and the first
            // star is then expected as a score in Social.ReportedScores.
            GameCentrHandler.Authenticate(Game.Resolve<IPlayerData>(), Game.Resolve<ISaveManager>(), _ => { });

            TapUntil(() => Star() == 1);

            Assert.Equal(1, Star());
            // After the jump, the HUD's flight text shows star system 1's distance through
            // UnityUtils.GetText, and the save file already holds index 1.
            Assert.Equal(UnityUtils.GetText(Game.Resolve<IConfigs>().StarSystems[1].distance), Game.Find<HUD>().GetText(HudElements.FlyInfoText).text);
            Assert.Equal(1, Game.Resolve<IStatisticsManager>().GetValue(TypeOfEvent.planets_visited));
            Assert.Equal(1, Social.ReportedScores["YOUR_LEADERBOARD_ID"]);
            Assert.Contains("\"currentIndexInStarSystem\":1,", File.ReadAllText(Path.Combine(Game.SaveFolder, "playerdata.json")));
        });

        [Fact]
        public void J10_AStarThatNeedsWarpWaitsAtItsEndForWarpSpeed() => Sandbox.Run(static () =>
        {
            Play();
            TapUntil(() => Star() == 1);
            // Star 1 is a warp-speed star, so reaching the end of its distance is not enough to
            // jump.
            Assert.True(Game.Resolve<IConfigs>().StarSystems[1].needWarpSpeed);
            Game.Run(10);
            IPlayerData data = Game.Resolve<IPlayerData>();
            // Setting the passed distance 0.1 short of the system's distance lets the three taps
            // finish it.
            data.PassedDistance = Game.Resolve<IConfigs>().StarSystems[1].distance - 0.1;

            for (int i = 0; i < 3; i++)
            {
                Tap();
            }
            Game.Run(5);
            // No distance is left, yet the index stays 1: the ship waits at the end instead of
            // jumping.
            Assert.Equal(0, Game.Resolve<ITravelling>().LeftDistance);
            Assert.Equal(1, Star());

            // Further tapping still brings the ship to star 2.
            TapUntil(() => Star() == 2);
            Assert.Equal(2, Star());
        });

        [Fact]
        public void J11_ABossWonAtTheEndOfASystemPaysItsRewardAndJumps() => Sandbox.Run(static () =>
        {
            Play();
            TapUntil(() => Star() == 2);
            // At star 2, taps go on, up to 500, until the boss's taunt hint appears; the fight
            // does not start until that hint is closed.
            for (int i = 0; i < 500 && !Bubble(); i++)
            {
                Tap();
            }
            Assert.False(Game.Resolve<IBossBattle>().IsCombat);
            CloseBubble();
            Assert.True(Game.Resolve<IBossBattle>().IsCombat);
            Assert.NotNull(Game.Find<BossBattleView>());

            for (int i = 0; i < 500 && Game.Resolve<IBossBattle>().IsCombat; i++)
            {
                Tap();
            }
            // Waits up to 10 s for the result hint. The soft balance is read before closing it so
            // that the reward can be measured.
            for (int i = 0; i < 10 && !Bubble(); i++)
            {
                Game.Run(1);
            }
            double soft = Money(m => m.softCurrency);
            CloseBubble();
            Game.Run(10);

            StarClasterData cluster = Game.Resolve<IConfigs>().GetStarClaster(0);
            // The reward is rewardBossCoeff1 + 2 * 2 * rewardBossCoeff2 of cluster 0; for example,
            // coefficients 10 and 5 would give 10 + 20 = 30 soft.
            Assert.Equal(soft + cluster.rewardBossCoeff1 + 2 * 2 * cluster.rewardBossCoeff2, Money(m => m.softCurrency));
            Assert.Equal(1, Game.Resolve<IStatisticsManager>().GetValue(TypeOfEvent.bosses_beaten));
            Assert.Null(Game.Find<BossBattleView>());
            // Winning also jumps past the boss star, from 2 to 3.
            Assert.Equal(3, Star());
            Assert.Empty(Game.Exceptions);
        });

        [Fact]
        public void J11_ALostFightShowsTheFailAndTheCallBossButtonStartsItAgain() => Sandbox.Run(static () =>
        {
            Play();
            // The call-boss button stays hidden until a fight is lost.
            Assert.False(HudButton(HudElements.CallBoss).gameObject.activeSelf);
            TapUntil(() => Star() == 2);
            for (int i = 0; i < 500 && !Bubble(); i++)
            {
                Tap();
            }
            CloseBubble();
            // During the fight, the map button opens nothing.
            Game.Click(HudButton(HudElements.StarMap));
            Assert.Null(Game.Find<SpaceMap>());

            // With no taps for 70 s the fight is lost. The fail hint is then closed, leaving the
            // BossCombatFail view and the call-boss button, with the star still at 2.
            Game.Run(70);
            Assert.False(Game.Resolve<IBossBattle>().IsCombat);
            CloseBubble();
            Assert.NotNull(Game.Find<BossCombatFail>());
            Assert.True(HudButton(HudElements.CallBoss).gameObject.activeSelf);
            Assert.Equal(2, Star());

            // Calling the boss brings back the taunt hint after a second; closing it restarts the
            // fight and hides the button.
            Game.Click(HudButton(HudElements.CallBoss));
            Game.Run(1);
            Assert.True(Bubble());
            CloseBubble();
            Assert.True(Game.Resolve<IBossBattle>().IsCombat);
            Assert.False(HudButton(HudElements.CallBoss).gameObject.activeSelf);
        });

        /// <summary>The HUD's map button: the map, whose one ship marker is on the current star and one boss marker on the next.</summary>
        static SpaceMap OpenMap()
        {
            Game.Click(HudButton(HudElements.StarMap));
            Game.Run(1);
            SpaceMap map = Game.Find<SpaceMap>();
            StarComponent[] stars = Game.Field<Transform>(map, "_starsParent").GetComponentsInChildren<StarComponent>();
            // Marked returns the star name of the one star whose given marker is active;
            // Assert.Single fails if none or several are active.
            string Marked(string marker) => Game.Field<Text>(Assert.Single(stars, s => Game.Field<Component>(s, marker).gameObject.activeSelf), "_starName").text;
            Assert.Equal(Localization.GetString(Game.Resolve<IConfigs>().StarSystems[Star()].starName), Marked("_mapShipComponent"));
            Assert.Equal(Localization.GetString(Game.Resolve<IConfigs>().StarSystems[Star() + 1].starName), Marked("_boss"));
            return map;
        }

        [Fact]
        public void J28_TheMapButtonShowsTheGalaxyAndTheNextStarAndCloses() => Sandbox.Run(static () =>
        {
            Play();
            SpaceMap map = OpenMap();
            Assert.Null(Game.Find<HUD>());
            Assert.Equal("Milky Way", Game.Field<Text>(map, "_galaxyName").text);
            Assert.Equal("0 / 5", Game.Field<Text>(map, "_galaxyInfo").text);
            Assert.Equal("Next star: Alpha Centauri", Game.Field<Text>(map, "_ammountToReachNext").text);
            Assert.Equal("20", Game.Field<Text>(map, "_ammount").text);
            double goal = Game.Resolve<IConfigs>().GetStarClaster(0).bossBattleCoeff1;
            // For example, with bossBattleCoeff1 = 600 the range would be 600 / 30 * 0.5 = 10 to
            // 600 / 20 * 0.5 = 15.
            Assert.Equal("Boss power: " + UnityUtils.GetText(goal / 30 * 0.5) + " - " + UnityUtils.GetText(goal / 20 * 0.5), Game.Field<Text>(map, "_bossPower").text);
            // The galaxy shows six star entries under _starsParent.
            Assert.Equal(6, Game.Field<Transform>(map, "_starsParent").childCount);

            Game.Click(Game.Field<Button>(map, "_closeButton"));
            Game.Run(1);
            Assert.Null(Game.Find<SpaceMap>());
            Assert.NotNull(Game.Find<HUD>());
            // After reaching star 3, OpenMap checks that the ship marker is on star 3 and the boss
            // marker on star 4.
            TapUntil(() => Star() == 3);
            OpenMap();
            Assert.Empty(Game.Exceptions);
        });

        static BusinessTeamListPopup OpenTeam()
        {
            // Sets the toggle's isOn directly instead of clicking it, then runs one second for the
            // popup to open.
            Game.Field<Toggle>(Game.Find<MenuPanel>(), "_openTeam").isOn = true;
            Game.Run(1);
            return Game.Find<BusinessTeamListPopup>();
        }

        [Fact]
        public void J22_RestartInTheTeamPopupPaysPrestigeAndResetsTheProgress() => Sandbox.Run(static () =>
        {
            Play();
            TapUntil(() => Star() == 3);
            BusinessTeamListPopup team = OpenTeam();
            // At star 3, the popup offers 7 prestige for a restart.
            Assert.Equal("Total: 7", team.price_total.text);

            // The reset pays those 7 prestige, empties soft currency, returns to star 0, counts
            // one restart and writes it to the save file at once.
            Game.Click(Game.Field<Button>(team, "_resetButton"));

            Assert.Equal(7, Money(m => m.prestigeCurrency));
            Assert.Equal(0, Money(m => m.softCurrency));
            Assert.Equal(0, Star());
            Assert.Equal(1, Game.Resolve<IPlayerData>().RestartNumber);
            Assert.Contains("\"restartNumber\":1,", File.ReadAllText(Path.Combine(Game.SaveFolder, "playerdata.json")));
        });

        [Fact]
        public void J22_TheLastStarResetsTheProgressAndRestartIsRefusedBeforeTheResetStar() => Sandbox.Run(static () =>
        {
            Play();
            // Tapping on until the restart count reaches 1 runs through the last star, whose reset
            // happens without the team popup.
            TapUntil(() => Game.Resolve<IPlayerData>().RestartNumber == 1);
            Assert.Equal(1, Game.Resolve<IPlayerData>().RestartNumber);
            Assert.Equal(0, Star());
            // 2 * 6 + 1 = 13 prestige after the automatic reset, with two bosses beaten on the
            // way.
            Assert.Equal(2 * 6 + 1, Money(m => m.prestigeCurrency));
            Assert.Equal(2, Game.Resolve<IStatisticsManager>().GetValue(TypeOfEvent.bosses_beaten));
            Assert.Empty(Game.Exceptions);

            // A restart click at star 0 is refused: the count stays at 1 and the prestige at 13.
            Game.Click(Game.Field<Button>(OpenTeam(), "_resetButton"));
            Assert.Equal(1, Game.Resolve<IPlayerData>().RestartNumber);
            Assert.Equal(2 * 6 + 1, Money(m => m.prestigeCurrency));
        });
    }
}
