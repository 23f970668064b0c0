/*
 * Loads the splash prefab and connects it to the loading flow. Show instantiates the prefab from
 * the "splash" resource path. It gives the Splash component this object and the shared progress,
 * then runs the caller's callback. CloseSplash raises Close, which Splash handles by starting its
 * closing sequence.
 */
using System;
using Common;

namespace PrisaLin
{
    public class SplashScreen : ISplashScreen
    {
        private readonly IResourcesManager _resourcesManager;
        private readonly IProgress _progress;

        public event EventHandler Close;

        public SplashScreen(IResourcesManager resourcesManager, IProgress progress)
        {
            _resourcesManager = resourcesManager;
            _progress = progress;
        }

        public void CloseSplash()
        {
            OnClose();
        }

        public void Show(System.Action callbak)
        {
            var data = new PrefabInstanceData();
            data.ResourcePath = ResourcesConfig.GetPath("splash");
            data.parent = null;
            // Runs when instantiation finishes; the caller's callback fires only after the Splash
            // is subscribed to Close and progress events.
            data.callback = (pd) =>
            {
                var splash = pd.gameObjectResult.GetComponent<Splash>();
                splash.SetDependencies(this, _progress);
                callbak();
            };
            _resourcesManager.InstantiatePrefab(data);
        }

        protected virtual void OnClose()
        {
            var handler = Close;
            if (handler != null) handler(this, HelpersUtils.EmptyEventArgs);
        }
    }
}
