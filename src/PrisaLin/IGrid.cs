// PrisaLin.IGrid: a map from grid cells to the objects in them (missing project type; implemented by Grid).
using UnityEngine;

namespace PrisaLin
{
    // Implementations need a parameterless constructor: GridObjectSub.DeSerialize creates them by type.
    public interface IGrid : IDataSerializable
    {
        void SetToCell(Vector3 pos, IGridObject obj);

        void RemoveObject(Vector3 pos, IGridObject obj);

        T GetFromCell<T>(Vector3 pos);

        IGridObject GetFromCell(Vector3 pos);
    }
}
