// Common.IIndexedObject: an item that knows its slot in a PriorityQueue (missing project type).
namespace Common
{
    public interface IIndexedObject
    {
        int Index { get; set; }
    }
}
