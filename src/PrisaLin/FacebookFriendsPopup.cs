using System;
using System.Collections.Generic;
using UnityEngine;

namespace PrisaLin
{
    public class FacebookFriendsPopup : BaseView,IPopupDependencies
    {
        private Common.IResourcesManager _resourcesManager;				
			
        /// <summary>
        /// Packs the friends dictionary and both services into one PopupDataContext and asks the
        /// windows manager to create the FacebookFriendsPopup window with it, so the popup receives
        /// them through SetDependencies.
        /// </summary>
        public static void Show(IWindowsManager popupsManager, Common.IResourcesManager resourcesManager, IBackendService backendService, System.Collections.Generic.Dictionary<string, System.Object> friends )
        {
            PopupDataContext context = new PopupDataContext();
            context.Friends = friends;
            context.ResourcesManager = resourcesManager;
            context.BackendService = backendService;
            popupsManager.CreateWindow(LogicAtomWindow.FacebookFriendsPopup, true, null, context);
        }


        public void SetDependencies(IWindowsManager windowsManager, PopupDataContext context)
        {
            // _resourcesManager must be stored before LoadVisualPart runs, because loading the
            // prefab goes through it.
            _PopupManager = windowsManager;
            _resourcesManager = context.ResourcesManager;
            // The dialog is wired only once its prefab instance arrives: the close hook first,
            // then its dependencies, then the friends list.
            LoadVisualPart( (FacebookFriendDlg dlg) => {
                dlg.OnWindowClose = CloseView;
                dlg.SetDependencies(windowsManager, context);
                dlg.Init(context.Friends);
            });
        }
			
        private void LoadVisualPart(Action<FacebookFriendDlg> done)
        {
            Common.PrefabInstanceData prefabInstanceData = new Common.PrefabInstanceData();
            // The prefab path is looked up by the window enum's name, so it matches the key used
            // when the window was created.
            prefabInstanceData.ResourcePath = Common.ResourcesConfig.GetPath(LogicAtomWindow.FacebookFriendsPopup.ToString());

            prefabInstanceData.callback = (Common.PrefabInstanceData pd) =>
            {
                FacebookFriendDlg component = pd.gameObjectResult.GetComponent<FacebookFriendDlg>();
                done( component );
            };
            // Parenting under this popup's transform places the dialog inside the popup.
            prefabInstanceData.parent = this.transform;
            _resourcesManager.InstantiatePrefab(prefabInstanceData);
        }
    }
}
