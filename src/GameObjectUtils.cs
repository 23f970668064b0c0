/*
 * Finds scene objects by their slash-separated hierarchy path, loads prefabs from a Resources
 * asset path, and instantiates copies, optionally under a parent or at a position. For scene
 * objects, Find builds each candidate's path with GetFullpath, so both sides use the same format.
 */
using System;
using System.Text;
using UnityEngine;
using Common;

public class GameObjectUtils
{
    private const string AssetFolder = "Assets/Resources/";

    private const string PrefabExtension = ".prefab";

	/// <summary>
	/// Strips the prefix and the extension, so "Assets/Resources/UI/Button.prefab" becomes
	/// "UI/Button", the form Resources.Load takes; Replace removes every occurrence, not only those
	/// at the ends.
	/// </summary>
	private static string CorrectPath(string assetPath)
	{
		var path = assetPath.Replace(AssetFolder, string.Empty).Replace(PrefabExtension, string.Empty);
		return path;
	}
		
    public static GameObject Find(string fullpath, bool isPrefab)
	{
		if (!isPrefab)
		{
			// This list also holds inactive objects, and when two objects share a path the first
			// one in the list wins.
			var allObjects = Resources.FindObjectsOfTypeAll<GameObject>();
			foreach (var obj in allObjects)
			{
				var path = GetFullpath(obj, false);
				if (path == fullpath)
				{
					return obj;
				}
			}
		}
		else 
		{
			var path = CorrectPath(fullpath);
			var firstprefab = Resources.Load<GameObject>(path);
			return firstprefab;
		}
		return null;
	}

	public static string GetFullpath(GameObject gameObject, bool isPrefab)
	{
		if (gameObject == null)
			return string.Empty;

		if (!isPrefab)
		{
			var builder = new StringBuilder();
			// The path starts with a slash and lists ancestors from the root down: "Button" under
			// "Panel" under "Canvas" gives "/Canvas/Panel/Button".
			builder.Insert(0, gameObject.name).Insert(0, "/");
			while (gameObject.transform.parent != null)
			{
				gameObject = gameObject.transform.parent.gameObject;
				builder.Insert(0, gameObject.name).Insert(0, "/");
			}
			return builder.ToString();
		}
		else
		{
			Debug.LogError("Can't get full path of prefab.");
		}
		return string.Empty;
	}

    public static GameObject Copy(GameObject prefab)
	{
        GameObject res =  GameObject.Instantiate(prefab);
		return res;
	}

    public static GameObject Copy(GameObject prefab, GameObject parent)
	{
        GameObject model = GameObject.Instantiate(prefab);
		// Assigning transform.parent keeps the copy's world position.
		model.transform.parent = parent.transform;
		return model;
	}

    public static GameObject Copy(GameObject prefab, Vector3 position)
	{
        return (GameObject) GameObject.Instantiate(prefab, position, Quaternion.identity);
	}

    public static GameObject Copy(GameObject prefab, GameObject parent, Vector3 position)
    {
        GameObject model = (GameObject) GameObject.Instantiate(prefab, position, Quaternion.identity);
		model.transform.parent = parent.transform;

		return model;
	}
}
