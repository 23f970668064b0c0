// PrisaLin.IGridObject: something that occupies a cell of an IGrid (missing project type; GridObject, GridObjectSub).
using UnityEngine;

namespace PrisaLin
{
    public interface IGridObject
    {
        IGrid Grid { get; set; }

        Vector3 GridPos { get; set; }

        Vector3 WorldPos { get; set; }

        bool IsDestroyed { get; }

        void SnapToGrid();

        T GetProperty<T>();
    }
}
