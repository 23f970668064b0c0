// IDataSerializable: an object that saves to and loads from a JSON-style dictionary (missing project type).
using System.Collections.Generic;

public interface IDataSerializable
{
    Dictionary<string, object> Serialize();

    void DeSerialize(Dictionary<string, object> dic);
}
