/*
 * Zoom levels carried by camera controller events; Undefined is default.
 */
namespace PrisaLin
{
    public enum ZoomLevel
    {
        Undefined,
        Near,
        Far,
    }
}
