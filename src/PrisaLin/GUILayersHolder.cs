/*
 * Maps each GuiLayer value to the transform of the scene object that has the same name. The map is
 * built once, on the first lookup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace PrisaLin {
	public class GUILayersHolder
	{	
	    private Dictionary<GuiLayer, Transform> layers = new Dictionary<GuiLayer, Transform>();
	    private GUILayersHolder()
	    {
	    	// Every enum value needs an active scene object with exactly that name at first use:
	    	// GameObject.Find skips inactive objects, and a null result throws on .transform.
	    	var values = (GuiLayer[])Enum.GetValues(typeof(GuiLayer));
	    	foreach(var v in values) {
                    var obj = GameObject.Find(v.ToString());
                    layers.Add(v, obj.transform);
	    	}
	    }

	    private static GUILayersHolder _instance = null;
	    private static GUILayersHolder Instance
	    {
	        get
	        {
	            if (_instance == null)
	            {
	                _instance = new GUILayersHolder();
	            }
	            return _instance;
	        }
	    }

	    public static Transform GetLayer(GuiLayer layer)
	    {
	        return Instance.layers[layer];
	    }
	}
}
