// Common.ResourceDest: where a configured resource is loaded from (missing project type).
namespace Common
{
    public enum ResourceDest
    {
        resources,
        streaming,
        external
    }
}
