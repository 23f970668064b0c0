/*
 * Holds one moving item of a space mesh: its template vertices, its sprite names, a transform, and
 * a path from StartPos to EndPos with progress delta. Init sets the transform and the path, and
 * Update moves delta on by Speed per second and writes the item's transformed vertices into a
 * shared list or array. Save and Load store only the sprite names and the transform; Speed, path,
 * delta and vertices are left out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpaceMeshData 
{
	/// <summary>
	/// Template vertices in item space; they must be set before any UpdateVertices call.
	/// </summary>
	public Vector3[] vertices;
	public string spriteNameFon = string.Empty;
	public string spriteNameLight = string.Empty;
	public double delta;
	public Vector3 Position { get; private set; }
	public Vector3 Scale { get; private set; }
	public Quaternion Rotation { get; private set; }
	public Vector3 StartPos { get; set; }
	public Vector3 EndPos { get; set; }
	public float Speed { get; set; }

	public void Save(Dictionary<string, object> dicData)
	{
		dicData.Add("spriteNameFon", spriteNameFon);
		dicData.Add("spriteNameLight", spriteNameLight);

		List<object> lstPos = new List<object>() {Position.x, Position.y, Position.z};
		dicData.Add("position", lstPos.ToArray());

		List<object> lstScale = new List<object>() {Scale.x, Scale.y, Scale.z};
		dicData.Add("scale", lstScale.ToArray());

		List<object> lstRot = new List<object>() {Rotation.x, Rotation.y, Rotation.z, Rotation.w};
		dicData.Add("rotation", lstRot.ToArray());
	}

	public void Load(Dictionary<string, object> dicData)
	{
		// A missing sprite-name key throws KeyNotFoundException; position and scale need three
		// numbers and rotation four.
		spriteNameFon = (string) dicData["spriteNameFon"];
		spriteNameLight = (string) dicData["spriteNameLight"];
		List<object> lstPos = ParseUtils.ParseList<object>("position", dicData, new List<object>());
		Position = new Vector3(Convert.ToSingle(lstPos[0]), Convert.ToSingle(lstPos[1]), Convert.ToSingle(lstPos[2]));

		lstPos = ParseUtils.ParseList<object>("scale", dicData, new List<object>());
		Scale = new Vector3(Convert.ToSingle(lstPos[0]), Convert.ToSingle(lstPos[1]), Convert.ToSingle(lstPos[2]));

		lstPos = ParseUtils.ParseList<object>("rotation", dicData, new List<object>());
		Rotation = new Quaternion(Convert.ToSingle(lstPos[0]), 
                                  Convert.ToSingle(lstPos[1]),
                                  Convert.ToSingle(lstPos[2]),
                                  Convert.ToSingle(lstPos[3]));
	}

	public void Init(Vector3 position, Vector3 scale, Quaternion rotation, Vector3 startPos, Vector3 endPos)
	{
		Position = position;
		Scale = scale;
		Rotation = rotation;
		StartPos = startPos;
		EndPos = endPos;
	}

	public void UpdateVertices(Vector3 pos, Vector3 scale, Quaternion rot, List<Vector3> _vertices)
	{
		// TRS with identity rotation scales and then translates: vertex (1,0,0) with scale 10 at
		// pos (5,0,0) lands at (15,0,0).
		Matrix4x4 matrix = Matrix4x4.TRS(pos, Quaternion.identity, scale);
		for (int i = 0; i < vertices.Length; ++i)
		{
			_vertices.Add(matrix.MultiplyPoint(vertices[i]));
		}
	}

    /// <summary>
    /// Writes at idx and advances it, so consecutive calls fill one preallocated buffer; it needs
    /// room for every item's vertices.
    /// </summary>
    public void UpdateVertices(Vector3 pos, Vector3 scale, Quaternion rot, ref int idx, Vector3[] _vertices)
    {
        Matrix4x4 matrix = Matrix4x4.TRS(pos, Quaternion.identity, scale);
        for (int i = 0; i < vertices.Length; ++i)
        {
            _vertices[idx++] = matrix.MultiplyPoint(vertices[i]);
        }
    }

	public void Update(List<Vector3> _vertices, List<Vector2> uvs, double speed) {
        // speed is an extra step added to Speed*deltaTime; Speed 0.0001 at 50 fps adds 0.000002
        // per frame. Once past 1, delta restarts at 0 and the item jumps back to StartPos.
        delta += speed + Speed * Time.deltaTime;
        if (delta > 1)
        {
            delta = 0;
        }

        Position = Vector3.Lerp(StartPos, EndPos, (float)delta);
	    UpdateVertices(Position, Scale, Rotation, _vertices);
	}

    public void Update(ref int idx, Vector3[] _vertices, List<Vector2> uvs, double speed) 
    {
        delta += speed + Speed * Time.deltaTime;
        if (delta > 1)
        {
            delta = 0;
        }

        Position = Vector3.Lerp(StartPos, EndPos, (float)delta);
        UpdateVertices(Position, Scale, Rotation, ref idx, _vertices);
    }
}
