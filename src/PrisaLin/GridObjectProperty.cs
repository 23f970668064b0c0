// PrisaLin.GridObjectProperty: a property a GridObject is given in the inspector (missing project type).
namespace PrisaLin
{
    // Each of these gives the object a PassableObject; Obstacle and WorkPlace set its flags.
    public enum GridObjectProperty
    {
        Passable,
        Obstacle,
        WorkPlace
    }
}
