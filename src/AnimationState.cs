/// <summary>
/// The state of a window's open/close animation (WindowAnimation).
/// </summary>
public enum AnimationState
{
    close,
}
