/*
 * Talk bubble contract: bubbles are taken free or shown with text, repositioned against a UI
 * camera and hidden; a teleport effect signals completion.
 */
using UnityEngine;
using PrisaLin;
using System;

namespace PrisaLin
{
	public interface ITalkerTextsManager
	{
		TalkBubble GetFreeText();
		void ShowTeleportEffect( Vector3 pos, Transform parent, bool isAdd, Action done);
		TalkBubble Show(string text);
		void UpdatePosition(TalkBubble textWindow, Vector3 pos, Camera uiCam);
		void Hide(TalkBubble textWindow);
	}
}
