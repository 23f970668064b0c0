/*
 * Preloads six menu windows, one instance each, so they can be fetched by window type without
 * loading again. Initialize requests each prefab from the resources manager under its enum name.
 * In each callback it instantiates the prefab, puts it on the PREV GUI layer at unit scale,
 * deactivates it and stores it by type. GetWindowFromCache returns a stored instance or throws for
 * any type that has not been stored, which includes types whose load callback has not yet run.
 */
namespace PrisaLin
{
	using System.Collections.Generic;
	using UnityEngine;

	public class MenuWindowsCache : IMenuWindowsCache
	{
		private readonly Common.IResourcesManager _resourcesManager;
		/// <summary>
		/// One inactive GameObject per window type, filled only by the Initialize callbacks.
		/// </summary>
		private Dictionary<LogicAtomWindow, GameObject> _cache = new Dictionary<LogicAtomWindow, GameObject>();

		public MenuWindowsCache(Common.IResourcesManager resourcesManager) 
		{
			this._resourcesManager = resourcesManager;
		}

		public void Initialize() 
		{
			// A second Initialize after any window has been stored throws here, instead of
			// duplicating instances.
			if (this._cache.Count != 0) 
			{
				throw new UnityException("_cache.Count != 0");
			}

			// The resource key is the enum name, so each prefab must be named exactly like its
			// LogicAtomWindow value.
			this._resourcesManager.GetResource(LogicAtomWindow.BusinessListInvestmentsPopup.ToString(), delegate (object result) 
			{
				// The cache holds a fresh instance, not the loaded asset, and deactivating it
				// keeps it hidden until a caller shows it.
				GameObject newWindow = GameObject.Instantiate((GameObject)result);
				UnityUtils.SetParent((RectTransform)newWindow.transform, GuiLayer.PREV, Vector3.one);
				newWindow.SetActive(false);
				this._cache.Add(LogicAtomWindow.BusinessListInvestmentsPopup, newWindow);
			});

			this._resourcesManager.GetResource(LogicAtomWindow.ShipPopup.ToString(), delegate (object result) 
			{
				GameObject newWindow = GameObject.Instantiate((GameObject)result);
				UnityUtils.SetParent((RectTransform)newWindow.transform, GuiLayer.PREV, Vector3.one);
				newWindow.SetActive(false);
				this._cache.Add(LogicAtomWindow.ShipPopup, newWindow);
			});

			this._resourcesManager.GetResource(LogicAtomWindow.MissionsListPopup.ToString(), delegate (object result) 
			{
				GameObject newWindow = GameObject.Instantiate((GameObject)result);
				UnityUtils.SetParent((RectTransform)newWindow.transform, GuiLayer.PREV, Vector3.one);
				newWindow.SetActive(false);
				this._cache.Add(LogicAtomWindow.MissionsListPopup, newWindow);
			});

			this._resourcesManager.GetResource(LogicAtomWindow.MissionActivePopup.ToString(), delegate (object result) 
			{
				GameObject newWindow = GameObject.Instantiate((GameObject)result);
				UnityUtils.SetParent((RectTransform)newWindow.transform, GuiLayer.PREV, Vector3.one);
				newWindow.SetActive(false);
				this._cache.Add(LogicAtomWindow.MissionActivePopup, newWindow);
			});

			this._resourcesManager.GetResource(LogicAtomWindow.BusinessTeamListPopup.ToString(), delegate (object result) 
			{
				GameObject newWindow = GameObject.Instantiate((GameObject)result);
				UnityUtils.SetParent((RectTransform)newWindow.transform, GuiLayer.PREV, Vector3.one);
				newWindow.SetActive(false);
				this._cache.Add(LogicAtomWindow.BusinessTeamListPopup, newWindow);
			});

			this._resourcesManager.GetResource(LogicAtomWindow.BusinessListStorePopup.ToString(), delegate (object result) 
			{
				GameObject newWindow = GameObject.Instantiate((GameObject)result);
				UnityUtils.SetParent((RectTransform)newWindow.transform, GuiLayer.PREV, Vector3.one);
				newWindow.SetActive(false);
				this._cache.Add(LogicAtomWindow.BusinessListStorePopup, newWindow);
			});
		}

		/// <summary>
		/// Throws UnityException with the type name rather than returning null, so callers never
		/// get a missing window silently.
		/// </summary>
		public GameObject GetWindowFromCache(LogicAtomWindow windowType)
		{
			if (this._cache.ContainsKey(windowType))
			{
				return this._cache[windowType];
			}
			else
			{
				throw new UnityException("Invalid Window type : " + windowType);
			}
		}
	}
}
