// Contract of the crew (team) list view (BusinessTeamListPopup).
using System.Collections.ObjectModel;

namespace PrisaLin
{
    public interface IBusinessTeamListPopup
    {
        /// <summary>
        /// Button events come through the binder keyed by LogicAtomTeamPopup, the same pattern
        /// MissionActivePopup uses, and the other eight services arrive in the same call.
        /// </summary>
        void SetDependencies(Common.IBinder<LogicAtomTeamPopup> binder,
                             IPlayerEventsListener playerEventListener,
                             IResetProgress resetProgress,
                             IConfigs configs,
                             IPlayerWallet playerWallet,
                             IPlayerData playerData,
                             ICrewMembersOwner crewOwner,
                             IProcessOwner processOwner,
                             ITutorial tutorial);

        void Initialize(ReadOnlyCollection<RegularMemberData> regulars);

        void SetPlayerMoney(MoneyData moneyData);

        /// <summary>
        /// The caller decides whether a reset is allowed and passes the result in as a flag.
        /// </summary>
        void SetResetButtonInteractable(bool isInteractable);
    }
}
