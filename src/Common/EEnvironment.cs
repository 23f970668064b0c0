// Common.EEnvironment: the build's server/analytics environment (missing project type).
namespace Common
{
    // Production first: it is the serialized default. Analytics branch on Production, so builds
    // for testing use Development.
    public enum EEnvironment
    {
        Production,
        Development
    }
}
