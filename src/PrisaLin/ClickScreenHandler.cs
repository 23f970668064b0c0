/*
 * Converts screen taps from the input manager and click-screen events from the process owner into
 * revenue events. Each tap raises RevenueForClickScreen at once and adds its soft currency to a
 * running total. A one-second auto-reset timer, registered with the timer manager, reports that
 * total through RevenueForClickScreenPerTime and clears it. Each tap is also reported to the
 * player events listener. The constructor calls Initialize, so the subscriptions and timer exist
 * as soon as the object is built.
 */
namespace PrisaLin
{
    using System;
    using UnityEngine;
    using Zenject;
    using Random = UnityEngine.Random;

    public class ClickScreenHandler : IClickScreenHandler
    {
        private readonly IPlayerEventsListener _playerEventsListener;
        private readonly IConfigs _configs;
        private readonly IInputManager _inputManager;
        private readonly ICalculateClickRevenue _calculateClickRevenue;
        private readonly ITimersManager _timerManager;
        private readonly IProcessOwner _processOwner;

        private AudioClip clickClip;

        private bool isLowFPS;

        /// <summary>
        /// Soft currency earned since the last one-second tick.
        /// </summary>
        private double _accamulated;

        [Inject]
        public ClickScreenHandler(IPlayerEventsListener playerEventsListener, IConfigs configs, IInputManager inputManager, ICalculateClickRevenue calculateClickRevenue, ITimersManager timerManager, IProcessOwner processOwner)
        {
            _playerEventsListener = playerEventsListener;

            _configs = configs;

            _inputManager = inputManager;
            _calculateClickRevenue = calculateClickRevenue;

            _timerManager = timerManager;
            _processOwner = processOwner;
            
            Initialize();
        }

        public event EventHandler<EventArgsGeneric<MoneyData>> RevenueForClickScreen;
        public event EventHandler<EventArgsGeneric<double>> RevenueForClickScreenPerTime;

        /// <summary>
        /// Calling this again would subscribe both handlers a second time and register a second
        /// timer.
        /// </summary>
        public void Initialize()
        {
            _processOwner.ClickScreen += OnProcessClickScreen;
            _inputManager.ClickScreen += OnClickScreen;
            clickClip = Resources.Load<AudioClip>(Common.ResourcesConfig.GetPath("fx_coins"));

             var timer = new Timer(1, TimerType.ClickRevenuePerTime)
            {
                AutoReset = true
            };
            timer.Elapsed += OnTick;
            timer.Start();
            _timerManager.AddTimer(timer);
        }
        
        protected virtual void OnRevenueForClickScreenPerTime(double accamulated)
        {
            EventHandler<EventArgsGeneric<double>> handler = RevenueForClickScreenPerTime;
            if (handler != null)
            {
                handler(this, new EventArgsGeneric<double>(accamulated));
            }
        }

        protected virtual void OnRevenueForClickScreen(EventArgsGeneric<MoneyData> e)
        {
            EventHandler<EventArgsGeneric<MoneyData>> handler = RevenueForClickScreen;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void OnLowFps(bool isLow)
        {
            isLowFPS = isLow;
        }

        private void OnTick(object sender, EventArgsGeneric<float> e)
        {
            OnRevenueForClickScreenPerTime(_accamulated);
            // Cleared after reporting, so each report covers only the last interval.
            _accamulated = 0;
        }

        private void OnClickScreen(object sender, EventArgs e)
        {
            // The tap is recorded before revenue is checked, so taps that earn nothing still
            // count.
            _playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.tap);
            AudioManager.PlayFx(clickClip);
            MoneyData coef = _calculateClickRevenue.GetClickRevenu();
            if (coef.softCurrency > 0)
            {
                // Revenue is rounded up per tap, so 2.3 becomes 3.
                coef.softCurrency = Math.Ceiling(coef.softCurrency);
                // The revenue event receives the single-touch amount, before it is multiplied by
                // the number of touches.
                _playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.click_revenue, coef.softCurrency);
                var countTouch = Input.touches.Length;
                if (countTouch > 1)
                {
                   // Multi-touch multiplies the payout; 3 touches at 3 each give 9.
                   coef.softCurrency *= countTouch;
                }
                _accamulated += coef.softCurrency;

                OnRevenueForClickScreen(new EventArgsGeneric<MoneyData>(coef));
            }
        }

        private void OnProcessClickScreen(object sender, EventArgsGeneric<MoneyData> e)
        {
            // Process-driven revenue is forwarded unchanged, without rounding or touch
            // multiplication, and counts as one tap.
            OnRevenueForClickScreen(e);
            _accamulated += e.SomeObject.softCurrency;
            _playerEventsListener.SetPlayerEvent(TypeOfPlayerEvent.tap, 1);
        }
    }
}
