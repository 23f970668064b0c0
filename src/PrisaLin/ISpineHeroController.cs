/*
 * Hero animation contract: set an animation type or upgrade level.
 */
namespace PrisaLin
{
    public interface ISpineHeroController
    {
        void SetAnimation(TypeOfAnimation typeOfAnimation);
        void SetUpgrade(int level);
    }
}
