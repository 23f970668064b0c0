/*
 * On Start, gives the second Image found in this object's hierarchy a new hue-shift material.
 * SetColor then sets that one hue and uses layer only as a bounds check, so it needs Start to have
 * run first.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

[Serializable]
public class ImgLayers
{
	[SerializeField]
	private List<int> hueSet = new List<int>();
}

public class CharacterComponent : MonoBehaviour
{
    Image[] images;
    Material mat;

	void Start() {
		images = GetComponentsInChildren<Image>();
		mat = new Material (Shader.Find ("Custom/HSVShader"));

		images [1].material = mat;
	}

	public void SetColor(int layer, float hue)
	{
        if (layer < images.Length)
        {
			mat.SetFloat ("_HueShift", hue);
        }
	}
}
