/*
 * Gives each component type T one shared instance, found in the scene or created on a persistent
 * GameObject on first access.
 */
using UnityEngine;

namespace Analytics
{
	public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T s_Instance;
    static bool s_IsDestroyed=false;

		public static T Instance
		{
			get
			{
				// Once any T has run OnDestroy, this static flag stays set, so Instance returns
				// null from then on.
				if (s_IsDestroyed==true) {
					return null;
				}	
				if (s_Instance == null)
				{
					s_Instance = FindObjectOfType(typeof(T)) as T;
					if (s_Instance == null)
					{
						var obj = new GameObject(typeof(T).Name);
						DontDestroyOnLoad(obj);
						s_Instance = obj.AddComponent(typeof(T)) as T;
					}
        }
        return s_Instance;
			}
		}

		protected virtual void OnDestroy()
		{
			if (s_Instance)
      {				
				Destroy (s_Instance);
      }
      s_Instance = null;
			s_IsDestroyed = true;
		}
	}
}
