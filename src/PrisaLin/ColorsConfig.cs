/*
 * Supplies a ColorData for each TypeColor from a config asset loaded from Resources on the first
 * request. Four types get built-in colors first. The asset's serialized list only fills in types
 * that are not already set, so the asset cannot replace those four.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PrisaLin
{
	[System.Serializable]
	public class ColorData
	{
		public TypeColor typeColor;
		public Color color = new Color();

        public ColorData(TypeColor t, Color cl)
        {
            typeColor = t;
            color = cl;
        }
	}

    public class ColorsConfig : ScriptableObject
    {
		[SerializeField]
		private List<ColorData> colors = new List<ColorData>();
		private Dictionary<TypeColor, ColorData> dicColors = new Dictionary<TypeColor, ColorData>();


        private static ColorsConfig _instance = null;

		private static ColorsConfig Instance
		{
			get
			{
                if (_instance == null)
                {
                    _instance = Resources.Load("configs/colorsconfig") as ColorsConfig;
					_instance.Init();
                }

				return _instance;
			}
		}

		private void Init()
		{
			dicColors.Clear();
            dicColors[TypeColor.SC] = new ColorData(TypeColor.SC, UnityUtils.HexToColor("FFFF01"));
            dicColors[TypeColor.HC] = new ColorData(TypeColor.HC, Color.white);
            dicColors[TypeColor.PC] = new ColorData(TypeColor.PC, UnityUtils.HexToColor("43FF00"));
            dicColors[TypeColor.IC] = new ColorData(TypeColor.IC, UnityUtils.HexToColor("73FBEC"));

			for (int i = 0; i < colors.Count; i++)
			{
				ColorData cd = colors[i];
				// Skips types already present, which covers the four built-in ones and any earlier
				// duplicate in the list.
				if (dicColors.ContainsKey(cd.typeColor))
					continue;
				dicColors.Add(cd.typeColor, cd);
			}
		}

		/// <summary>
		/// Returns null for a type that is neither built in nor in the list.
		/// </summary>
		public static ColorData GetColorData(TypeColor tp)
		{
            if (Instance.dicColors.ContainsKey(tp))
                return Instance.dicColors[tp];

            return null;
		}
    }
}
