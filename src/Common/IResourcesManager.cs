// Common.IResourcesManager: the resource loader service (missing project type; implemented by ResourcesManager).
using System;

namespace Common
{
    public interface IResourcesManager
    {
        void GetResource(string name, Action<object> callback);

        void InstantiatePrefab(PrefabInstanceData data);

        void LoadResource(LoadAsynchData data, Action<LoadAsynchData> callback);
    }
}
