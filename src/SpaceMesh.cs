/*
 * Builds a background or asteroid layer as one dynamic mesh of camera-facing sprite quads drawn
 * from a shared atlas, and saves or loads its settings as a dictionary. Init derives four corner
 * directions from the camera's right and up axes and builds SpaceSprite entries from the
 * serialized name pairs. For each element, Create appends a background quad tinted colorF and a
 * light quad tinted colorL, offset one unit toward the camera, into shared vertex, color, UV and
 * index lists, then uploads them. The returned SpaceMeshData array records each element's sprite
 * names and eight vertices, which Save writes out and Create(templates) rebuilds from.
 */
using UnityEngine;
using System.Collections.Generic;
using PrisaLin;

[RequireComponent(typeof (MeshRenderer))]
[RequireComponent(typeof (MeshFilter))]
public class SpaceMesh : MonoBehaviour
{
    [SerializeField]
    [HideInInspector]
    private Color colorF = Color.white;
    [SerializeField]
    [HideInInspector]
    private Color colorL = Color.white;

    /// <summary>
    /// When set, Load picks a random, fully saturated, full-value background colour and a white
    /// light colour instead of the stored ones.
    /// </summary>
    [SerializeField]
    private bool isRandomColorFon = false;

    [SerializeField]
    private float maxHue = 1f;
    [SerializeField]
    public bool IsPlanet;
    [SerializeField]
    private float minHue = 0f;
    [SerializeField]
    private float minSaturate = 0.5f;
    [SerializeField]
    private float maxSaturate = 0.5f;
    [SerializeField]
    private float minVal = 1f;
    [SerializeField]
    private float maxVal = 1f;
    [SerializeField]
    private float minAlpha = 1f;
    [SerializeField]
    private float maxAlpha = 1f;

    /// <summary>
    /// Pairs of sprite names; FillData turns each into an atlas-backed SpaceSprite in the same
    /// order.
    /// </summary>
    [SerializeField]
    private List<SpaceSpriteData> sprites = new List<SpaceSpriteData>();

    private MeshRenderer meshRenderer;
    private MeshFilter meshFilter;

    private Mesh ms;

    private List<SpaceMeshData> meshDataArr = new List<SpaceMeshData>();

    /// <summary>
    /// Reads the keys Save writes. The hue, saturation, value and alpha ranges fall back to 0 when
    /// missing, not to the field defaults. Each entry of data and textures must be a
    /// Dictionary&lt;string, object&gt;, or the cast throws.
    /// </summary>
    public void Load(Dictionary<string, object> dicData)
    {
        IsPlanet = ParseUtils.Parse<bool>("IsPlanet", dicData, false);
        var cFon = ParseUtils.ParseList<object>("ColorFon", dicData, new List<object>());
        var cLight = ParseUtils.ParseList<object>("ColorLight", dicData, new List<object>());

        minHue = ParseUtils.Parse<float>("minHue", dicData, 0);
        maxHue = ParseUtils.Parse<float>("maxHue", dicData, 0);

        minSaturate = ParseUtils.Parse<float>("minSaturate", dicData, 0);
        maxSaturate = ParseUtils.Parse<float>("maxSaturate", dicData, 0);

        minVal = ParseUtils.Parse<float>("minVal", dicData, 0);
        maxVal = ParseUtils.Parse<float>("maxVal", dicData, 0);

        minAlpha = ParseUtils.Parse<float>("minAlpha", dicData, 0);
        maxAlpha = ParseUtils.Parse<float>("maxAlpha", dicData, 0);

        // Loaded mesh data replaces what was there rather than being merged.
        meshDataArr.Clear();
        var datas = ParseUtils.ParseList<object>("data", dicData, new List<object>());
        for (int i = 0; i < datas.Count; i++)
        {
            SpaceMeshData dt = new SpaceMeshData();
            dt.Load((Dictionary<string, object>) datas[i]);
            meshDataArr.Add(dt);
        }

        var sprDatas = ParseUtils.ParseList<object>("textures", dicData, new List<object>());
        sprites.Clear();

        for (int i = 0; i < sprDatas.Count; i++)
        {
            SpaceSpriteData dt = SpaceSpriteData.Create((Dictionary<string, object>) sprDatas[i]);
            sprites.Add(dt);
        }

        isRandomColorFon = ParseUtils.Parse<int>("isRandomColorFon", dicData, 0) == 1;

        if (isRandomColorFon)
        {
            ColorBackground = Random.ColorHSV(0, 1, 1, 1, 1, 1);
            ColorLight = Color.white;
        }
        else
        {
            // Without random colours, ColorFon and ColorLight must each hold at least four numbers
            // in r, g, b, a order. Convert.ToSingle accepts any numeric type, such as doubles from
            // a parser.
            ColorBackground = new Color(System.Convert.ToSingle(cFon[0]), System.Convert.ToSingle(cFon[1]),
                System.Convert.ToSingle(cFon[2]), System.Convert.ToSingle(cFon[3]));
            ColorLight = new Color(System.Convert.ToSingle(cLight[0]), System.Convert.ToSingle(cLight[1]),
                System.Convert.ToSingle(cLight[2]), System.Convert.ToSingle(cLight[3]));
        }
    }

    /// <summary>
    /// Uses Dictionary.Add, so dic must not already hold any of these keys or it throws
    /// ArgumentException. Colours are written as four-element object arrays, and the element and
    /// sprite lists as arrays of dictionaries, matching what Load reads.
    /// </summary>
    public void Save(Dictionary<string, object> dic)
    {
        dic.Add("IsPlanet", IsPlanet);
        dic.Add("isRandomColorFon", isRandomColorFon ? 1 : 0);
        dic.Add("minHue", minHue);
        dic.Add("maxHue", maxHue);

        dic.Add("minSaturate", minSaturate);
        dic.Add("maxSaturate", maxSaturate);
        dic.Add("minVal", minVal);
        dic.Add("maxVal", maxVal);
        dic.Add("minAlpha", minAlpha);
        dic.Add("maxAlpha", maxAlpha);
        dic.Add("ColorFon",
            new List<object>() {ColorBackground.r, ColorBackground.g, ColorBackground.b, ColorBackground.a}.ToArray());
        dic.Add("ColorLight",
            new List<object>() {ColorLight.r, ColorLight.g, ColorLight.b, ColorLight.a}.ToArray());

        var datas = new List<object>();
        for (int i = 0; i < meshDataArr.Count; i++)
        {
            Dictionary<string, object> dt = new Dictionary<string, object>();
            meshDataArr[i].Save(dt);
            datas.Add(dt);
        }

        dic.Add("data", datas.ToArray());

        var texdata = new List<object>();
        for (int i = 0; i < sprites.Count; i++)
        {
            texdata.Add(sprites[i].GetDictionaryForSave());
        }

        dic.Add("textures", texdata.ToArray());
    }

    /// <summary>
    /// Shared buffers for the mesh being built. Create clears them and CreateData appends to them,
    /// so vertices, colors and uvs grow in step.
    /// </summary>
    List<Vector3> vertices = new List<Vector3>();
    List<Vector2> uvs = new List<Vector2>();
    List<Color> colors = new List<Color>();
    List<int> indices = new List<int>();

    /// <summary>
    /// Unit corner directions in camera space, set by Init: lower-left, upper-left, upper-right,
    /// lower-right.
    /// </summary>
    Vector3 vec_0 = Vector3.zero;
    Vector3 vec_1 = Vector3.zero;
    Vector3 vec_2 = Vector3.zero;
    Vector3 vec_3 = Vector3.zero;

    /// <summary>
    /// Vertices are assigned before triangles because Unity checks triangle indices against the
    /// current vertex count. Colours come from the shared colors list.
    /// </summary>
    public void UpdateGeometry(List<Vector3> vertices, List<Vector2> _uvs)
    {
        ms.vertices = vertices.ToArray();
        ms.triangles = indices.ToArray();
        ms.uv = uvs.ToArray();
        ms.SetColors(colors);
        ms.UploadMeshData(false);
        ms.Optimize();
        ms.RecalculateBounds();
    }

    /// <summary>
    /// Same upload for a ready vertex array, except that this overload does not set vertex colours.
    /// </summary>
    public void UpdateGeometry(Vector3[] vertices, List<Vector2> _uvs)
    {
        ms.vertices = vertices;
        ms.triangles = indices.ToArray();
        ms.uv = uvs.ToArray();
        ms.UploadMeshData(false);
        ms.Optimize();
        ms.RecalculateBounds();
    }

    private List<SpaceSprite> spritesData = new List<SpaceSprite>();
    private Dictionary<string, SpaceSprite> dicSprites = new Dictionary<string, SpaceSprite>();
    /// <summary>
    /// Appends eight vertices, eight colours, eight UVs and twelve indices for one element. Each
    /// corner direction has length 1, so spr.Length is the distance from the quad's centre to its
    /// corners. The light copy is shifted one unit against the camera's forward, that is, toward
    /// the camera.
    /// </summary>
    private SpaceMeshData CreateData(ref int lastIdx, SpaceSprite spr)
    {
        SpaceMeshData dt = new SpaceMeshData();
        dt.spriteNameFon = spr.nameFon;
        dt.spriteNameLight = spr.nameLight;
        dt.vertices = new Vector3[8];
        Vector3 v = vec_0 * (spr.Length);
        vertices.Add(v);
        dt.vertices[0] = v;
        v = vec_1 * (spr.Length);
        vertices.Add(v);
        dt.vertices[1] = v;
        v = vec_2 * (spr.Length);
        vertices.Add(v);
        dt.vertices[2] = v;
        v = vec_3 * (spr.Length);
        vertices.Add(v);
        dt.vertices[3] = v;
        colors.Add(colorF);
        colors.Add(colorF);
        colors.Add(colorF);
        colors.Add(colorF);
        v = vec_0 * (spr.Length) - Camera.main.transform.forward;
        vertices.Add(v);
        dt.vertices[4] = v;
        v = vec_1 * (spr.Length) - Camera.main.transform.forward;
        vertices.Add(v);
        dt.vertices[5] = v;
        v = vec_2 * (spr.Length) - Camera.main.transform.forward;
        vertices.Add(v);
        dt.vertices[6] = v;
        v = vec_3 * (spr.Length) - Camera.main.transform.forward;
        vertices.Add(v);
        dt.vertices[7] = v;
        colors.Add(colorL);
        colors.Add(colorL);
        colors.Add(colorL);
        colors.Add(colorL);

        // Each quad is two triangles, (0,1,2) and (2,3,0), over the corners in the order they were
        // added.
        indices.Add((lastIdx));
        indices.Add((lastIdx + 1));
        indices.Add((lastIdx + 2));
        indices.Add((lastIdx + 2));
        indices.Add((lastIdx + 3));
        indices.Add((lastIdx + 0));

        // lastIdx advances by only four here and the caller adds the other four. Example: starting
        // at 0, the quads use 0–3 and 4–7, the call returns 4, and Create moves it to 8, the index
        // of the next vertex.
        lastIdx += 4;
        indices.Add((lastIdx));
        indices.Add((lastIdx + 1));
        indices.Add((lastIdx + 2));
        indices.Add((lastIdx + 2));
        indices.Add((lastIdx + 3));
        indices.Add((lastIdx + 0));

        // UV corners follow the vertex order: lower-left, upper-left, upper-right, lower-right of
        // the sprite's atlas rect.
        uvs.Add(new Vector2(spr.rectFon.xMin, spr.rectFon.yMin));
        uvs.Add(new Vector2(spr.rectFon.xMin, spr.rectFon.yMax));
        uvs.Add(new Vector2(spr.rectFon.xMax, spr.rectFon.yMax));
        uvs.Add(new Vector2(spr.rectFon.xMax, spr.rectFon.yMin));


        uvs.Add(new Vector2(spr.rectLight.xMin, spr.rectLight.yMin));
        uvs.Add(new Vector2(spr.rectLight.xMin, spr.rectLight.yMax));
        uvs.Add(new Vector2(spr.rectLight.xMax, spr.rectLight.yMax));
        uvs.Add(new Vector2(spr.rectLight.xMax, spr.rectLight.yMin));

        return dt;
    }

    /// <summary>
    /// Replaces the current mesh with count elements. Init reruns when no sprites are built yet or
    /// recreateAtlas is set, which also refreshes the corner directions from the current camera.
    /// </summary>
    public SpaceMeshData[] Create(int count, bool recreateAtlas)
    {
        DestroyImmediate(ms);
        if (spritesData.Count == 0 || recreateAtlas)
        {
            Init();
        }

        ms = new Mesh();
        ms.MarkDynamic();

        meshFilter = GetComponent<MeshFilter>();
        meshRenderer = GetComponent<MeshRenderer>();
        meshDataArr = new List<SpaceMeshData>();

        vertices.Clear();
        indices.Clear();
        colors.Clear();
        uvs.Clear();

        int lastIndex = 0;
        // Sprites are used in round robin from a random start, beginning with the one after idx.
        // Example: 3 sprites, idx 2 and count 4 give sprites 0, 1, 2, 0. Wrapping uses
        // sprites.Count while indexing uses spritesData, and FillData keeps both the same length.
        int idx = UnityEngine.Random.Range(0, sprites.Count);
        for (int i = 0; i < count; i++)
        {
            int nextIdx = idx + 1;
            if (nextIdx >= sprites.Count)
                nextIdx = 0;
            idx = nextIdx;
            var dt = CreateData(ref lastIndex, spritesData[idx]);
            meshDataArr.Add(dt);
            lastIndex = lastIndex + 4;
        }
        UpdateGeometry(vertices, uvs);
        meshFilter.mesh = ms;

        meshRenderer.material = StarSystemManager.Atlas.spriteMaterial;
        // This overload draws on the background sorting layer, the templates overload on
        // asteroids.
        meshRenderer.sortingLayerID = SortingLayer.NameToID("background");

        ColorBackground = colorF;
        ColorLight = colorL;

        return meshDataArr.ToArray();
    }

    /// <summary>
    /// Rebuilds elements from saved data by matching each template's background sprite name.
    /// Templates whose name is not in dicSprites are skipped, so the result can be shorter than the
    /// input. Only the names are used; vertices are recomputed from the current corner directions.
    /// </summary>
    public SpaceMeshData[] Create(SpaceMeshData[] templates)
    {
        ms = new Mesh();
        ms.MarkDynamic();

        meshFilter = GetComponent<MeshFilter>();
        meshRenderer = GetComponent<MeshRenderer>();
        meshDataArr = new List<SpaceMeshData>();

        vertices.Clear();
        indices.Clear();
        uvs.Clear();
        colors.Clear();

        int lastIndex = 0;

        for (int i = 0; i < templates.Length; i++)
        {
            if (dicSprites.ContainsKey(templates[i].spriteNameFon))
            {
                var sp = (dicSprites[templates[i].spriteNameFon]);
                var dt = CreateData(ref lastIndex, sp);
                meshDataArr.Add(dt);
                lastIndex = lastIndex + 4;
            }
        }

        UpdateGeometry(vertices, uvs);

        meshFilter.mesh = ms;

        meshRenderer.material = StarSystemManager.Atlas.spriteMaterial;
        meshRenderer.sortingLayerID = SortingLayer.NameToID("asteroids");

        return meshDataArr.ToArray();
    }


    public Color ColorBackground
    {
        get { return colorF; }
        set { colorF = value;}
    }

    public Color ColorLight
    {
        get { return colorL; }
        set { colorL = value; }
    }

    void Awake()
    {
        Init();
    }

    /// <summary>
    /// Needs Camera.main and StarSystemManager.Atlas, and Awake calls it, so both must be ready
    /// when this component wakes.
    /// </summary>
    public void Init()
    {
        vec_0 = (-Camera.main.transform.right - Camera.main.transform.up).normalized;
        vec_1 = (-Camera.main.transform.right + Camera.main.transform.up).normalized;
        vec_2 = (Camera.main.transform.right + Camera.main.transform.up).normalized;
        vec_3 = (Camera.main.transform.right - Camera.main.transform.up).normalized;
        FillData();
    }

    /// <summary>
    /// dicSprites keeps only the first sprite for each background name, while spritesData keeps
    /// every entry in order.
    /// </summary>
    void FillData()
    {
        dicSprites.Clear();
        spritesData.Clear();
        var atlas = StarSystemManager.Atlas;
        for (int i = 0; i < sprites.Count; i++)
        {
            var sd = sprites[i];

            SpaceSprite spr = new SpaceSprite(sd.nameBackSprite, sd.nameForwardSprite, atlas);
            if (!dicSprites.ContainsKey(sd.nameBackSprite))
                dicSprites.Add(sd.nameBackSprite, spr);

            spritesData.Add(spr);
        }
    }
}

/// <summary>
/// Serializable pair of atlas sprite names, stored under the fon and light keys.
/// </summary>
[System.Serializable]
class SpaceSpriteData
{
    public string nameBackSprite = string.Empty;
    public string nameForwardSprite = string.Empty;

    internal Dictionary<string, object> GetDictionaryForSave()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("fon", nameBackSprite);
        dic.Add("light", nameForwardSprite);
        return dic;
    }

    internal static SpaceSpriteData Create(Dictionary<string, object> dic)
    {
        SpaceSpriteData res = new SpaceSpriteData();
        string nameFon = ParseUtils.Parse<string>("fon", dic, string.Empty);
        string nameLight = ParseUtils.Parse<string>("light", dic, string.Empty);
        res.Init(nameFon, nameLight);

        return res;
    }

    private void Init(string nameFon, string nameLight)
    {
        nameBackSprite = nameFon;
        nameForwardSprite = nameLight;
    }
}
