/*
 * Scatters random star sprites over the configured rectangles once at Start. Each star is a new
 * GameObject with a SpriteRenderer, parented to this object, placed at a random point of a
 * randomly chosen area and given a uniform scale.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpaceManager : MonoBehaviour
{
    [SerializeField] private Sprite[] randomStars;
    [SerializeField] private int minRndStars = 1;
    [SerializeField] private int maxRndStars = 100;
    [SerializeField] private List<Rect> randomStarsAreas = new List<Rect>();
    [SerializeField] private float scale = 38.4f;

    // Use this for initialization
    void Start ()
    {
        CreateRandomStars();
    }
	
    private void CreateRandomStars()
    {
        // The int Random.Range excludes its maximum, so the defaults give 1 to 99 stars.
        int count = Random.Range(minRndStars, maxRndStars);
        for (int i = 0; i < count; ++i)
        {
            // Needs at least one area and at least one sprite in randomStars.
            int r = Random.Range(0, randomStarsAreas.Count);
            CreateRNDStar(GetRandomPointInRect(randomStarsAreas[r]));
        }
    }

    private void CreateRNDStar(Vector3 pos){
        int r = Random.Range(0, randomStars.Length);

        GameObject go = new GameObject();
        var sr = go.AddComponent<SpriteRenderer>();
        sr.sprite = randomStars[r];
        go.transform.parent = transform;
        go.transform.localPosition = pos;
        go.transform.localScale = Vector3.one * scale;
        // The star copies this object's layer, so cameras that draw the manager also draw its
        // stars.
        go.layer = gameObject.layer;
    }

    private Vector3 GetRandomPointInRect(Rect rc)
    {
        var point = Vector3.zero;
        // The float Random.Range includes both ends; z stays 0, so stars sit on the local plane.
        point.x = Random.Range(rc.x, rc.xMax);
        point.y = Random.Range(rc.y, rc.yMax);
        return point;
    }

}
