/*
 * Crew state that walks a member between random free points until the guest visit raises
 * FinishTask, then walks it to one more free point and fires it. The repeating timer is registered
 * but not started in the constructor. It starts on each arrival, and its first tick stops it and
 * starts the next walk. No state end is raised; the member leaves through FireMember.
 */
using Common;
using UnityEngine;

namespace PrisaLin{
	public class CrewStateInspect : CrewStateBase{

		private const int INTERVAL = 1;

		private Timer _timer;

		private bool isFinished;

		private readonly ITimersManager _timersManager;
		private readonly IRoomsMap 		_roomsMap;
		private readonly IGuestVisit 	_guestVisit;
		private readonly ICrewMembersOwner _crewOwner;

		public CrewStateInspect
			(IRoomsMap roomsMap, IGuestVisit guestVisit, ITimersManager timersManager, ICrewMembersOwner crewOwner){

			_roomsMap = roomsMap;
			_guestVisit = guestVisit;
			_timersManager = timersManager;
			_crewOwner = crewOwner;

			_guestVisit.FinishTask += OnFinishTask;

			_timer = new Timer(INTERVAL, TimerType.VipInspect, 0);
			_timer.Elapsed += OnTimerElapsed;
			_timer.AutoReset = true;
			_timersManager.AddTimer(_timer, null);
		}

		public override void Start(){
			
			int targetPoint = _roomsMap.GetRandomFreePoint();
			
			_currentMember.SetAnimation(TypeOfAnimation.move);
			_currentMember.MoveToPoint(targetPoint, (p) => {

				_currentMember.SetAnimation(TypeOfAnimation.idle);

				_timer.Start();
			});
		}

		private void OnFinishTask(object sender, EventArgsGeneric<Task> e){

			_guestVisit.FinishTask -= OnFinishTask;

			// Once this is set, a tick still pending from the last arrival cannot start another
			// walk on top of the exit walk.
			isFinished = true;

			int targetPoint = _roomsMap.GetRandomFreePoint();
			
			_currentMember.SetAnimation(TypeOfAnimation.move);
			_currentMember.MoveToPoint(targetPoint, (p) => {

				_crewOwner.FireMember(_currentMember);
			});
		}

		private void OnTimerElapsed(object sender, EventArgsGeneric<float> e){

			_timer.Stop();

			if (!isFinished) Start();
		}
	}
}
