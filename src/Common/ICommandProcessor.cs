// Common.ICommandProcessor: per-kind command queues (missing project type; implemented by CommandProcessor).
namespace Common
{
    public interface ICommandProcessor
    {
        void AddCommand(TypeOfCommand tp, ICommand cmd);

        bool ContainsCommand(TypeOfCommand tp, string key);

        void Clear(TypeOfCommand tp);
    }
}
