/*
 * Builds one dynamic mesh that holds a camera-facing quad per asteroid, all textured from one
 * atlas packed at creation. Create packs the static and animated textures into the atlas, then for
 * each quad picks a random static texture and has CreateData append four vertices, six indices and
 * four UVs to the shared lists, returning an AsteroidData that keeps that quad's corners and UV
 * frames. The lists are then written into the mesh. After that, UpdateGeometry replaces positions
 * and UVs with caller lists in the same four-per-quad layout.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Frames of one animated sprite. rects and idxPack are filled by CreateAtlas at runtime and are
/// not saved; rects[j] is the atlas rectangle of imgs[j].
/// </summary>
[System.Serializable]
public class SpriteAnimData
{
	[SerializeField]
	public Texture2D[] imgs;
	[System.NonSerialized]
	public List<Rect> rects = new List<Rect>();
	[System.NonSerialized]
	public int idxPack;
}

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class AsteroidMesh : MonoBehaviour
{
	[SerializeField]
	private int sortingOrder;

	[SerializeField]
	private List<Texture2D> sprites = new List<Texture2D>();
	[SerializeField]
	private List<SpriteAnimData> animSprites = new List<SpriteAnimData>();
	/// <summary>
	/// Atlas rectangles in packing order: one per entry of sprites first, then every animSprites
	/// frame in turn, so spritesRect[i] matches sprites[i].
	/// </summary>
	private List<Rect> spritesRect = new List<Rect>();

	/// <summary>
	/// These lists grow with each CreateData call, by four vertices, six indices and four UVs per
	/// quad.
	/// </summary>
	private List<Vector3> vertices = new List<Vector3>();
	private List<int> indices = new List<int>();
	private List<Vector2> uvs = new List<Vector2>();

	private MeshRenderer meshRenderer;
	private MeshFilter meshFilter;
	private Mesh ms;
	private Material mat;
	private Texture2D atlas;

	/// <summary>
	/// Needs Create to have run, because ms is only assigned there; passing false keeps a CPU-side
	/// copy of the mesh data.
	/// </summary>
	public void UpdateGeometry(List<Vector3> vertices, List<Vector2> uvs)
	{
		ms.vertices = vertices.ToArray();
		ms.uv = uvs.ToArray();
		ms.UploadMeshData(false);
	}

	public AsteroidData[] Create(int count, int countAnimated)
	{

		ms = new Mesh();
		ms.MarkDynamic();
		meshFilter = GetComponent<MeshFilter>();
		meshRenderer = GetComponent<MeshRenderer>();
		meshRenderer.sortingOrder = sortingOrder;
		mat = new Material(Shader.Find("Unlit/Transparent Colored"));
		meshRenderer.material = mat;

		List<AsteroidData> ad = new List<AsteroidData>();

		// The atlas must be packed before the loop, because CreateData reads spritesRect by sprite
		// index.
		CreateAtlas();
		int lastIdx = 0;
		for (int i = 0; i < count; i++)
		{
			int index = UnityEngine.Random.Range(0, sprites.Count);
			Texture2D sprite = sprites[index];
			// lastIdx is the first vertex of this quad; for example, the third quad gets lastIdx 8
			// and owns vertices 8 to 11.
			ad.Add( CreateData(lastIdx, new List<Rect> { spritesRect[index] }, sprite.width, sprite.height) );
			lastIdx += 4;
		}

		ms.vertices = vertices.ToArray();
		ms.triangles = indices.ToArray();
		ms.uv = uvs.ToArray();
		meshFilter.mesh = ms;
		meshRenderer.sharedMaterial.mainTexture = atlas;
		meshRenderer.sortingLayerID = SortingLayer.NameToID("asteroids");

		return ad.ToArray();
	}

	internal void EnableRender(bool isEnable)
	{
		if (meshRenderer)
		{
			meshRenderer.enabled = isEnable;
		}
	}

	/// <summary>
	/// pack textures in atlas
	/// </summary>
	private void CreateAtlas()
	{
		// max size of texture with mobile platforms
		atlas = new Texture2D(2048, 2048, TextureFormat.PVRTC_RGBA4, false);

		// pack textures to atlas
		var spr = new List<Texture2D>();
		// Static sprites are packed first, so their pack index equals their index in sprites.
		spr.AddRange(sprites);

		for (int i = 0; i < animSprites.Count; i++)
		{
			SpriteAnimData data = animSprites[i];
			// Records where this animation's frames start; with 3 static sprites and a 4-frame
			// first animation, idxPack is 3 (frames 3 to 6) and the next animation starts at 7.
			data.idxPack = spr.Count;
			spr.AddRange(data.imgs);
		}

		// PackTextures returns one 0..1 UV rectangle per input, in input order, with zero padding
		// between them.
		spritesRect.AddRange(atlas.PackTextures(spr.ToArray(), 0));
		atlas.Apply();

		for (int i = 0; i < animSprites.Count; i++)
		{
			SpriteAnimData sAD = animSprites[i];
			sAD.rects.Clear();
			for (int j = 0; j < sAD.imgs.Length; j++)
			{
				sAD.rects.Add(spritesRect[sAD.idxPack + j]);
			}
		}
	}

	/// <summary>
	/// Create data!
	/// </summary>
	private AsteroidData CreateData(int lastIdx, List<Rect> sprites, int width, int height)
	{
		// Half-extents in world units are 0.005 of the pixel size; a 200x100 texture gives deltaW
		// 1 and deltaH 0.5. A camera looking down z yields corners like (-0.707, -0.354, 0).
		float deltaW = width * 0.005f;
		float deltaH = height * 0.005f;
		AsteroidData data = new AsteroidData();

		data.vertices = new Vector3[4];

		Vector3 pos = Vector3.zero;
		// Corners follow the camera's right and up axes so the quad faces it. Without a main
		// camera pos stays zero, so all four corners collapse to the origin.
		if (Camera.main != null)
		{
			pos = (-Camera.main.transform.right - Camera.main.transform.up).normalized;
		}
		pos.x *= deltaW;
		pos.y *= deltaH;
		vertices.Add(pos);
		data.vertices[0] = pos; // угол

		if (Camera.main != null)
		{
			pos = (-Camera.main.transform.right + Camera.main.transform.up).normalized;
		}
		pos.x *= deltaW;
		pos.y *= deltaH;
		vertices.Add(pos);
		data.vertices[1] = pos; // угол

		if (Camera.main != null)
		{
			pos = (Camera.main.transform.right + Camera.main.transform.up).normalized;
		}
		pos.x *= deltaW;
		pos.y *= deltaH;
		vertices.Add(pos);
		data.vertices[2] = pos; // угол

		if (Camera.main != null)
		{
			pos = (Camera.main.transform.right - Camera.main.transform.up).normalized;
		}
		pos.x *= deltaW;
		pos.y *= deltaH;
		vertices.Add(pos);
		data.vertices[3] = pos; // угол

		// Two triangles, 0-1-2 and 2-3-0, over the bottom-left, top-left, top-right and
		// bottom-right corners.
		indices.Add(lastIdx);
		indices.Add(lastIdx + 1);
		indices.Add(lastIdx + 2);
		indices.Add(lastIdx + 2);
		indices.Add(lastIdx + 3);
		indices.Add(lastIdx);

		var tmpUVs = new List<Vector2>();

		// One row of four UVs per frame; isAnimated is set only when more than one rect is passed.
		data.uvs = new Vector2[sprites.Count, 4];
		data.isAnimated = (data.uvs.GetLength(0) > 1);

		int vertIdx = 0;
		for (int i = 0; i < sprites.Count; i++)
		{
			Rect rect = sprites[i];
			// UV corner order matches the vertex order above, so yMin maps to the bottom corners.
			tmpUVs.Add(new Vector2(rect.xMin, rect.yMin));
			tmpUVs.Add(new Vector2(rect.xMin, rect.yMax));
			tmpUVs.Add(new Vector2(rect.xMax, rect.yMax));
			tmpUVs.Add(new Vector2(rect.xMax, rect.yMin));

			data.uvs[i, 0] = tmpUVs[vertIdx];
			data.uvs[i, 1] = tmpUVs[vertIdx + 1];
			data.uvs[i, 2] = tmpUVs[vertIdx + 2];
			data.uvs[i, 3] = tmpUVs[vertIdx + 3];

			vertIdx += 4;
		}

		data.timeAnim = 0.1f;

		// The mesh starts on the first frame only; the other rows stay in data.uvs for later swaps
		// through UpdateGeometry.
		uvs.Add(tmpUVs[0]);
		uvs.Add(tmpUVs[1]);
		uvs.Add(tmpUVs[2]);
		uvs.Add(tmpUVs[3]);

		return data;
	}
}
