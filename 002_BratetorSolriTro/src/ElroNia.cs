/*
 * Static logging front end over one shared ZyLogFile. Console output can be mirrored into the log
 * at level 1, and messages reach the log only when their level is at most the file's logFileLevel.
 * Timestamps are added here, with a ' - ' separator. Lines go into the file's buffer through
 * AppendLine and reach disk by the file's own flush rules, or when FlushAll forces a WriteLine.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Bratetor.SolriTro
{
    public static class ElroNia
    {
        public static bool includeTimeStamp = true;
        public static bool includeMilliSeconds = true;
        public static bool logAllConsoleOutput = true;
        /// <summary>
        /// Starts as a file built with no arguments; createNewLogFile replaces it.
        /// </summary>
        static ZyLogFile logFile = new ZyLogFile();

        static string prependTimeStamp(string s)
        {
            if (includeTimeStamp)
            {
                if (includeMilliSeconds)
                {
                    return String.Format("{0:HH:mm:ss.fff} - {1}", DateTime.Now, s);
                }
                else
                {
                    return String.Format("{0:HH:mm:ss} - {1}", DateTime.Now, s);
                }
            }
            else
            {
                return s;
            }
        }

        public static void ConsoleWrite(string ss)
        {
            Console.WriteLine(ss);
            if (logAllConsoleOutput)
            {
                tsLog(1, ss);
            }
        }

        /// <summary>
        /// The carriage return sends the console back to the start of the line, so the stamped text
        /// overwrites the previous text; the log still gets a separate line.
        /// </summary>
        public static void ConsoleOverWrite(string s)
        {
            Console.Write("\r" + prependTimeStamp(s));
            if (logAllConsoleOutput)
            {
                tsLog(1, s);
            }
        }
        // creates a new filename + path for log file

        public static bool createNewLogFile(string[] args)
        {
            // Returns true when the size or level arguments could not be used, in which case the
            // new file discards its output instead of writing it.
            logFile = new ZyLogFile(args);
            return logFile.logFileSetupProblem;
        }

        public static string GetFileName()
        {
            return logFile.logFilePath;
        }

        public static void tsLog(int logMessageLevel, string s)
        {
            if (logMessageLevel <= logFile.logFileLevel)
            {
                logFile.AppendLine(prependTimeStamp(s));
            }
        }

        public static void LogHeader(string s)
        {
            logFile.LogHeader(s);
        }

        public static void FlushAll(string s)
        {
            string border = " ~ ~ ~ ~ ~ ~ ~ ";
            string flushGuide = border + s + border;
            logFile.WriteLine(flushGuide);
        }

    }
}
