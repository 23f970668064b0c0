// Common.TypeOfCommand: the command queues CommandProcessor keeps apart (missing project type).
namespace Common
{
    public enum TypeOfCommand
    {
        Initialize,
        FirstStart,
        Save,
        Popup,
        Menu,
        LoadShip,
        CorrectGui,
        Banner
    }
}
