/*
 * Runs an endless carousel over a list of IBaseItem with a fixed ring of CountVisible +
 * cachedItemsCount views cloned from template. FillItems lays the views out in a row under content
 * and reports the centered item. As content scrolls, OnDragSR calls DragHorizontal, which moves
 * the view that left one edge to the other edge, gives it the next item and raises
 * SelectedChanged. GetindexItemFromRelative wraps every index into the list, so scrolling has no
 * end. Next, Prev and ScrollAt move content directly, and OnEndDrag snaps it to a whole item
 * stride.
 */
namespace PrisaLin
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class ScrollViewController : MonoBehaviour, IEndDragHandler
    {
        public bool isRound = true;
        /// <summary>
        /// Holds the list after the Items setter has padded it, so it may repeat the caller's
        /// items.
        /// </summary>
        private List<IBaseItem> items = new List<IBaseItem>();

        private const float SPEED_MOVE = 2000f;

        /// <summary>
        /// Рабочая область для скролла
        /// </summary>
        public RectTransform area;

        /// <summary>
        /// Видимое количество элементов
        /// </summary>
        public int CountVisible = 3;

        /// <summary>
        /// Размер элемента
        /// </summary>
        public Vector2 itemSize = Vector2.one * 100;

        /// <summary>
        /// Кол-во кешированных элементов
        /// </summary>
        public int cachedItemsCount = 4;

        /// <summary>
        /// Объект - Обертка одного итема для ScrollView
        /// </summary>
        public GameObject template;

        /// <summary>
        /// цель скрола, все элементы - его дети
        /// </summary>
        public RectTransform content;

        /// <summary>
        /// Компонент, для доступа к ScrollRect внутри ScrollVie
        /// </summary>
        public ScrollRect scrollView;

        public float paddingX;

        public float paddingY;

        public bool needUpdatePaddings = true;

        private Vector3 initialPosition = Vector3.zero;

        /// <summary>
        /// Views in on-screen order from left to right. DragHorizontal moves nodes between the
        /// ends, so list order and x positions must stay in step.
        /// </summary>
        private LinkedList<ItemViewController> itemsVisual = new LinkedList<ItemViewController>();

        private int currentIndex;

        private float halfSize;

        private DirectionMove direction;

        public event System.EventHandler<EventArgsGeneric<IBaseItem>> SelectedChanged;

        private int _lastIndex;

        /// <summary>
        /// Index of the last handled scroll step. DragHorizontal compares it with currentIndex to
        /// decide which end to recycle.
        /// </summary>
        private int lastIndex
        {
            get => _lastIndex;
            set => _lastIndex = value;
        }

        public List<IBaseItem> Items
        {
            get => this.items;
            set
            {
                // A short non-empty list is repeated whole until it fills the ring. For example,
                // CountVisible 3 and cachedItemsCount 4 need 7, so three items grow to 3, 6, then
                // 9 entries. An empty list is stored as is, and FillItems ignores it.
                if (value.Count > 0 && value.Count < (this.cachedItemsCount + this.CountVisible))
                {
                    List<IBaseItem> list = new List<IBaseItem>();
                    while (list.Count < (this.cachedItemsCount + this.CountVisible))
                    {
                        list.AddRange(value);
                    }
                    this.items = list;
                }
                else
                {
                    this.items = value;
                }

                this.ItemsChanged();
            }
        }

        public void UpdateItems()
        {
            // Start index for the first view, and each later view takes the next index, wrapped.
            // For example, with 9 items, ring 7 and currentIndex -5 the start is 5 + (9 - 3) = 11,
            // which wraps to 2.
            int itemIndex = -this.currentIndex + (this.items.Count - ((this.CountVisible + this.cachedItemsCount) / 2));

            Debug.LogError(">>> " + this.currentIndex + " " + itemIndex);
            foreach (ItemViewController itemViewController in this.itemsVisual)
            {
                int i = this.GetindexItemFromRelative(itemIndex);

                IBaseItem item = this.GetItemByIndex(i);

                itemViewController.OnValueChanged(item);

                itemIndex++;
            }
        }

        private bool isInitialized = false;

        private void ItemsChanged()
        {
            this.FillItems();
        }

        private void UpdateHorizontal(float offset, int i, float yOffset, ItemViewController ic)
        {
            // Places the view one stride of itemSize.x + paddingX per step from offset and fills
            // it with the list item for index i.
            ic.SetPosition(new Vector3(offset + (i * (this.itemSize.x + this.paddingX)), yOffset));

            int _index = this.GetindexItemFromRelative(i);

            IBaseItem item = this.GetItemByIndex(_index);

            ic.OnValueChanged(item);
        }

        private void FillItems()
        {
            if (this.items.Count == 0 || this.content == null)
            {
                return;
            }
            // Ring size, which is the number of view objects created.
            int size = this.CountVisible + this.cachedItemsCount;

            if (scrollView.horizontal)
            {
                // Returns content to the position captured in Awake before laying out.
                this.content.localPosition = this.initialPosition;
                Vector2 cSize = new Vector2(this.content.rect.width, this.content.rect.height) * 0.5f;
                // Distance from the row's center to its end item's center. For example, ring 7
                // with itemSize.x 100 and paddingX 0 gives 300. With content 600 wide the offset
                // is 0 and views sit at x 0 to 600, at y minus half the content height.
                this.halfSize = ((size - 1) * 0.5f) * (this.itemSize.x + this.paddingX);

                float offset = cSize.x - this.halfSize;

                if (itemsVisual.Count == 0)
                {
                    // The template is active only while cloning, so the clones start active. Views
                    // are created only on the first fill, and later calls reposition and refill
                    // the existing ones.
                    this.template.SetActive(true);

                    for (var i = 0; i < size; ++i)
                    {
                        GameObject go = UnityEngine.Object.Instantiate(this.template);
                        go.name = "item_" + i;
                        ItemViewController ic = go.GetComponent<ItemViewController>();
                        ic.transform.SetParent(this.content.transform);
                        ic.transform.localScale = Vector3.one;
                        var rect = (RectTransform)ic.transform;
                        rect.sizeDelta = this.itemSize;
                        this.itemsVisual.AddLast(ic);

                        this.UpdateHorizontal(offset, i, -cSize.y, ic);
                    }

                    this.template.SetActive(false);
                }
                else
                {
                    int i = 0;
                    foreach (ItemViewController ic in this.itemsVisual)
                    {
                        this.UpdateHorizontal(offset, i, -cSize.y, ic);
                        i++;
                    }
                }

                if (this.isRound)
                {
                    // DontRequireReceiver lets children without an UpdateScale method ignore the
                    // message.
                    this.content.BroadcastMessage("UpdateScale", this.itemSize.x, SendMessageOptions.DontRequireReceiver);
                }

                // For example, content x 0 with ring 7 gives 0 - 3 = -3, so the selection raised
                // below is item 3.
                this.lastIndex = (int)((int)this.content.localPosition.x / (this.itemSize.x + this.paddingX)) - (size / 2);

                int indexRelative = this.GetindexItemFromRelative(-this.lastIndex);
                this.OnSelectedChanged(this.items.ElementAt(indexRelative));
            }
            else if (scrollView.vertical)
            {
            }
        }

        /// <summary>
        /// Возвращает индекс для записи в _визуальный_ элемент 
        /// по относительному индексу
        /// </summary>
        /// <param name="relativeIndex">Относительный индекс</param>
        /// <returns>Индекс реального элемента</returns>
        private int GetindexItemFromRelative(int relativeIndex)
        {
            // With an empty list the index comes back unchanged, and GetItemByIndex then returns
            // null.
            if (this.items.Count == 0)
            {
                return relativeIndex;
            }
            int result = relativeIndex;
            // Maps any integer into 0 to Count - 1 so the carousel wraps both ways. With 9 items,
            // -11 % 9 is -2 and 9 - 2 gives 7, while 4 stays 4.
            if (Mathf.Abs(result) >= this.items.Count)
            {
                result = result % this.items.Count;
            }

            if (result < 0)
            {
                result = this.items.Count + result;
            }

            return result;
        }

        private IBaseItem GetItemByIndex(int idx)
        {
            if (this.items.Count == 0)
            {
                return null;
            }

            // idx must already be wrapped, because ElementAt throws for an index outside the list.
            return this.items.ElementAt(idx);
        }

        private void Awake()
        {
            this.initialPosition = content.localPosition;
            // The integer division requires itemSize.x + paddingX to be at least 1 after
            // truncation.
            int realItemPos = (int)content.localPosition.x / (int)(this.itemSize.x + this.paddingX);
            this.lastIndex = realItemPos - ((this.CountVisible + this.cachedItemsCount) / 2);
        }

        private void Start()
        {
            // Until this runs, OnDragSR, Next and Prev do nothing and ScrollAtCoroutine waits.
            this.isInitialized = true;
        }

        public void ScrollAt(int idx, System.Action done)
        {
            // The index is shifted back by CountVisible before it becomes a position. done must
            // not be null, and it runs when the move ends.
            idx -= this.CountVisible;
            this.StartCoroutine(this.ScrollAtCoroutine(idx, () => { done(); }));
        }

        private IEnumerator ScrollAtCoroutine(int idx, System.Action callback)
        {
            while (!isInitialized)
            {
                yield return null;
            }

            // Takes the shorter way round the loop. For example, with 9 items idx 6 exceeds 4 and
            // becomes -3.
            if (Mathf.Abs(idx) > this.items.Count / 2)
            {
                idx -= this.items.Count;
            }

            Vector3 pos = this.content.localPosition;
            if (this.scrollView.horizontal)
            {
                pos.x = -idx * (this.itemSize.x + this.paddingX);
            }
            else
            {
                pos.y = idx * (this.itemSize.y + this.paddingY);
            }

            // Frame budget: after 5000 frames the loop stops and content is snapped to the target.
            int cnt = 5000;
            while (this.content.localPosition != pos)
            {
                cnt--;
                // Moves at SPEED_MOVE units per second, but a frame step over half an item is cut
                // to a quarter item. For example, itemSize.x 100 at 30 fps gives about 67, so a
                // step of 25 is used.
                float step = Time.deltaTime * SPEED_MOVE;
                if (this.scrollView.horizontal)
                {
                    if (step > this.itemSize.x / 2)
                    {
                        step = this.itemSize.x / 4;
                    }
                }
                else
                {
                    if (step > this.itemSize.y / 2)
                    {
                        step = this.itemSize.y / 4;
                    }
                }

                this.content.localPosition = Vector3.MoveTowards(this.content.localPosition, pos, step);
                if (cnt <= 0)
                {
                    break;
                }

                yield return null;
            }

            this.content.localPosition = pos;

            callback();
            yield break;
        }

        private void DragHorizontal()
        {
            // Stride in whole units. The position is rounded, and the division truncates toward
            // zero.
            int size = (int)(this.itemSize.x + this.paddingX);
            int pos = Mathf.RoundToInt(this.content.localPosition.x);
            int indx = pos / size;
            // For example, stride 100, ring 7 and content x -250 give -2, so currentIndex is -5.
            this.currentIndex = indx - ((this.CountVisible + this.cachedItemsCount) / 2);
            int relativeIdx = 0;
            if (this.lastIndex != this.currentIndex)
            {
                // Content moved left, so the leftmost view moves one ring width to the right end
                // and shows the next item. From lastIndex -3 to currentIndex -5 it gets item 5 + 3
                // = 8. One view is recycled per call.
                if (this.lastIndex > this.currentIndex)
                {
                    var item = this.itemsVisual.First;
                    this.itemsVisual.RemoveFirst();
                    this.itemsVisual.AddLast(item);

                    Vector3 pos0 = item.Value.transform.localPosition;

                    pos0.x = (int)(pos0.x + ((this.CountVisible + this.cachedItemsCount) * (this.itemSize.x + this.paddingX)));
                    item.Value.SetPosition(pos0);

                    if (this.items.Count > 0)
                    {
                        int i = -this.currentIndex + ((this.CountVisible + this.cachedItemsCount) / 2);

                        int k = this.GetindexItemFromRelative(i);

                        IBaseItem newItem = this.GetItemByIndex(k);

                        item.Value.OnValueChanged(newItem);

                        relativeIdx = -this.currentIndex;
                    }
                }
                else
                {
                    // Content moved right, so the rightmost view moves one ring width to the left
                    // end and gets the item before the first.
                    var item = this.itemsVisual.Last;
                    this.itemsVisual.RemoveLast();
                    this.itemsVisual.AddFirst(item);

                    Vector3 pos0 = item.Value.transform.localPosition;

                    pos0.x = (int)(pos0.x - ((this.CountVisible + this.cachedItemsCount) * (this.itemSize.x + this.paddingX)));
                    item.Value.SetPosition(pos0);

                    if (this.items.Count > 0)
                    {
                        int i = -this.currentIndex - ((this.CountVisible + this.cachedItemsCount) / 2);

                        int k = this.GetindexItemFromRelative(i);

                        IBaseItem newItem = this.GetItemByIndex(k);

                        item.Value.OnValueChanged(newItem);

                        relativeIdx = -this.currentIndex;
                    }
                }

                this.lastIndex = this.currentIndex;
                // The selected item is the one at -currentIndex, wrapped into the list.
                int indexItem = this.GetindexItemFromRelative(relativeIdx);
                IBaseItem itemSelected = this.GetItemByIndex(indexItem);
                this.OnSelectedChanged(itemSelected);
            }

            if (this.isRound)
            {
                this.content.BroadcastMessage("UpdateScale", this.itemSize.x, SendMessageOptions.DontRequireReceiver);
            }
        }

        private void DragVertical()
        {
        }

        /// <summary>
        /// Takes the scroll value but reads only content's position. The call is ignored before
        /// Start or while the list is empty.
        /// </summary>
        public void OnDragSR(Vector2 data)
        {
            if (!this.isInitialized)
            {
                return;
            }
            if (this.items.Count == 0)
            {
                return;
            }
            if (this.scrollView.horizontal)
            {
                this.DragHorizontal();
            }
            else if (this.scrollView.vertical)
            {
                this.DragVertical();
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (this.scrollView.horizontal)
            {
                // Both horizontal branches snap x to a whole stride by truncating toward zero and
                // differ only in the direction they store.
                float dx = eventData.position.x - eventData.pressPosition.x;
                if (dx > 0)
                {
                    int size = (int)(this.itemSize.x + this.paddingX);
                    var pos = this.content.transform.localPosition;
                    int indx = (int)pos.x / size;
                    pos.x = indx * size;
                    this.content.transform.localPosition = pos;
                    direction = DirectionMove.Next;
                }
                else
                {
                    int size = (int)(this.itemSize.x + this.paddingX);
                    var pos = this.content.transform.localPosition;
                    int indx = (int)pos.x / size;
                    pos.x = indx * size;
                    this.content.transform.localPosition = pos;
                    direction = DirectionMove.Prev;
                }
            }
            else if (this.scrollView.vertical)
            {
                // Vertical snapping rounds up after an upward drag and truncates otherwise.
                float dx = eventData.position.y - eventData.pressPosition.y;
                if (dx > 0)
                {
                    var pos = this.content.transform.localPosition;
                    int indx = 1 + (int)(pos.y / (this.itemSize.y + this.paddingY));
                    pos.y = indx * (this.itemSize.y + this.paddingY);
                    this.content.transform.localPosition = pos;
                    direction = DirectionMove.Next;
                }
                else
                {
                    var pos = this.content.transform.localPosition;
                    int indx = (int)(pos.y / (this.itemSize.y + this.paddingY));
                    pos.y = indx * (this.itemSize.y + this.paddingY);
                    this.content.transform.localPosition = pos;
                    direction = DirectionMove.Prev;
                }
            }
        }

        public void Next()
        {
            if (!this.isInitialized)
            {
                return;
            }
            direction = DirectionMove.Next;
            if (this.scrollView.horizontal)
            {
                // Shifts content one whole stride left on truncated integers, with no animation.
                // Views are recycled only once DragHorizontal sees the new position.
                Vector3 pos = this.content.transform.localPosition;
                pos.x = (int)pos.x - (int)(this.itemSize.x + this.paddingX);
                this.content.transform.localPosition = pos;
            }
            else if (this.scrollView.vertical)
            {
                Vector3 pos = this.content.transform.localPosition;
                pos.y = (int)pos.y - (int)(this.itemSize.y + this.paddingY);
                this.content.transform.localPosition = pos;
            }
        }

        public void Prev()
        {
            if (!this.isInitialized)
            {
                return;
            }

            this.direction = DirectionMove.Prev;
            if (this.scrollView.horizontal)
            {
                Vector3 pos = this.content.transform.localPosition;
                // Mirror of Next: content moves one stride right, or up in vertical mode.
                pos.x = (int)pos.x + (int)(this.itemSize.x + this.paddingX);
                this.content.transform.localPosition = pos;
            }
            else if (this.scrollView.vertical)
            {
                Vector3 pos = this.content.transform.localPosition;
                pos.y = (int)pos.y + (int)(this.itemSize.y + this.paddingY);
                this.content.transform.localPosition = pos;
            }
        }

        protected virtual void OnSelectedChanged(IBaseItem item)
        {
            // Listeners receive this controller as the sender.
            this.SelectedChanged?.Invoke(this, new EventArgsGeneric<IBaseItem>(item));
        }

        public void AddListener(System.EventHandler<EventArgsGeneric<IBaseItem>> action)
        {
            this.SelectedChanged += action;
        }

        public void RemoveListener(System.EventHandler<EventArgsGeneric<IBaseItem>> action)
        {
            this.SelectedChanged -= action;
        }
    }
}
