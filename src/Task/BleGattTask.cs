/*
 * Declares an empty class that does not derive from TTask and has no members.
 */
using System.Threading.Tasks;

namespace TTManager.Task
{
    public class BleGattTask
    {
    }
}
