/*
 * Turns raw touches into game events. Each frame, touches over UI are skipped; a new touch raises
 * ClickScreen and counts toward a tap rate, and a single tracked finger that moves sets a drag
 * flag. While that finger stays down, the distance from the stored start position to the current
 * mouse position (simulated from touches) raises CameraMoved once it exceeds MIN_OFFSET_MAGNITUDE.
 * Drag state is cleared whenever no touch is present.
 */
using System;
using UnityEngine;


using UnityEngine.EventSystems;
using Common;


namespace PrisaLin
{
    [DisallowMultipleComponent]
    public class InputManager : MonoBehaviour, IInputManager
    {
        const float MIN_OFFSET_MAGNITUDE = 5f;
        const float SPEED = 0.3f;

        IPlayerEventsListener _playerEventsListener;
        IGalacticGameLoop _galacticGameLoop;

        int touchID = 0;
        public bool isCatchGUI = false;
        protected bool _Drag = false;
        protected Vector3 _DraggingPos;
        protected Vector3 _MouseDownPos;
        bool _isAutoClick = false;

        float time;
        int avg_tap_counter;
        int last_avg_tap_counter;
        public float tapRadius = 70f;

        public event EventHandler<EventArgs> ClickScreen;

        public event EventHandler<EventArgsGeneric<Vector3>> CameraMoved;

        /// <summary>
        /// Explicit interface member, so only callers holding an IInputManager reach it; it clears
        /// drag state so no camera move fires afterwards.
        /// </summary>
        void IInputManager.OnDisable()
        {
            _Drag = false;
        }

        public void Start()
        {
            // simulateMouseWithTouches makes Input.mousePosition follow the touch, which the drag
            // code below reads instead of the touch position.
            Input.multiTouchEnabled = true;
            Input.simulateMouseWithTouches = true;
        }

        public int AvgTap
        {
            get
            {
                return last_avg_tap_counter;
            }
        }

        /// <summary>
        /// Relies on EventSystem.current, so an active EventSystem must exist in the scene.
        /// </summary>
        public bool IsOverGUIClick(int id)
        {
            return EventSystem.current.IsPointerOverGameObject(id);
        }

        public void AutoClick(bool isAutoClick)
        {
            _isAutoClick = isAutoClick;
        }

        private bool isEditMode;

        public void Update()
        {
            var isAutoClick = _isAutoClick;
            if (Input.touchCount > 0)
            {
                for (int idx = 0; idx < Input.touchCount; idx++)
                {
                    var touch = Input.touches[idx];
                    if (IsOverGUIClick(touch.fingerId)) { continue; }
                    if (touch.phase == TouchPhase.Began)
                    {
                        OnClickScreen(HelpersUtils.EmptyEventArgs);
                        // Only a lone touch becomes the drag candidate; with several fingers the
                        // tracked id resets to 0.
                        if (Input.touchCount == 1)
                        {
                            touchID = touch.fingerId;
                            _DraggingPos = Input.mousePosition;
                        }
                        else
                        {
                            touchID = 0;
                        }
                        CalculateAverageTap();
                    }
                    else if (touch.phase == TouchPhase.Moved && touch.fingerId == touchID)
                    {
                        if (Input.touchCount == 1)
                        {
                            _Drag = true;
                        }
                    }
                }
            }
            else 
                {
                isAutoClick = false;
                _Drag = false;
            }
            // The offset is measured from the position stored when the touch began, and the flag
            // is cleared after one event. Another CameraMoved needs a new Moved phase on the same
            // finger.
            if (_Drag && Input.touchCount == 1 && Input.touches[0].fingerId == touchID)
            {
                Vector3 newPos = Input.mousePosition;
                Vector3 moveOffset =  _DraggingPos - newPos ;
                
                if (moveOffset.magnitude > MIN_OFFSET_MAGNITUDE)
                {
                    OnCameraMoved(new EventArgsGeneric<Vector3>(moveOffset));
                    _Drag = false;
                }
            }
            else {
                _Drag = false;
            }
        }


        protected virtual void OnClickScreen(EventArgs e)
        {
            var handler = ClickScreen;
            if (handler != null)
                handler(this, e);
        }

        protected virtual void OnCameraMoved(EventArgsGeneric<Vector3> e)
        {
            var handler = CameraMoved;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// time grows only by the deltaTime of frames in which a tap begins. Once that sum passes
        /// one second, the tap count so far is published through AvgTap and both counters restart.
        /// </summary>
        void CalculateAverageTap()
        {
            avg_tap_counter++;
            time += Time.deltaTime;
            if (time > 1f)
            {
                last_avg_tap_counter = avg_tap_counter;
                avg_tap_counter = 0;
                time = 0f;
            }
        }
    }
}
