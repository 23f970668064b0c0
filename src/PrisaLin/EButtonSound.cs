// Button sounds; each name is the resource name of its sound clip (EventTriggerComponent).
namespace PrisaLin
{
    public enum EButtonSound
    {
        PressSmall,
        ReleaseSmall,
    }
}
