/*
 * Animation types taken by ISpineHeroController.SetAnimation; Undefined is 0.
 */
namespace PrisaLin
{
    public enum TypeOfAnimation
    {
        Undefined,
        idle,
        move,
        work,
        talk,
    }
}
