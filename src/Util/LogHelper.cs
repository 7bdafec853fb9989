/*
 * Internal class with no members, so it provides no logging behaviour.
 */
namespace TTManager.Util
{
    class LogHelper
    {
    }
}
