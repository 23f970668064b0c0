// IRoomVisual: the mesh view of one ship room (missing project type; implemented by RoomVisual).
using UnityEngine;

public interface IRoomVisual
{
    void SetName(string name);

    void SetPosition(Vector3 pos);

    void CreateRoom(RoomMapData data, IGXAtlas atlas);
}
