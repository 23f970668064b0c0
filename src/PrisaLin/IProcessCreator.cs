/*
 * Factory that produces an IProcess from ProcessData.
 */
namespace PrisaLin
{
    public interface IProcessCreator
    {
        IProcess Create(ProcessData data);
    }
}
