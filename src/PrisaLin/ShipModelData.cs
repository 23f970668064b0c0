/*
 * Per-ship state; ShipItemComponent reads isCurrent and isAvailable when drawing an entry.
 */
using Common;

namespace PrisaLin
{
	public class ShipModelData
	{
		public string name = string.Empty;
		public int level = 1;
		public bool isNew;
		public bool isAvailable;
		public bool isBought;
		public bool isCurrent;
		public int index;
	}
}
