/*
 * A step that does nothing except finish as soon as it starts, so the tutorial moves straight past
 * it.
 */
using UnityEngine;

namespace PrisaLin
{
	public class EmptyTutorialStep : BaseTutorialStep
	{
		public EmptyTutorialStep(IWindowsManager windowsManager)
		{
			_PopupManager = windowsManager;
		}

		public override void Start()
		{
			base.Start();

			OnFinishStep();
		}
	}
}
