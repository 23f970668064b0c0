/*
 * Owns a list of list-item mediators; Clear calls Destroy on each item in insertion order and then
 * empties the list.
 */
namespace PrisaLin
{
    using System.Collections.Generic;
    using UnityEngine;

    public class PopupItemCollections : IPopupItemCollections
    {
        private List<IListItemMediator> _items; 

        public PopupItemCollections()
        {
            this._items = new List<IListItemMediator>();
        }

        public void AddItem(IListItemMediator item)
        {
            this._items.Add(item);
        }

        public void RemoveItem(IListItemMediator item)
        {

        }

        public void Clear()
        {
            // Destroy runs on every item before the list is emptied, so the items must not change
            // this collection while it runs.
            foreach (var item in this._items)
            {
                item.Destroy();
            }
            
            this._items.Clear();
        }
    } 
}
