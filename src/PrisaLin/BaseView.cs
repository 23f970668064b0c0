/*
 * Base MonoBehaviour for views. On close it runs the optional OnWindowClose callback, then
 * destroys or deactivates its GameObject according to the overridable IsDestroy flag.
 */
using System;
using Common;
using UnityEngine;

namespace PrisaLin
{
	public abstract class BaseView : MonoBehaviour, IBaseView
	{
	    protected IWindowsManager _PopupManager;

		protected BaseView()
		{
		}

        /// <summary>
        /// Defaults to destroying. Views that return false are only deactivated by CloseView.
        /// </summary>
        public virtual bool IsDestroy
        {
            get
            {
                return true;
            }
        }

        public void CloseView()
        {
            if(this.OnWindowClose != null)
            {
                OnWindowClose();
            }
            if(IsDestroy)
                UnityUtils.Destroy(gameObject, false);
            else
            {
                gameObject.SetActive(false);
            }
        }

        public Action OnWindowClose { get; set; }
    }
}
