/*
 * Registers the game's startup commands with the command processor, then starts the game loop. The
 * constructor calls Start, so building this object through the container performs the whole
 * registration. One command is queued under FirstStart and the rest under Initialize, each created
 * through the pool manager in the order written. After that, the galactic game loop is resolved
 * and run, and IRedAlert is resolved. PosComparer supplies exact-value equality for Vector3 keys.
 */
using System.Collections.Generic;
using Common;
using Zenject;
using UnityEngine;

namespace PrisaLin
{
	public class GamePlayManager : IGamePlayManager
	{
		readonly ICommandProcessor _commandProcessor;
		readonly DiContainer _container;
		readonly IRoomsMap _roomsMap;
		readonly IPoolManager _poolManager;

		[Inject]
		public GamePlayManager(
			ICommandProcessor commandProcessor,
			DiContainer container,
			IRoomsMap roomsMap,
			IPoolManager poolManager)
		{
			_commandProcessor = commandProcessor;
			_container = container;
			_roomsMap = roomsMap;
			_poolManager = poolManager;

			Start();
		}

		public void Start()
		{
			_commandProcessor.AddCommand(TypeOfCommand.FirstStart, _poolManager.Create<CleanSavesIfFirstStart>());
			_commandProcessor.AddCommand(TypeOfCommand.Initialize, _poolManager.Create<InitSpaceAtlasCommand>());
			_commandProcessor.AddCommand(TypeOfCommand.Initialize, _poolManager.Create<InitSpaceCommand>());
			_commandProcessor.AddCommand(TypeOfCommand.Initialize, _poolManager.Create<InitAnalyticsCommand>());
			_commandProcessor.AddCommand(TypeOfCommand.Initialize, _poolManager.Create<InitAppsFlyerCommand>());
			_commandProcessor.AddCommand(TypeOfCommand.Initialize, _poolManager.Create<InitGUICommand>());
			_commandProcessor.AddCommand(TypeOfCommand.Initialize, _poolManager.Create<InitCheatsPanel>());
			_commandProcessor.AddCommand(TypeOfCommand.Initialize, _poolManager.Create<LoadingCommand>());
			_commandProcessor.AddCommand(TypeOfCommand.Initialize, _poolManager.Create<LoadShipCommand>());
			_commandProcessor.AddCommand(TypeOfCommand.Initialize, _poolManager.Create<FinishLoaderCommand>());
			_commandProcessor.AddCommand(TypeOfCommand.Initialize, _poolManager.Create<LoadAccumulatedMoneyCommand>());
			_commandProcessor.AddCommand(TypeOfCommand.Initialize, _poolManager.Create<InitMessagepanelCommand>());
			_commandProcessor.AddCommand(TypeOfCommand.Initialize, _poolManager.Create<InitTutorialCommand>());
			_commandProcessor.AddCommand(TypeOfCommand.Initialize, _poolManager.Create<InitEventSystem>());
			_commandProcessor.AddCommand(TypeOfCommand.Initialize, _poolManager.Create<InitGuestVisit>());
			_commandProcessor.AddCommand(TypeOfCommand.Initialize, _poolManager.Create<InitDebrisCommand>());
			_commandProcessor.AddCommand(TypeOfCommand.Initialize, _poolManager.Create<InitAdCommand>());
			_commandProcessor.AddCommand(TypeOfCommand.Initialize, _poolManager.Create<StartSessionCommand>());
			_commandProcessor.AddCommand(TypeOfCommand.Initialize, _poolManager.Create<InitNotifications>());

			// The loop is resolved and run only after every command has been handed to the
			// processor.
			var galacticGameLoop = _container.Resolve<IGalacticGameLoop>();
			galacticGameLoop.Run();

			// The result is discarded; the call is made only so that the container builds or
			// fetches the IRedAlert instance.
			_container.Resolve<IRedAlert>();
		}
	}

	public class PosComparer : IEqualityComparer<Vector3>
	{
		public bool Equals(Vector3 x, Vector3 y)
		{
			// Components are compared with exact float equality, so positions that differ only by
			// rounding error, such as 0.1f + 0.2f against 0.3f, count as different.
			return x.x == y.x && x.y == y.y && x.z == y.z;
		}

		// If Equals() returns true for a pair of objects
		// then GetHashCode() must return the same value for these objects.
		public int GetHashCode(Vector3 x)
		{
			// Summing the component hashes gives (1,2,3) and (3,2,1) the same hash. That is
			// permitted, but such positions share a bucket.
			return x.x.GetHashCode() + x.y.GetHashCode() + x.z.GetHashCode();
		}
	}
}
