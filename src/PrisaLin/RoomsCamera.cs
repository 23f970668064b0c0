/*
 * Drives the rooms camera's zoom. Events from the ship camera controller start tweens of the
 * orthographic size, the position and an overlay alpha. When zooming away from Near, the camera
 * first renders into a screen-sized texture shown through a RawImage, whose alpha fades during the
 * tween; FinishZoom then detaches and releases the texture. SetDependencies must be called to
 * subscribe to zoom events and to place the camera at the current ship's offset.
 */
using Common;
using UnityEngine;
using UnityEngine.UI;

namespace PrisaLin
{
    public class RoomsCamera : MonoBehaviour
    {
        IShipCameraController _shipCameraController;
        IConfigs _configs;
        IPlayerData _playerData;

        Camera _camera;
        RenderTexture _renderTex;
        [SerializeField]
        private RawImage _image;

        private float _alpha = 1f;
        private Color _color = Color.white;


        public RoomsCamera()
        {

        }

        void Awake()
        {
            _camera = GetComponent<Camera>();
            _camera.enabled = true;
            // The texture is sized to the screen once, in Awake, with a 24-bit depth buffer, and
            // is reused for every zoom.
            _renderTex = new RenderTexture(Screen.width, Screen.height, 24);
        }

        public void SetDependencies(IShipCameraController shipCameraController, IConfigs configs, IPlayerData playerData)
        {
            _shipCameraController = shipCameraController;
            _shipCameraController.AfterZoomLevelChanged += OnAfterZoomLevelChanged;
            _shipCameraController.BeforeZoomLevelChanged += OnBeforeZoomLevelChanged;

            _configs = configs;
            _playerData = playerData;

            var offset = (Vector3) _configs.ShipsInfo[_playerData.CurrentShip].cameraOffset;
            UpdatePos(offset);
        }

        void OnAfterZoomLevelChanged(object sender, EventArgsGeneric<ZoomLevel> e)
        {
            // Far zooms to maxRadius; any other level zooms to minRadius.
            float toSize = e.SomeObject == ZoomLevel.Far? _configs.CameraDataProperty.maxRadius: _configs.CameraDataProperty.minRadius;

            StartZoom(e.SomeObject, _camera.orthographicSize, toSize, _camera.transform.localPosition);
       }

        void OnBeforeZoomLevelChanged(object sender, EventArgsGeneric<ZoomLevel> e)
        {
            if (e.SomeObject != ZoomLevel.Near)
            {       
                StartTextureRendering();
            }
        }

        void StartZoom(ZoomLevel level, float fromSize, float toSize, Vector3 fromPos)
        {
            // iTween calls the named onUpdate and oncomplete methods on this object by name, so
            // renaming UpdateSize, UpdatePos, UpdateAlpha or FinishZoom breaks the tweens. All
            // tweens use TimeCameraZoom, so they end together.
            iTween.ValueTo(gameObject, iTween.Hash(
                "from", fromSize, "to", toSize, "time", _configs.TimeCameraZoom, "onUpdate", "UpdateSize", 
                "easeType", iTween.EaseType.easeOutSine, "oncomplete", string.Empty));

            var offset = (Vector3) _configs.ShipsInfo[_playerData.CurrentShip].cameraOffset;
            // Zooming out recentres to zero; zooming in returns to the ship camera offset.
            if (level == ZoomLevel.Far)
            {
                iTween.ValueTo(gameObject, iTween.Hash(
                    "from", fromPos, "to", Vector3.zero, "time", _configs.TimeCameraZoom, "onUpdate", "UpdatePos",
                    "easeType", iTween.EaseType.easeOutSine, "oncomplete", string.Empty));
            }
            else
            {
                iTween.ValueTo(gameObject, iTween.Hash(
                    "from", fromPos, "to", offset, "time", _configs.TimeCameraZoom, "onUpdate", "UpdatePos",
                    "easeType", iTween.EaseType.easeOutSine, "oncomplete", string.Empty));
            }

            // A growing size (zooming out) fades alpha from 1 to 0, and a shrinking size fades it
            // from 0 to 1. Only this tween calls FinishZoom.
            iTween.ValueTo(gameObject, iTween.Hash(
                "from", fromSize > toSize? 0 : 1, "to", fromSize > toSize? 1: 0, "time", _configs.TimeCameraZoom, "onUpdate", "UpdateAlpha",
                "easeType", iTween.EaseType.easeOutSine, "oncomplete", "FinishZoom"));
        }

        public void FinishZoom()
        {
            StopTextureRendering();
        }

        public void UpdatePos(Vector3 pos)
        {
            _camera.transform.localPosition = pos;
        }

        public void UpdateSize(float size)
        {
            _camera.orthographicSize = size;
        }

        public void StartTextureRendering()
        {
            _camera.targetTexture = _renderTex;
            _image.texture = _renderTex;
            _camera.clearFlags = CameraClearFlags.SolidColor;
            _camera.enabled = true;
            _color.a = _alpha;
            _image.color = _color;
        }

        public void UpdateAlpha(float alpha)
        {
            // Acts only while texture rendering is on; on a zoom that never started it, _alpha
            // keeps its last value.
            if (_camera.targetTexture != null)
            {
                _camera.targetTexture = null;
                _renderTex.Release();
                _camera.targetTexture = _renderTex;
                _alpha = alpha;
                _color.a = _alpha;
                _image.color = _color;
            }
        }

        public void StopTextureRendering()
        {
            _camera.targetTexture = null;
            _renderTex.Release();
            // The camera stays enabled only when the last applied alpha was exactly 1; the image
            // is hidden either way.
            _camera.enabled = _alpha == 1;
            _camera.clearFlags = CameraClearFlags.Nothing;

            _color.a = 0f;
            _image.color = _color;
        }
    }
}
