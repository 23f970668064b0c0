/*
 * Drains the queue and starts every command back to back, without waiting on any command's
 * completion callback.
 */
namespace Common {
  public class ProcessingBatchCommands : ProcessingCommands {
    public ProcessingBatchCommands () : base () {
    }

    override public void Execute (bool isDebug = false) {
      while (true) {
        ICommand dbgCommand = Dequeue ();
        if (dbgCommand == null) {
          break;
        }
        dbgCommand.Do (() => {

        });
      }
    }



  }
}
