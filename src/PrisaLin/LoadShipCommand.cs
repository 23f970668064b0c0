/*
 * Loads the ship asynchronously. Progress is set to 0.6 and the chain continues only when the
 * ship's load completion delegate fires.
 */
using Common;

namespace PrisaLin
{
    public class LoadShipCommand : Command
    {
        private readonly IShip _ship;
        private readonly Common.IProgress _progress;

        public LoadShipCommand(IShip ship, Common.IProgress progress)
        {
            _ship = ship;
            _progress = progress;
        }
        
        public override void Do(System.Action callback)
        {
            _ship.Load( delegate
            {
                _progress.SetProgress(.6f);
                callback();
            });
        }
    }
}
