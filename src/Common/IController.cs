// Common.IController: marker for the controller service (missing project type; implemented by Controller).
namespace Common
{
    // Nothing is called through it: Bootstrapper only binds it.
    public interface IController
    {
    }
}
