/*
 * Reports income per interval. Investment income and per-time click income are summed between
 * ticks of a self-started, auto-reset one-interval timer, and each tick publishes the sum and
 * clears it. Reset clears the sum and publishes zero at once. Subscriptions and the timer are set
 * up in the constructor, so counting starts on construction.
 */
using System;
using Zenject;

namespace PrisaLin
{
    public class CalculateRevenuePerTime : ICalculateRevenuePerTime
    {
        private const float INTERVAL = 1.0f;
        private readonly IProcessOwner _processOwner;
        private readonly IClickScreenHandler _clickScreenHandler;
        private readonly ITimersManager _timerManager;
        /// <summary>
        /// Income since the last tick, e.g. 30 and 12 arriving between ticks publish 42.
        /// </summary>
        private double _accamulated;

        [Inject]
        public CalculateRevenuePerTime(IProcessOwner processOwner, IClickScreenHandler clickScreenHandler, ITimersManager timerManager)
        {
            _processOwner = processOwner;
            _processOwner.InvestmentRevenue += OnInvestmentRevenue;
            _clickScreenHandler = clickScreenHandler;
            _clickScreenHandler.RevenueForClickScreenPerTime += OnRevenueForClickScreenPerTime;
            _timerManager = timerManager;

            Timer timer = new Timer(INTERVAL, TimerType.RevenuePerTime);
            timer.AutoReset = true;
            timer.Elapsed += OnTick;
            timer.Start();

            _timerManager.AddTimer(timer);
        }

        public event EventHandler<EventArgsGeneric<double>> RevenuePerTime;

        public void Reset()
        {
            _accamulated = 0;
            OnRevenuePerTime(0);
        }

        private void OnTick(object sender, EventArgsGeneric<float> e)
        {
            // Publishing before clearing hands handlers the full sum, and income after the clear
            // counts toward the next tick.
            OnRevenuePerTime(_accamulated);
            _accamulated = 0;
        }

        private void OnInvestmentRevenue(object sender, EventArgsGeneric<double> e)
        {
            _accamulated += e.SomeObject;
        }

        private void OnRevenueForClickScreenPerTime(object sender, EventArgsGeneric<double> e)
        {
            _accamulated += e.SomeObject;
        }

        protected virtual void OnRevenuePerTime(double accamulated)
        {
            var handler = RevenuePerTime;
            if (handler != null)
            {
                handler(this, new EventArgsGeneric<double>(accamulated));
            }
        }
    }
}
