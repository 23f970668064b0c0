/*
 * Base list-popup view. It keeps a list of item views cloned from a template under itemsParent and
 * grows or shrinks that list to match a data list. It also wires the close button and can move the
 * layout to line up with a given item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace PrisaLin
{
	public class ListPopupREFACTORING : BaseView, IPopupDependencies
	{
		private const int ITEM_HEIGHT = 100;

		[SerializeField]
		Text title;
		[SerializeField]
		protected Button closeButton;

		[SerializeField]
		protected Transform itemsParent;
		[SerializeField]
		protected VerticalLayoutGroup verticalLayoutGroup;
		[SerializeField]
		protected ScrollRect scrollRect;

		protected List<MonoBehaviour> _items = new List<MonoBehaviour>();
		protected float defaultHeight;
		protected float itemHeight;

		ItemPanel currExpanded;

		protected void InitItems<T>(IList processes, T itemTemplate) where T : MonoBehaviour
		{
			if (processes.Count > _items.Count)
			{
				var len = processes.Count - _items.Count;
				// The template is switched on while cloning so the copies start active, then
				// switched off again so only the clones show.
				itemTemplate.gameObject.SetActive(true);
				for (int i = 0; i < len; i++)
					AddNewItem(itemTemplate);
				itemTemplate.gameObject.SetActive(false);
			}
			else
			{
				var len = _items.Count - processes.Count;
				// Shrinking removes items from the end of the list and destroys their objects.
				for (int i = 0; i < len; i++)
				{
					GameObject.Destroy(_items[_items.Count - 1].gameObject);
					_items.RemoveAt(_items.Count - 1);
				}
			}
		}

		protected T AddNewItem<T>(T item) where T : MonoBehaviour
		{
			var go = GameObject.Instantiate(item.gameObject);
			go.transform.SetParent(itemsParent);
			go.transform.SetSiblingIndex(itemsParent.childCount);
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
			// Names are zero-padded indices; for example the fourth item becomes item_003.
			go.name = "item_" + _items.Count.ToString().PadLeft(3, '0');
			var itemView = go.GetComponent<T>();
			// Any component on the new object with an InitItemObject method receives the item's
			// index; if there is none, the message is ignored.
			itemView.SendMessage("InitItemObject", _items.Count, SendMessageOptions.DontRequireReceiver);
			_items.Add(itemView);
			return itemView;
		}

		public virtual float ItemHeight
		{
			get
			{
				return 0;
			}
		}

		protected virtual void Init(Action onCloseAction)
		{
			SetCloseAction(onCloseAction);
		}

		public void SetCloseAction(Action onCloseAction)
		{
			if (!closeButton)
				return;

			// Removing earlier listeners keeps repeated calls from stacking several close
			// handlers; without a close button this method does nothing.
			closeButton.onClick.RemoveAllListeners();
			closeButton.onClick.AddListener(() =>
			{
				CloseView();
				if (onCloseAction != null)
					onCloseAction();
			});
		}

		protected void OnExpand(bool isExpand, ItemPanel item)
		{

		}
		protected void Snap(ItemPanel item)
		{
			var localPos = verticalLayoutGroup.transform as RectTransform;
			// pos is the layout group's position minus the item's, both in the scroll rect's local
			// space; it is lowered by itemHeight and then assigned as the group's anchored
			// position.
			Vector2 pos = (Vector2)scrollRect.transform.InverseTransformPoint(localPos.position) -
						(Vector2)scrollRect.transform.InverseTransformPoint((item.transform as RectTransform).position);
			pos.y -= itemHeight;
			localPos.anchoredPosition = pos;
		}

		protected void InitParametrs()
		{

		}
		public void SetDependencies(IWindowsManager windowsManager, PopupDataContext context)
		{

		}
	}
}
