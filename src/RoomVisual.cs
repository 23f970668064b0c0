/*
 * Builds one dynamic mesh for a room, with a textured quad for each RoomElementData, drawn with
 * the atlas's sprite material and each element's sprite rectangle. Positions are divided by a cell
 * size of 40 and passed through HelpersUtils.TwoDToIso. Awake must have cached the renderer and
 * filter before CreateRoom runs. CreateRoom renames the object, so SetName only takes effect when
 * called afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using PrisaLin;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class RoomVisual : MonoBehaviour, IRoomVisual
{      
    private MeshRenderer _meshRenderer;
    private MeshFilter _meshFilter;

    private void Awake()
    {
        _meshRenderer = GetComponent<MeshRenderer>();
        _meshFilter = GetComponent<MeshFilter>();
    }

    public void SetName(string name)=> gameObject.name = name;

    public void CreateRoom(RoomMapData data, IGXAtlas atlas)
    {
        var mesh = new Mesh();
        mesh.MarkDynamic();

        _meshRenderer.sharedMaterial = atlas.spriteMaterial;
        List<Vector3> vertlist = new List<Vector3>();
        List<int> tristlist = new List<int>();
        List<Vector2> uvtlist = new List<Vector2>();
        List<Color> color_list = new List<Color>();
        name = "ROOMVISUAL";
        int tris_index = 0;

           float cellDimension = 40;
           
        foreach (var item in data.roomElements)
        {
            // These are half extents in world units: an element 80 wide gives 80 / (2 * 40) = 1, a
            // quad two units wide centred on its point.
            var width = (item.Width) / (2 * cellDimension);
            var height = (item.Height) / (2 * cellDimension);

             var realPoint = HelpersUtils.TwoDToIso(item.position.x / cellDimension, item.position.y / cellDimension);
             realPoint.y = -realPoint.y;
             // z is the flipped y minus the hot spot's y in cells, so a flipped y of -3 with
             // hotSpot.y 20 gives a z of -3.5.
             realPoint.z =  realPoint.y - (item.hotSpot.y / cellDimension);

             
             // Corners go bottom-left, top-left, top-right, bottom-right, the order the triangles
             // and UVs below rely on.
             var v0 = realPoint + new Vector3(-width,-height);
             vertlist.Add(v0);
                
                
             var v1 = realPoint + new Vector3(-width,height); 
             vertlist.Add(v1);


             var v2 = realPoint + new Vector3(width,height);
             vertlist.Add(v2);


             var v3 = realPoint + new Vector3(width, -height);
             vertlist.Add(v3);



            // Each quad gets two triangles, 0-1-2 and 2-3-0, offset by tris_index, which advances
            // four vertices per element.
            tristlist.AddRange(new int[] { tris_index + 0, tris_index + 1, tris_index + 2, tris_index + 2, tris_index + 3, tris_index + 0 });
            tris_index += 4;

            var spr = atlas.GetSprite(item.name);
            var itemRect = new Rect(spr.x, spr.y, spr.width, spr.height);
            var texRect = GUIMath.ConvertToTexCoords(itemRect, atlas.spriteMaterial.mainTexture.width, atlas.spriteMaterial.mainTexture.height);

            if(item.flipX == true)
            {
                // Swapping xMin and xMax mirrors the sprite horizontally while keeping the same
                // corner order.
                uvtlist.Add(new Vector2(texRect.xMax, texRect.yMin));
                uvtlist.Add(new Vector2(texRect.xMax, texRect.yMax));
                uvtlist.Add(new Vector2(texRect.xMin, texRect.yMax));
                uvtlist.Add(new Vector2(texRect.xMin, texRect.yMin));
            }
            else
            {
                uvtlist.Add(new Vector2(texRect.xMin, texRect.yMin));
                uvtlist.Add(new Vector2(texRect.xMin, texRect.yMax));
                uvtlist.Add(new Vector2(texRect.xMax, texRect.yMax));
                uvtlist.Add(new Vector2(texRect.xMax, texRect.yMin));
            }
            
            
            color_list.Add(Color.white);
            color_list.Add(Color.white);
            color_list.Add(Color.white);
            color_list.Add(Color.white);
            
        }

        mesh.vertices = vertlist.ToArray();
        mesh.triangles = tristlist.ToArray();
        mesh.uv = uvtlist.ToArray();
        mesh.colors = color_list.ToArray();
        // Normals are recalculated only after vertices and triangles are both assigned, since they
        // are derived from them.
        mesh.RecalculateNormals();

        _meshFilter.sharedMesh = mesh;
    }

    public void SetPosition(Vector3 pos)
    {
        transform.localPosition = pos;
    }
}
