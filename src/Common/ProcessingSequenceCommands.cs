/*
 * Runs queued commands strictly one at a time: the next command is dequeued only from the running
 * command's completion callback.
 */
using UnityEngine;
namespace Common {
  public class ProcessingSequenceCommands : ProcessingCommands {
    public ProcessingSequenceCommands () : base () {
    }

    ICommand _currentActive;
    bool _isPossibleExecute = true;

    override public void Execute (bool isDebug = false) {
      if (_isPossibleExecute) {
        // Cleared while a command runs, so Execute calls from AddCommand in that time return
        // without starting another.
        _isPossibleExecute = false;
        _currentActive = Dequeue ();
        if (_currentActive != null) {
          _currentActive.Do (() => {
            _currentActive = null;
            _isPossibleExecute = true;
            Execute (isDebug);
          });
        } else {
          _isPossibleExecute = true;
        }
      }
    }
  }
}
