// Contract of the investments list view (BusinessListInvestmentsPopup).
using System.Collections.Generic;

namespace PrisaLin
{
    public interface IBusinessListInvestmentsPopup
    {
        /// <summary>
        /// The view receives its twelve services through this call rather than a constructor, and
        /// the interface itself does not make callers run it before Initialize.
        /// </summary>
        void SetDependencies(Common.IResourcesManager resourcesManager,
                             IWindowsManager windowsManager,
                             IProcessOwner processOwner,
                             IPlayerWallet playerWallet,
                             ICrewMembersOwner crewOwner,
                             IPlayerData playerData,
                             IPlayerEventsListener playerEventsListener,
                             ITutorial tutorial,
                             ICalculateRevenuePerTime calculateRevenuePerTime,
                             IUpgadesOwner upgradesOwner,
                             IConfigs configs,
                             IUIElementClickHandler uiClickHandler);

        /// <summary>
        /// The processes to show arrive as a List, whereas the team list popup receives its members
        /// as a ReadOnlyCollection.
        /// </summary>
        void Initialize(List<PayProcessData> processes);

        void Close();
    }
}
