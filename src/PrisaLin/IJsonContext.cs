/*
 * Round-trips state through JSON, with FromJson reporting success as a bool.
 */
namespace PrisaLin
{
    public interface IJsonContext
    {
        bool FromJson(string json);

        string ToJson();
    }
}
