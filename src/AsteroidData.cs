/*
 * Holds one asteroid's state and, once per frame, moves it along a straight line and appends its
 * transformed mesh vertices and current UV frame to lists the caller shares across asteroids.
 * Update advances a progress value, lerps the position from it and then calls UpdateVertices,
 * which steps the sprite-sheet frame, builds a position/rotation/scale matrix and writes into the
 * lists.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AsteroidData
{
    public Vector3 StartPos { get; set; }
    public Vector3 EndPos { get; set; }
    public float Speed { get; set; }
    public Vector3 Position { get; set; }
    public Vector3 Scale { get; set; }
    public Vector3 Rotation { get; set; }

    public Vector3[] vertices;
    
    /// <summary>
    /// Indexed [frame, corner]: each frame supplies four UV entries, and currentIndexUV picks the
    /// row.
    /// </summary>
    public Vector2[,] uvs;
    public int currentIndexUV = 0;
    float currTimeAnim = 0;
    public float timeAnim;
    public bool isAnimated = false;
    private bool isLowFPS;

    public float delta;
    public float rotateSpeed;
    float angle;

    /// <summary>
    /// Initialize particle system property
    /// </summary>
    public void Init(Vector3 posStart,Vector3 posEnd,Vector3 scale, float speed, Vector3 rotation, bool useRotation)
    {
        StartPos = Position = posStart;
        EndPos = posEnd;
        
        Speed = speed;
        Scale = scale;
        Rotation = Vector3.zero;
        if (useRotation)
        {
            // The int overload of Random.Range excludes its maximum, so this is a whole number
            // from 0 to 9, added to the angle on each call.
            rotateSpeed = UnityEngine.Random.Range(0,10);
        }
    }

    void OnLowFps(bool isLow)
    {
        isLowFPS = isLow;
    }

    public void UpdateVertices(Vector3 pos, Vector3 scale, Vector3 rot, List<Vector3> _vertices, List<Vector2> _uvs)
    {
        if (isAnimated)
        {
            currTimeAnim += Time.deltaTime;
            if (currTimeAnim >= timeAnim)
            {
                currTimeAnim = 0;
                currentIndexUV++;
                if (currentIndexUV >= uvs.GetLength(0))
                {
                    currentIndexUV = 0;
                }
            }
        }
        // Update rotation
        // Update scale
        // Generate Matrix for position rotation and scale objects
        
        Matrix4x4 m;

        if (!isLowFPS)
        {
            // The angle grows by rotateSpeed on every call, not scaled by frame time, and the spin
            // about z is applied after the fixed 30/45 tilt; in low-FPS mode the angle stays
            // frozen and no rotation is used.
            angle += rotateSpeed;
            m = Matrix4x4.TRS(pos, Quaternion.Euler(30, 45, 0) * Quaternion.Euler(0, 0, angle), scale);
        } else
        {
            m = Matrix4x4.TRS(pos, Quaternion.identity, scale);
        }

        // Transform each vertices on matrix and cache list
        for (int i = 0; i < vertices.Length; i++)
        {
            Vector3 t = m.MultiplyPoint(vertices[i]);
            _vertices.Add(t);
        }
        _uvs.Add(uvs[currentIndexUV, 0]);
        _uvs.Add(uvs[currentIndexUV, 1]);
        _uvs.Add(uvs[currentIndexUV, 2]);
        _uvs.Add(uvs[currentIndexUV, 3]);
    }

    /// <summary>
    /// Обновляет данные о ноде
    /// </summary>
    /// <param name="_vertices"></param>
    /// <param name="_uvs"></param>
    /// <param name="speed"></param>
    public void Update(List<Vector3> _vertices, List<Vector2> _uvs,float speed)
    {
       
        // The shared speed and this asteroid's own speed times frame time are added each call, and
        // progress past 1 restarts at 0: 0.998 + 0.003 = 1.001 gives 0, so the asteroid jumps back
        // to StartPos.
        delta += speed+ Speed * Time.deltaTime;
        if (delta > 1)
        {
            delta = 0;
        }
        Position = Vector3.Lerp(StartPos, EndPos, delta);
        UpdateVertices(Position, Scale, Rotation, _vertices, _uvs);
    }


}
