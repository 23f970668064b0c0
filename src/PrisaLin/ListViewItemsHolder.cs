/*
 * Creates list item views from a template under a given parent, numbers each one, and keeps them
 * so Clear can destroy them all at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using Common;

namespace PrisaLin
{
	public class ListViewItemsHolder : IListViewItemsHolder
	{
		private List<MonoBehaviour> _items = new List<MonoBehaviour>();

		public T CreateViewItem<T>(T itemTemplate, Transform parent) where T : MonoBehaviour, IItemPanel
		{
			T viewItem = AddNewItem(itemTemplate, parent);
			return viewItem;
		}

		public void Clear()
		{
			// Destroyed Unity objects compare equal to null, so entries already destroyed
			// elsewhere are skipped before the list is emptied.
			for (int i = 0; i < _items.Count; i++)
				if (_items[i] != null)
					UnityUtils.Destroy(_items[i].gameObject);
			_items.Clear();
		}

		private void RemoveViewItem(IListItemMediator item)
		{

		}

		private void InitItems<T>(IList processes, T itemTemplate, Transform parent) where T : MonoBehaviour, IItemPanel
		{
			if (processes.Count > _items.Count)
			{
				var len = processes.Count - _items.Count;
				itemTemplate.gameObject.SetActive(true);
				for (int i = 0; i < len; i++)
					AddNewItem(itemTemplate, parent);
				itemTemplate.gameObject.SetActive(false);
			}
			else
			{
				var len = _items.Count - processes.Count;
				for (int i = 0; i < len; i++)
					_items.RemoveAt(_items.Count - 1);
			}
		}

		private T AddNewItem<T>(T item, Transform parent) where T : MonoBehaviour, IItemPanel
		{
			var go = GameObject.Instantiate(item.gameObject);
			go.transform.SetParent(parent);
			go.transform.SetSiblingIndex(parent.childCount);
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
			go.name = "item_" + _items.Count.ToString().PadLeft(3, '0');
			var itemView = go.GetComponent<T>();
			// The index passed to InitItem is the item's position in _items, so items are numbered
			// 0, 1, 2… in creation order. The GameObject name carries the same number, for example
			// item_002.
			itemView.InitItem(_items.Count);
			_items.Add(itemView);
			return itemView;
		}
	}
}
