/*
 * Scroll-list cell for a room. Initialize loads the sprite from Resources at the path
 * ResourcesConfig gives for the model's sprite name. OnValueChanged moves the OnChanged
 * subscription from the previously bound item's model to the new one. UpdateScale sizes and shows
 * or hides the visuals by distance from the parent's centre.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PrisaLin
{
	public class RoomItemComponent : ItemViewController
	{
		[SerializeField]
		private Image image;

		[SerializeField]
		private Image imageCheckCurrent;

		[SerializeField]
		private Text newRoom;

		[SerializeField]
		private Text unAvaible;

		private IBaseItem currentItem;

		public override void SetPosition(Vector3 pos)
		{
			transform.localPosition = pos;
		}

		public void Initialize(IBaseScrollItemModel model)
		{
			image.sprite = Resources.Load<Sprite>(Common.ResourcesConfig.GetPath(model.SpriteName));
		}

		private void UpdateScale(float length)
		{
			float maxPOS = 1.4f;
			float maxScale = 1.0f;
			float minScale = 0.1f;
			// amount is the distance from the parent's centre measured in half-widths: it is 0 at
			// the centre and 1 at either edge, and Lerp clamps larger values to 1.
			float amount = Mathf.Abs(((RectTransform)transform).anchoredPosition.x + transform.parent.localPosition.x) / (((RectTransform)transform.parent).rect.width / 2f);

			image.transform.localScale = Vector3.Lerp(Vector3.one * maxPOS, Vector3.one * minScale, amount);
			image.transform.localPosition = Vector3.Lerp(Vector3.zero, Vector3.up * length * 0.3f, amount);
			// Scale is 1.4 - 1.3 * amount, so it reaches 1.1 only while amount is at most about
			// 0.23. For example, amount 0.2 gives 1.14 and full opacity, while 0.3 gives 1.01 and
			// full transparency for all four graphics.
			if (image.transform.localScale.x >= maxScale + 0.1f)
			{
				image.color = new Color(1, 1, 1, 1);
				imageCheckCurrent.color = new Color(1, 1, 1, 1);
				unAvaible.color = new Color(1, 1, 1, 1);
				newRoom.color = new Color(1, 1, 1, 1);
			}
			else
			{
				image.color = new Color(0, 0, 0, 0);
				imageCheckCurrent.color = new Color(0, 0, 0, 0);
				unAvaible.color = new Color(0, 0, 0, 0);
				newRoom.color = new Color(0, 0, 0, 0);
			}
		}

		private void OnChanged()
		{

		}

		public override void OnValueChanged(System.Object obj)
		{
			// Unsubscribing first keeps a reused cell from still listening to its old model.
			if (currentItem != null && currentItem.Model != null)
			{
				currentItem.Model.OnChanged -= OnChanged;
			}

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
		}
	}
}
