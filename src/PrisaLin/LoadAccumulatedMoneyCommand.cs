/*
 * A startup command that asks the process owner to load accumulated money and calls the callback
 * as soon as that call returns.
 */
using Common;

namespace PrisaLin
{
    public class LoadAccumulatedMoneyCommand : Command
    {
        IPlayerData _playerData;
        IProcessOwner _processOwner;

        public LoadAccumulatedMoneyCommand(IProcessOwner processOwner, IPlayerData playerData)
        {
            _processOwner = processOwner;
        }

        public override void Do(System.Action callback)
        {
            _processOwner.LoadAccumulatedMoney();
            callback();
        }        
    }
}
