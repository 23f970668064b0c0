/*
 * Bakes every child sprite renderer of a transform into one quad mesh that uses a shared atlas
 * material. Create adds a temporary builder component, builds the mesh, then destroys the builder,
 * leaving the added MeshFilter and MeshRenderer in place. Each sprite becomes four vertices in
 * root-local space, with UVs looked up by sprite name in the atlas rect list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PrisaLin {
	public class MeshFromSprites : MonoBehaviour {

		private MeshRenderer _meshRenderer;
		private MeshFilter _meshFilter;
		private Mesh _mesh;

		private List<Vector3> _vertices = new List<Vector3> ();
		private List<int> _indices = new List<int> ();
		private List<Vector2> _uvs = new List<Vector2> ();

		public static void Create(Transform transform, MeshFromSpritesMaterial materialCreator) {
			List<SpriteRenderer> spriteRenderers = new List<SpriteRenderer>(transform.GetComponentsInChildren<SpriteRenderer>(true));
			if (spriteRenderers.Count > 0) {
				MeshFromSprites mfs = transform.gameObject.AddComponent<MeshFromSprites>();
				mfs.CreateFromSprites(spriteRenderers, materialCreator);
				Destroy(mfs);
			}
		}

		public void CreateFromSprites(List<SpriteRenderer> spriteRenderers, MeshFromSpritesMaterial materialCreator) {
			_mesh = new Mesh ();
			_mesh.MarkDynamic ();
			_meshFilter = gameObject.AddComponent<MeshFilter> ();
			_meshRenderer = gameObject.AddComponent<MeshRenderer> ();

			_vertices.Clear ();
			_indices.Clear ();
			_uvs.Clear ();

			_meshRenderer.sharedMaterial = materialCreator.material;
			spriteRenderers.Sort ((x, y) => {
				// Orders by descending x+z truncated to int; e.g. x+z of 3 sorts before 0, but
				// keys that differ by less than 1 can compare equal.
				return (int) ((-x.transform.position.x - x.transform.position.z) - (-y.transform.position.x - y.transform.position.z));
			});
			int lastIdx = 0;
			foreach (SpriteRenderer renderer in spriteRenderers) {
				Sprite sprite = renderer.sprite;
				if (sprite == null) {
					continue;
				}
				CreateForOneSprite (lastIdx, renderer.transform, transform, sprite, materialCreator.GetRectForSprite(sprite), renderer.flipX);
				// Indices advance by four only for sprites that produced a quad, which keeps them
				// aligned with the vertex list.
				lastIdx += 4;
			}
			_mesh.vertices = _vertices.ToArray ();
			_mesh.triangles = _indices.ToArray ();
			_mesh.RecalculateNormals ();
			_mesh.uv = _uvs.ToArray ();
			_meshFilter.sharedMesh = _mesh;
		}

		private void CreateForOneSprite(int lastIdx, Transform spriteTr, Transform rootTr, Sprite sprite, Rect spr, bool flipX) {
			Vector3 ext = sprite.bounds.extents;
			// Quads under a Wall parent sit at z -1 and under a Floor parent at z 2; all others
			// sit at 0, in sprite-local space.
			float zPos = spriteTr.parent.name.Contains ("Wall") ? -1f : spriteTr.parent.name.Contains ("Floor") ? 2f : 0f;
			// Unflipped corners run bottom-right, bottom-left, top-left, top-right; flipX mirrors
			// them across x.
			_vertices.Add (new Vector3 ((flipX ? -1 : 1) * ext.x, -ext.y, zPos));
			_vertices.Add (new Vector3 ((flipX ? 1 : -1) * ext.x, -ext.y, zPos));
			_vertices.Add (new Vector3 ((flipX ? 1 : -1) * ext.x, ext.y, zPos));
			_vertices.Add (new Vector3 ((flipX ? -1 : 1) * ext.x, ext.y, zPos));
			Vector3[] screenPoints = new Vector3[4];
			for (int v = _vertices.Count - 4; v < _vertices.Count; v++) {
				int idx = v - _vertices.Count + 4;
				Vector3 pointPos = spriteTr.TransformPoint (_vertices [v]);
				_vertices [v] = rootTr.InverseTransformPoint (pointPos);
				screenPoints [idx] = Camera.main.WorldToScreenPoint (pointPos);
				if (spriteTr.name.Contains ("AstronautSpriteBack")) {
					screenPoints [idx].x *= -1f;
				}
			}
			_indices.Add (lastIdx);
			// The winding depends on whether corner 0 lies left of corner 1 on screen, so it
			// follows the quad's on-screen orientation; negating x for AstronautSpriteBack inverts
			// that test.
			_indices.Add (lastIdx + (screenPoints[0].x < screenPoints[1].x ? 3 : 1));
			_indices.Add (lastIdx + 2);
			_indices.Add (lastIdx + 2);
			_indices.Add (lastIdx + (screenPoints[0].x < screenPoints[1].x ? 1 : 3));
			_indices.Add (lastIdx);

			// UVs follow the same corner order, so a flipped quad shows its atlas rect mirrored.
			_uvs.Add (new Vector2 (spr.xMax, spr.yMin));
			_uvs.Add (new Vector2 (spr.xMin, spr.yMin));
			_uvs.Add (new Vector2 (spr.xMin, spr.yMax));
			_uvs.Add (new Vector2 (spr.xMax, spr.yMax));
		}
	}

	[System.Serializable]
	public class MeshFromSpritesMaterial {
		public Material material;
		public Texture2D atlas;
		public List<string> spriteNames = new List<string>();
		public List<Rect> spritesRect = new List<Rect>();

		public Rect GetRectForSprite(Sprite sprite) {
			// An unknown name is logged and yields an empty rect, which collapses that quad's UVs
			// to a single point.
			int idx = spriteNames.IndexOf (sprite.name);
			if (idx == -1) {
				Debug.Log ("not found " + sprite.name);
				return new Rect ();
			} else {
				return spritesRect [idx];
			}
		}
	}
}
