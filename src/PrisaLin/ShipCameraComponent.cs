/*
 * Drives the ship camera's zoom. When the zoom controller reports a new level, the orthographic
 * size is tweened to the configured far or near radius, the camera moves to the origin when
 * zooming far, and an alpha value passed to the controller is faded. All three tweens share
 * TimeCameraZoom and easing, and the alpha tween's completion tells the controller the zoom is
 * done. Awake must run before SetDependencies, which also places the camera at the current ship's
 * offset.
 */
using UnityEngine;

namespace PrisaLin
{
    [RequireComponent(typeof(Camera))]
    public class ShipCameraComponent : MonoBehaviour,IShipCameraComponent
    {
        private Camera _viewCamera;
        private IShipCameraController _shipCameraController;
        private IConfigs _configs;
        private IPlayerData _playerData;


        private void Awake()
        {
            _viewCamera = GetComponent<Camera>();
        }

        public void SetDependencies(IShipCameraController shipCameraController, IConfigs configs, IPlayerData playerData)
        {
            _shipCameraController = shipCameraController;
            _shipCameraController.AfterZoomLevelChanged += OnAfterZoomLevelChanged;

            _configs = configs;
            _playerData = playerData;

            Vector3 offset = _configs.ShipsInfo[_playerData.CurrentShip].cameraOffset;
            UpdatePos(offset);
        }

        private void OnAfterZoomLevelChanged(object sender, EventArgsGeneric<ZoomLevel> e)
        {
            // Far uses maxRadius; any other level uses minRadius.
            float radius = e.SomeObject == ZoomLevel.Far ? _configs.CameraDataProperty.maxRadius : _configs.CameraDataProperty.minRadius;

            StartZoom(e.SomeObject, _viewCamera.orthographicSize, radius, _viewCamera.transform.localPosition);
        }

        private void StartZoom(ZoomLevel level, float fromSize, float toSize, Vector3 fromPos)
        {
            // iTween calls the onUpdate and oncomplete methods by name on this object, so renaming
            // UpdateSize, UpdatePos, UpdateAlpha or FinishZoom breaks the zoom.
            iTween.ValueTo(gameObject,
                iTween.Hash("from", fromSize,
                    "to", toSize,
                    "time", _configs.TimeCameraZoom,
                    "onUpdate", "UpdateSize",
                    "easeType", iTween.EaseType.easeOutSine,
                    "oncomplete", string.Empty));

            Vector3 offset = _configs.ShipsInfo[_playerData.CurrentShip].cameraOffset;

            // Only zooming far recentres the camera; zooming near keeps its current position.
            if (level == ZoomLevel.Far)
            {
                iTween.ValueTo(gameObject,
                    iTween.Hash("from", fromPos,
                        "to", Vector3.zero,
                        "time", _configs.TimeCameraZoom,
                        "onUpdate", "UpdatePos",
                        "easeType", iTween.EaseType.easeOutSine,
                        "oncomplete", string.Empty));
            }

            iTween.ValueTo(gameObject,
                iTween.Hash("from", fromSize > toSize ? 0 : 1,
                    "to", fromSize > toSize ? 1 : 0,
                    "time", _configs.TimeCameraZoom,
                    "onUpdate", "UpdateAlpha",
                    "easeType", iTween.EaseType.easeOutSine,
                    "oncomplete", "FinishZoom"));
        }

        public void FinishZoom()
        {
            _shipCameraController.FinishCameraZoom();
        }

        public void UpdatePos(Vector3 pos)
        {
            _viewCamera.transform.localPosition = pos;
        }

        public void UpdateSize(float size)
        {
            _viewCamera.orthographicSize = size;
        }

        public void UpdateAlpha(float alpha)
        {
            _shipCameraController.UpdateAlpha(alpha);

        }
    }
}
