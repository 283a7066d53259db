/*
 * Buffers log lines in memory and appends them to a UTF-8 log file in a Logfiles folder beside the
 * executing assembly, optionally echoing them to the console. AppendLine only buffers, while Write
 * and WriteLine add a line and then flush the whole buffer to the file. After a Write, the next
 * line skips its timestamp. A static lock shared by every instance guards file appends and
 * deletions, and a file past the size limit is deleted before the next append. File writing is
 * switched off when the path is under Program Files and the user lacks admin rights.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;

namespace Bratetor.Utils
{
    public class ZyLogFile
    {
        /// <summary>
        /// Character count above which AppendLine discards the unflushed buffer.
        /// </summary>
        private int maxStringBufferSize = 2048; //2048
        private int maxLogfileSize = 10; //in MB.
        private bool deleteBigFiles = true;     //we will have big logfiles causing issues if they are too big
        public readonly string filePath;
        private bool includeTimeStamp;
        private bool includeMilliSeconds;
        private bool holdoffTimeStamp;
        private bool consoleOutputEnabled;
        /// <summary>
        /// Static, so appends and deletes from all instances are serialized against each other.
        /// </summary>
        private static object fileLock = new object();
        private StringBuilder sb = new StringBuilder("");  
        private bool bWriteFile;    // if false, it'll never write to the file (eg: program is at Program Files and user not admin)

        public ZyLogFile()
            : this("")
        {
        }

        public ZyLogFile(string filename)
        {
            // Example: an executable named Tool.exe with filename "net" gives Tool_net.log, and an
            // empty filename gives Tool.log.
            if (filename != "") filename = "_"+filename;
            filename = AppDomain.CurrentDomain.FriendlyName.Replace(".vshost", "").Replace(".exe", "")
                + filename + ".log";

            string loc = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + Path.DirectorySeparatorChar
            + "Logfiles";

            filename = filename.Trim(new char[] { Path.DirectorySeparatorChar });
            this.filePath = loc + Path.DirectorySeparatorChar + filename;
            if (this.filePath.Contains("C:\\Program Files") && (!CommonFunctions.UserHasAdminRights())) bWriteFile = false;
            else
            {
                bWriteFile = true;
                if (!Directory.Exists(loc))
                {
                    try
                    {
                        Directory.CreateDirectory(loc);
                        Thread.Sleep(1000);
                    }
                    catch (Exception e)
                    {
                        // On failure filePath becomes empty, so appendToFile skips the file but
                        // can still echo to the console.
                        loc = "";
                        filename = "";
                        this.filePath = "";
                        Console.WriteLine("e=" + e.ToString());
                    }
                }
            }

            this.includeTimeStamp = false;
            this.includeMilliSeconds = false;
            this.holdoffTimeStamp = false;
            this.consoleOutputEnabled = false;
        }

        public bool isBig()
        {
            bool bHasExceededMaxSize = false;
            // 10 MB is 10 * 1024 * 1024 = 10485760 bytes; a missing file, or deletion switched
            // off, never counts as big.
            if (((deleteBigFiles) && File.Exists(filePath) && (new FileInfo(this.filePath).Length >= (maxLogfileSize * 1024) * 1024)))
                bHasExceededMaxSize = true;
            return bHasExceededMaxSize;
        }

        public bool deleteExistingFile()
        {
            bool success = true;
            if (this.filePath != "")
            {
                int i = 1;
                int iMax = 3;
                // Tries the delete up to three times, one second apart, and the result reflects
                // the last attempt. An empty path returns true without doing anything.
                while (File.Exists(this.filePath))
                {
                    /* delete the output file */
                    try
                    {
                        lock (fileLock)
                        {
                            File.Delete(this.filePath);
                        }
                        success = true;
                    }
                    catch (Exception e)
                    {
                        success = false;
                        Console.WriteLine("e=" + e.ToString());
                    }
                    if (i == iMax)
                        break;
                    i++;
                    Thread.Sleep(1000);
                }
            }
            return success;
        }

        public void deleteBigfiles(bool newValue)
        {
            this.deleteBigFiles = newValue;
        }

        public void enableConsoleOutput(bool newValue)
        {
            this.consoleOutputEnabled = newValue;
        }

        public void enableTimeStamps(bool newValue)
        {
            this.includeTimeStamp = newValue;
        }

        public void enableMilliSeconds(bool newValue)
        {
            this.includeMilliSeconds = newValue;
        }

        private string prependTimeStamp(string s)
        {
            // A pending holdoff set by Write suppresses the stamp for exactly one line.
            if ((this.holdoffTimeStamp) || (!this.includeTimeStamp)) return s;
            string s2;
            if (this.includeMilliSeconds)
            {
                s2 = string.Format("{0:HH:mm:ss.fff} {1}", DateTime.Now, s);
            }
            else
            {
                s2 = string.Format("{0:HH:mm:ss} {1}", DateTime.Now, s);
            }
            return s2;
        }

        public void AppendLine(string s)
        {
           // Once the buffer passes the limit, its content is dropped and a "Clear()" marker line
           // is added. The recursive call cannot recurse again because the buffer is now empty.
           if (sb.Length > this.maxStringBufferSize)
           {
               this.Clear();
               this.AppendLine("Clear()");
           }
           s = prependTimeStamp(s);
           this.sb.AppendLine(s);
           this.holdoffTimeStamp = false; 
        }

        public void Clear()
        {
            this.sb.Clear();
        }

        public void Write(string s)
        {
            AppendLine(s);
            appendToFile();
            // The line is already in the buffer with its newline; this flag only suppresses the
            // timestamp of the next line.
            this.holdoffTimeStamp = true;
        }

        public void WriteLine(string s)
        {
            AppendLine(s);
            appendToFile();
            this.holdoffTimeStamp = false;
        }

        private void appendToFile()
        {
            // With writing switched off, the method returns before clearing the buffer or echoing
            // to the console, so content piles up until AppendLine's size cap clears it.
            if (!bWriteFile)
                return;
            string s = sb.ToString();
            sb.Clear();
            StreamWriter iw;
            // An empty path skips the file. Otherwise an oversized file is deleted first, except
            // under the BRATETOR_INTERNAL customization.
            if (this.filePath != "")
            {
                /* logfile rollover */
                if ((Customizations.thisCustomization != Customizations.CustomizationOptions.BRATETOR_INTERNAL) && (this.isBig()))
                    this.deleteExistingFile();

                lock (ZyLogFile.fileLock) 
                {  
                    // Opens the file in append mode and creates it if it does not exist.
                    iw = new StreamWriter(this.filePath, true, Encoding.UTF8);
                    if (iw.BaseStream.CanWrite)
                    {
                        iw.Write(s);
                    }
                    iw.Close();
                    iw.Dispose();
                }
            }

            if (this.consoleOutputEnabled)
                Console.WriteLine(s);
        }

        private string getDateTimeString()
        {
            string str = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            return str;
        }

        public void WriteHeader(string s)
        {
            // The timestamp prefix is part of the measured length, so the separator line also
            // spans it.
            s = getDateTimeString() + " " + s;

            int i = s.Length;
            string header = CommonFunctions.GetStringWithMinLength("=", i);
            header = header.Replace(' ', '=');
            // Each replacement swaps one character for one, so the message keeps the same length
            // as the separator computed above.
            s = s.Replace('\n', ' ');
            s = s.Replace('\r', ' ');

            // The leading newline separates the header block from earlier output.
            this.WriteLine("\n" + header);
            this.WriteLine(s);
            this.WriteLine(header);
        }

        public void WriteDateLine()
        {
            this.WriteLine(getDateTimeString());
        }
    }
}
