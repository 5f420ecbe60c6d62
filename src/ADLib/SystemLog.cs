using System;

namespace ADLib
{
    /// <summary>
    /// The program's log.
    /// </summary>
    public static class SystemLog
    {
        /// <summary>
        /// Writes an error message as one line to standard error.
        /// </summary>
        public static void ERROUT(string msg)
        {
            Console.Error.WriteLine(msg);
        }
    }
}
