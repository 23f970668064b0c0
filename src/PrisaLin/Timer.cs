/*
 * Counts down a frame-driven interval and raises events as it runs. When Enabled, each Tick
 * subtracts Unity's Time.deltaTime from the remaining time. On reaching zero it raises Elapsed,
 * then either restarts the countdown (AutoReset) or marks the timer IsExpired so its owner can
 * discard it. Progress is raised on every enabled Tick with the fraction of the interval used.
 * Start must run, or BeginInit before enabling, so the countdown begins from Interval; otherwise
 * the remaining time is still 0 and the next Tick fires at once.
 */
namespace PrisaLin
{
    using System;

    using PrisaLin;
    using Common;

    using UnityEngine;

    public class Timer
    {
        private double _time;
        private bool _enabled;

        private Timer()
        {
        }

        public Timer(double interval, TimerKey key)
        {
            this.Key = key;
            this.Interval = interval;
            this.Enabled = false;
        }

        public Timer(double interval, TimerType type, int id = 0)
        {
            this.Key = new TimerKey(type, id);
            this.Interval = interval;
            this.Enabled = false;
        }

        public event EventHandler<EventArgsGeneric<float>> Elapsed;

        public event EventHandler<EventArgsGeneric<double>> Progress;

        public TimerKey Key
        {
            get;
            private set;
        }

        public bool IsExpired
        {
            get;
            set;
        }

        public bool AutoReset
        {
            get;
            set;
        }

        public bool Enabled
        {
            get
            {
                return this._enabled;
            }

            set
            {
                this._enabled = value;
            }
        }

        public double Interval
        {
            get;
            set;
        }

        public void BeginInit()
        {
            this.IsExpired = false;
            // Any overshoot from the previous run is discarded, because the countdown restarts at
            // the full Interval.
            this._time = this.Interval;
        }

        public void Close()
        {
            // Auto-resetting timers never expire here; they keep running after Elapsed.
            if (this.AutoReset == false)
            {
                this.IsExpired = true;
            }
        }

        public void EndInit()
        {
        }

        public void Start()
        {
            this.BeginInit();
            this.Enabled = true;
        }

        public void Stop()
        {
            this.Enabled = false;
        }

        public void Tick()
        {
            if (!this.Enabled)
            {
                return;
            }

            this._time -= Time.deltaTime;
            if (this._time <= 0.0)
            {
                // This value includes the overshoot: Interval 2 with _time -0.1 gives 2.1.
                var elapsedTime = (float)(this.Interval - this._time);
                this.OnElapsed(elapsedTime);

                if (this.AutoReset)
                {
                    this.BeginInit();
                }
                else
                {
                    this.Close();
                }
            }

            // After a reset this reports 0. After an expiry without reset _time is negative, so
            // the value is above 1: 1 - (-0.1 / 2) = 1.05.
            this.OnProgress(1 - (this._time / this.Interval));
        }

        protected virtual void OnElapsed(float time)
        {
            var handler = this.Elapsed;
            if (handler != null)
            {
                handler(this, new EventArgsGeneric<float>(time));
            }
        }

        protected virtual void OnProgress(double time)
        {
            var handler = this.Progress;
            if (handler != null)
            {
                handler(this, new EventArgsGeneric<double>(time));
            }
        }
    }
}
