using System.Collections.Generic;
using UnityEngine;

public class SpriteData
{
    public int Width;
    public int Height;
    public Rect rect = new Rect();
}

public class AtlasIcon
{
    Material mat;
    Dictionary<string, SpriteData> uvs = new Dictionary<string, SpriteData>();

    AtlasIcon() { }

    public AtlasIcon(Shader shader)
    {
        mat = new Material(shader);       
    }
    
    internal Material Material
    {
        get
        {
            return mat;
        }
    }

    void Release()
    {
        Object.Destroy(mat.mainTexture);
        Object.Destroy(mat);

    }

    public void Clear()
    {
        uvs.Clear();        
    }

    static int index = 0;
    public void Create(List<Texture2D> arrTextures)
    {
        uvs.Clear();
        
        Object.DestroyImmediate(mat.mainTexture);

        mat.mainTexture = new Texture2D(16, 16, TextureFormat.ARGB32, false);

        mat.mainTexture.name = "AtlasTexture_" + (++index);

        var rest = (mat.mainTexture as Texture2D).PackTextures(arrTextures.ToArray(), 1);

        for (int i = 0; i < rest.Length; ++i)
        {
            Texture2D tex = arrTextures[i];
            if (!tex)
                continue;

            if (uvs.ContainsKey(tex.name))
            {

#if UNITY_EDITOR
                Debug.LogError("DUPLICATE NAME : " + tex.name + " -> old : " + uvs[tex.name].rect.ToString() + " new : " + rest[i].ToString());
#endif
            }
            else
            {
                SpriteData data = new SpriteData();
                data.Width = tex.width;
                data.Height = tex.height;
                data.rect = rest[i];
                uvs.Add(tex.name, data);
            }
        }
    }

    public SpriteData GetData(string name)
    {
        if (uvs.ContainsKey(name))
        {
            return uvs[name];
        }
        else throw new UnityException("ERROR invalid sprite name  : " + name);
    }
}
