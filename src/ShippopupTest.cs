/*
 * A component whose Start and Update bodies are empty.
 */
using UnityEngine;
using PrisaLin;

public class ShippopupTest : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {

    }
}
