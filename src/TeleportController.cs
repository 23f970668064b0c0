/*
 * MonoBehaviour whose constructor, Start and Update all have empty bodies.
 */
using UnityEngine;
using PrisaLin;

public class TeleportController : MonoBehaviour
{
    public TeleportController()
    {
       
    }

    private void Start()
    {
       
    }

    private void Update()
    {    
       
    }
    
        
}
