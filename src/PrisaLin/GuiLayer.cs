// The GUI layers, back to front; each name is the name of its layer object in the scene (GUILayersHolder).
namespace PrisaLin
{
    public enum GuiLayer
    {
        GAME,
        HUDGroup,
        MENU,
        PREV,
        POST,
        TUTORIAL,
        TUTORIAL_HINT,
    }
}
