/*
 * Measures frame rate from the game loop's Tick. It averages timeScale divided by unscaled frame
 * time over half-second intervals and raises FpsChanged with the truncated average whenever it
 * differs from the last interval. The low-FPS flag is only tracked internally.
 */
using System;
using UnityEngine;

namespace PrisaLin
{
    public class FPSCounter : IFPSCounter
    {
        private readonly IGalacticGameLoop _gameLoop;

        private bool isLowFPS;
        #region Variables
        // FPS accumulated over the interval
        private float _accum;

        // Frames drawn over the interval
        private int _frames;

        // Left time for current interval
        private float _timeleft;

        private float _last;

        private float updateInterval = 0.5f;
        #endregion
        public event EventHandler LowFps;
        private EventArgsGeneric<int> _eventArgsGeneric = new EventArgsGeneric<int>(0);
        public event EventHandler<EventArgsGeneric<int>> FpsChanged;

        [Zenject.Inject]
        public FPSCounter(IGalacticGameLoop gameLoop)
        {
            _timeleft = updateInterval;

            _gameLoop = gameLoop;
            // The counter starts listening to ticks as soon as it is built.
            _gameLoop.Tick += OnTick;
        }

        private void OnTick(object sender, EventArgs e)
        {
            _timeleft -= Time.unscaledDeltaTime;
            // Each frame adds an instant rate scaled by timeScale. For example, at 60 frames a
            // second with timeScale 1, half a second adds 30 samples of 60, so the average is 60.
            // With timeScale 0 the result is 0.
            _accum += Time.timeScale / Time.unscaledDeltaTime;
            ++_frames;

            // Interval ended - start new interval

            if (_timeleft <= 0.0)
            {
                var fps = _accum / _frames;

                if (_last != fps)
                {
                    _last = fps;

                    // The flag is set below 30 and cleared once an interval averages 30 or more,
                    // since every other value passes the second test.
                    if (fps < 30)
                    {
                        isLowFPS = true;
                    }
                    else if (fps >= 10)
                    {
                        if (isLowFPS)
                        {
                            isLowFPS = false;
                        }
                    }

                    OnFpsChanged(new EventArgsGeneric<int>((int) fps));
                }

                // All three accumulators are reset together, so each interval is averaged on its
                // own.
                _timeleft = updateInterval;
                _accum = 0.0F;
                _frames = 0;
            }
        }

        protected virtual void OnFpsChanged(EventArgsGeneric<int> e)
        {
            var handler = FpsChanged;
            if (handler != null) handler(this, e);
        }
    }
}
