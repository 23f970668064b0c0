// Contract of a progress bar (CeilProgress); nothing is called through it.
namespace PrisaLin
{
    public interface ICeilProgress
    {
    }
}
