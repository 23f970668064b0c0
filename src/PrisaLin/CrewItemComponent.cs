/*
 * Scroll-list cell that shows one crew sprite, looked up by name in SpritesCache: Initialize sets
 * it from a model, and OnValueChanged refreshes it from a bound item.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PrisaLin
{
	public class CrewItemComponent : ItemViewController
	{
		[SerializeField]
		private Image image;

		public override void SetPosition(Vector3 pos)
		{
			transform.localPosition = pos;
		}

		public void Initialize(IBaseScrollItemModel model)
		{
			image.sprite = SpritesCache.Find(model.SpriteName);
		}

		public override void OnValueChanged(System.Object obj)
		{
			var item = (IBaseItem)obj;
			if (item == null || image == null) return;

			image.sprite = SpritesCache.Find(item.Model.SpriteName);
		} 
	}
}
