/*
 * Loads the galaxy atlas asset bundle asynchronously through the resources manager and stores its
 * GXAtlas component in the shared holder. The callback is deferred until the load completes.
 */
using System;
using Common;
using UnityEngine;

namespace PrisaLin
{
    public class InitSpaceAtlasCommand : Command
    {
        private readonly IResourcesManager _resourcesManager;
        private readonly ISpaceAtlasHolder _atlasHolder;

        public InitSpaceAtlasCommand(IResourcesManager resourcesManager, ISpaceAtlasHolder atlasHolder)
        {
            _resourcesManager = resourcesManager;
            _atlasHolder = atlasHolder;
        }

        public override void Do(Action callback)
        {
            // The asset inside the bundle is loaded under the same name as the bundle, so the
            // low-resolution choice applies to both.
            string nameAtlas = UnityUtils.IsLowResolution() ? "galactic_atlas_low" : "galactic_atlas";
            _resourcesManager.GetResource(nameAtlas, delegate(object resource)
            {
                // The loaded resource is cast to WWW, so this handler depends on the resources
                // manager delivering a WWW here.
                var www = (WWW) resource;
                var obj = (GameObject) www.assetBundle.LoadAsset(nameAtlas);

                var atlas = obj.GetComponent<GXAtlas>();

                _atlasHolder.atlas = atlas;

                // Unload(false) frees the bundle while keeping assets already loaded from it, such
                // as the atlas, alive.
                www.assetBundle.Unload(false);
                
                callback();
            }
                );
        }
    }
}
