// J5 crew hire/improve/skip, J6 ship buy/switch, J7 room buy/switch, J37 crew life, J29 camera zoom and pan.
using System;
using System.Collections.Generic;
using System.Linq;
using PrisaLin;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Every test here runs inside Sandbox.Run and calls Game.Start first. The J5 and J6 refusal
    /// tests press their menu toggle before Game.SkipTutorial, to show that the tutorial keeps the
    /// window shut.
    /// </summary>
    public class ShipCrewTests
    {
        /// <summary>The player's press on a menu toggle (OpenTeam, OpenShip, Zoom).</summary>
        static void Press(string toggle)
        {
            // The toggle is looked up on the MenuPanel by field name and clicked through its
            // pointer handler. The half second of game time afterwards lets the window it opens
            // exist before the caller's Game.Find.
            Game.Field<Toggle>(Game.Find<MenuPanel>(), toggle).OnPointerClick(new PointerEventData(EventSystem.current));
            Game.Run(0.5f);
        }

        /// <summary>
        /// Buttons are looked up by field name on the given view, so these strings must match field
        /// names in the popup and row classes.
        /// </summary>
        static Button Btn(object view, string name) => Game.Field<Button>(view, name);

        /// <summary>
        /// Reads the team popup's _items list on each call, so a row is fetched fresh after every
        /// click. As the tests use it, index 0 is the Captain, 1 the Pilot, 2 the Mechanic and 3
        /// the Scientist.
        /// </summary>
        static CrewItemPanel Row(int i) => (CrewItemPanel)Game.Field<List<MonoBehaviour>>(Game.Find<BusinessTeamListPopup>(), "_items")[i];

        /// <summary>
        /// Returns the price as the row's currency panel displays it, so tests compare displayed
        /// strings such as "2", not the underlying cost.
        /// </summary>
        static string Price(CrewItemPanel row, string panel) => Game.Field<Text>(Game.Field<CurrencyPanel>(row, panel), "_text").text;

        /// <summary>
        /// Resolved anew on every read, so an assertion made after a click sees the wallet as that
        /// click left it.
        /// </summary>
        static MoneyData Wallet => Game.Resolve<IPlayerWallet>().MoneyData;

        static void Drag(Vector2 from, Vector2 to)
        {
            // One finger (id 0) is fed as a Began touch at from, then as a Moved touch at to. A
            // 0.1 s frame follows each, so the press is seen before the motion.
            EngineLoop.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Began, position = from });
            EngineLoop.RunFrame(0.1f);
            EngineLoop.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Moved, position = to });
            EngineLoop.RunFrame(0.1f);
        }

        /// <summary>The ship level the investment list's ship row gives (ShipInvestment, then UpgradesOwner).</summary>
        static void RaiseShipLevel(int levels)
        {
            // The ship investment is taken from the process owner's _shipInvestment field and
            // improved directly, without going through the investment list's UI or prices.
            var ship = Game.Field<ShipInvestment>(Game.Resolve<IProcessOwner>(), "_shipInvestment");
            ship.Improve(levels);
            // The availability check runs after Improve so it sees the new level; in the J6 tests
            // ship_info_1 is Locked at the start and can be bought after one raise.
            Game.Resolve<IUpgadesOwner>().CheckAvaibleShips(ship);
        }

        /// <summary>
        /// Finds the single RoomVisual named after the room type (Single throws if there are none
        /// or several) and takes the ninth UV of its shared mesh. Comparing this value shows which
        /// floor skin is on screen.
        /// </summary>
        static Vector2 FloorUv(string roomType) =>
            UnityEngine.Object.FindObjectsOfType<RoomVisual>().Single(r => r.name == roomType).GetComponent<MeshFilter>().sharedMesh.uv[8];

        [Fact]
        public void J5_HireImproveAndSkipACooldownInTheTeamPopup() => Sandbox.Run(static () =>
        {
            Game.Start();
            Game.SkipTutorial();
            var crew = (Crew)Game.Resolve<ICrewMembersOwner>();
            // Occupying the Captain with a mission and then freeing it from that mission with 3600
            // s puts it on a cooldown, which gives row 0 a skip price.
            crew.SetOccupation("Captain", string.Empty, "mission");
            crew.FreeFromBusiness(new MissionData { name = "mission" }, 3600, 3600);
            // 3 prestige covers the 2-prestige hire plus the 1-prestige improvement, and 4 hard
            // covers the skip exactly, so both balances end at 0.
            Game.Resolve<IPlayerWallet>().Add(new MoneyData { prestigeCurrency = 3, hardCurrency = 4 });
            Press("_openTeam");

            // Prices are checked before any click: the unhired Scientist's hire, the Pilot's next
            // improvement and the Captain's skip.
            Assert.Equal("2", Price(Row(3), "currencyPanel"));
            Assert.Equal("1", Price(Row(1), "currencyPanel"));
            Assert.Equal("4", Price(Row(0), "skipPrice"));
            Game.Click(Btn(Row(3), "button"));   // hire the Scientist: 2 prestige
            Assert.NotNull(crew.FindMember("Scientist"));
            Assert.Equal(1, Wallet.prestigeCurrency);

            Game.Click(Btn(Row(1), "button"));   // improve the Pilot: (0 + 2)^2 / 4 = 1 prestige
            Assert.Equal(1, crew.FindMember("Pilot").Improvement);
            Assert.Equal("1", Game.Field<Text>(Game.Field<IconAndTextComponent>(Row(1), "currLevel"), "text").text);
            Assert.Equal(0, Wallet.prestigeCurrency);

            Game.Click(Btn(Row(0), "skipCooldownBtn"));   // skip 3600 s: ceil(sqrt(60) / 2) = 4 hard
            Assert.Equal(0, crew.FindMember("Captain").Cooldown);
            Assert.Equal(0, Wallet.hardCurrency);
            // Once the cooldown is cleared, the Captain's improve button is shown again.
            Assert.True(Btn(Row(0), "button").gameObject.activeSelf);
            Assert.Empty(Game.Exceptions);
        });

        [Fact]
        public void J5_CrewClicksAreRefusedWithoutTheMoneyOrByTheTutorial() => Sandbox.Run(static () =>
        {
            Game.Start();
            // Before the tutorial is skipped, the team toggle opens no popup.
            Press("_openTeam");
            Assert.Null(Game.Find<BusinessTeamListPopup>());

            Game.SkipTutorial();
            var crew = (Crew)Game.Resolve<ICrewMembersOwner>();
            crew.SetOccupation("Captain", string.Empty, "mission");
            crew.FreeFromBusiness(new MissionData { name = "mission" }, 3600, 3600);
            // 1 prestige is short of the 2-prestige hire and 3 hard is short of the 4-hard skip,
            // so the next two clicks must leave the crew and the wallet untouched.
            Game.Resolve<IPlayerWallet>().Add(new MoneyData { prestigeCurrency = 1, hardCurrency = 3 });
            Press("_openTeam");

            Game.Click(Btn(Row(3), "button"));            // hire: 2 prestige
            Game.Click(Btn(Row(0), "skipCooldownBtn"));   // skip: 4 hard
            Assert.Null(crew.FindMember("Scientist"));
            // The cooldown started at 3600 s; staying above 3000 shows the skip did not clear it,
            // while allowing for the little game time the presses run.
            Assert.True(crew.FindMember("Captain").Cooldown > 3000);
            Assert.False(Btn(Row(0), "button").gameObject.activeSelf);   // no improving while restoring

            // The first improve spends the single prestige (1 → 0). The second, priced at 2.25, is
            // then refused, so the Mechanic stays at level 1 and the row shows "2" as the next
            // price.
            Game.Click(Btn(Row(2), "button"));            // improve the Mechanic: 1 prestige
            Game.Click(Btn(Row(2), "button"));            // next level: 3^2 / 4 = 2.25 prestige
            Assert.Equal(1, crew.FindMember("Mechanic").Improvement);
            Assert.Equal("2", Price(Row(2), "currencyPanel"));
            // Hard currency is still 3, so the refused skip charged nothing.
            Assert.Equal(3, Wallet.hardCurrency);
            Assert.Equal(0, Wallet.prestigeCurrency);
        });

        [Fact]
        public void J6_BuyASwitchToAndSwitchBackAShip() => Sandbox.Run(static () =>
        {
            Game.Start();
            Game.SkipTutorial();
            IPlayerData player = Game.Resolve<IPlayerData>();
            // The ship holder's root is kept to check which ship model is loaded under it.
            Transform holder = Game.Find<ShipHolder>().RootObject;
            // One level is raised so ship_info_1 can be bought, and 100 soft is its price.
            RaiseShipLevel(1);
            Game.Resolve<IPlayerWallet>().Add(new MoneyData { softCurrency = 100 });
            // One CrewVisual serves as a sample of the crew's visibility while the ship changes.
            CrewVisual hand = Game.Find<CrewVisual>();
            Press("_openShip");
            ShipPopup popup = Game.Find<ShipPopup>();

            Game.Click(Btn(popup, "_shipNextButton"));
            Assert.Equal(ItemState.New, player.GetShipStatus("ship_info_1"));
            Game.Click(Btn(popup, "_shipBuyButton"));
            Assert.False(hand.gameObject.activeSelf);   // the crew hides while the ship loads
            // One second lets the new ship load. Afterwards the holder has exactly one child, so
            // the old model was replaced, not kept beside the new one.
            Game.Run(1);
            Assert.Equal(0, Wallet.softCurrency);
            Assert.Equal(ItemState.Purchased, player.GetShipStatus("ship_info_0"));
            Assert.Equal(ItemState.Current, player.GetShipStatus("ship_info_1"));
            Assert.Equal(1, player.CurrentShip);
            Assert.EndsWith("spaceship_1", holder.GetChild(0).name);
            Assert.Equal(1, holder.childCount);
            Assert.True(hand.gameObject.activeSelf);

            // Going back to ship 0 and using it swaps Current and Purchased back and reloads the
            // spaceship_0 model.
            Game.Click(Btn(popup, "_shipPrevButton"));
            Game.Click(Btn(popup, "_shipUseSkinButton"));
            Game.Run(1);
            Assert.Equal(ItemState.Current, player.GetShipStatus("ship_info_0"));
            Assert.Equal(ItemState.Purchased, player.GetShipStatus("ship_info_1"));
            Assert.EndsWith("spaceship_0", holder.GetChild(0).name);
            Assert.Empty(Game.Exceptions);
        });

        [Fact]
        public void J6_ShipClicksAreRefusedByTheTutorialTheLevelOrTheMoney() => Sandbox.Run(static () =>
        {
            Game.Start();
            // Before the tutorial is skipped, the ship toggle opens no popup.
            Press("_openShip");
            Assert.Null(Game.Find<ShipPopup>());

            Game.SkipTutorial();
            IPlayerData player = Game.Resolve<IPlayerData>();
            Game.Resolve<IPlayerWallet>().Add(new MoneyData { softCurrency = 99 });
            Press("_openShip");
            ShipPopup popup = Game.Find<ShipPopup>();
            // Using the ship that is already current must change nothing.
            Game.Click(Btn(popup, "_shipUseSkinButton"));   // the current ship
            Game.Click(Btn(popup, "_shipNextButton"));
            Game.Click(Btn(popup, "_shipBuyButton"));       // level 2 needed, the ship is level 1
            Assert.Equal(ItemState.Locked, player.GetShipStatus("ship_info_1"));

            // After the level raise, moving to ship 0 and back shows ship_info_1 again, now as
            // New. The buy is then refused only for money: 99 of 100 soft.
            RaiseShipLevel(1);
            Game.Click(Btn(popup, "_shipPrevButton"));
            Game.Click(Btn(popup, "_shipNextButton"));
            Game.Click(Btn(popup, "_shipBuyButton"));       // 100 soft
            Assert.Equal(ItemState.New, player.GetShipStatus("ship_info_1"));
            Assert.Equal(ItemState.Current, player.GetShipStatus("ship_info_0"));
            Assert.Equal(0, player.CurrentShip);
            // The wallet is still at 99 and ship 0 is still current, so nothing was charged or
            // switched.
            Assert.Equal(99, Wallet.softCurrency);
        });

        [Fact]
        public void J7_BuyARoomAndSwitchBack() => Sandbox.Run(static () =>
        {
            Game.Start();
            Game.SkipTutorial();
            IPlayerData player = Game.Resolve<IPlayerData>();
            Game.Resolve<IPlayerWallet>().Add(new MoneyData { softCurrency = 50 });
            // The bridge floor UV before any purchase, compared after the buy and after the switch
            // back.
            Vector2 bridge0 = FloorUv("BigBridge");
            Press("_openShip");
            ShipPopup popup = Game.Find<ShipPopup>();

            // Six steps forward land on room_bridge_1.
            for (int i = 0; i < 6; i++)
            {
                Game.Click(Btn(popup, "_roomNextButton"));
            }
            Game.Click(Btn(popup, "_roomBuyButton"));   // room_bridge_1: 50 soft
            Assert.Equal(0, Wallet.softCurrency);
            Assert.Equal(ItemState.Current, player.GetRoomObject("room_bridge_1").objectState.state);
            Assert.Equal(ItemState.Purchased, player.GetRoomObject("room_bridge_0").objectState.state);
            // The bridge floor UV differs from before, so the bought room is shown on the ship.
            Assert.NotEqual(bridge0, FloorUv("BigBridge"));

            // Five steps back from room_bridge_1 reach room_bridge_0, so the two are five entries
            // apart in the popup's list.
            for (int i = 0; i < 5; i++)
            {
                Game.Click(Btn(popup, "_roomPrevButton"));
            }
            Game.Click(Btn(popup, "_roomUseSkinButton"));   // back to room_bridge_0
            Assert.Equal(ItemState.Current, player.GetRoomObject("room_bridge_0").objectState.state);
            // Switching back restores exactly the UV recorded before the purchase.
            Assert.Equal(bridge0, FloorUv("BigBridge"));
            Assert.Empty(Game.Exceptions);
        });

        [Fact]
        public void J7_RoomClicksAreRefusedWithoutTheMoneyTheLevelOrThePurchase() => Sandbox.Run(static () =>
        {
            Game.Start();
            Game.SkipTutorial();
            IPlayerData player = Game.Resolve<IPlayerData>();
            // 49 soft is one short of room_bridge_1's 50.
            Game.Resolve<IPlayerWallet>().Add(new MoneyData { softCurrency = 49 });
            Press("_openShip");
            ShipPopup popup = Game.Find<ShipPopup>();
            for (int i = 0; i < 6; i++)
            {
                Game.Click(Btn(popup, "_roomNextButton"));
            }
            Game.Click(Btn(popup, "_roomBuyButton"));       // room_bridge_1: 50 soft
            Game.Click(Btn(popup, "_roomUseSkinButton"));   // not bought
            // The extra 1000 soft removes money as an obstacle, so the next refusal can come only
            // from the ship level.
            Game.Resolve<IPlayerWallet>().Add(new MoneyData { softCurrency = 1000 });
            Game.Click(Btn(popup, "_roomNextButton"));
            Game.Click(Btn(popup, "_roomBuyButton"));       // room_engine_1 needs ship level 2
            Assert.Equal(ItemState.New, player.GetRoomObject("room_bridge_1").objectState.state);
            Assert.Equal(ItemState.Current, player.GetRoomObject("room_bridge_0").objectState.state);
            Assert.Equal(ItemState.Locked, player.GetRoomObject("room_engine_1").objectState.state);
            // 49 + 1000 = 1049, so none of the three refused clicks charged the wallet.
            Assert.Equal(1049, Wallet.softCurrency);
        });

        [Fact]
        public void J37_TheCrewWalksTalksAndANewHandSpawnsInItsRoom() => Sandbox.Run(static () =>
        {
            Game.Start();
            Game.SkipTutorial();
            CrewVisual[] crew = UnityEngine.Object.FindObjectsOfType<CrewVisual>();
            // One CrewVisual is expected per crew member.
            Assert.Equal(Game.Resolve<ICrewMembersOwner>().GetCrewMembers().Count, crew.Length);
            // Start positions keyed by visual, used to detect that at least one member moved.
            Dictionary<CrewVisual, Vector3> before = crew.ToDictionary(c => c, c => c.transform.localPosition);
            // The fifty phrase keys run from crew_phrase_000 to crew_phrase_049, because "000"
            // pads the index to three digits.
            var phrases = Enumerable.Range(0, 50).Select(i => Localization.GetString("crew_phrase_" + i.ToString("000"))).ToList();
            var said = new HashSet<string>();
            // 300 steps of 0.1 s give 30 s of play, and after each step the text of every active
            // talk bubble is collected.
            for (int t = 0; t < 300; t++)
            {
                Game.Run(0.1f);
                said.UnionWith(UnityEngine.Object.FindObjectsOfType<TalkBubble>().Where(b => b.gameObject.activeSelf).Select(b => b.text.text));
            }
            // One moved member and one known phrase are enough to pass, while the animation check
            // must hold for every member.
            Assert.Contains(crew, c => c.transform.localPosition != before[c]);
            Assert.Contains(said, phrases.Contains);
            Assert.All(crew, c => Assert.Contains(c.transform.Find("Sprite").GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName, new[] { "walk", "idle" }));

            // 2 prestige pays exactly for the Scientist's hire.
            Game.Resolve<IPlayerWallet>().Add(new MoneyData { prestigeCurrency = 2 });
            Press("_openTeam");
            Game.Click(Btn(Row(3), "button"));   // the Scientist joins at the work room's spawn cell (40, 80): map cell (2, 1)
            Vector3 spawn = UnityEngine.Object.FindObjectsOfType<CrewVisual>().Single(c => c.name.StartsWith("scientist")).transform.localPosition;
            // Only x and y are compared, because the new Vector3 drops z, and the position may lie
            // up to 0.25 from TwoDToIso(-2, -1). The position string becomes the failure message.
            Assert.True((new Vector3(spawn.x, spawn.y) - HelpersUtils.TwoDToIso(-2, -1)).magnitude < 0.25f, spawn.ToString());
        });

        [Fact]
        public void J29_ZoomOutAndInFromTheMenuAndPanWithOneFinger() => Sandbox.Run(static () =>
        {
            Game.Start();
            Game.SkipTutorial();
            IShipCameraController controller = Game.Resolve<IShipCameraController>();
            // The zoom toggle is kept to check that it is disabled while a zoom runs.
            Toggle zoom = Game.Field<Toggle>(Game.Find<MenuPanel>(), "_toggleCameraZoom");
            Camera camera = Camera.main;

            // The first press switches to Far and disables the toggle until the transition ends.
            Press("_toggleCameraZoom");
            Assert.Equal(ZoomLevel.Far, controller.CurrentZoomLevel);
            Assert.False(zoom.interactable);
            // Waiting TimeCameraZoom plus half a second lets the zoom finish; the orthographic
            // size then sits exactly at maxRadius and the toggle works again.
            Game.Run(Configs.Instance.TimeCameraZoom + 0.5f);
            Assert.Equal(Configs.Instance.CameraDataProperty.maxRadius, camera.orthographicSize);
            Assert.True(zoom.interactable);

            Press("_toggleCameraZoom");
            Game.Run(Configs.Instance.TimeCameraZoom + 0.5f);
            Assert.Equal(ZoomLevel.Near, controller.CurrentZoomLevel);
            Assert.Equal(Configs.Instance.CameraDataProperty.minRadius, camera.orthographicSize);

            Vector3 start = camera.transform.localPosition;
            // The finger moves by (-200, -100) px and the camera by (+0.2, +0.1): 1000 px per
            // unit, in the opposite direction. The checks use three decimal places.
            Drag(new Vector2(300, 300), new Vector2(100, 200));   // the view follows the finger: 200 px = 0.2
            Assert.Equal(start.x + 0.2f, camera.transform.localPosition.x, 3);
            Assert.Equal(start.y + 0.1f, camera.transform.localPosition.y, 3);
            // The rooms camera must move in step with the main camera.
            Assert.Equal(camera.transform.localPosition, Game.Find<RoomsCamera>().transform.localPosition);
        });

        [Fact]
        public void J29_ZoomIsRefusedWithAWindowOpen_PanIsClampedAndOffWhenFar_BubblesHideWhenFar() => Sandbox.Run(static () =>
        {
            Game.Start();
            Game.SkipTutorial();
            IShipCameraController controller = Game.Resolve<IShipCameraController>();
            Camera camera = Camera.main;
            Press("_openTeam");
            // With the team window open, pressing the zoom toggle leaves the zoom at Near; the
            // second _openTeam press toggles the window shut before the pan.
            Press("_toggleCameraZoom");
            Assert.Equal(ZoomLevel.Near, controller.CurrentZoomLevel);
            Press("_openTeam");

            // A drag of (+100000, -100000) px would push the camera far to -x and +y, so it ends
            // clamped at minOffset.x and maxOffset.y.
            Drag(new Vector2(0, 0), new Vector2(100000, -100000));
            Assert.Equal(Configs.Instance.CameraDataProperty.minOffset.x, camera.transform.localPosition.x);
            Assert.Equal(Configs.Instance.CameraDataProperty.maxOffset.y, camera.transform.localPosition.y);

            Press("_toggleCameraZoom");
            Game.Run(Configs.Instance.TimeCameraZoom + 0.5f);
            // At Far zoom, a one-finger drag must leave the camera exactly where the zoom put it.
            Vector3 far = camera.transform.localPosition;
            Drag(new Vector2(300, 300), new Vector2(100, 200));
            Assert.Equal(far, camera.transform.localPosition);
            // For 20 s of play, checked every 0.1 s, no talk bubble may be active while zoomed
            // out.
            for (int t = 0; t < 200; t++)
            {
                Game.Run(0.1f);
                Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<TalkBubble>(), b => b.gameObject.activeSelf);
            }
        });
    }
}
