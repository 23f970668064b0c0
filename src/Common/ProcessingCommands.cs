/*
 * Keeps a FIFO queue of commands plus an index from each CommandKey to the queued commands
 * carrying it, and AddKey and RemoveKey keep the two in step. AddCommand appends a command, while
 * InsertCommand and AddCommandToFirst put it at the front. Adding to an empty queue through
 * AddCommand or InsertCommand calls Execute, which subclasses override to dequeue and run
 * commands; the base Execute does nothing.
 */
using System.Collections.Generic;
using System;

namespace Common {
  public class ProcessingCommands {
    private Queue<ICommand> _queue = new Queue<ICommand> ();
    /// <summary>
    /// A key is dropped as soon as its list empties, so a key being present means at least one
    /// command with it is queued.
    /// </summary>
    private Dictionary<string, List<ICommand>> _dicKeyCommands = new Dictionary<string, List<ICommand>> ();

    public ProcessingCommands () {

    }

    public int Count { get { return _queue.Count; } }

    public void Dbg (List<string> dbg) {
      dbg.Clear ();
      foreach (KeyValuePair<string, List<ICommand>> pair in this._dicKeyCommands) {
        dbg.Add (pair.Key + " " + pair.Value.Count);
      }
    }

    public bool HasCommand (ICommand cmd) {
      return Count > 0 && _queue.Contains (cmd);
    }

    public bool HasCommand (string key) {
      return Count > 0 && _dicKeyCommands.ContainsKey (key) && _dicKeyCommands [key].Count > 0;
    }

    public void AddCommand (ICommand cmd) {
      if (cmd != null) {
        // Read before enqueueing, so Execute is started only when the queue held nothing and is
        // not restarted for a queue that already had commands.
        bool isFirst = _queue.Count == 0;
        _queue.Enqueue (cmd);
        AddKey (cmd);
        if (isFirst)
          Execute ();

      }
    }

    /// <summary>
    /// Unlike InsertCommand, this never calls Execute, even when the queue was empty.
    /// </summary>
    public void AddCommandToFirst (ICommand cmd) {
      if (cmd != null) {
        Queue<ICommand> newQueue = new Queue<ICommand> ();
        newQueue.Enqueue (cmd);
        foreach (ICommand cmdQueue in _queue.ToArray ()) {
          newQueue.Enqueue (cmdQueue);
        }
        _queue = newQueue;
        AddKey (cmd);
      }
    }

    public void InsertCommand (ICommand cmd) {
      UnityEngine.Debug.LogError ("InsertCommand " + (cmd != null ? cmd.CommandKey : "null"));
      if (cmd != null) {
        bool isEmpty = _queue.Count == 0;
        Queue<ICommand> newQueue = new Queue<ICommand> ();
        newQueue.Enqueue (cmd);
        foreach (ICommand cmdQueue in _queue) {
          newQueue.Enqueue (cmdQueue);
        }
        _queue = newQueue;
        AddKey (cmd);
        if (isEmpty) {
          Execute ();
        }
      }
    }

    /// <summary>
    /// Returns null on an empty queue, which the Execute overrides use as their stop signal.
    /// </summary>
    protected ICommand Dequeue () {
      if (_queue.Count > 0) {
        ICommand cmd = _queue.Dequeue ();
        RemoveKey (cmd);

        return cmd;
      }

      return null;
    }

    private void AddKey (ICommand cmd) {
      if (!_dicKeyCommands.ContainsKey (cmd.CommandKey)) {
        _dicKeyCommands.Add (cmd.CommandKey, new List<ICommand> ());
      }
      _dicKeyCommands [cmd.CommandKey].Add (cmd);
    }

    private void RemoveKey (ICommand cmd) {
      if (_dicKeyCommands.ContainsKey (cmd.CommandKey)) {
        _dicKeyCommands [cmd.CommandKey].Remove (cmd);
        if (_dicKeyCommands [cmd.CommandKey].Count == 0) {
          _dicKeyCommands.Remove (cmd.CommandKey);
        }
      }
    }

    public void Clear () {
      _queue.Clear ();
      _dicKeyCommands.Clear ();
    }

    virtual public void Execute (bool isDebug = false) {

    }
  }
}
