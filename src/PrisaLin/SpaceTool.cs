/*
 * Builds layers of static space scenery from JSON. Load decodes the text, takes the spaceStatic
 * list and, for each entry with a non-empty StaticSpaceManager object, either reuses the layer at
 * that index or creates a new one from a template prefab. Each layer's StaticSpaceManager then
 * gets its engine, data, initialisation, optional randomisation and update, in that order.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PrisaLin
{
    public class SpaceTool : MonoBehaviour
    {
        /// <summary>
        /// Loaded from Resources the first time Load needs it, then kept for later calls.
        /// </summary>
        GameObject template;
        /// <summary>
        /// Layers made on earlier Load calls, reused by list index on later calls.
        /// </summary>
        List<GameObject> layers = new List<GameObject>();

        public void Load(IShipEngine shipEngine, string txt, bool isRandom, bool fromEditor)
        {
            var dic = (Dictionary<string, object>)MiniJSON.jsonDecode(txt);
            if (dic == null)
                return;

            if (template == null)
            {
                template = (GameObject)Resources.Load(Common.ResourcesConfig.GetPath("space_template"));
            }

            var list = ParseUtils.ParseList<object>("spaceStatic", dic, new List<object>());

            for (int i = 0; i < list.Count; i++)
            {
                var dicTmp = (Dictionary<string, object>)list[i];
                var dicStatic = ParseUtils.Parse<Dictionary<string, object>>("StaticSpaceManager", dicTmp, new Dictionary<string, object>());

                // Skipped entries still advance i, so layer i always belongs to list entry i.
                if (dicStatic.Count == 0)
                    continue;

                GameObject go = null;
                StaticSpaceManager ssm = null;

                // In editor mode a new layer is always created and appended, even when one already
                // exists at that index.
                if (i >= layers.Count || layers.Count == 0 || fromEditor)
                {
                    go = GameObject.Instantiate(template);
                    go.name = "template";
                    go.transform.parent = transform;
                    go.transform.localScale = Vector3.one;
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localRotation = Quaternion.identity;
                    go.layer = gameObject.layer;
                    ssm = go.GetComponent<StaticSpaceManager>();
                    layers.Add(go);
                }
                else
                {
                    go = layers[i];
                    ssm = go.GetComponent<StaticSpaceManager>();
                }

                // Dependencies must be set before Load, and Initialize must run before GameRandom
                // and UpdateManager.
                ssm.SetDependencies(shipEngine);
                ssm.Load(dicStatic);
                ssm.Initialize();
                if (isRandom)
                    ssm.GameRandom();
                ssm.UpdateManager();
            }
        }
    }
}
