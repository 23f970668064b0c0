/*
 * Popup that lists Facebook friends. Init clones a FriendInfo row for each entry under the "data"
 * key of a friends dictionary and places it under contentParent.
 */
using Common;
using System.Collections.Generic;
using UnityEngine;

namespace PrisaLin
{
    public class FacebookFriendDlg : BaseView, IPopupDependencies
    {
        [SerializeField]
        private FriendInfo template;
        [SerializeField]
        private Transform contentParent;
        private IBackendService _backendService;

        public void Init(Dictionary<string, object> friends)
        {
            // The template is enabled only while cloning, so each copy starts active and the
            // template stays hidden afterward.
            template.gameObject.SetActive(true);
            var flist = ParseUtils.ParseList<object>("data", friends, new List<object>());
            foreach (var item in flist)
            {
                var obj = Instantiate(template.gameObject) as GameObject;
                // Reparenting keeps the world transform, so position and scale are reset below to
                // fit the content layout.
                obj.transform.parent = contentParent;
                var rectTssabslateObject = (RectTransform)obj.transform;
                rectTssabslateObject.anchoredPosition = Vector3.zero;
                rectTssabslateObject.localScale = Vector3.one;
                // Each list entry must be a dictionary, otherwise the cast throws and the rest of
                // the list is skipped.
                obj.GetComponent<FriendInfo>().Init((Dictionary<string, object>)item);
            }
            template.gameObject.SetActive(false);
        }

        public void OnClose()
        {
            CloseView();
        }

        public void SetDependencies(IWindowsManager windowsManager, PopupDataContext context)
        {
            _PopupManager = windowsManager;
            _backendService = context.BackendService;
        }
    }
}
