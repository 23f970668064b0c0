/*
 * A step that configures the shared tutorial arrow from its data (localized text, target name,
 * offsets and rotation), shows it, and finishes at once, leaving the arrow visible for the steps
 * that follow.
 */
using UnityEngine;

namespace PrisaLin
{
    public class ShowArrowTutorialStep : BaseTutorialStep
    {
        public ShowArrowTutorialStep(IWindowsManager windowsManager, ITutorialArrow arrow)
        {
            _PopupManager = windowsManager;
            _Arrow = arrow;
        }

        public override void Start()
        {
            base.Start();

            // An empty param means there is no target. The arrow is left untouched and only a
            // warning is logged, but the step still finishes.
            if (!string.IsNullOrEmpty(data.param))
            {
                _Arrow.SetText(Localization.GetString(data.text));
                _Arrow.SetTargetName(data.param);
                _Arrow.SetOffset(data.offsetAll, data.offsetMessage);
                _Arrow.ShowArrow(true);
                _Arrow.RotateArrow(data.arrowRotation);
                _Arrow.Update();
				// With hideWhenModal set, an arrow shown while a modal window is open is hidden
				// again straight away.
				if (data.hideWhenModal && _PopupManager.IsActiveModal()) {
					_Arrow.Hide();
				}
            }
            else
            {
                Debug.LogWarning("Cannot find target " + data.param);
            }

            OnFinishStep();
        }
    }
}
