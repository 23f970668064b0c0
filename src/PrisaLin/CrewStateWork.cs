/*
 * Crew state that walks the member to the room map's work target and plays the work animation for
 * 2.0 as timed by UtilsMono.Wait. It then returns the member to idle and ends.
 */
using Common;
using UnityEngine;

namespace PrisaLin{
	public class CrewStateWork : CrewStateBase{

		private readonly IRoomsMap _roomsMap;

		public CrewStateWork(IRoomsMap roomsMap){
			_roomsMap = roomsMap;
		}

		public override void Start(){
			
			int targetPoint = _roomsMap.GetWorkTarget();
				
			_currentMember.SetAnimation(TypeOfAnimation.move);
			_currentMember.MoveToPoint(targetPoint, (p) =>{
				_currentMember.SetAnimation(TypeOfAnimation.work);
				UtilsMono.Wait<int>(2.0f, (prm) =>{
					_currentMember.SetAnimation(TypeOfAnimation.idle);
					OnStateEnd();
				}, 0);

			});
		}
	}
}
