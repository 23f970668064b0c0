/*
 * A single Reset entry point for resettable progress.
 */
namespace PrisaLin
{
	public interface IResetProgress
	{
		void Reset();
	}
}
