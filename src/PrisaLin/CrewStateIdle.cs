/*
 * Crew state that plays the idle animation and ends itself once UtilsMono.Wait fires after 2f; the
 * callback ignores the int payload 0.
 */
using Common;
using UnityEngine;

namespace PrisaLin{
	public class CrewStateIdle : CrewStateBase{

		public CrewStateIdle(){
		}

		public override void Start(){
			_currentMember.SetAnimation(TypeOfAnimation.idle);
			UtilsMono.Wait<int>(2f, (prm) =>{
				OnStateEnd();
			}, 0);
		}

	}
}
