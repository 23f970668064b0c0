/*
 * Models ship speed as a value from 0 to 1 that clicks raise and a 0.1-second timer drains. Every
 * change goes through ChangeSpeed, which clamps the value, reports speed and warp player events,
 * and raises SpeedChanged. That step picks the configured speed interval from the modified speed
 * and may raise IntervalChanged and switch the engine sounds. A warp boost process starts a
 * coroutine that adds the warp interval's top speed every frame until the process is removed.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Zenject;
using UnityEngine;
using Common;

namespace PrisaLin
{
    public class ShipEngine : IShipEngine
    {
        const double UPDATE_SPACE_INTERVAL = 0.1d;
        const float SPEED_COEFF = 5f;
        readonly IPlayerEventsListener _playerEventsListener;
        readonly IInputManager _inputManager;
        readonly IValueModifiedShipSpeed _valueModifier;
        readonly IConfigs _configs;
        readonly ITimersManager _timerManager;
        readonly IPlayerData _playerData;
        readonly IProcessOwner _processOwner;
        readonly ICoroutine _coroutine;
        EngineState engineState = EngineState.On;
        float _speed;
        ShipSpeedIntervalData _currSpeedInterval;
        /// <summary>
        /// The last configured interval. Its toSpeed is the warp speed used by GetSpeed and by the
        /// warp coroutine.
        /// </summary>
        ShipSpeedIntervalData _warpSpeedInterval;
        float _lastSpeed;
        Coroutine _warpCoroutine;

        [Inject]
        public ShipEngine(IPlayerEventsListener playerEventsListener, 
                    IInputManager inputManager, 
                    IValueModifiedShipSpeed valueModifier, 
                    IConfigs configs, 
                    ITimersManager timerManager, 
                    IPlayerData playerData,
                    IProcessOwner processOwner,
                    ICoroutine coroutine)
        {
            _playerEventsListener = playerEventsListener;
            _inputManager         = inputManager;
            _valueModifier        = valueModifier;
            _configs              = configs;
            _timerManager         = timerManager;
            _playerData           = playerData;
            _processOwner         = processOwner;
            _coroutine            = coroutine;
            Initialize();
        }

        public event EventHandler<EventArgsGeneric<float, ShipSpeedIntervalData>> SpeedChanged;
        public event EventHandler<EventArgsGeneric<ShipSpeedIntervalData>> IntervalChanged;

        public void Initialize()
        {
            // With no configured intervals both fields stay null, and GetWarpSpeed and IsWarpSpeed
            // then dereference null.
            if (_configs.ShipSpeed.intervals.Count > 0)
            {
                _currSpeedInterval = _configs.ShipSpeed.intervals[0];
                _warpSpeedInterval = _configs.ShipSpeed.intervals[_configs.ShipSpeed.intervals.Count - 1];
            }

            _inputManager.ClickScreen += OnClickScreen;

            Timer timerNewJumbo = new Timer(UPDATE_SPACE_INTERVAL, TimerType.UpdateSpace);
            timerNewJumbo.AutoReset = true;
            timerNewJumbo.Start();
            timerNewJumbo.Elapsed += OnUpdateSpace;
            _timerManager.AddTimer(timerNewJumbo);

            CameraBackground cameraBackground = UnityEngine.Object.FindObjectOfType<CameraBackground>();
            // The scene's CameraBackground is handed this engine along with player data and
            // config, and the lookup expects one to exist.
            cameraBackground.SetDependencies(this, _playerData, _configs);

            _processOwner.AddProcessEvent += OnAddProcess;
            _processOwner.RemoveProcessEvent += OnRemoveProcess;
        }

        public ShipSpeedIntervalData CurrentInterval
        {
            get { return _currSpeedInterval; }
            private set 
            { 
                // Audio and IntervalChanged fire only on an actual change to a non-null interval.
                if (value != _currSpeedInterval)
                {
                    _currSpeedInterval = value;
                    if(_currSpeedInterval != null)
                    {
                        OnIntervalChanged(_currSpeedInterval);
                        AudioManager.PlayEngine(_currSpeedInterval.clip_0, _currSpeedInterval.clip_1);
                    }
                }
            }
        }

        #region Engine
        public void StopEngine()
        {
            engineState = EngineState.Off;
            // Speed is zeroed directly, bypassing ChangeSpeed, so no speed events fire and
            // _lastSpeed keeps its previous value.
            _speed = 0;
        }

        public void StartEngine()
        {
            engineState = EngineState.On;
        }
        #endregion

        public void OnUpdateSpace(object sender, EventArgsGeneric<float> e)
        {
            // The drain uses the frame's deltaTime, not the timer period. With emptySpeed 0.2 and
            // a 0.02 s frame, each tick lowers speed by 0.2 × 0.02 × 5 = 0.02.
            ChangeSpeed(-_configs.ShipSpeed.emptySpeed * Time.deltaTime * SPEED_COEFF);
        }

		public float GetSpeed()
		{
            // The reported speed is the raw value passed through the modifier together with the
            // warp speed.
            return _valueModifier.GetModifiedShipSpeed(_speed, GetWarpSpeed());
		}
        public float GetWarpSpeed()
        {
            return _warpSpeedInterval.toSpeed;
        }
        public bool IsWarpSpeed()
        {
            return _currSpeedInterval.isWarp;
        }
        public void UpdateSpeedIntrerval()
        {
			float speed = GetSpeed();
            List<ShipSpeedIntervalData> intervals = _configs.ShipSpeed.intervals;
			int cnt = intervals.Count;
            for (int i = 0; i < cnt; i++)
			{
                ShipSpeedIntervalData e = intervals[i];
				// Intervals are half-open and the first match wins, so with [0, 0.5) and [0.5, 1)
				// a speed of 0.5 selects the second. If none matches, the current interval is
				// kept.
				bool b = e.fromSpeed <= speed && e.toSpeed > speed;
				if (b)
				{
					CurrentInterval = e;
					break;
				}
			}
        }
 
		#region Events
		protected virtual void OnSpeedChanged(float speed)
		{
			EventHandler<EventArgsGeneric<float, ShipSpeedIntervalData>> handler = SpeedChanged;
			if (handler != null)
			{
                // The interval is refreshed only here, so it stays at its last value while
                // SpeedChanged has no subscribers.
                UpdateSpeedIntrerval();
                handler(this, new EventArgsGeneric<float, ShipSpeedIntervalData>(speed, _currSpeedInterval));
			}
		}

        protected virtual void OnIntervalChanged(ShipSpeedIntervalData data)
        {
			EventHandler<EventArgsGeneric<ShipSpeedIntervalData>> handler = IntervalChanged;
			if (handler != null )
			{
                handler(this, new EventArgsGeneric<ShipSpeedIntervalData>(data));
			}
        }

        #endregion

        void OnClickScreen(object sender, EventArgs e)
        {
            ChangeSpeed(_valueModifier.GetModifiedShipSpeedDelta(_configs.ShipSpeed.clickFillPart));
        }

        void ChangeSpeed(float delta)
        {
            _speed = Mathf.Clamp01(_speed + delta);
            // Only real changes go further. A drain while already at 0 clamps back to 0 and
            // reports nothing.
            if(_lastSpeed != _speed)
            {
                _lastSpeed = _speed;

                _playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.speed_achieved, _speed); 

                // This checks the interval chosen on the previous change, because the refresh
                // happens afterwards in OnSpeedChanged.
                if(IsWarpSpeed())
                {
                    _playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.warp_speed, 1);  
                }

                OnSpeedChanged(_lastSpeed);
            }
        }

        void OnAddProcess(object sender, EventArgsGeneric<IProcess> e)
        {
            if(e.SomeObject.Data is BoostData)
            {
                BoostData data = (BoostData)e.SomeObject.Data;
                // The null check keeps a second warp boost from starting another coroutine while
                // one is running.
                if(data.typeBonus == ValueType.WarpSpeed && _warpCoroutine == null)
                {
                    _warpCoroutine = _coroutine.StartCoroutine(UpdateWarpSpeed());
                }
            }
        }

        void OnRemoveProcess(object sender, EventArgsGeneric<IProcess> e)
        {
            if(e.SomeObject.Data is BoostData)
            {
                BoostData data = (BoostData)e.SomeObject.Data;
                if(data.typeBonus == ValueType.WarpSpeed && _warpCoroutine != null)
                {
                    _coroutine.StopCoroutine(_warpCoroutine);
                    // Cleared only once the warp coroutine has been stopped.
                    _warpCoroutine = null;
                }
            }
        }

        IEnumerator UpdateWarpSpeed()
        {
            float warp = GetWarpSpeed();
            while(true)
            {
                // Adds the full warp speed every frame, clamped at 1. With a warp speed of 0.3, a
                // speed of 0.5 goes to 0.8, then to 1.
                ChangeSpeed(warp);
                yield return null;
            }
        }
    } // class
} // namespace
