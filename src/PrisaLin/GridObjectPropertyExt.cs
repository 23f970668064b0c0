// PrisaLin.GridObjectPropertyExt: flags of a room map element, stored as an int in room maps (missing project type).
using System;

namespace PrisaLin
{
    [Flags]
    public enum GridObjectPropertyExt
    {
        // A crew spawn point.
        CrewMember = 1,
        // A place where crew work.
        PassableWorkPlace = 2
    }
}
