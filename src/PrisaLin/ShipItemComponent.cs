/*
 * Shows one ship entry in a scroll list: its sprite, a check mark for the current ship, and labels
 * for new or unavailable ships. OnValueChanged binds the view to an item and follows its model's
 * OnChanged event. The view redraws through UpdateElt whenever the model's Update is called.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;


namespace PrisaLin
{
	public class ShipItemComponent : ItemViewController
	{
		[SerializeField]
		private Image image;

		[SerializeField]
		private Image imageCheckCurrent;

		[SerializeField]
		private Text newShip;

		[SerializeField]
		private Text unAvaible;

		private IBaseItem currentItem;

		private void Start()
		{

		}

		public override void SetPosition(Vector3 pos)
		{
			transform.localPosition = pos;
		}

		private void UpdateScale(float length)
		{
			float scale = 1.4f;
			float paddLeft = Mathf.Abs((transform as RectTransform).anchoredPosition.x + transform.parent.localPosition.x) / ((transform.parent as RectTransform).rect.width / 2);
			image.transform.localScale = Vector3.Lerp(Vector3.one * scale, Vector3.one * 0.1f, paddLeft);
			image.transform.localPosition = Vector3.Lerp(Vector3.zero, Vector3.up * length * 0.3f, paddLeft);

			
			if (image.transform.localScale.x >= 1.1f)
			{				
				image.color = new Color(1, 1, 1, 1);
				imageCheckCurrent.color = new Color(1, 1, 1, 1);
				unAvaible.color = new Color(1, 1, 1, 1);
				newShip.color = new Color(1, 1, 1, 1);
			}
			else
			{				
				image.color = new Color(0, 0, 0, 0);
				imageCheckCurrent.color = new Color(0, 0, 0, 0);
				unAvaible.color = new Color(0, 0, 0, 0);
				newShip.color = new Color(0, 0, 0, 0);
			}
		}

		private void OnChanged()
		{
			UpdateElt();
		}

		public override void OnValueChanged(object obj)
		{
			// The view unhooks from the previous model first, so a recycled view stops redrawing
			// for an item it no longer shows.
			if (currentItem != null && currentItem.Model != null)
			{
				currentItem.Model.OnChanged -= OnChanged;
			}
			// A null value leaves the view unsubscribed and still showing its last content.
			if (obj == null)
			{
				Debug.LogError("ERROR : OnValueChanged  obj == null ");
				return;
			}
			currentItem = (IBaseItem)obj;
			if (currentItem == null || image == null)
			{
				Debug.LogError("ERROR : OnValueChanged  item == null || image == null ");
				return;
			}
			currentItem.Model.OnChanged += OnChanged;
			UpdateElt();
		}

		private void UpdateElt()
		{
			image.sprite = Resources.Load<Sprite>(Common.ResourcesConfig.GetPath(currentItem.Model.SpriteName));

			// Data must be a ShipModelData. This cast fails on a model whose Data is a
			// RoomModelData, and a model whose Data getter throws stops here.
			var data = (ShipModelData)currentItem.Model.Data;
			imageCheckCurrent.gameObject.SetActive(data.isCurrent);
			imageCheckCurrent.color = data.isCurrent ? Color.white : Color.gray;
			var state = currentItem.Model.PlayerData.GetShipStatus(currentItem.Model.Name);

			unAvaible.gameObject.SetActive(!data.isAvailable);
			// New status wins over availability. The unavailable label is hidden and the localized
			// new text is shown, even when isAvailable is false.
			if (state == ItemState.New)
			{ 
				unAvaible.gameObject.SetActive(false);
				newShip.text = Localization.GetString("ship_wnd_new_ship");
			}
			else if(data.isAvailable)
			{
				newShip.text = string.Empty;
			}
			else
			{
				newShip.text = string.Empty;
			}

		}

	}
}
