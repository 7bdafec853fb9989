/*
 * Declares an empty class with no fields, properties or methods.
 */
namespace TTManager.Core.BLEGatt
{
    public class GATTdata
    {
    }
}
