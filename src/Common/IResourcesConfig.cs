// Common.IResourcesConfig: marker for the resources table (missing project type; ResourcesConfig's members are static).
namespace Common
{
    public interface IResourcesConfig
    {
    }
}
