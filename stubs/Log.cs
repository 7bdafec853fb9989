// Stand-in for the maker's logging helper Tecno.Helper.Log, which no registry serves:
// each call writes one line with its level and tag to the console.
using System;

namespace Tecno.Helper
{
    public static class Log
    {
        public static void D(string msg)
        {
            Console.WriteLine("[D] " + msg);
        }

        public static void DTag(string tag, string msg)
        {
            Console.WriteLine("[D][" + tag + "] " + msg);
        }

        public static void ETag(string tag, string msg)
        {
            Console.WriteLine("[E][" + tag + "] " + msg);
        }
    }
}
