/*
 * Mediator contract for the space map with Initialize and Close, events named for before
 * initialize and before close, and events for each galaxy field and created star. Each change
 * event carries the same arguments as the matching ISpaceMap setter, e.g. the coins event carries
 * text and a double like SetGalaxyCoinsAmount.
 */
using System;

namespace PrisaLin
{
	public interface ISpaceMapMediator
	{
		event EventHandler BeforeMapClose;
		event EventHandler BeforeMapInitialize;
		event EventHandler<EventArgsGeneric<string>> GalaxyNameChanged;
		event EventHandler<EventArgsGeneric<string>> GalaxyInfoChanged;
		event EventHandler<EventArgsGeneric<string, double>> GalaxyCoinsAmmountChanged;
		event EventHandler<EventArgsGeneric<string>> GalaxyBossNameChanged;
		event EventHandler<EventArgsGeneric<string>> GalaxyBossPowerChanged;
		event EventHandler<EventArgsGeneric<StarVisData>> GalaxyCreatedStar;
		void Initialize();
		void Close();
	}
}
