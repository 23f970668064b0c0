using System;
using UnityEngine;
using Common;

namespace PrisaLin
{
    /// <summary>
    /// Window deal with opening a GUI and adding its contolling model onto main model.
    /// </summary>
    public interface IWindow
    {
		/// <summary>
		/// Event being called before window is about to close.
		/// BeforeClose passes the window itself, so one handler can serve several windows.
		/// </summary>
        event EventHandler<EventArgsGeneric<IWindow>> BeforeClose;

        /// <summary>
        /// Modal windows cannot interrupt or overlap other windows.
        /// </summary>
        bool IsModal { get; }

		LogicAtomWindow TypeWindow { get; }
        
        /// <summary>
        /// Close the window.
        /// </summary>
        void Close();
    }

    public abstract class Window : IWindow
    {
        /// <summary>
        /// Event being called before window is about to close.
        /// </summary>
        public event EventHandler<EventArgsGeneric<IWindow>> BeforeClose;

        /// <summary>
        /// True if window is modal (cannot interrupt nor intersect with other window)
        /// </summary>
        public abstract bool IsModal { get; }

        public abstract LogicAtomWindow TypeWindow { get; }

        private IBaseView _baseView;

        protected abstract IResourcesManager _ResourcesManager { get; }

        protected Window () {}

		/// <summary>
		/// Close the window.
		/// </summary>
		public virtual void Close()
        {
            // BeforeClose is raised before the view closes, so handlers still see the open view.
            OnCloseWindow();
            // _baseView is only set once the resource callback has run, so closing before that
            // point has no view to close.
            if (_baseView != null)
                _baseView.CloseView();
        }

        protected void SetView(IBaseView view)
        {
            this._baseView = view;
        }

        /// <summary>
        /// The prefab is loaded by name and the callback may run later. The view is stretched to
        /// fill the given GUI layer.
        /// </summary>
        protected void CreateView<T>(string name, GuiLayer guiLayer, Action<T> callBack) where T : MonoBehaviour, IBaseView
        {
            _ResourcesManager.GetResource(name, (resource) =>
            {
                var prefab = (GameObject)resource;
                // This renames the loaded resource itself, not only the instance.
                prefab.name = name;

                var instantiatedPrefab = GameObject.Instantiate(prefab);
                var rectTransform = instantiatedPrefab.GetComponent<RectTransform>();
                rectTransform.SetParent(GUILayersHolder.GetLayer(guiLayer), true);
                rectTransform.anchoredPosition = Vector2.zero;
                rectTransform.localScale = Vector3.one;
                // With a zero sizeDelta the view matches its parent's size when its anchors are
                // stretched.
                rectTransform.sizeDelta = Vector2.zero;

                var wnd = instantiatedPrefab.GetComponent<T>();
                // The callback runs before _baseView is assigned, so Close must not be triggered
                // from inside it.
                callBack(wnd);
                this._baseView = wnd;
            });
        }

		protected virtual void OnCloseWindow()
		{
            if (BeforeClose != null)
                BeforeClose(this, new EventArgsGeneric<IWindow>(this));
		}
    }
}
