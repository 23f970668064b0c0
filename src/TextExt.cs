/*
 * A UI Text that draws inline icons. On each mesh rebuild it strips icon tags from the text, loads
 * each icon's texture into an atlas, and lays out the remaining text. Glyphs go through the normal
 * VertexHelper path, and icons go into a separate mesh on this object's MeshFilter and
 * MeshRenderer. Each icon is placed at the glyph whose index its tag carries and sized from the
 * first line's height and the sprite's aspect, and the glyphs after it on the same line are pushed
 * right. In LateUpdate the world rect of the parent MaskTextExt is passed to the icon material for
 * clipping.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class TextExt : Text
{
    private AtlasIcon atlasIcon;
    [SerializeField]
    private Shader shader;
    private MeshFilter meshFilterIcons;
    private MeshRenderer meshRendererIcons;
    private Mesh mesh;
    private MaskTextExt maskExt;
    /// <summary>
    /// Set by Init. LateUpdate does nothing until then, and OnPopulateMesh calls Init itself if a
    /// rebuild comes before Start.
    /// </summary>
    private Boolean Inited = false;

    private int rectID;
    private int enableID;
    private void Start()
    {
        maskExt = this.GetComponentInParent<MaskTextExt>();
        if (!Inited)
            Init();
        base.Start();
    }

    private void LateUpdate()
    {
        if (!Inited)
            return;
        if (this.maskExt != null)
        {
            // Unity returns corners in the order bottom-left, top-left, top-right, bottom-right,
            // so corners 0 and 2 give (minX, minY, maxX, maxY) in world space.
            Vector3[] corners = new Vector3[4];
            ((RectTransform)this.maskExt.transform).GetWorldCorners(corners);
            Vector4 vector = new Vector4(corners[0].x, corners[0].y, corners[2].x, corners[2].y);
            meshRendererIcons.sharedMaterial.SetVector(rectID, vector);
            meshRendererIcons.sharedMaterial.SetInt(enableID, 1);
        }
    }

    /// <summary>
    /// Replaces the serialized shader with the one found by name, builds the atlas from it, and
    /// gives the object a dynamic mesh and the atlas material. The shader property IDs are cached
    /// for LateUpdate.
    /// </summary>
    private void Init()
    {
        shader = Shader.Find("Unlit/Transparent Colored-AlphaMask");
        this.atlasIcon = new AtlasIcon(this.shader);

        this.meshFilterIcons = this.GetComponent<MeshFilter>();
        this.mesh = new Mesh();
        this.mesh.MarkDynamic();
        this.meshFilterIcons.sharedMesh = this.mesh;
        this.meshRendererIcons = this.GetComponent<MeshRenderer>();
        this.meshRendererIcons.sharedMaterial = this.atlasIcon.Material;

        rectID = Shader.PropertyToID("_MaskRect");
        enableID = Shader.PropertyToID("_Enable");
        Inited = true;
    }

    /// <summary>
    /// Loads one texture per tag, so a repeated icon is loaded again, and rebuilds the atlas from
    /// the textures. With no tags the atlas is cleared instead.
    /// </summary>
    private void CreateAtlas(List<TagIco> tags)
    {
        if (tags.Count > 0)
        {
            List<Texture2D> textures = new List<Texture2D>();
            for (int i = 0; i < tags.Count; i++)
            {
                Texture2D tex = Resources.Load<Texture2D>(Common.ResourcesConfig.GetPath(tags[i].Value));
                textures.Add(tex);
            }
            this.atlasIcon.Create(textures);
        }
        else
        {
            this.atlasIcon.Clear();
        }
    }

    private void PopulateFromString(string resultText)
    {
        TextGenerationSettings settings = this.GetGenerationSettings(this.rectTransform.rect.size);
        this.cachedTextGenerator.Populate(resultText, settings);
    }

    protected override void OnPopulateMesh(VertexHelper toFill)
    {
        if (this.font == null)
        {
            return;
        }
        // While this flag is set, Text ignores font texture rebuild callbacks, so changes caused
        // by Populate during this method do not trigger another rebuild; it is reset at the end.
        this.m_DisableFontTextureRebuiltCallback = true;

        if (atlasIcon == null)
            Init();


        string txt = String.Empty;
        // txt receives the text with the tags removed, and only that string is laid out.
        List<TagIco> tagIcons = this.ParseText<TagIco>(this.text, out txt);
        CreateAtlas(tagIcons);
        PopulateFromString(txt);

        List<int> indExt = new List<int>();
        int cacId = 0;
        // Each 4-vertex glyph quad becomes two triangles, (0,1,2) and (2,3,0). Example: glyph 1
        // gives 4,5,6,6,7,4.
        for (int i = 0; i < this.cachedTextGenerator.verts.Count / 4; i++)
        {
            indExt.Add(cacId);
            indExt.Add(cacId + 1);
            indExt.Add(cacId + 2);
            indExt.Add(cacId + 2);
            indExt.Add(cacId + 3);
            indExt.Add(cacId);
            cacId += 4;
        }

        List<UIVertex> verts = new List<UIVertex>();
        Rect rect = this.rectTransform.rect;
        Vector2 vector = Text.GetTextAnchorPivot(this.alignment);
        Vector2 pos = Vector2.zero;
        // The pivot chooses which rect corner is the reference for pixel snapping, and the snap
        // offset found there is added to every vertex below.
        pos.x = vector.x == 1f ? rect.xMax : rect.xMin;
        pos.y = (vector.y == 0f ? rect.yMin : rect.yMax);
        Vector2 pixelAjust = base.PixelAdjustPoint(pos) - pos;
        // Generator output is scaled by pixelsPerUnit, so multiplying by its inverse brings
        // vertices back to local units.
        float scaleVert = 1f / this.pixelsPerUnit;


        IList<UIVertex> xz = this.cachedTextGenerator.verts;
        for (int i = 0; i < xz.Count; i++)
        {
            UIVertex uiVertex = xz[i];
            uiVertex.position *= scaleVert;
            uiVertex.position.x += pixelAjust.x;
            uiVertex.position.y += pixelAjust.y;
            verts.Add(uiVertex);
        }
        // With no glyphs, the icon mesh is cleared and toFill is left untouched.
        if (verts.Count == 0)
        {
            this.meshFilterIcons.sharedMesh.Clear();
            return;
        }

        toFill.Clear();


        List<Vector3> vectorXYZ = new List<Vector3>();
        List<Vector2> vectorUV = new List<Vector2>();
        List<int> indicatrorsXYZ = new List<int>();
        int indCount = 0;
        for (int i = 0; i < tagIcons.Count; i++)
        {
            TagIco icoTmp = tagIcons[i];
            var SpriteData = this.atlasIcon.GetData(icoTmp.Value);

            if (SpriteData == null)
                continue;

            // A tag's Index is a character position in the stripped text, so times 4 it gives that
            // glyph's first vertex.
            int vertIndex = icoTmp.Index * 4;

            UIVertex v0 = verts[vertIndex];
            UIVertex v1 = verts[vertIndex + 1];
            UIVertex v2 = verts[vertIndex + 2];
            UIVertex v3 = verts[vertIndex + 3];

            if (icoTmp.Rotate == 0)
            {
                // Height is the first line's height times Scale percent, and width keeps the
                // sprite's aspect. Example: line height 20, Scale 100 and a 64x32 sprite give a
                // quad 20 high and 40 wide.
                float scale = (float)SpriteData.Width / (float)SpriteData.Height;

                float heightTmp = 1;
                if (this.cachedTextGenerator.lines.Count > 0)
                    heightTmp = this.cachedTextGenerator.lines[0].height;


                float height = heightTmp * icoTmp.Scale / 100;
                float width = height * scale;


                // How much wider the icon is than the glyph under it; glyphs after it on the line
                // are pushed right by this amount.
                float widthAdd = width - (v1.position.x - v0.position.x);
                // Corners go top-left, top-right, bottom-right, bottom-left. They start at the
                // glyph's left x, with the top at the glyph's lower edge plus the icon height, and
                // are moved by offsetX and offsetY as percentages of the icon size; z is -1.
                vectorXYZ.Add(new Vector3(v0.position.x + (width * 0.0f) + (width * icoTmp.offsetX / 100), v3.position.y + (height * 1.0f) + (height * icoTmp.offsetY / 100), -1f));
                vectorXYZ.Add(new Vector3(v0.position.x + (width * 1.0f) + (width * icoTmp.offsetX / 100), v3.position.y + (height * 1.0f) + (height * icoTmp.offsetY / 100), -1f));
                vectorXYZ.Add(new Vector3(v0.position.x + (width * 1.0f) + (width * icoTmp.offsetX / 100), v2.position.y + (height * (0f)) + (height * icoTmp.offsetY / 100), -1f));
                vectorXYZ.Add(new Vector3(v3.position.x + (width * 0.0f) + (width * icoTmp.offsetX / 100), v3.position.y + (height * (0f)) + (height * icoTmp.offsetY / 100), -1f));

                // The shift covers the vertices after the icon's glyph up to the next line's first
                // character. For earlier lines that range is empty and later lines fail the check,
                // so only the icon's own line moves.
                for (int a = 0; a < this.cachedTextGenerator.lines.Count; a++)
                {
                    int startIndex = verts.Count;

                    if (this.cachedTextGenerator.lines.Count > a + 1)
                    {
                        startIndex = this.cachedTextGenerator.lines[a + 1].startCharIdx * 4;
                    }

                    if ((vertIndex + 4) / 4 > this.cachedTextGenerator.lines[a].startCharIdx)
                    {
                        for (int ix = (vertIndex + 4); ix < startIndex; ix++)
                        {
                            UIVertex verte = verts[ix];
                            Vector3 aver = verte.position;
                            aver.x += widthAdd;
                            verte.position = aver;
                            verts[ix] = verte;
                        }
                    }
                }
            }
            else
            {
                float ss = 0;

                float scale = (float)SpriteData.Width / (float)SpriteData.Height;

                float heightTmp = 1;
                if (this.cachedTextGenerator.lines.Count > 0)
                    heightTmp = this.cachedTextGenerator.lines[0].height;


                float height = heightTmp * icoTmp.Scale / 100;
                float width = height * scale;

                // A centred quad is rotated by Rotate degrees about z, then moved so that the left
                // edge of its rotated bounding box sits at the glyph's left x.
                Quaternion rotation = Quaternion.Euler(0, 0, icoTmp.Rotate);
                Matrix4x4 m = new Matrix4x4();
                m.SetTRS(Vector3.zero, rotation, Vector3.one);

				Vector3 v00 = (Vector3)(m * new Vector3(-0.5f * width,  0.5f * height, -1));
				Vector3 v11 = (Vector3)(m * new Vector3( 0.5f * width,  0.5f * height, -1));
				Vector3 v22 = (Vector3)(m * new Vector3( 0.5f * width, -0.5f * height, -1));
				Vector3 v33 = (Vector3)(m * new Vector3(-0.5f * width, -0.5f * height, -1));

                List<float> vecXf = new List<float>();
                vecXf.Add(v00.x);
                vecXf.Add(v11.x);
                vecXf.Add(v22.x);
                vecXf.Add(v33.x);
                float minX = float.MaxValue;
                float maxX = float.MinValue;
                for (int z = 0; z < vecXf.Count; z++)
                {
                    if (vecXf[z] > maxX)
                        maxX = vecXf[z];
                    if (vecXf[z] < minX)
                        minX = vecXf[z];
                }


                // The rotated icon is centred vertically on its placeholder glyph.
                Vector3 add1 = new Vector3(v0.position.x + ((maxX - minX) * 0.5f), (v0.position.y + v3.position.y) * 0.5f, 0);

                v00 += add1;
                v11 += add1;
                v22 += add1;
                v33 += add1;

                vectorXYZ.Add(v00);
                vectorXYZ.Add(v11);
                vectorXYZ.Add(v22);
                vectorXYZ.Add(v33);

                // Corners are symmetric about the origin, so maxX is half the rotated width, and
                // following glyphs move by 0.8 of that width. Example: a rotated width of 40 gives
                // 20 + 12 = 32.
                ss = maxX + ((maxX - minX) * 0.3f);
                for (int a = 0; a < this.cachedTextGenerator.lines.Count; a++)
                {
                    int startIndex = verts.Count;

                    if (this.cachedTextGenerator.lines.Count > a + 1)
                    {
                        startIndex = this.cachedTextGenerator.lines[a + 1].startCharIdx * 4;
                    }

                    if ((vertIndex + 4) / 4 > this.cachedTextGenerator.lines[a].startCharIdx)
                    {
                        for (int ix = (vertIndex + 4); ix < startIndex; ix++)
                        {
                            UIVertex verte = verts[ix];
                            Vector3 aver = verte.position;
                            aver.x += ss;
                            verte.position = aver;
                            verts[ix] = verte;
                        }
                    }
                }
            }



            // UV corners follow the quad order top-left, top-right, bottom-right, bottom-left.
            // FlipX swaps left and right, FlipY alone swaps top and bottom, and with both set the
            // FlipX order is used.
            if (icoTmp.FlipX || icoTmp.FlipY)
            {
                if (icoTmp.FlipX)
                {
                    vectorUV.Add(new Vector2(SpriteData.rect.xMax, SpriteData.rect.yMax));
                    vectorUV.Add(new Vector2(SpriteData.rect.x, SpriteData.rect.yMax));
                    vectorUV.Add(new Vector2(SpriteData.rect.x, SpriteData.rect.y));
                    vectorUV.Add(new Vector2(SpriteData.rect.xMax, SpriteData.rect.y));
                }
                else
                {
                    vectorUV.Add(new Vector2(SpriteData.rect.x, SpriteData.rect.y));
                    vectorUV.Add(new Vector2(SpriteData.rect.xMax, SpriteData.rect.y));
                    vectorUV.Add(new Vector2(SpriteData.rect.xMax, SpriteData.rect.yMax));
                    vectorUV.Add(new Vector2(SpriteData.rect.x, SpriteData.rect.yMax));
                }
            }
            else
            {
                vectorUV.Add(new Vector2(SpriteData.rect.x, SpriteData.rect.yMax));
                vectorUV.Add(new Vector2(SpriteData.rect.xMax, SpriteData.rect.yMax));
                vectorUV.Add(new Vector2(SpriteData.rect.xMax, SpriteData.rect.y));
                vectorUV.Add(new Vector2(SpriteData.rect.x, SpriteData.rect.y));
            }


            // Triangles (3,0,1) and (1,2,3) per icon. indCount grows only for icons actually
            // added, so skipped tags keep the indices in step with vectorXYZ.
            indicatrorsXYZ.Add(indCount + 3);
            indicatrorsXYZ.Add(indCount);
            indicatrorsXYZ.Add(indCount + 1);
            indicatrorsXYZ.Add(indCount + 1);
            indicatrorsXYZ.Add(indCount + 2);
            indicatrorsXYZ.Add(indCount + 3);
            indCount += 4;
        }

        

        // When no icon quads were built the icon mesh is cleared.
        if (vectorXYZ.Count > 0)
        {
            this.meshFilterIcons.sharedMesh.vertices = vectorXYZ.ToArray();
            this.meshFilterIcons.sharedMesh.triangles = indicatrorsXYZ.ToArray();
            this.meshFilterIcons.sharedMesh.uv = vectorUV.ToArray();
            this.meshFilterIcons.sharedMesh.UploadMeshData(false);
            // Points the renderer's material at the atlas texture after every rebuild that
            // produced icons.
            this.meshRendererIcons.sharedMaterial.mainTexture = this.atlasIcon.Material.mainTexture;
        }
        else
        {
            this.meshFilterIcons.sharedMesh.Clear();
        }

        // Glyphs, including those shifted for icons, go through the normal UI path with the index
        // list built at the start.
        toFill.AddUIVertexStream(verts, indExt);
        this.m_DisableFontTextureRebuiltCallback = false;
    }

    List<T> ParseText<T>(string txt, out string result) where T : IBaseTag, new()
    {
        return ParseTags<T>.Parse(txt, out result);
    }
}
