/*
 * Holds the live timers, keyed by type and id, and drives them from the game loop's fixed tick.
 * Adding and clearing are queued as commands on timerCommand instead of being applied at once.
 * Each command's lambda edits the dictionary and then calls its completion callback. Removal is
 * lazy: a timer is flagged IsExpired and dropped at the end of a later tick.
 */
namespace PrisaLin
{
    using System;
    using System.Collections.Generic;

    using PrisaLin;
    using Common;

    using Zenject;

    public partial class TimersManager : ITimersManager
    {
        private const float MIN_TIMER_VAL = 0.5f;

        private readonly IGalacticGameLoop _gameLoop;

        private readonly ProcessingBatchCommands timerCommand = new ProcessingBatchCommands();

        [Inject]
        public TimersManager(IGalacticGameLoop gameLoop)
        {
            this._gameLoop = gameLoop;
            // Each fixed tick of the game loop advances all enabled timers through OnTick.
            this._gameLoop.TickFixed += this.OnTick;
        }

        private readonly Dictionary<TimerKey, Timer> timers = new Dictionary<TimerKey, Timer>(new TimerKeyComparer());

        private bool IsPause { get; set; }

        public void Clear()
        {
            this.timerCommand.AddCommand(
                new CommandCallMethod(
                    "timer",
                    clb =>
                        {
                            this.timers.Clear();
                            clb.Invoke();
                        }));
        }

        public void AddTimer(Timer timer, Action onTimerAdded = null)
        {
            var timerCommand = new CommandCallMethod(
                "timer",
                clb =>
                    {
                        // A timer whose key equals an existing key replaces the old timer, which
                        // then stops being ticked.
                        if (this.timers.ContainsKey(timer.Key))
                        {
                            this.timers[timer.Key] = timer;
                        }
                        else
                        {
                            this.timers.Add(timer.Key, timer);
                        }

                        if (onTimerAdded != null)
                        {
                            onTimerAdded();
                        }

                        clb();
                    });

            this.timerCommand.AddCommand(timerCommand);
        }

        public void RemoveTimer(TimerKey tk, Action onRemoved = null)
        {
            // A null key still fires the callback, but a key that is not in the dictionary does
            // not.
            if (tk == null)
            {
                if (onRemoved != null)
                {
                    onRemoved();
                }

                return;
            }

            Timer timer;

            if (this.timers.TryGetValue(tk, out timer))
            {
                // The timer is only flagged here; OnTick drops it on its next unpaused pass.
                timer.IsExpired = true;

                if (onRemoved != null)
                {
                    onRemoved();
                }
            }
        }

        public Timer GetTimer(TimerKey tk)
        {
            // Returns null when no timer with an equal key is registered.
            if (this.timers.ContainsKey(tk))
            {
                return this.timers[tk];
            }

            return null;
        }

        private void OnTick(object sender, EventArgs e)
        {
            if (this.IsPause)
            {
                return;
            }

            var expiredTimers = new List<TimerKey>();
            foreach (var item in this.timers)
            {
                // Keys are collected and removed after the loop, because removing from a
                // Dictionary during foreach throws. An expired timer that is still enabled is
                // ticked once more in this pass.
                if (item.Value.IsExpired)
                {
                    expiredTimers.Add(item.Key);
                }

                if (item.Value.Enabled == false)
                {
                    continue;
                }

                item.Value.Tick();
            }

            foreach (var expiredTimer in expiredTimers)
            {
                this.timers.Remove(expiredTimer);
            }
        }
    }
}
