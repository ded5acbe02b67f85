/*
 * Holds one process-wide list of connection threads, created empty before first use.
 */
using System.Collections.Generic;

namespace DrabeRix
{
    static class Connections
    {
        public static List<ICalmeniaClientThread> ListcConnectionThreads;
        static Connections()
        {
            ListcConnectionThreads = new List<ICalmeniaClientThread>();
        }
    }
}
