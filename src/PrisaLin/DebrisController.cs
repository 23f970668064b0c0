/*
 * Places a single loot sprite on a diagonal through its parent's origin and slides it between the
 * two ends of that diagonal by a normalized distance. InitializeDebris sets the sprite, and
 * RemoveLoot hides it and puts it back at the start.
 */
using UnityEngine;
using Common;

namespace PrisaLin
{
	public class DebrisController : MonoBehaviour, IDebrisController
	{
		private const float SCREEN_PERCENT = 6f;

		private const int MAX_COUNT_DEBRIS = 16;

		private const float LOOT_OFFSET = 12.8f;

		[SerializeField]
		private LootObject _lootObj;

		private Vector3 _pointLoot0;

		private Vector3 _pointLoot1;

		private void Start()
		{
			// The line is a unit diagonal scaled by Screen.width / 6. A width of 1200 gives length
			// 200, so the ends are about (141, 141) and (-141, -141).
			var middlePoint = (Vector3.right + Vector3.up * 1).normalized * (float)Screen.width / SCREEN_PERCENT;
			_lootObj.transform.localPosition = middlePoint  ;
			_pointLoot0 = middlePoint;
			_pointLoot1 =  -middlePoint;
		}

		public void InitializeDebris(Sprite sprite)
		{
			_lootObj.GetComponent<SpriteRenderer>().sprite = sprite;
			_lootObj.gameObject.SetActive(true); 
		}

		public void Move(double normalizedDistance)
		{
			// A distance of 0 puts the loot at _pointLoot0 and 1 puts it at the mirrored end; 0.5
			// places it at the origin.
			_lootObj.transform.localPosition = Vector3.Lerp(_pointLoot0, _pointLoot1, (float)normalizedDistance);
		}

		public void RemoveLoot()
		{
			_lootObj.gameObject.SetActive(false);
			_lootObj.transform.localPosition = _pointLoot0;
		}

		public void ShowLoot()
		{
			_lootObj.gameObject.SetActive(true);			
		}

		public void HideLoot()
		{
			_lootObj.gameObject.SetActive(false);
		}
	}
}
