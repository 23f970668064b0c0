/*
 * A small serializable pair of integer coordinates compared by value.
 */
using System;

/// <summary>
/// Минимальный набор структуры   int Vector2
/// </summary>
[Serializable]
public struct  Vector2Int : System.IComparable<Vector2Int> {

    public int x;
    public int y;

    public Vector2Int(int _x, int _y)
    {
        x = _x;
        y = _y;
    }

    /// <summary>
    /// Casting truncates toward zero, so (2.7, −1.9) becomes (2, −1).
    /// </summary>
    public Vector2Int(float _x, float _y)
    {
        x = (int)_x;
        y = (int)_y;
    }

    public override bool Equals(object obj)
    {
        return this == (Vector2Int)obj;
    }

    /// <summary>
    /// Returns 0 for equal values and 1 otherwise, so it reports equality only, not order.
    /// </summary>
    public int CompareTo(Vector2Int obj)
    {
        return this == obj ? 0 : 1;
    }

    public override int GetHashCode()
    {
        return 0;
    }

    public override string ToString()
    {
        return "x=" + x + " y=" + y;
    }


    /// <summary>
    /// Squared distance to v: (1, 2) to (4, 6) gives 9 + 16 = 25.
    /// </summary>
    public int SqrMagnitude(Vector2Int v)
    {
        return (x - v.x) * (x - v.x) + (y - v.y) * (y - v.y);
    }

    public static bool operator ==(Vector2Int a, Vector2Int b)
    {
        return a.x == b.x && a.y == b.y;
    }

    public static bool operator !=(Vector2Int a, Vector2Int b)
    {
        return a.x != b.x || a.y != b.y;
    }

}
