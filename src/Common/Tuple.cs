/*
 * Immutable two-value pair; the constructor fixes both values because both setters are private.
 */
namespace Common
{
    public class Tuple<T1, T2>
    {
        public T1 First { get; private set; }
        public T2 Second { get; private set; }

        public Tuple(T1 t1, T2 t2)
        {
            First = t1;
            Second = t2;
        }
    }
}
