/*
 * Spins the object about z by speed degrees per second.
 */
using UnityEngine;

public class SpaceRotation : MonoBehaviour {

	[SerializeField] public float speed = 1;

    void Update()
	{
        this.transform.Rotate(0, 0, speed * Time.deltaTime);
    }
}
