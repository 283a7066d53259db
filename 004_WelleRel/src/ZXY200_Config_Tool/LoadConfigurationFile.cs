/*
 * Checks a saved configuration file in one pass, then on a background thread sends its CONFIG
 * lines to the touch controller. readFile must run first. It reads every line and feeds VERSIONS,
 * CONFIG and STATUS lines to the inherited CRC. It also counts parameters, keeps the '#
 * Validation' value, and returns an empty string only when every check passes. loadConfiguration
 * then reads the file again and sends each CONFIG address and value to the controller, updating
 * progress. A caller can poll that progress through getProgress, and abortLoadConfiguration sets
 * the flag the worker checks between lines.
 */
using System;
using System.IO;

using Bratetor.Comms;

using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;


using Bratetor.Widgets;

namespace ZXY200_Config_Tool
{
    /// <summary>
    /// This class reads and validates a saved configuration file and loads its
    /// configuration parameters into the touch controller.
    /// </summary>
    class LoadConfigurationFile : ConfigurationFile
    {
        private string filename = "";
        private StreamReader sr;
        private ZXYController TouchController;
        /// <summary>
        /// Counts CONFIG lines: during readFile it counts all of them, then it is reset and reused
        /// by the worker as the number written so far.
        /// </summary>
        private int paramCount;

        private bool parseErrorsFound;
        private UInt16 receivedCRC;
        private bool haveReceivedCRC;
        private int totalParams;
        /// <summary>
        /// Serves as both the exit flag of readFile's check loop and the cancel flag read by the
        /// worker thread.
        /// </summary>
        private bool bAbort;
        /// <summary>
        /// Percentage from 0 to 100, written by the worker thread and read by whoever polls
        /// getProgress.
        /// </summary>
        private int progress;

        public LoadConfigurationFile(string newFilename, ref ZXYController newTouchController)
        {
            filename = newFilename;
            TouchController = newTouchController;
        }

        private void preprocessLineFromConfigFile()
        {
            bool isRecognisedLine = false;

            string line = sr.ReadLine();
            // An empty separator array splits on whitespace and RemoveEmptyEntries drops the empty
            // pieces, so "CONFIG  1A   00FF" gives three tokens and a blank line gives none.
            string[] splitLine = line.Split(new char[0], StringSplitOptions.RemoveEmptyEntries);

            if ((splitLine.Length >= 3) && (splitLine[0] == "VERSIONS"))
            {
                updateCRC(line);
                isRecognisedLine = true;
            }

            if ((splitLine.Length >= 3) && (splitLine[0] == "CONFIG"))
            {
                // The parsed values are not used here; converting them makes a non-hex address or
                // value throw, and readFile turns that into a parse error. An address above FF
                // overflows the byte and is caught the same way.
                byte paramAddr = Convert.ToByte(splitLine[1], 16);
                UInt16 paramValue = Convert.ToUInt16(splitLine[2], 16);
                paramCount++;
                updateCRC(line);
                isRecognisedLine = true;
            }

            if ((splitLine.Length >= 3) && (splitLine[0] == "STATUS"))
            {
                updateCRC(line);
                isRecognisedLine = true;
            }

            // The validation value is kept but not fed to the CRC, matching the saver, which
            // writes this line without updating the CRC. The '#' check below also counts it as
            // recognised.
            if ((splitLine.Length >= 3) && (splitLine[0] == "#") && (splitLine[1] == "Validation"))
            {
                receivedCRC = (UInt16)System.Convert.ToUInt16(splitLine[2], 16);
                haveReceivedCRC = true;
            }

            // Allow the file to contain commented out lines starting with a hash.
            if ((splitLine.Length >= 1) && (splitLine[0] == "#"))
            {
                isRecognisedLine = true;
            }

            // Allow the file to contain empty lines.
            if (splitLine.Length == 0)
            {
                isRecognisedLine = true;
            }
            
            // Any line not matched by an if statement indicates a parse error.
            if (isRecognisedLine == false)
            {
                // Reached by unknown keywords and by lines such as "CONFIG 1A" that have fewer
                // than three tokens.
                parseErrorsFound = true;
            }
        }

        private bool processLineFromConfigFile()
        {
            bool paramLineFound = false;

            string line = sr.ReadLine();
            line.TrimStart(new char[0]);
            line.ToUpper();
            string[] splitLine = line.Split(new char[0], StringSplitOptions.RemoveEmptyEntries);
                       
            if ((splitLine.Length >= 3) && (splitLine[0] == "CONFIG"))
            {
                byte paramAddr = Convert.ToByte(splitLine[1], 16);
                UInt16 paramValue = Convert.ToUInt16(splitLine[2], 16);
                TouchController.SetFlashParam(paramAddr, paramValue);
                paramCount++;
                paramLineFound = true;
            }

            return paramLineFound;
        }

        public string  readFile()
        {

            string errorMessage = "";

            sr = new StreamReader(this.filename);

            // Make sure any variables used for CRC checking are set back to zero.
            crcByteCounter = 0;
            receivedCRC = 0;
            haveReceivedCRC = false;

            parseErrorsFound = false;
            paramCount = 0;
            totalParams = 0;

            try
            {
                while (!sr.EndOfStream)
                {
                    preprocessLineFromConfigFile();
                }
            }
            catch (Exception e) when (e is FormatException || e is OverflowException)
            {
                parseErrorsFound = true;    // a CONFIG or Validation value that is not hex
            }
            finally
            {
                sr.Close();
                sr.Dispose();
            }

            // The counted total becomes the progress denominator, and paramCount restarts so the
            // worker counts written parameters from zero.
            totalParams = paramCount;
            paramCount = 0;

            int stage = 0;
            // Checks run in a fixed order and the first failure wins. A file with CONFIG lines but
            // no '# Validation' line passes stages 0 and 1 and stops at stage 2 with "Missing
            // validation check". If all four pass, stage 4 reaches default and the message stays
            // empty.
            while (bAbort == false)
            {
                switch (stage)
                {
                    case 0:
                        if (getTotalParams() == 0)
                        {
                            errorMessage = "No parameter values were found";
                            bAbort = true;
                        }
                        break;
                    case 1:
                        if (getParseErrorsFound() == true)
                        {
                            errorMessage = "File parse failed";
                            bAbort = true;
                        }
                        break;
                    case 2:
                        if (getHaveReceivedCRC() == false)
                        {
                            errorMessage = "Missing validation check";
                            bAbort = true;
                        }
                        break;
                    case 3:
                        if (crcCheckFailed() == true)
                        {
                            errorMessage = "Validation check failed";
                            bAbort = true;
                        }
                        break;
                    default:
                        bAbort = true;
                        break;
                }
                stage++;
            }

            return errorMessage;
        }

        public int getTotalParams()
        {
            return totalParams;
        }

        public bool getParseErrorsFound()
        {
            return parseErrorsFound;
        }

        public bool getHaveReceivedCRC()
        {
            return haveReceivedCRC;
        }

        public bool crcCheckFailed()
        {
            bool error = true;
            
            // receivedCRC comes from the '# Validation' line, and computeCRC gives the checksum of
            // the lines passed to updateCRC during readFile.
            if (receivedCRC == computeCRC())
            {
                error = false;
            }

            return error;
        }

        public void abortLoadConfiguration()
        {
            bAbort = true;
        }

        public int getProgress()
        {
            return progress;
        }

        public void loadConfiguration()
        {
            // Must be cleared here because readFile's check loop always ends with bAbort set to
            // true.
            bAbort = false;

            // Run a new thread to load the configuration parameters.
            Thread worker = new Thread(loadConfigurationWorker);
            worker.Start();
        }

        private void loadConfigurationWorker()
        {
            // When readFile found no parameters nothing is sent to the controller, and progress
            // still jumps to 100.
            if (totalParams > 0)
            {

                // Disable FLASH write access so that the config parameters only get
                // written to RAM and can thus be checked before being stored in
                // FLASH.
                TouchController.DisableFlashWrite();

                sr = new StreamReader(this.filename);

                progress = 0;
                // The abort flag is checked before each line, so a cancel takes effect after at
                // most one more parameter.
                while (!sr.EndOfStream && (bAbort == false))
                {
                    if (this.processLineFromConfigFile() == true)
                    {
                        // Example: with 40 parameters, the 10th one written gives 100 * 10 / 40 =
                        // 25.
                        progress = 100 * paramCount / totalParams;

                        // Slow things down to give the GUI slider a chance to catch up.
                        System.Threading.Thread.Sleep(100); // Milliseconds
                    }
                }
                sr.Close();
                sr.Dispose();

                // Re-enable write access to flash memory so that all settings held in RAM
                // get saved to FLASH; an aborted load re-enables it without saving them.
                if (bAbort)
                    TouchController.EnableFlashWrite();
                else
                    TouchController.ForceFlashWrite();

            }

            // Set on every path, including abort and zero parameters, so a poller can treat 100 as
            // the end of the load.
            progress = 100;
        }
    }
}
