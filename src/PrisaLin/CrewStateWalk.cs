/*
 * Crew state that walks the member to a random free point from IRoomsMap, switches to idle on
 * arrival and then ends, which lets the state machine pick the next state.
 */
using Common;
using UnityEngine;

namespace PrisaLin{
	public class CrewStateWalk : CrewStateBase{

		private readonly IRoomsMap _roomsMap;

		public CrewStateWalk(IRoomsMap roomsMap){
			_roomsMap = roomsMap;
		}

		public override void Start(){
			
			int targetPoint = _roomsMap.GetRandomFreePoint();

			_currentMember.SetAnimation(TypeOfAnimation.move);
			
			_currentMember.MoveToPoint(targetPoint, (p) => {

				_currentMember.SetAnimation(TypeOfAnimation.idle);

				OnStateEnd();
			});
		}
	}
}
