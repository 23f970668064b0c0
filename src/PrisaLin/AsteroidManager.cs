/*
 * Spawns a field of asteroids once the splash screen closes, then moves them across the screen
 * every frame and rebuilds their combined mesh. Awake hooks the splash event, and OnLoadDone
 * creates the data through AsteroidMesh before Distribute assigns each asteroid a start, end, size
 * and speed. Update hides the mesh while _speed is at or below speedThresholdMin and otherwise
 * gives every asteroid the scaled speed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

 namespace PrisaLin {

[RequireComponent(typeof(AsteroidMesh))]
public class AsteroidManager : EnvironmentManager
{
    [SerializeField]
    private int MinCount = 10;
    [SerializeField]
    private int MaxCount = 100;

    [SerializeField]
    private float MinSize = 10;
    [SerializeField]
    private float MaxSize = 100;

    [SerializeField]
    private float speedCoeff = 1;
    [SerializeField]
    private Vector2 rotateSpeed = Vector2.one;
    [SerializeField]
    private float speedThresholdMax = 1;
    [SerializeField]
    private float speedThresholdMin;
    private float timeSpawn = 3;

    private const float SPEED_COEFF = 0.001f;
    AsteroidMesh asteroidMesh;

    AsteroidData[] data = new AsteroidData[0];
    private bool isStarted;

    void Awake()
    {
        asteroidMesh = GetComponent<AsteroidMesh>();
        Splash.OnSplashClose += OnLoadDone;
    }

    void OnLoadDone()
    {
        isStarted = true;
        CreateAsteroids();
    }

    void CreateAsteroids()
    {
        // The int overload excludes MaxCount, so the count runs from MinCount to MaxCount − 1.
        int count = UnityEngine.Random.Range(MinCount, MaxCount);
        data = asteroidMesh.Create(count, count);
        Distribute();
    }

    /// <summary>
    /// Sort objects. Replace one node to another position
    /// </summary>
    void Distribute()
    {
        Vector3 dirMove = -Vector3.right;
        // Cross(up, −right) is +z, so asteroids are scattered in depth as well as height.
        Vector3 dirOffset = Vector3.Cross(Vector3.up, dirMove).normalized;
        float offsetX = Screen.width*0.5f;
        for (int i = 0; i < data.Length; i++)
        {
            Vector3 pos = new Vector3(offsetX, 0, 0) + Vector3.up * UnityEngine.Random.Range(-50, 50) + dirOffset * UnityEngine.Random.Range(-50, 50);
            // Each path runs from x = half the screen width to x = minus that, such as 500 to −500
            // on a 1000-pixel screen, with y and z jitter from −50 to 49.
            Vector3 pos2 = pos + dirMove * 2 * offsetX;
            float delta = UnityEngine.Random.Range(0f, 1000f) / 1000.0f;
            data[i].Position = pos + dirMove * offsetX * delta;
            data[i].Scale = Vector3.one * UnityEngine.Random.Range(0.5f, 10);
            data[i].Speed = UnityEngine.Random.Range(10, 20) / 1000.0f;
            data[i].StartPos = pos;
            data[i].EndPos = pos2;
            data[i].delta = delta;
            // Rotation speed is overridden only when both bounds are non-zero.
            if (rotateSpeed.x!=0 && rotateSpeed.y!=0)
             data[i].rotateSpeed = UnityEngine.Random.Range(rotateSpeed.x, rotateSpeed.y);
        }
    }

    void Update()
    {
        if (!isStarted)
            return;
        if(_speed> speedThresholdMin)
        {
            asteroidMesh.EnableRender(true);
        } else
        {
            asteroidMesh.EnableRender(false);
            return;
        }
        List<Vector3> _vertices = new List<Vector3>();
        List<Vector2> _uvs = new List<Vector2>();
        // With _speed 5 and speedCoeff 1, each asteroid's progress gains 0.005 per frame, on top
        // of its own Speed times frame time.
        float currentSpeed = _speed * SPEED_COEFF * speedCoeff;
        for (int i = 0; i < data.Length; i++)
        {
            data[i].Update(_vertices, _uvs, currentSpeed);
        }

        asteroidMesh.UpdateGeometry(_vertices, _uvs);
    }
    }
}
