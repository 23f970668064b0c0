/*
 * Loads the CheatsComponent prefab from Resources and places it under the scene's MenuPanel. It
 * then passes the injected cheats service and FPS counter to the prefab, and continues. The
 * MenuPanel and the prefab must both exist, or the command throws before the callback runs.
 */
using System;
using Common;
using UnityEngine;
using Zenject;

namespace PrisaLin
{
    public class InitCheatsPanel : Command
    {
        private ICheats _cheats; 
        private IFPSCounter _fpsCounter;
        
        [Inject]
        public InitCheatsPanel(ICheats cheats, IFPSCounter fpsCounter)
        {
            _cheats = cheats;
            _fpsCounter = fpsCounter;
        }
        
        public override void Do(Action callback)
        {
            MenuPanel menuPanel = GameObject.FindObjectOfType<MenuPanel>();
            GameObject component = GameObject.Instantiate((GameObject) Resources.Load("CheatsComponent", typeof(GameObject)));
            component .transform.SetParent(menuPanel.transform);
            // SetParent keeps the world transform by default, so the scale is reset to one to undo
            // any parent scaling.
            component .transform.localScale = Vector3.one;
            // Index 0 makes the panel the first child of the MenuPanel.
            component .transform.SetSiblingIndex (0);
            RectTransform rect = (RectTransform) component .transform;
            // With a zero size delta the rect exactly matches the area set by its anchors.
            // Vector3.zero converts implicitly to a Vector2.
            rect.sizeDelta = Vector3.zero;
            CheatsComponent cheatsComponent = component.GetComponent<CheatsComponent>();
            cheatsComponent.SetDependencies(_cheats, _fpsCounter);
            callback();
        }
    }
}
