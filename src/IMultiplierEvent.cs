/*
 * A MonoBehaviour whose Start and Update hooks are empty, so it does nothing per frame.
 */
using UnityEngine;
using UnityEngine.UI;


public class IMultiplierEvent : MonoBehaviour
{
    private void Start()
    {
	
    }

    private void Update()
    {
	
    }
}
