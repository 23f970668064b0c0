/*
 * Identifies a timer by a type and a numeric id. TimerKeyComparer treats two separate instances
 * with equal fields as the same dictionary key.
 */
namespace PrisaLin
{
    using System.Collections.Generic;


    public class TimerKey
    {
        public TimerType type;
        public int id;

        public TimerKey(TimerType _type, int _id)
        {
            this.type = _type;
            this.id = _id;
        }

        public override string ToString()
        {
            return this.id + " " + this.type.ToString();
        }
    }

    public class TimerKeyComparer : IEqualityComparer<TimerKey>
    {
        public bool Equals(TimerKey x, TimerKey y)
        {
            return x.id == y.id && x.type == y.type;
        }

        public int GetHashCode(TimerKey obj)
        {
            // Every key gets the same hash, so lookups depend on Equals alone.
            return 0;
        }
    }
}
