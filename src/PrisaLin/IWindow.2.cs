using System;

namespace PrisaLin
{
    /// <summary>
    /// BeforeClose passes the window itself, so one handler can serve several windows.
    /// </summary>
    public interface IWindow
    {
        event EventHandler<EventArgsGeneric<IWindow>> BeforeClose;
		LogicAtomWindow TypeWindow{ get ; }
		bool IsModal{ get ; }
        void Close();
    }
}
