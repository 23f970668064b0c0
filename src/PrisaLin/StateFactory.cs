/*
 * Zenject factory that maps each LogicCrewState value (Idle, Walk, Work or VipInspect) to a state
 * object obtained from the pool manager. Any other value reaches the throw, which puts that value
 * into the UnityException message.
 */
using Common;
using Zenject;

namespace PrisaLin{
	public class StateFactory : IFactory, IFactory<LogicCrewState, ICrewState>{

		private readonly DiContainer _container;
		private readonly IPoolManager _poolManager;

		public StateFactory(IPoolManager poolManager){
			_poolManager = poolManager;
		}

		public ICrewState Create(LogicCrewState crewState){
			switch (crewState){
				case LogicCrewState.Idle:
					return _poolManager.Create<CrewStateIdle>();
				case LogicCrewState.Walk:
					return _poolManager.Create<CrewStateWalk>();
				case LogicCrewState.Work:
					return _poolManager.Create<CrewStateWork>();
				case LogicCrewState.VipInspect:
					return _poolManager.Create<CrewStateInspect>();
			}

			throw new UnityEngine.UnityException("Invalid crewState type " + crewState);
		}
	}
}
