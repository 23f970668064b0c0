/*
 * Base loop that picks a state for the member returned by GetCrewMember and starts it. On StateEnd
 * it unsubscribes and picks again, so states run back to back. A prefab name containing "vip" in
 * any case, such as "CrewVIP", gets CrewStateInspect from _PoolManager; any other name gets
 * CrewStateWalk.
 */
using System;
using Common;
using UnityEngine;

namespace PrisaLin{

	public abstract class CrewStateMachine{

		private LogicCrewState state;

		private ICrewState _currentCrewState;
		/// <summary>
		/// Not assigned in this class; a subclass must set it before Start is called.
		/// </summary>
		protected IPoolManager _PoolManager;

		public void Start(){
			int rnd = UnityEngine.Random.Range(0, 100);
			
			ICrewMember crewMember = GetCrewMember();
			if (crewMember.Prefab.ToLower().Contains("vip")){
				_currentCrewState = _PoolManager.Create<CrewStateInspect>();
			}
			else{
				_currentCrewState = _PoolManager.Create<CrewStateWalk>();
			}

			_currentCrewState.StateEnd += OnStateEnd;
			_currentCrewState.Initialize(crewMember);
			_currentCrewState.Start();
		}

		private void OnStateEnd(object sender, EventArgs e){

			_currentCrewState.StateEnd -= OnStateEnd;
			_currentCrewState = null;
			Start();
		}

		protected abstract ICrewMember GetCrewMember();

		protected virtual int GetWorkedTarget(){
			return -1;
		}

		protected virtual int GetWalkingTarget(){
			return -1;
		}

		public virtual void SetAnimation(TypeOfAnimation animation){
			
		}
	}
}
