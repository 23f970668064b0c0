/*
 * Routes commands into a separate ProcessingSequenceCommands queue per TypeOfCommand, creating
 * each queue lazily on first add or insert. Commands of one type therefore run one after another,
 * while different types progress independently.
 */
using System.Collections.Generic;

namespace Common {
  public class CommandProcessor : ICommandProcessor {
    /// <summary>
    /// Queues are never removed from this map; Clear empties a queue but keeps its entry.
    /// </summary>
    private Dictionary<TypeOfCommand, ProcessingSequenceCommands> commandsDic = new Dictionary<TypeOfCommand, ProcessingSequenceCommands> ();

    public CommandProcessor () {
    }

    /// <summary>
    /// Returns 0 for a type that has never had a command added.
    /// </summary>
    public int GetCount (TypeOfCommand typeOfCommand) {
      if (commandsDic.ContainsKey (typeOfCommand)) {
        return commandsDic [typeOfCommand].Count;
      }
      return 0;
    }

    public void AddCommand (TypeOfCommand tp, ICommand cmd) {
      if (!commandsDic.ContainsKey (tp)) {
        commandsDic.Add (tp, new ProcessingSequenceCommands ());
      }
      commandsDic [tp].AddCommand (cmd);
    }

    public void InsertCommand (TypeOfCommand tp, ICommand cmd) {
      if (!commandsDic.ContainsKey (tp)) {
        commandsDic.Add (tp, new ProcessingSequenceCommands ());
      }
      commandsDic [tp].InsertCommand (cmd);
    }

    public bool ContainsCommand (TypeOfCommand tp, string key) {
      if (commandsDic.ContainsKey (tp)) {
        return commandsDic [tp].HasCommand (key);
      }
      return false;
    }

    public void Clear (TypeOfCommand tp) {
      if (commandsDic.ContainsKey (tp)) {
        commandsDic [tp].Clear ();
      }
    }
  }
}
