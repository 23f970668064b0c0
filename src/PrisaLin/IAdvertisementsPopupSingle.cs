// Contract of the one-button ad offer popup view (AdvertisementsPopupSingle).
namespace PrisaLin
{
    public interface IAdvertisementsPopupSingle
    {
        void SetDependencies(Common.IBinder<LogicAtomEnumConfirm> binder);

        void Initialize();
    }
}
