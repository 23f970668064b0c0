// PrisaLin.PassableObject: a walkable grid cell with PathFinder's wave state (missing project type).
using UnityEngine;

namespace PrisaLin
{
    public class PassableObject : Property
    {
        // Wave steps from the last search's start: by air (ShootWaveIdx) or on foot (WalkWaveIdx).
        public int ShootWaveIdx;
        public int WalkWaveIdx;
        // Obstacles and work places end a walk but don't pass it on.
        public bool isObstacle;
        public bool isWorkPlace;
        // The cell the walking wave came from, for PathFinder.FindPath.
        public Vector3 PrevPos;
        // The crew member holding this work place.
        public CrewMember User;
    }
}
