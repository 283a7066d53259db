/*
 * Buffers log text in memory and appends it to one file, with a size limit and options taken from
 * the command line. AppendLine and Write add to a StringBuilder under sbLock. appendToFile empties
 * that buffer into the file under fileLock; WriteLine, Write and FlushMessages call it, as does
 * flushIfBig when the buffer is old or large. The constructor sets the path, the size limit,
 * logFileSetupProblem and bWriteFile. Unless the customization is internal, a file at its limit is
 * deleted before the next write, so the log starts again empty.
 */
using System;
using System.Text;
using System.Reflection;
using System.IO;

namespace Bratetor.SolriTro
{
    public class ZyLogFile
    {
        private readonly uint maxLogFileSizeInBytes;
        private bool includeTimeStamp;
        private bool includeMilliSeconds;
        /// <summary>
        /// Set after Write so that text added to an unfinished line gets no second timestamp. It is
        /// cleared once a full line is appended or flushed.
        /// </summary>
        private bool holdoffTimeStamp;
        private bool consoleOutputEnabled;
        private StringBuilder sb = new StringBuilder();

        public readonly string logFilePath;

        /// <summary>
        /// False unless the constructor ends with a valid size and a usable folder. While false,
        /// appendToFile clears the buffer instead of writing it.
        /// </summary>
        private bool bWriteFile;

        public ZyLogFile() : this("", new string[] { }) { }
        public ZyLogFile(string newFilename) : this(newFilename, new string[] { }) { }
        public ZyLogFile(string[] newArgs) : this("", newArgs) { }

        // 5MB should be more than enough to handle a maximum flush time of 3000 millisecond. ie: less than 20kB/sec
        private uint maxStringBufferSizeKB = 5000;
        private uint defaultLogFileSizeInMB = 10;

        private bool deleteBigFiles = true;

        /// <summary>
        /// Starts true and is cleared only by a valid size setting in the constructor;
        /// ElroNia.createNewLogFile returns it.
        /// </summary>
        public readonly bool logFileSetupProblem= true;

        public int logFileLevel = 1; //  default log level is 1

        // objects for locking
        private static object sbLock = null;
        /// <summary>
        /// Static, so every ZyLogFile instance shares these two locks, and their buffer and file
        /// access is serialized together.
        /// </summary>
        private static object fileLock = null;


        /// <summary>
        /// Static, so a folder or size set by one instance's arguments carries over to later
        /// instances created without those options.
        /// </summary>
        private static string logFileFolder = "";
        private static string logFileSize = "";


        /// <summary>
        /// Updated only after a successful file write; flushIfBig measures the buffer's age from
        /// it.
        /// </summary>
        private DateTime timeOfLastFlush = DateTime.Now;

        public ZyLogFile(string logFileName, string[] args)
        {
            if (sbLock==null){
                sbLock = new object();
            }
            if (fileLock == null){
                fileLock = new object();
            }

            //------------------------------------------------
            // get the command line options
            string lastArg = "";
            // Two-step parse: an option name sets lastArg, and the next argument is taken as its
            // value. Example: "-logFileSize" followed by "512KB" sets logFileSize to "512KB".
            foreach (string thisArg in args){

                switch (lastArg){
                    case "logFileFolder":
                        logFileFolder = thisArg;
                        lastArg = "";
                        continue;
                    case "logFileSize":
                        logFileSize = thisArg;
                        lastArg = "";
                        continue;
                    case "logFileLevel":
                        if (!Int32.TryParse(thisArg, out logFileLevel)){
                            logFileLevel = 0; // assume that the user is turning 'off' logging
                            logFileSetupProblem = true;
                        }
                        lastArg = "";                        
                        continue;
                    default:
                        // check the command line arguments
                        switch (thisArg.ToUpper().Replace("-", "").Replace("_", "")){
                            case "LOGFILEFOLDER":
                            case "LOGFOLDER":
                                lastArg = "logFileFolder";
                                break;
                            case "LOGFILESIZE":
                            case "LOGSIZE":
                                lastArg = "logFileSize";
                                break;
                            case "LOGFILELEVEL":
                            case "LOGLEVEL":
                                lastArg = "logFileLevel";
                                break;
                        }
                        break;
                }
            }

            //-----------------------------------
            // init
            if (logFileFolder == ""){
                logFileFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + Path.DirectorySeparatorChar + "Logfiles";
            }

            // if the name of the log file is set to '' then open the 'default' log file
            if (logFileName != ""){
                // Example: "comms" gives <assembly name>_comms.log, and an empty name gives
                // <assembly name>.log.
                logFileName = "_" + logFileName;
            }
            logFileName = Assembly.GetExecutingAssembly().GetName().Name + logFileName + ".log";

            logFilePath = logFileFolder + Path.DirectorySeparatorChar + logFileName;


            // If possible, ensure that the folder exists
            bool folderProblem = false;
            // The folder is not created for paths under C:\Program Files. If that folder is
            // missing, later writes fail inside appendToFile's catch.
            if (!logFilePath.Contains(@"C:\Program Files") && !Directory.Exists(logFileFolder)){
                try{
                    Directory.CreateDirectory(logFileFolder);
                    System.Threading.Thread.Sleep(1000);
                }
                catch(Exception e){
                    bWriteFile= false;
                    folderProblem = true;
                    Console.WriteLine("e=" + e.ToString());
                }
            }

            //--------------------------
            // setup the desired maximum Log File Size
            if (logFileSize == ""){
                logFileSize = defaultLogFileSizeInMB + "MB";
            }

            // convert the file size to bytes
            uint scaleFactor= 0;
            // Only a KB or MB suffix sets a scale; a bare number leaves it at 0 and is rejected
            // below.
            if (logFileSize.EndsWith("KB")){
                scaleFactor= 1024;
            }
            else if (logFileSize.EndsWith("MB")){
                scaleFactor= 1048576;
            }

            if (uint.TryParse(logFileSize.Replace("KB", "").Replace("MB", ""), out maxLogFileSizeInBytes)){
                // a size of zero leaves the log file disabled
                if (maxLogFileSizeInBytes == 0){
                    scaleFactor = 0;
                }

                // The accepted range is 1 to 1000 units, which also keeps the product within uint:
                // 1000 MB is 1,048,576,000 bytes. "512KB" gives 524,288 bytes and the default
                // "10MB" gives 10,485,760. "2000MB" leaves the setup problem flagged.
                if (maxLogFileSizeInBytes <= 1000 && maxLogFileSizeInBytes > 0 && scaleFactor > 0){
                    logFileSetupProblem = false;
                    maxLogFileSizeInBytes *= scaleFactor;
                }
            }

            // Returning here leaves bWriteFile false, so nothing reaches the disk.
            if (logFileSetupProblem){ return; }

            //----
            if (maxLogFileSizeInBytes > 0 && !folderProblem){
                bWriteFile = true;
            }
            includeTimeStamp = false;
            includeMilliSeconds = false;
            holdoffTimeStamp = false;
            consoleOutputEnabled = false;
        }


        public bool isBig()
        {
            bool isBig = false;

            if (deleteBigFiles){
                if (File.Exists(logFilePath)){
                    // Checks the file's current length before a write, so the file can end up
                    // above the limit by one flushed chunk until the next check deletes it.
                    if (new FileInfo(logFilePath).Length >= maxLogFileSizeInBytes){
                        isBig = true;
                    }
                }
            }
            
            return isBig;
        }

        public bool deleteExistingFile()
        {
            bool success = true;
            if (logFilePath != ""){

                int i = 1;
                int maxTries = 3;
                // Makes at most three attempts, one second apart. The loop ends early once the
                // file is gone, and the result reflects the last attempt.
                while (File.Exists(logFilePath)){
                    try{
                        lock (fileLock){ // exclude access to the file
                            File.Delete(logFilePath);
                        }

                        success = true;
                    }
                    catch (Exception e){
                        success = false;
                        Console.WriteLine("e=" + e.ToString());
                    }

                    if (i == maxTries){
                        break;
                    }
                    i++;

                    System.Threading.Thread.Sleep(1000);
                }
            }
            return success;
        }

        public void deleteBigfiles(bool newValue)
        {
            deleteBigFiles= newValue;
        }

        public void enableConsoleOutput(bool newValue)
        {
            consoleOutputEnabled = newValue;
        }

        public void enableTimeStamps(bool newValue)
        {
            includeTimeStamp= newValue;
        }

        public void enableMilliSeconds(bool newValue)
        {
            includeMilliSeconds = newValue;
        }

        private string prependTimeStamp(string s)
        {
            if (holdoffTimeStamp || !includeTimeStamp){
                return s;
            }

            string stamp;
            if (includeMilliSeconds)
            {
                stamp = string.Format("{0:HH:mm:ss.fff} {1}", DateTime.Now, s);
            }
            else
            {
                stamp = string.Format("{0:HH:mm:ss} {1}", DateTime.Now, s);
            }
            return stamp;
        }

        public void AppendLine(string s)
        {
            // flushIfBig may call appendToFile, which takes sbLock again. A C# lock is re-entrant
            // for the same thread, so this does not block.
            lock (sbLock){ // exclude access to the string builder
                flushIfBig();

                s = prependTimeStamp(s);
                sb.AppendLine(s);
                holdoffTimeStamp = false; // allow time stamp for next line
            }
        }

        public void Write(string s)
        {
            lock (sbLock){ // exclude access to the string builder
                flushIfBig();

                s = prependTimeStamp(s);
                sb.Append(s);
            }

            // Write flushes at once, so partial output such as progress text reaches the file
            // immediately.
            appendToFile();
            holdoffTimeStamp = true; // wait for complete line! 
        }

        public void WriteLine(string s)
        {
            AppendLine(s);

            appendToFile();
            holdoffTimeStamp = false; // allow time stamp for next line
        }

        public void FlushMessages()
        {
            appendToFile();
            holdoffTimeStamp = false; // allow time stamp for next line
        }

        /*\
         * Append to the log file
        \*/
        private void appendToFile() 
        {
            if (!bWriteFile){
                lock(sbLock){ // exclude access to the string builder
                    // Writing is off, so the buffered text is dropped to keep the buffer from
                    // growing.
                    sb.Clear();
                }
                return;
            }

            string s = "";
            lock(sbLock){ // exclude access to the string builder
                if (sb.Length > 0){
                    s = sb.ToString();
                    sb.Clear();
                }
            }
            

            if (logFilePath != "") {
                // When the customization is BRATETOR_INTERNAL, an oversized file is never deleted.
                // Otherwise it is deleted and a new file starts, and the old contents are lost.
                if (Customizations.thisCustomization != Customizations.CustomizationOptions.BRATETOR_INTERNAL){
                    if (isBig()){
                        deleteExistingFile();
                    }
                }

                lock(fileLock){ // exclude access to the file
                    try{
                        using (StreamWriter streamWriter = new StreamWriter(logFilePath, true, Encoding.UTF8)){
                            if (streamWriter.BaseStream.CanWrite){
                                streamWriter.Write(s);
                            }
                            streamWriter.Close();
                            streamWriter.Dispose();

                            timeOfLastFlush = DateTime.Now;
                        }
                    }
                    catch(Exception e){
                        Console.WriteLine("Not Authorised Access to " + logFilePath + " | " + e);
                    }
                }
            }

            if(consoleOutputEnabled){
                // Prints the flushed chunk, which is empty when nothing was buffered.
                Console.WriteLine(s);
            }
        }

        private static string getDateTimeString()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        public void LogHeader(string s)
        {
            s = getDateTimeString() + " " + s;

            int nLength = s.Length; // pad to length of first string +1
            string sLine = CommonFunctions.GetStringWithMinLength("=", nLength);
            sLine = sLine.Replace(' ', '=');

            // string version with no \n or r !
            s = s.Replace('\n', ' ');
            s = s.Replace('\r', ' ');

            // Each WriteLine flushes, so the header shows up in the file at once, with a blank
            // line before the top rule.
            WriteLine("\n" + sLine);
            WriteLine(s);
            WriteLine(sLine);
        }

        public void LogDateLine()
        {
            string sDate = getDateTimeString();
            WriteLine(sDate);
        }

        /*\
         * Check to see if the string builder has gotten too big
        \*/
        private void flushIfBig()
        {
            int maxMilliseconds= 3*1000; // some operations take a long time, so flush at least every 3 seconds
            // The age check runs only when a new line arrives. An idle logger keeps its buffer
            // until FlushMessages or another write.
            if ((DateTime.Now - timeOfLastFlush).TotalMilliseconds > maxMilliseconds){
                appendToFile();
            }
            
            // The limit is 5000 × 1024 = 5,120,000 characters of buffered text. The long cast
            // makes the comparison with the int length use 64-bit values.
            if ((long)maxStringBufferSizeKB * 1024 < sb.Length){
                appendToFile();
            }
        }
    }
    
}
