/*
 * Lays out item widgets on a fixed grid for a list of data objects. Start clones the template rows
 * × columns times into a hidden pool, then applies any items that were set earlier. Each later
 * assignment to Items runs ItemsChanged. It moves widgets between the pool and the visible list to
 * match the item count, then positions and fills them column by column. Items beyond rows ×
 * columns get no widget.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PrisaLin
{
    [Serializable]
    public class GridViewData
    {
        public bool down = false;    //!< if true, start from upside
        public int rows = 1;         //!< vertically oriented rows
        public int columns = 1;      //!< horizontal oriented columns
    }

    public class GridViewController : MonoBehaviour
    {
        public GridViewData model;
        public GameObject template;
        public UIWidget grid;
        /// <summary>
        /// Set only at the end of Start; until then ItemsChanged returns at once, and Start replays
        /// it for items assigned earlier.
        /// </summary>
        [NonSerialized]
        bool started = false;
        public Vector2 itemStartPos = Vector2.zero;
        public Vector2 itemSize = Vector2.zero;

        /// <summary>
        /// Assigning this field directly skips ItemsChanged; only the Items setter refreshes the
        /// widgets.
        /// </summary>
        public IList items = new List<object>();

        //! Controlled subview widgets
        public List<ItemViewController> widgets = new List<ItemViewController>();

        public List<ItemViewController> visibleWidgets = new List<ItemViewController>();
        public List<ItemViewController> nonusedWidgets = new List<ItemViewController>();

        public IList Items
        {
            get
            {
                return items;
            }

            set
            {
                items = value;
                ItemsChanged();
            }
        }

        private void Start()
        {
            UIWidget templateWidget = this.template.gameObject.GetComponent<UIWidget>();
            // Cell size and origin come from the template, so every clone takes one template-sized
            // cell starting at the template's position.
            itemSize = new Vector2(templateWidget.width, templateWidget.height);
            itemStartPos = templateWidget.transform.localPosition;

            var rowAndColumnCount = model.rows * model.columns;
            for (int i = 0; i < rowAndColumnCount; ++i)
            {
                GameObject item = GameObjectUtils.Copy(template, template.transform.parent.gameObject);
                ItemViewController vc = item.GetComponent<ItemViewController>();
                item.name = template.name;

                vc.transform.localScale = Vector3.one;

                widgets.Add(vc);
            }

            foreach (var component in widgets)
            {
                component.gameObject.SetActive(false);
                nonusedWidgets.Add(component);
            }

            // Hide the template item
            this.template.SetActive(false);

            grid = this.GetComponent<UIWidget>();

            started = true;

            if (items.Count > 0)
                ItemsChanged();
        }

        private void ItemsChanged()
        {
            if (started == false)
                return;
            
            // Growth stops when the pool runs dry, so the visible count never exceeds rows ×
            // columns.
            if (items.Count > visibleWidgets.Count)
            {
                var count = items.Count - visibleWidgets.Count;

                for (int i = 0; i < count && nonusedWidgets.Count > 0; i++)
                {
                    var selectedVC = nonusedWidgets[0];

                    selectedVC.gameObject.SetActive(true);

                    nonusedWidgets.Remove(selectedVC);
                    visibleWidgets.Add(selectedVC);
                }

            }
            else if (items.Count < visibleWidgets.Count)
            {
                var count = visibleWidgets.Count - items.Count;

                for (int i = 0; i < count; i++)
                {
                    // Shrinking hides widgets from the end of the visible list, so the first
                    // widgets stay on the first items.
                    var selectedVC = visibleWidgets[visibleWidgets.Count - 1];

                    selectedVC.gameObject.SetActive(false);

                    nonusedWidgets.Add(selectedVC);
                    visibleWidgets.Remove(selectedVC);
                }

            }

            for (int i = 0; i < items.Count && i < visibleWidgets.Count; ++i)
            {
                var rowAndColumnCount = model.rows * model.columns;
                // Cells fill column-major: with rows 2, index 3 gives row 1, column 1.
                var row = (i % rowAndColumnCount) % model.rows;
                var col = (i % rowAndColumnCount) / model.rows;

                float verticalStraight = this.model.down ? -1f : 1f;

                float posx = itemStartPos.x + (col * itemSize.x);
                // A down layout grows rows toward negative y; for example origin (0,0), cell
                // 100×50, down true and index 3 give (100,-50) before rounding to whole units.
                float posy = itemStartPos.y + ((verticalStraight * row) * itemSize.y);
                Vector2 pos = new Vector2(Mathf.Round(posx), Mathf.Round(posy));

                var toMove = visibleWidgets[i];
                toMove.transform.localPosition = pos;
                // Each widget receives the item at its own index, so visible order matches item
                // order.
                toMove.OnValueChanged(items[i]);
            }

        }
    }

    public class ItemViewController : MonoBehaviour
    {
        [SerializeField]
        public bool isFixable;

        [SerializeField]
        public float fixableTreshold;

        private Vector3 lastPos = Vector3.zero;

        private void Start()
        {
            this.lastPos = this.transform.parent.localPosition;
        }

        /// <summary>
        /// The base implementations only log an error, so every item widget used in the grid needs
        /// a subclass that overrides OnValueChanged.
        /// </summary>
        public virtual void OnValueChanged(object obj)
        {
            Debug.LogError("INVALID CALL" + this.gameObject.name);
        }
        public virtual void SetPosition(Vector3 pos)
        {
            Debug.LogError("INVALID CALL" + this.gameObject.name);
        }
    }
}
