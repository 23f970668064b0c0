// Common.IBuildConfig: build version and environment (missing project type; implemented by BuildConfig).
namespace Common
{
    public interface IBuildConfig
    {
        string Version { get; }

        EEnvironment Environment { get; }
    }
}
