/*
 * Space environment contract injected with a ship engine, started and toggled.
 */
namespace PrisaLin
{
	public interface ISpaceEnvironment
	{
        void Start();
		void SetDependencies(IShipEngine shipEngine);
		void SetEnable(bool enabled);
	}
}
