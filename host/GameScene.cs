// The game's one scene, as the engine would load it: the root objects that the code finds in the
// scene (placeholders carrying the game's own components), then the Bootstrapper object.
using System;
using PrisaLin;
using UnityEngine;

namespace Host
{
    public static class GameScene
    {
        /// <summary>
        /// Objects are created in the order of the calls below, and each component is added as soon
        /// as its object exists. The return value is the Bootstrapper object, the last one made.
        /// </summary>
        public static GameObject Build()
        {
            GameObject canvas = Root("Canvas_main", typeof(Canvas), typeof(CanvasMain));
            // Enum.GetValues yields the GuiLayer values in value order, so the canvas gets one
            // child per layer, GAME first and TUTORIAL_HINT last, each named by the value's
            // ToString.
            foreach (GuiLayer layer in Enum.GetValues(typeof(GuiLayer)))
            {
                Child(canvas, layer.ToString());
            }
            Child(canvas, "VipTask", typeof(VipTaskComponent));
            Child(canvas, "AdButton", typeof(AdButtonHolder));

            Root("OpenIABEventManager", typeof(OpenIABEventManager));
            // The Ship root carries no component itself; ShipHolder sits on its child.
            Child(Root("Ship"), "ShipHolder", typeof(ShipHolder));
            // The debris' loot object is found by a ray cast (LootManager), so it carries a collider.
            Root("DebrisController", typeof(DebrisController)).transform.Find("_lootObj/Collider").gameObject.AddComponent<BoxCollider>();
            // The MainCamera tag is what Unity's Camera.main looks for, and GridUtils uses
            // Camera.main to turn mouse positions into grid cells.
            Root("Main Camera", typeof(Camera), typeof(ShipCameraComponent)).tag = "MainCamera";
            Root("RoomsCamera", typeof(Camera), typeof(RoomsCamera));
            Root("UI_Camera", typeof(Camera)).tag = "UICamera";
            Root("CameraBackground", typeof(CameraBackground));

            GameObject space = Root("SpaceEnvironment", typeof(SpaceEnvironment));
            Child(space, "SpaceParticles");
            Child(space, "StarSystem", typeof(StarSystemManager));

            Root("RoomsParent", typeof(RoomsParent));
            Root("UtilsMono", typeof(UtilsMono));
            Root("AudioManager", typeof(AudioManager));
            Root("AnalyticsComponent", typeof(AnalyticsComponent));
            Root("StartUp", typeof(StartUp), typeof(AppsFlyerTrackerCallbacks));
            Root("MessagePanel", typeof(MessagePanel));
            Root("GameCentrHandler", typeof(GameCentrHandler));
            Root("MoveTextHandler", typeof(MoveTextHandler));
            Root("NotificationsController", typeof(NotificationsController));

            return Root("Bootstrapper", typeof(Bootstrapper));
        }

        /// <summary>
        /// Each listed type is added in the order given; with no types the object gets no added
        /// component.
        /// </summary>
        static GameObject Root(string name, params Type[] components)
        {
            GameObject go = GameObject.CreatePlaceholder(name);
            foreach (Type type in components)
            {
                go.AddComponent(type);
            }
            return go;
        }

        /// <summary>
        /// The child is made as a root and then reparented; passing false to SetParent keeps its
        /// local transform values instead of its world position.
        /// </summary>
        static GameObject Child(GameObject parent, string name, params Type[] components)
        {
            GameObject go = Root(name, components);
            go.transform.SetParent(parent.transform, false);
            return go;
        }
    }
}
