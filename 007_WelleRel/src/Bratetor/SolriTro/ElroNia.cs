/*
 * Routes the program's logging through one shared ZyLogFile. tsLog filters each message by
 * comparing its level with that file's logFileLevel, stamps it with the local time and adds it to
 * the file's in-memory buffer. The ConsoleWrite helpers also print the text to the console.
 * Buffered lines reach disk only when FlushAll runs or when the buffer's own age or size check
 * fires on a later append. createNewLogFile swaps in a file built from command-line arguments.
 */
using System;

namespace Bratetor.SolriTro{

    // Log-level names the SelsaRex GUI passes to ElroNia.tsLog().
    public static class zytLogVerbosity { public const int normal = 1; }
    public static class LogLevel { public const int NORMAL = 1; }
    // ... and the ones the DeviceSelector GUI passes.
    public static class LOG { public const int INFO = 1, DEBUG = 2, TRACE = 3; }

    public static class ElroNia
    {
        public static bool includeTimeStamp = true;
        public static bool includeMilliSeconds = true;
        public static bool logAllConsoleOutput = true;

        /// <summary>
        /// Blocks only tsLog and LogHeader; FlushAll(string) still writes and ConsoleWrite still
        /// prints.
        /// </summary>
        public static bool disableLogging = false;

        // Levels passed to tsLog(): a message is written when its level is at or below the log file's level (1 by default).
        public const int ZX_LOG = 0;
        public const int ZX_LOG_LEVEL_1 = 1;
        public const int ZX_LOG_LEVEL_2 = 2;
        public const int ZX_LOG_LEVEL_3 = 3;
        public const int LOG_INFORMATION = 1;

        /// <summary>
        /// Every name here maps onto the same 1-to-3 scale; Error, Warning and INFO are all level
        /// 1, so they pass the default level.
        /// </summary>
        public static class LogLevel { public const int Error = 1, Warning = 1, Standard = 1, INFO = 1; }
        public static class LoggingMask { public const int INFO = 1, COMMS = 2; }
        public static class VerbosityLevels { public const int Progress = 1, Exhaustive = 3; }
        public static class enumLogLevels { public const int ShortDebug = 2, LongDebug = 3; }
        public static class MonitorLevel { public const int ConfigLevel = 1; }
        public static class LogIndex { public const int liCommsDetails = 2; }

        /// <summary>
        /// Built with no arguments, so until createNewLogFile runs, messages go to &lt;assembly
        /// name&gt;.log in a Logfiles folder beside the executable, with a 10 MB size limit.
        /// </summary>
        private static ZyLogFile logFile = new ZyLogFile();
        

        private static String prependTimeStamp(string s)
        {
            if (includeTimeStamp)
            {
                if (includeMilliSeconds){
                    return String.Format ("{0:HH:mm:ss.fff} - {1}", DateTime.Now, s);
                }
                else{
                    return String.Format ("{0:HH:mm:ss} - {1}", DateTime.Now, s);
                }
            }
            else{
                return s;
            }
        }

        public static void ConsoleWrite(string ss, bool writeToLog = false)
        {
            Console.WriteLine(ss);
            if (logAllConsoleOutput || writeToLog){
                tsLog(1, ss);
            }
        }

        public static void ConsoleOverWrite(string s)
        {
            // The leading carriage return moves the cursor back to the start of the line, so
            // repeated progress messages overwrite each other. The log gets the unstamped text
            // because tsLog adds its own stamp.
            Console.Write("\r" + prependTimeStamp(s));
            if (logAllConsoleOutput){
                tsLog(1, s);
            }
        }

        public static Boolean createNewLogFile(string []args)
        {
            logFile = new ZyLogFile(args);
            // Returns true when the new file could not be set up, for example after an unusable
            // -logFileSize value.
            return logFile.logFileSetupProblem;
        }

        public static string GetFileName()
        {
            return logFile.logFilePath;
        }

        public static void tsLog(int logMessageLevel, string s)
        {
            if (disableLogging){
                return;
            }
            
            // default logging level is '1'. Use the '-logFileLevel' command line option to specify a different level
            if (logMessageLevel <= logFile.logFileLevel){
                logFile.AppendLine(prependTimeStamp(s));
            }
        }

        public static void tsLog(System.Diagnostics.TraceLevel logMessageLevel, string s)
        {
            // TraceLevel values map straight onto levels: Error is 1 and is logged by default,
            // while Info (3) and Verbose (4) need a higher -logFileLevel.
            tsLog((int)logMessageLevel, s);
        }

        public static void LogHeader(string s)
        {
            if (disableLogging){ return; }

            logFile.LogHeader(s);
        }

        public static void FlushAll(string s)
        {
            string sDefaultPadding = " ~ ~ ~ ~ ~ ~ ~ ";
            string s2 = sDefaultPadding + s + sDefaultPadding;
            // WriteLine adds this line to the buffer and then writes out the whole buffer, so
            // earlier pending lines reach the file first.
            logFile.WriteLine(s2);
        }

        public static void FlushAll()
        {
            logFile.FlushMessages();
        }
    }
}
