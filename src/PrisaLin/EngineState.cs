// Whether the ship's engine runs (ShipEngine).
namespace PrisaLin
{
    public enum EngineState
    {
        On,
        Off,
    }
}
