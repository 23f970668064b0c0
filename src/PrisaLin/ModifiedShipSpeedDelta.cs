/*
 * Holds an IModifiedShipSpeedDelta type with only an empty constructor.
 */
namespace PrisaLin {
  public class ModifiedShipSpeedDelta : IModifiedShipSpeedDelta
  {
    public ModifiedShipSpeedDelta()
    {
    }
  }
}
