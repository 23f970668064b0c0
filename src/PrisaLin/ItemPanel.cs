/*
 * Base list row that folds open and shut. Expand sizes the foldout to foldoutHeight and the row's
 * LayoutElement to foldoutHeight plus foldout_height_addon. Contract sets the foldout to zero
 * height and the row to preffered_height. Both swap the up and down arrow images. Subclasses hook
 * OnExpand and OnContract and raise ItemChanged through OnItemChanged. Move and ResetPosition
 * shift the row down and restore the position saved by the last Move.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace PrisaLin
{
    public class ItemPanel : MonoBehaviour, IListItemMediatorDependency, IItemPanel
    {
        private const float HEIGHT = 470f;
        private const float PREFFERED_HEIGHT = 200f;

        /// <summary> The foldout panel. </summary>
        public Image foldoutPanel;
        [SerializeField] private Image _foldoutDown;
        [SerializeField] private Image _foldoutUp;
        [SerializeField] protected Button _ButtonFoldoutDown;
        [SerializeField] protected Button _ButtonFoldoutUp;
        [SerializeField] protected Button _buttonExpandRegion;
        /// <summary>
        /// Callbacks start as empty lambdas so they can be invoked without a null check.
        /// </summary>
        protected Action<bool, ItemPanel> _expandCallBack = (a, b) => { };

        public int Index { get; set; }

        public event EventHandler<EventArgsGeneric<TypeOfChange>> ItemChanged;

        protected Action onContract = () => { };

        /// <summary>
        /// With the defaults, an expanded row is 470 + 200 = 670 high and a contracted row is 200.
        /// </summary>
        public float foldoutHeight = HEIGHT;

        public float preffered_height = PREFFERED_HEIGHT;

        public float foldout_height_addon = 200;

        public float ExpandHeight
        {
            get { return foldoutHeight; }
        }

        public virtual void OnContract() { }
        public virtual void OnExpand() { }

        public void Contract()
        {
            // OnContract runs before the layout changes, whereas Expand calls OnExpand after its
            // changes.
            OnContract();
            foldoutPanel.gameObject.SetActive(false);

            var sd = (RectTransform)foldoutPanel.transform;
            sd.sizeDelta = new Vector2(sd.sizeDelta.x, 0);

            // A LayoutElement is needed on the same object; Expand relies on it as well.
            var member = GetComponent<LayoutElement>();
            member.preferredHeight = preffered_height;


            _foldoutUp.gameObject.SetActive(false);
            _foldoutDown.gameObject.SetActive(true);
        }

        protected Vector3 lastPos = Vector3.zero;

        public void ResetPosition()
        {
            transform.localPosition = lastPos;
        }

        public void Move(float dY)
        {
            // Only the position before the latest Move is kept, so after two Moves, ResetPosition
            // returns to where the first Move left the row.
            lastPos = transform.localPosition;
            var pos = transform.localPosition;
            pos.y -= dY;
            transform.localPosition = pos;
        }


        public void Expand()
        {
            var member = GetComponent<LayoutElement>();
            member.preferredHeight = foldoutHeight + foldout_height_addon;
            var sd = (RectTransform)foldoutPanel.transform;
            sd.sizeDelta = new Vector2(sd.sizeDelta.x, foldoutHeight);
            foldoutPanel.gameObject.SetActive(true);


            _foldoutUp.gameObject.SetActive(true);
            _foldoutDown.gameObject.SetActive(false);


            OnExpand();
        }


        protected virtual void OnItemChanged(TypeOfChange tp)
        {
            EventHandler<EventArgsGeneric<TypeOfChange>> handler = ItemChanged;
            if (handler != null) handler(this, new EventArgsGeneric<TypeOfChange>(tp));
        }

        public void SetDependency(IListItemMediator item)
        {
            
        }

        public virtual Type GetTypeComponent()
        {
            return GetType();
        }

        public virtual void InitItem(int count) { }

        GameObject IItemPanel.gameObject { get { return gameObject; } }
    }
}
