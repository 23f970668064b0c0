/*
 * Travel contract for flying between star systems: loaded from player data, it exposes passed and
 * remaining distance, moves to the next system, and raises events for level start and finish,
 * flights to another system, reaching the end, fly-state and star-system changes.
 */
using System;

namespace PrisaLin
{
	public interface ITravelling
	{
		event EventHandler ShipReachedTheEnd;
		event EventHandler BeginFlightToAnotherSystem;
		event EventHandler EndFlightToAnotherSystem;
		event EventHandler<EventArgsGeneric<double, double>> TravellingEvent;
		event EventHandler<EventArgsGeneric<StarSystemData>> ContinueLevel;
		event EventHandler LevelFinished;
		event EventHandler LevelStarted;
		event EventHandler<EventArgsGeneric<FlyState>> FlyStateChanged;
		event EventHandler<EventArgsGeneric<StarSystemData>> StarSystemDataChanged;
		event EventHandler TravellingToEndStar;
		/// <summary>
		/// Takes IPlayerData, the same type ITutorial.Load and IShipCameraComponent receive.
		/// </summary>
		void Load (IPlayerData data);
		void GoToNextStarSystem();
		void StartEffectGoToNextStarSys(Action teleport,Action<bool> callback);
        void SelectStarSystem(Action callback);
        void InitVisual(Action callback);
		bool IsFlying ();
		void AnalyticLevelStart();
        double PassedDistance { get; }
        double LeftDistance { get; }
        void Reset();
    }
}
