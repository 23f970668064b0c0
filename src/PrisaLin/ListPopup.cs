/*
 * Base popup view for lists. Init sets the title and the close action. InitParametrs records the
 * layout group's starting height and the fixed item height. Snap shifts the layout so that a given
 * item lines up with the layout's position in the scroll view, offset by one item height.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace PrisaLin
{
    public class ListPopup : BaseView, IPopupDependencies
    {
        #region Constants

        /// <summary>
        /// Fixed row height copied into itemHeight by InitParametrs. The ItemHeight property
        /// returns 0 on its own.
        /// </summary>
        private const int ITEM_HEIGHT = 100;

        #endregion

        #region Fields
        private ItemPanel currExpanded;
        [SerializeField]
        private Text title;
        [SerializeField]
        private Button closeButton;
        [SerializeField]
        protected Transform itemsParent;
        [SerializeField]
        protected VerticalLayoutGroup verticalLayoutGroup;
        [SerializeField]
        protected ScrollRect scrollRect;

        protected float defaultHeight;
        protected float itemHeight;

        #endregion
        public virtual float ItemHeight { get { return 0; } }

        #region Implementation

        protected virtual void Init(string text, System.Action onCloseAction)
        {
            title.text = text;
            SetCloseAction(onCloseAction);
        }

        public void SetCloseAction(Action onCloseAction)
        {
            // Unity's object-to-bool check is false for an unassigned or destroyed button, so the
            // popup can lack a close button.
            if (!closeButton)
            {
                return;
            }
            // Clearing first makes repeated calls replace the close action rather than stack them.
            closeButton.onClick.RemoveAllListeners();
            closeButton.onClick.AddListener(
                () =>
                {
                    // The view is closed before the caller's callback runs.
                    CloseView();
                    if (onCloseAction != null)
                    {
                        onCloseAction();
                    }
                });
        }

        protected void OnExpand(bool isExpand, ItemPanel item)
        {
        }

        protected void Snap(ItemPanel item)
        {
            RectTransform vlTransform = (RectTransform)verticalLayoutGroup.transform;
            // Both points are taken in the scroll view's local space. For example, a layout at y 0
            // and an item at y -300 give an offset y of 300.
            Vector2 offset = scrollRect.transform.InverseTransformPoint(vlTransform.position)
                    - scrollRect.transform.InverseTransformPoint(((RectTransform)item.transform).position);

            // itemHeight is 0 until InitParametrs runs. Afterwards, the 300 above becomes 200.
            offset.y -= itemHeight;

            vlTransform.anchoredPosition = offset;
        }

        protected void InitParametrs()
        {
            // This uses Unity's null comparison, which is also true for a destroyed component.
            if (this == null ||
                verticalLayoutGroup == null)
            {
                return;
            }

            RectTransform vlTransform = (RectTransform)verticalLayoutGroup.transform;
            defaultHeight = vlTransform.sizeDelta.y;

            itemHeight = ITEM_HEIGHT;
        }

        #endregion

        public void SetDependencies(IWindowsManager windowsManager, PopupDataContext context)
        {
            // Only logs an error and does nothing else.
            Debug.LogError("DONT CALL THIS");
        }

       

    }
}
