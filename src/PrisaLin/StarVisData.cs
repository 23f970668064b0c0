/*
 * Plain data describing one star on the space map, filled by SpaceMapMediator.CreateStars and
 * passed to the view; only the Rotate setter is limited to its own assembly.
 */
using UnityEngine;

namespace PrisaLin
{
    public class StarVisData
    {
        public string Name { get; set; }
        public int IndexColor { get; set; }
        public bool IsReached { get; set; }
        public Vector3 StarOffset { get; set; }
        public bool IsShowBoss { get; set; }
        public Vector3 ShipOffset { get; set; }
        public bool IsCurrent { get; set; } // true - current star, spaceship is here
        public float SizeDelta { get; set; }
        public float Rotate { get; internal set; }
    }
}
