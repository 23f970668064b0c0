/*
 * Scene anchor for the room visuals; RoomsMap finds it and stores the crew map here.
 */
using UnityEngine;
using Common;
using Zenject;
using PrisaLin;

public class RoomsParent : MonoBehaviour
{
    [SerializeField]
    private Vector2 mapOffset;

    public bool isUpdate;
    public IMap<ICrewMediator> _map;

    void Start()
    {
    }

    void Update()
    {
        
    }
}
