/*
 * Pools speech bubbles and places them over world positions, hiding them when the ship camera is
 * zoomed far out. GetFreeText reuses a hidden bubble or creates one on the GAME layer; Hide moves
 * it back to the free list. The zoom level is cached from the camera's AfterZoomLevelChanged event
 * and gates both UpdatePosition and the teleport effect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PrisaLin
{
    public class TalkerTextsManager : ITalkerTextsManager
	{
		private readonly IShipCameraController _shipCameraController;

        private List<TalkBubble> _freeTexts = new List<TalkBubble>();
        private List<TalkBubble> _shownTexts = new List<TalkBubble>();

        /// <summary>
        /// Last zoom level reported by the camera; before any event it holds the enum's default
        /// value.
        /// </summary>
        private ZoomLevel _visState;

        public TalkerTextsManager(IShipCameraController shipCameraController)
        {
			_shipCameraController = shipCameraController;

            Initialize();
        }

        void Initialize()
        {
			_shipCameraController.AfterZoomLevelChanged += OnCameraZoom;
        }

		private void OnCameraZoom(object sender, EventArgsGeneric<ZoomLevel> e)
		{
			_visState = e.SomeObject;
		}

        /// <summary>
        /// Returns a text Bubble ready to be assigned a position and a text to show.
        /// </summary>
        /// <returns>The text bubble.</returns>
        public TalkBubble GetFreeText()
        {
            TalkBubble res = null;

            // Reuses bubbles from the front of the free list, so the oldest hidden bubble is
            // handed out first.
            if (_freeTexts.Count > 0)
            {
                res = _freeTexts[0];
                _freeTexts.RemoveAt(0);
            }
            else
            {
                res = UnityUtils.CreateWindow<TalkBubble>(GuiLayer.GAME);
            }

            // Every bubble that is handed out counts as shown until Hide is called.
            _shownTexts.Add(res);
            return res;
        }

        public void ShowTeleportEffect(Vector3 pos, Transform parent, bool isAdd, Action done)
        {
            // At far zoom no effect is spawned, but the callback is still called, so callers
            // always get completion.
            if (_visState == ZoomLevel.Far)
            {
                done();
                return;
            }

            if (isAdd)
            {
                AudioManager.PlayAmbience(Resources.Load<AudioClip>(Common.ResourcesConfig.GetPath("env_teleport_1")));
                var res = (GameObject)Resources.Load("teleport_effect/teleport_effect");
                var go = GameObject.Instantiate(res);
                go.transform.position = pos;
                // Setting the parent after the position keeps the world position, because the
                // parent setter preserves world coordinates.
                go.transform.parent = parent;
            }

            // The callback runs immediately after spawning, not when the effect finishes.
            done();
            return;
        }

        public TalkBubble Show(string text)
        {
            var bubble = GetFreeText();
            // The text argument is used as a localization key, not as display text.
            bubble.text.text = Localization.GetString(text);

            return bubble;
        }

        public void UpdatePosition(TalkBubble textWindow, Vector3 pos, Camera uiCam)
        {
            if (_visState == ZoomLevel.Far)
            {
                textWindow.gameObject.SetActive(false);
                return;
            }
            // The world point is projected to the main camera's viewport and then back into the UI
            // camera's world space, so the bubble overlays that point.
            pos = Camera.main.WorldToViewportPoint(pos);
            
            pos = uiCam.ViewportToWorldPoint(pos);
            textWindow.gameObject.SetActive(true);
            textWindow.transform.position = pos;
        }

        public void Hide(TalkBubble textWindow)
        {
            // Moves the bubble from the shown list to the free list and deactivates it, making it
            // available to GetFreeText.
            _shownTexts.Remove(textWindow);
            _freeTexts.Add(textWindow);
            textWindow.gameObject.SetActive(false);
        }
        
        private void VisualstateChanged(ZoomLevel visState)
        {
            _visState = visState;

            if (_visState == ZoomLevel.Far)
            {
                // At far zoom, every shown bubble is deactivated at once.
                _shownTexts.ForEach((TalkBubble w) => w.gameObject.SetActive(false));
            }
        }
    }
}
