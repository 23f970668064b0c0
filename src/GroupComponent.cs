/*
 * MonoBehaviour whose Start and OnEnable hooks are both empty.
 */
using UnityEngine;

public class GroupComponent : MonoBehaviour
{
    void Start()
    {

    }

    void OnEnable()
    {
			
    }
}
