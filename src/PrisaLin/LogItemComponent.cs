/*
 * Scroll-list cell for a log line with a localized text and a time label. Each time the text
 * changes, UpdateHeight runs after TIME_WAIT_LAYOUT and copies the text's preferred height into
 * the LayoutElement's minimum height, so the cell's height follows the message.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PrisaLin
{
	public class LogItemComponent : ItemViewController
	{
		private const float TIME_WAIT_LAYOUT = 0.1f;

		[SerializeField]
		public LocalizedText text;
		[SerializeField]
		public Text time;

		private LayoutElement lElement;

		private void Awake()
		{
			lElement = GetComponent<LayoutElement>();
		}

		public override void SetPosition(Vector3 pos)
		{
			transform.localPosition = pos;
		}

		public void Initialize(IBaseScrollItemModel model)
		{
			text.text = model.Description;
		}

		public void Initialize(string tm, string textValue )
		{
			text.text = textValue;
			time.text = tm;
			
			UtilsMono.Wait(TIME_WAIT_LAYOUT, (p) =>
			{ 
				UpdateHeight();
			}, 1);
		}

		private void UpdateScale(float length) { }

		public override void OnValueChanged(System.Object obj)
		{
			var item = (LogItem)obj;
			if (item == null || text == null) return;

			text.text = item.Model.Description;
			// For a LogItem, the time label shows the model's ModelName.
			time.text = item.Model.ModelName;

			UtilsMono.Wait(TIME_WAIT_LAYOUT, (p) =>
			{
				UpdateHeight();
			}, 1);
		}

		private void UpdateHeight()
		{
			if (text == null) return;
			lElement.minHeight = text.preferredHeight;
		}
	}
}
