/*
 * A step that hides the shared tutorial arrow and finishes at once in Start, so the tutorial goes
 * straight on to the next step.
 */
using UnityEngine;

namespace PrisaLin
{
	public class HideArrowTutorialStep : BaseTutorialStep
	{
		public HideArrowTutorialStep(IWindowsManager windowsManager, ITutorialArrow arrow)
		{
			_PopupManager = windowsManager;
			_Arrow = arrow;
		}

		public override void Start()
		{
			base.Start();

			_Arrow.Hide();
			OnFinishStep();

		}
	}
}
