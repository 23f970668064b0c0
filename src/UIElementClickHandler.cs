/*
 * Gates UI clicks by element name through the tutorial: a click the tutorial forbids shows an
 * impossible_click message and returns false, and any other click returns true.
 */
using PrisaLin;
using Zenject;

public class UIElementClickHandler : IUIElementClickHandler {
    private readonly ITutorial _tutorial;
    private readonly IMessagePanelMediator _messagePanel;

    [Inject]
    public UIElementClickHandler(ITutorial tutorial, IMessagePanelMediator messagePanel)
    {
        _tutorial = tutorial;
        _messagePanel = messagePanel;
    }

    public bool IsPossibleClickByElement(string name)
    {
        if(!_tutorial.IsPossibleClick(name))
        {
            _messagePanel.Show("impossible_click");
            return false;
        }
        return true;
    }
}
