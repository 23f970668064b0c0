/*
 * A startup command that starts guest visits only when the star index calculation is positive, and
 * then continues the chain in either case.
 */
using Common;

namespace PrisaLin
{
    public class InitGuestVisit : Command
    {
        private readonly ITimersManager _timerManager;
        private readonly ICalculateIndexStar _calculateIndexStar;
        private readonly IConfigs _configs;
        private readonly IGuestVisit _guestVisit;

        public InitGuestVisit(
            ITimersManager timerManager, 
            ICalculateIndexStar calculateIndexStar, 
            IConfigs configs,
            IGuestVisit guestVisit)
        {
            _timerManager = timerManager;
            _calculateIndexStar = calculateIndexStar;
            _configs = configs;
            _guestVisit = guestVisit;
        }

        public override void Do(System.Action callback)
        {
            // When Calculate returns 0 or less, no visit is started, but the callback below still
            // runs.
            if (_calculateIndexStar.Calculate() > 0)
            {
                _guestVisit.Start();
            }

            callback();
        }
    }
}
