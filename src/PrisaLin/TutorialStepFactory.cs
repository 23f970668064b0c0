/*
 * Turns a tutorial step type into a step object created through the pool manager, so callers get
 * an ITutorialStep without naming its concrete class.
 */
using Common;
using UnityEngine;
using Zenject;

namespace PrisaLin {
	public class TutorialStepFactory : IFactory<TutorialStepType, ITutorialStep> {
		private readonly IPoolManager _poolManager;

		public TutorialStepFactory(IPoolManager poolManager) {
			_poolManager = poolManager;
		}

		public ITutorialStep Create(TutorialStepType stepType)
		{
			switch(stepType)
			{
			case TutorialStepType.hide_arrow:
					return _poolManager.Create<HideArrowTutorialStep>();
			case TutorialStepType.show_arrow:
					return _poolManager.Create<ShowArrowTutorialStep>();
			case TutorialStepType.show_asteroid:
					return _poolManager.Create<ShowAsteroidTutorialStep>();
			case TutorialStepType.show_message:
					return _poolManager.Create<ShowMessageTutorialStep>();
			case TutorialStepType.wait_player_event:
					return _poolManager.Create<WaitPlayerEventTutorialStep>();
				case TutorialStepType.wait_player_money:
					return _poolManager.Create<WaitPlayerMoneyTutorialStep>();
				case TutorialStepType.reset_occupation:
					return _poolManager.Create<ResetOccupationTutorialStep>();
				// Any type without its own case here yields an empty step, not an error.
				default:
					return _poolManager.Create<EmptyTutorialStep>();
			}
		}
	}
}
