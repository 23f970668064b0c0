/*
 * Loads resources and asset-bundle prefabs through coroutines run on an injected ICoroutine.
 * GetResource looks a name up in ResourcesConfig and, by the item's destination, loads from
 * Resources with optional caching, reads a raw file as bytes, or fetches over WWW; the type of the
 * callback's argument differs per case. InstantiatePrefab fetches a bundle over WWW, instantiates
 * its first asset under the requested parent and reports through the request's callback.
 * LoadResourceAsynch starts a progress coroutine and waits until it has signalled through a shared
 * flag. It then waits for the download, stops progress, pauses one second and calls back.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.IO;

namespace Common
{
    /// <summary>
    /// Per-load state shared by the loading and progress coroutines: isDone ends the progress loop,
    /// and param carries caller data such as a PrefabInstanceData.
    /// </summary>
    public class LoadAsynchData
    {
        public Action<LoadAsynchData> callbackDone = a => { };

        public Action<LoadAsynchData> callbackProgress = a => { };

        public WWW wwwLoader;

        public bool isDone = false;

        public object param;
        public float progressTo = 1.0f;
        public float progressFrom;
    }

    public class ResourcesManager : IResourcesManager
    {
        /// <summary>
        /// Handshake flag: UpdateProgress sets it on its first step and LoadResourceAsynch clears
        /// it after seeing it; it is one field for all loads on this instance.
        /// </summary>
        private bool _upprogress = false;
        private readonly ICoroutine _coroutine;
        /// <summary>
        /// Name-keyed cache, filled only in the Resources branch and only for items marked
        /// isCached.
        /// </summary>
        private Dictionary<string, UnityEngine.Object> _cachedResources = new Dictionary<string, UnityEngine.Object>();

        public ResourcesManager(ICoroutine coroutine)
        {
            _coroutine = coroutine;
        }

        public void InstantiatePrefab(PrefabInstanceData data)
        {
            _coroutine.StartCoroutine(InstantiatePrefabCoroutine(data));
        }

        public void LoadResource(LoadAsynchData data, Action<LoadAsynchData> callback)
        {
            _coroutine.StartCoroutine(LoadResourceAsynch(data, callback));
        }


        public void GetResource(string name, Action<object> callback)
        {
            var item = ResourcesConfig.GetItem(name);

            if (item == null)
            {
                // Unknown names throw rather than calling back.
                throw new UnityException("Resource not found " + name);
            }

            // A cache hit calls back synchronously, before GetResource returns.
            if (item.isCached && _cachedResources.ContainsKey(name))
            {
                callback(_cachedResources[name]);
                return;
            }

            var name_path = item.GetPathByDestination();
            switch (item.from)
            {
                case ResourceDest.resources:
                    var resource = Resources.Load(name_path);
                    if (item.isCached)
                    {
                        // Add is only reached while the name is absent, because a cached item
                        // whose key is present returns above.
                        _cachedResources.Add(name, resource);
                    }

                    callback(resource);
                    break;
                case ResourceDest.external:

                    name_path = name_path.Replace("file://", string.Empty);
                    if (File.Exists(name_path))
                    {
                        
                        using (var file = new FileStream(name_path, System.IO.FileMode.Open))
                        {
                            var bytes = new byte[file.Length];
                            file.Read(bytes, 0, (int)file.Length);
                            file.Dispose();
                            // The callback receives the whole file as a byte[]; a missing file
                            // yields null instead.
                            callback(bytes);
                        }
                    }
                    else
                    {
                        callback(null);
                    }
                    break;

                case ResourceDest.streaming:
                    
                    var data = new LoadAsynchData();
                    data.wwwLoader = new WWW(name_path);
                    LoadResource(data, dt =>
                        {
                            // The callback receives the WWW itself and must read it before
                            // returning, because it is disposed right afterwards.
                            callback(dt.wwwLoader);
                            dt.wwwLoader.Dispose();
                        });
                    break;
            }
        }

        private IEnumerator LoadResourceAsynch(LoadAsynchData data, Action<LoadAsynchData> callback)
        {
            _coroutine.StartCoroutine(UpdateProgress(data));

            // Waits frame by frame until UpdateProgress has started and set the flag.
            while (_upprogress == false)
            {
                yield return null;
            }
            _upprogress = false;
            data.wwwLoader.threadPriority = ThreadPriority.High;
            // Yielding a WWW resumes once the download has finished, with or without an error.
            yield return data.wwwLoader;
            data.isDone = true;
            _coroutine.StopCoroutine("UpdateProgress");
            // A fixed one-second pause separates completion from the callback.
            yield return new WaitForSeconds(1);

            if (callback != null)
            {
                callback(data);
            }
            yield return 0;
        }

        private IEnumerator UpdateProgress(LoadAsynchData data)
        {
            _upprogress = true;

            // Calls callbackProgress once per frame until the load is marked done or the loader
            // reports an error.
            while (!data.isDone && data.wwwLoader.error == null)
            {
                data.callbackProgress(data);

                yield return null;
            }
            yield return 0;
        }

        private IEnumerator InstantiatePrefabCoroutine(PrefabInstanceData data)
        {
            var loadData = new LoadAsynchData();

            var path = data.ResourcePath;
               
            loadData.param = data;
            loadData.wwwLoader = new WWW(path);
            // Loading runs as its own coroutine; this one finishes right after starting it.
            _coroutine.StartCoroutine(LoadResourceAsynch(loadData, OnResourceLoaded));
            yield return 0;
        }

        private void OnResourceLoaded(LoadAsynchData loadData)
        {
            if (loadData.wwwLoader.error != null)
            {
                Debug.LogError("Error loading prefab : " + loadData.wwwLoader.url);
            }
            
            var data = (PrefabInstanceData) loadData.param;
            if (loadData.wwwLoader.assetBundle != null)
            {
                //NOTE: использовать это если нужен один префаб в бандле
                var assetNames = loadData.wwwLoader.assetBundle.GetAllAssetNames();
                // Takes the first listed asset name; the result of LoadAsset is cast to
                // GameObject, which throws if that asset is of another type.
                var asset = assetNames[0];
                var prefab = (GameObject) loadData.wwwLoader.assetBundle.LoadAsset(asset);
                var obj = (GameObject) UnityEngine.Object.Instantiate(prefab);

                // SetParent keeps the world position by default, so the local transform is reset
                // afterwards to put the object at the parent's origin with unit scale and no
                // rotation.
                obj.transform.SetParent(data.parent);
                obj.transform.localScale = Vector3.one;
                obj.transform.localRotation = Quaternion.identity;
                obj.transform.localPosition = Vector3.zero;
                // The object is named after the full resource path, including the streaming prefix
                // when isStreaming is set.
                obj.name = data.ResourcePath;
                data.gameObjectResult = obj;

                if (data.callback != null)
                    data.callback(data);
                // Unload(false) frees the bundle's data but keeps the instance just created.
                loadData.wwwLoader.assetBundle.Unload(false);
            }
            else
            {
                UnityEngine.Debug.LogError("Error loadData.wwwLoader.assetBundle != null ");
                // Without a bundle the callback still runs, with gameObjectResult left as it was.
                if (data.callback != null)
                {
                    data.callback(data);
                }
            }

            // Disposing and nulling the loader releases its download in both outcomes.
            loadData.wwwLoader.Dispose();
            loadData.wwwLoader = null;
        }
    }
}
