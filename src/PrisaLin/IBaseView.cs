// Contract of a window's view (BaseView): Window closes its view through it.
namespace PrisaLin
{
    public interface IBaseView
    {
        void CloseView();
    }
}
