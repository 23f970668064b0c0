/*
 * Space map view contract: galaxy name, info, coin amount, boss name and power are set as strings,
 * stars are added, and the view is destroyed.
 */
using Common;

namespace PrisaLin
{
	public interface ISpaceMap
	{
		void SetGalaxyName (string name);
		void SetGalaxyInfo (string info);
		void SetGalaxyCoinsAmount (string text, double amount);
		void SetGalaxyBossName (string bossName);
		void SetGalaxyBossPower (string power);
		void CreatedStar (StarVisData visData);
		void SetDependencies(IBinder<LogicAtomEnumSpaceMap> binder);
		void Destroy ();
	}
}
