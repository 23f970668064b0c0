// Contract of the HUD's ad button (AdButtonHolder).
namespace PrisaLin
{
    public interface IAdButtonHolder
    {
        bool IsOn { get; set; }

        void SetDependencies(Common.IBinder<LogicAtomEnumAdButton> binder);

        void EnableButton();

        void DisableButton();
    }
}
