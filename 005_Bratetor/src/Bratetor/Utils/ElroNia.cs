/*
 * Console trace logging with millisecond timestamps, controlled by a private switch.
 */
using System;

namespace Bratetor.Utils
{
    public static class ElroNia
    {
        /// <summary>
        /// Starts false, so tsLog prints nothing.
        /// </summary>
        private static bool DebugWrite = false;

        public static void tsLog(string s)
        {
            //write to console with a timestamp
            if (DebugWrite) Console.WriteLine("ElroNia - {0:HH:mm:ss.fff} - {1}", DateTime.Now, s);
        }
    }
}
