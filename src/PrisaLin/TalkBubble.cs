/*
 * Component on a speech bubble that exposes its localized text label for the talker manager to
 * fill.
 */
using UnityEngine;

namespace PrisaLin
{
	public class TalkBubble : MonoBehaviour
	{
		public LocalizedText text;
	}
}
