using UnityEngine;

/// <summary>
/// Attach this to an object that should spring horizontally towards a target local position.
/// </summary>
public class CenterObject : MonoBehaviour
{
    /// <summary>
    /// Power of the springiness.
    /// </summary>
    public float power = 8.0f;


    private Vector3 delta = Vector3.zero;
    private Vector3 vel = Vector3.zero;

    // Use this for initialization
    void Start () 
    {
        // The starting position is stored as the target and the component is disabled until Spring
        // is called.
        delta = transform.localPosition;
        enabled = false;
    }

    /// Update LateUpdate() to ensure that Springing happens after touches are processed
    void LateUpdate ()
    {

        // The object moves at most power units per second. It stops once it reaches the target
        // exactly, which MoveTowards guarantees.
        transform.localPosition = Vector3.MoveTowards(transform.localPosition, delta, Time.deltaTime * power);

        if (transform.localPosition == delta)
        {
            enabled = false;
        }
    }

    /// <summary>
    /// Calls are ignored while a move is running. Only x is taken from the argument, and y and z
    /// stay as they are.
    /// </summary>
    internal void Spring(Vector3 vector3)
    {
        if (enabled)
            return;

        delta = vector3;
        delta.y = transform.localPosition.y;
        delta.z = transform.localPosition.z;
        enabled = true;
    }
}
