/*
 * Buffers log text in memory and appends it to a file next to the executable, or in a folder given
 * on the command line. The constructor reads name/value arguments for folder, maximum size and
 * level, and decides whether the file may be written at all. AppendLine only buffers; Write,
 * WriteLine and the time- or size-based checks in flushIfBig move the buffer to disk through
 * appendToFile, which deletes the file first when it has grown past the maximum. sbLock guards the
 * buffer and fileLock the file; both are static, so every instance shares them.
 */
using System;
using System.Text;
using System.Threading;
using System.IO;
using System.Reflection;

namespace Bratetor.SolriTro
{
    public class ZyLogFile
    {
        private readonly uint maxLogFileSizeInBytes;
        private bool includeTimeStamp; // everytime console output is printed
        private bool includeMilliSeconds; // every time console output is printed
        private bool holdoffTimeStamp;
        private bool consoleOutputEnabled;
        
        static object sbLock = null;
        private StringBuilder sb;
        static object fileLock = null;

        public readonly string logFilePath; // where logfile is written

        /// <summary>
        /// Static, so a folder or size set by one instance's arguments is kept by later instances
        /// that don't pass their own.
        /// </summary>
        static string logFileFolder = "";
        static string logFileSize = "";
        private bool bWriteFile;
        // Default definitions

        private uint maxStringBufferSizeKB = 5000;
        private uint defaultLogFileSizeInMB = 10;
        private bool deleteBigFiles = true;

        /// <summary>
        /// Starts true and is cleared only when a usable size is parsed and the level argument was
        /// valid; while it is true the constructor returns early and bWriteFile stays false, so
        /// output is discarded.
        /// </summary>
        public readonly bool logFileSetupProblem = true;

        /// <summary>
        /// ElroNia.tsLog logs messages whose level is at or below this; it is set from the level
        /// argument, or to 0 when that isn't a number.
        /// </summary>
        public int logFileLevel = 1;

        public ZyLogFile() : this("", new string[0])
        {
        }

        public ZyLogFile(string newFilename) : this(newFilename, new string[0])
        {
        }

        public ZyLogFile(string[] newArgs) : this("", newArgs)
        {
        }


        private DateTime timeOfLastFlush = DateTime.Now;


        /// <summary>
        /// Arguments are read as pairs: a name, compared in upper case with '-' and '_' removed,
        /// then its value, so '--log-level 3' sets logFileLevel to 3 and 'log_folder D' sets the
        /// folder. Unknown names, and a final name with no value, are ignored.
        /// </summary>
        public ZyLogFile(string logFileName, string[] args)
        {
            sb = new StringBuilder();
            if (sbLock == null)
            {
                sbLock = new Object();
            }
            if (fileLock == null)
            {
                fileLock = new Object();
            }
            string previousArg = "";
            bool levelArgProblem = false;
            bool folderProblem = false;
            for (int i = 0; i < args.Length; i++)
            {
                switch (previousArg)
                {
                    case "logFileFolder":
                        logFileFolder = args[i];
                        previousArg = "";
                        continue;

                    case "logFileSize":
                        logFileSize = args[i];
                        previousArg = "";
                        continue;

                    case "logFileLevel":
                        bool result = Int32.TryParse(args[i], out logFileLevel);
                        if (!result)
                        {
                            logFileLevel = 0;
                            logFileSetupProblem = true;
                            levelArgProblem = true;
                        }
                        previousArg = "";
                        continue;

                    default:
                        switch (args[i].ToUpper().Replace("-", "").Replace("_", ""))
                        {
                            case "LOGFILEFOLDER":
                            case "LOGFOLDER":
                                previousArg = "logFileFolder";
                                continue;
                            case "LOGFILESIZE":
                            case "LOGSIZE":
                                previousArg = "logFileSize";
                                continue;
                            case "LOGFILELEVEL":
                            case "LOGLEVEL":
                                previousArg = "logFileLevel";
                                continue;
                            default:
                                continue;
                        }

                }

            }

            if (logFileFolder == "")
            {
                logFileFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + Path.DirectorySeparatorChar + "Logfiles";
            }
            // The file name is the process name without '.vshost' and '.exe', plus '_' and
            // logFileName when one is given, plus '.log': a process 'Tool.exe' with name 'calib'
            // gives 'Tool_calib.log'.
            if (logFileName != "")
            {
                logFileName = "_" + logFileName;
            }
            logFileName = System.AppDomain.CurrentDomain.FriendlyName.Replace(".vshost", "").Replace(".exe", "") + logFileName + ".log";
            // strip off leading and trailing separators
            logFileName = logFileName.Trim(Path.DirectorySeparatorChar);
            logFilePath = logFileFolder + Path.DirectorySeparatorChar + logFileName;


            // The folder is created only for paths outside 'C:\Program Files'; a failed creation
            // turns file writing off.
            if (!logFilePath.Contains("C:\\Program Files"))
            {
                if (!Directory.Exists(logFileFolder))
                {
                    try
                    {
                        Directory.CreateDirectory(logFileFolder);
                        Thread.Sleep(1000);
                    }
                    catch (Exception e)
                    {
                        bWriteFile = false;
                        folderProblem = true;
                        Console.WriteLine("e=" + e.ToString());
                    }
                }
            }

            if (logFileSize == "")
            {
                logFileSize = defaultLogFileSizeInMB.ToString() + "MB";
            }

            // The size text needs a KB or MB suffix and a number from 1 to 1000: '10MB' gives 10 x
            // 1048576 = 10485760 bytes. No suffix, 0, text that won't parse, or a number over 1000
            // leaves logFileSetupProblem true.
            uint conversionFactor = 0;
            if (logFileSize.EndsWith("KB"))
            {
                conversionFactor = 1024;
            }
            else if (logFileSize.EndsWith("MB"))
            {
                conversionFactor = 1024 * 1024;
            }
            if (UInt32.TryParse(logFileSize.Replace("KB", "").Replace("MB", ""), out maxLogFileSizeInBytes))
            {
                if (maxLogFileSizeInBytes == 0)
                {
                    conversionFactor = 0;
                }
                if (maxLogFileSizeInBytes <= 1000 && maxLogFileSizeInBytes > 0 && conversionFactor > 0)
                {
                    logFileSetupProblem = levelArgProblem;
                    maxLogFileSizeInBytes *= conversionFactor;
                }
            }
            if (logFileSetupProblem)
            {
                return;
            }
            // Writing is enabled only when the folder could be used.
            if (maxLogFileSizeInBytes > 0)
            {
                bWriteFile = !folderProblem;
            }


            // Timestamps and console echo start off; enableTimeStamps, enableMilliSeconds and
            // enableConsoleOutput turn them on.
            includeTimeStamp = false;
            includeMilliSeconds = false;
            holdoffTimeStamp = false;
            consoleOutputEnabled = false;
        }

        /// <summary>
        /// True only when big-file deletion is on and the existing file has reached
        /// maxLogFileSizeInBytes.
        /// </summary>
        public bool isBig()
        {
            bool isBig = false;
            if (deleteBigFiles && File.Exists(logFilePath))
            {
                if (new FileInfo(logFilePath).Length >= maxLogFileSizeInBytes)
                {
                    isBig = true;
                }
            }
            return isBig;
        }

        /// <summary>
        /// Tries to delete the file up to three times, one second apart, while it exists; the
        /// result reflects the last attempt, and true is returned when there is no path or no file.
        /// </summary>
        public bool deleteExistingFile()
        {
            bool success = true;
            if (logFilePath != "")
            {
                int a = 1; // try up to three times
                int maxTries = 3;
                while (File.Exists(logFilePath))
                {
                    try
                    {
                        lock (fileLock)
                        {
                            File.Delete(logFilePath);
                        }
                        success = true;
                    }
                    catch (Exception e)
                    {
                        success = false;
                        Console.WriteLine("e=" + e.ToString());
                    }
                    if (a == maxTries)
                    {
                        break;
                    }
                    a++;
                    Thread.Sleep(1000);
                }
            }
            return success;
        }

        public void deleteBigfiles(bool newValue)
        {
            deleteBigFiles = newValue;
        }

        public void enableConsoleOutput(bool newValue)
        {
            consoleOutputEnabled = newValue;
        }

        public void enableTimeStamps(bool newValue)
        {
            includeTimeStamp = newValue;
        }

        public void enableMilliSeconds(bool newValue)
        {
            includeMilliSeconds = newValue;
        }

        /// <summary>
        /// No stamp while holdoffTimeStamp is set, so text that continues a line started by Write
        /// isn't stamped again mid-line.
        /// </summary>
        private string prependTimeStamp(string s)
        {
            string stamped;
            if(holdoffTimeStamp || !includeTimeStamp)
            {
                return s;
            }
            if (includeMilliSeconds)
            {
                stamped = String.Format("{0:HH:mm:ss.fff} {1}", DateTime.Now, s);
            }
            else
            {
                stamped = String.Format("{0:HH:mm:ss} {1}", DateTime.Now, s);
            }

            return stamped;
        }

        /// <summary>
        /// Only buffers the line; flushIfBig runs first, so an old or large buffer goes to disk
        /// before the new line is added. It clears holdoffTimeStamp because the line is now
        /// complete.
        /// </summary>
        public void AppendLine(string s)
        {
            lock (sbLock)
            {
                flushIfBig();
                s = prependTimeStamp(s);
                sb.AppendLine(s);
                holdoffTimeStamp = false;
            }
        }

        /// <summary>
        /// Appends text without a newline and writes the buffer out at once; the next AppendLine or
        /// Write then continues the same line without a new stamp.
        /// </summary>
        public void Write(string s)
        {
            lock (sbLock)
            {
                flushIfBig();
                s = prependTimeStamp(s);
                sb.Append(s);
            }
            appendToFile();
            holdoffTimeStamp = true;
        }

        /// <summary>
        /// Buffers the line and writes the whole buffer out straight away.
        /// </summary>
        public void WriteLine(string s)
        {
            AppendLine(s);
            appendToFile();
            holdoffTimeStamp = false;
        }

        /// <summary>
        /// Moves the buffer to the file; when writing is off the buffer is just cleared. Otherwise
        /// the text is taken and the buffer cleared under sbLock, so other threads can keep
        /// appending while the file is written under fileLock. Except in the BRATETOR_INTERNAL
        /// customization, a file at or above the maximum size is deleted first, so the log starts
        /// again.
        /// </summary>
        private void appendToFile()
        {
            if (!bWriteFile)
            {
                lock (sbLock)
                {
                    sb.Clear();
                }
                return;
            }
            string writeToFile = "";
            lock (sbLock)
            {
                if (sb.Length > 0)
                {
                    writeToFile = sb.ToString();
                    sb.Clear();
                }
            }
            if (logFilePath != "")
            {
                if (Customizations.thisCustomization != Customizations.CustomizationOptions.BRATETOR_INTERNAL)
                {
                    if (isBig())
                    {
                        deleteExistingFile();
                    }
                }
                lock (fileLock)
                {
                    using (StreamWriter output = new StreamWriter(logFilePath, true, Encoding.UTF8))
                    {
                        if (output.BaseStream.CanWrite)
                        {
                            output.Write(writeToFile);
                        }
                        output.Close();
                        output.Dispose();
                    }
                    // Only a real write resets the three-second timer that flushIfBig checks.
                    timeOfLastFlush = DateTime.Now;
                }
            }
            // The echo prints the flushed text, which may hold several lines.
            if (consoleOutputEnabled)
            {
                Console.WriteLine(writeToFile);
            }
        }

        static private string getDateTimeString()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }


        /// <summary>
        /// Writes a banner of a blank line, a border, the header prefixed with the current date and
        /// time, and the border again, each through WriteLine so it reaches the file at once. The
        /// border length comes from the header before its newlines and carriage returns become
        /// spaces, and any spaces in the border become '='.
        /// </summary>
        public void LogHeader(string s)
        {
            s = getDateTimeString() + " " + s;
            int maxLen = s.Length;
            string border = CommonFunctions.GetStringWithMinLength("=", maxLen);
            border = border.Replace(' ', '=');
            s = s.Replace('\n', ' ');
            s = s.Replace('\r', ' ');
            WriteLine("\n" + border);
            WriteLine(s);
            WriteLine(border);
        }

        public void LogDateLine()
        {
            WriteLine(getDateTimeString());
        }

        /// <summary>
        /// Flushes when more than 3000 ms have passed since the last file write, or when the buffer
        /// holds over maxStringBufferSizeKB x 1024 = 5,120,000 chars. It runs with sbLock already
        /// held, which works because C# locks are re-entrant on the same thread.
        /// </summary>
        private void flushIfBig()
        {

            int flushCheckTimeInMs = 3000;
            if((DateTime.Now - timeOfLastFlush).TotalMilliseconds > flushCheckTimeInMs)
            {
                appendToFile();
            }

     
            if(sb.Length > maxStringBufferSizeKB * 1024)
            {
                appendToFile();
            }
        }
    }
}
