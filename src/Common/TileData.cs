/*
 * Plain holder for a tile's last and assigned types, with index defaulting to -1.
 */
namespace Common
{
    public class TileData
    {
        public TypeOfTile last;

        public TypeOfTile assigned;

        public int index = -1;
    }
}
