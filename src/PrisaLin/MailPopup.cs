/*
 * View shell for the mail popup. The static Show packs the given services into a PopupDataContext
 * and asks the windows manager to create a MailPopup window with that context. SetDependencies
 * keeps the manager and resources manager, then instantiates the MailPopup prefab as a child of
 * this view. It hands the prefab's EmailDlg this view's CloseView as its close handler, together
 * with the same context.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PrisaLin
{
    public class MailPopup: BaseView, IPopupDependencies
    {
        private Common.IResourcesManager _resourcesManager;

        public static void Show(IWindowsManager popupsManager, IPlayerEventsListener playerEventsListener, IPlayerData playerData, 
                                IBackendService backEndService, ICalculateIndexStar calculateIndexStar, IPlayerWallet playerWallet, Common.IResourcesManager resourcesManager)
        {
            PopupDataContext context = new PopupDataContext();
            context.PlayerEventsListener = playerEventsListener;
            context.PlayerData = playerData;
            context.BackendService = backEndService;
            context.CalculateIndexStar = calculateIndexStar;
            context.PlayerMoney = playerWallet;
            context.ResourcesManager = resourcesManager;
            // The context travels as the window's data argument, and no creation callback is
            // passed.
            popupsManager.CreateWindow(LogicAtomWindow.MailPopup, true, null, context);
        }
        
        public void SetDependencies(IWindowsManager windowsManager, PopupDataContext context)
        {
			_PopupManager = windowsManager;
            _resourcesManager = context.ResourcesManager;
            
            // The EmailDlg is set up only inside the load callback, after the prefab has been
            // instantiated.
            LoadVisualPart(delegate(EmailDlg dlg)
            {
                dlg.OnWindowClose = CloseView;
                dlg.SetDependencies(windowsManager, context);
            });
        }

        private void LoadVisualPart(System.Action<EmailDlg> done)
        {
			Common.PrefabInstanceData data = new Common.PrefabInstanceData();
			// The prefab path is resolved by FileUtils from the fixed name MailPopup.
			data.ResourcePath = Common.FileUtils.GetPath("MailPopup");
			data.callback = delegate(Common.PrefabInstanceData pd)
			{
				EmailDlg dlg = pd.gameObjectResult.GetComponent<EmailDlg>();
				done.Invoke(dlg);
            };
            // Parenting to this view's transform means the loaded dialog lives and dies with this
            // view.
            data.parent = transform;
            _resourcesManager.InstantiatePrefab(data);
		}

	}
}
