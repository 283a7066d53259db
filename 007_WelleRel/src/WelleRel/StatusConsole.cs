/*
 * Runs a timed, text-mode monitoring session against a touch controller, driven by a list of
 * string arguments. Run parses a timing argument and picks what to watch: raw or scanned ZXY100
 * wire data, or a set of status bytes. It then loops until the end time and samples once per
 * interval. Each sample appends status readings to per-byte histories in allStatusValues and
 * writes MIN/MEAN/MAX lines into the pseudoConsole array, which DisplayPseudoConsole repaints at
 * the top of the console or appends to a log file. In raw or scanned mode Run only sets
 * bSaveDataFlag under a lock, and the controller's data event handler clears the flag and calls
 * DumpData, so one packet is appended per sample.
 */
namespace WelleRel
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using WelleRel;
    using Bratetor.SolriTro;

    public class StatusConsole
    {
        /// <summary>
        /// Positional arguments: the timing spec, then the mode, then an optional log file name at
        /// index 3.
        /// </summary>
        private List<string> arguments;

        /// <summary>
        /// Position of the next argument to read. The timing spec and the mode are read from here,
        /// while the log file name is always taken from index 3.
        /// </summary>
        private int argIndex;

        private TouchController touchController;

        private string logFileName = "";

        /// <summary>
        /// One history per possible status byte, indexed 0 to 255. Each sample appends to the lists
        /// of the monitored bytes, and the statistics are recomputed over the whole history.
        /// </summary>
        private List<uint>[] allStatusValues;

        /// <summary>
        /// Stored in place of a reading when the controller returns none. It lies above any ushort,
        /// so it cannot be mistaken for a real value, and the statistics skip it.
        /// </summary>
        private const uint NULL_DATA_MARKER = 0xFFFFFFFF;

        /// <summary>
        /// Set by the sampling loop and cleared by the data event handler, so only one raw or
        /// scanned packet is written per sample. It is only read or written under
        /// lock_SaveDataFlag.
        /// </summary>
        private bool bSaveDataFlag = false;

        private object lock_SaveDataFlag = new object();

        /// <summary>
        /// Screen image that is redrawn in place. The first SIZE_PSEUDO_CONSOLE_HEADER rows hold
        /// the timing header, and each row after them holds one status line.
        /// </summary>
        private string[] pseudoConsole;

        /// <summary>
        /// Next row for WriteLinePseudoConsole to fill. It never points into the header rows.
        /// </summary>
        private int pIndex;

        private int SIZE_PSEUDO_CONSOLE_HEADER = 6;

        /// <summary>
        /// Starts argument parsing at _newArgindex, which lets a caller skip leading arguments.
        /// </summary>
        public StatusConsole(List<string> _newArguments, byte _newArgindex, ref TouchController _newTouchController)
        {
            this.arguments = _newArguments;
            this.argIndex = _newArgindex;
            this.touchController = _newTouchController;
        }

        public StatusConsole(List<string> _newArguments, TouchController _newTouchController)
        {
            this.arguments = _newArguments;
            this.argIndex = 0;
            this.touchController = _newTouchController;
        }

        /// <summary>
        /// Returns false without monitoring when the arguments are malformed or select nothing, and
        /// true after a completed run. With fewer than three arguments no mode is read, the status
        /// list stays empty and the run is rejected.
        /// </summary>
        public bool Run()
        {
            uint runningPeriod = 1;
            uint samplingRate = 60;
            bool g_bRawDataMode = false;
            bool g_bScannedDataMode = false;
            bool g_bOutputStatusValue = false;
            List<byte> g_StatusValuesToOutput = new List<byte>(0);
            string consoleLine;
            ushort singleStatusValue;
            DateTime currTIme;
            DateTime endTime;
            DateTime nextSampleTime;
            DateTime nextDisplayTime;
            bool bExitWhileLoop;
            string tempString;
            byte StatusItemToCollect, StatusItemToCollect_Start, StatusItemToCollect_End;
            int fCommaIndex;
            string strSegment;

            // The first argument read must be "interval,duration"; for example "5S,2M" sets
            // runningPeriod, the interval between samples, to 5 and samplingRate, the total length
            // of the run, to 120 seconds.
            if (arguments.Count > 1)
            {
                tempString = (string)arguments[argIndex++];
#pragma warning disable SA1305 // Field names must not use Hungarian notation
                int rangecomma = tempString.IndexOf(",");
#pragma warning restore SA1305 // Field names must not use Hungarian notation
                if (rangecomma > 0)
                {
                    string[] splittimes = tempString.Split(',');

                    runningPeriod = GetNumberOfSecondsFromString(splittimes[0]);
                    samplingRate = GetNumberOfSecondsFromString(splittimes[1]);
                    // Rejects an interval longer than the run, a zero or unparsed interval, and a
                    // zero duration; "2M,5S" fails because 120 > 5.
                    if ((runningPeriod > samplingRate) || (runningPeriod < 1) || (samplingRate == 0))
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            // Sets up a log file if there is a 4th argument
            // Used previously just to save scanned/raw data :/
            if (arguments.Count > 3)
            {
                // Read from a fixed position, whatever argIndex holds.
                tempString = (string)arguments[3];
                logFileName = tempString;
            }

            // parse arguments to see which status parameter we want, ALL for all of them, or a specific range
            if (arguments.Count > 2)
            {
                tempString = (string)arguments[argIndex++];
                switch (tempString)
                {
                    case "RAW_DATA":
                        // Raw wire data is only handled for ZXY100 controllers; any other type
                        // ends the run here.
                        if (touchController.touchControllerType != TouchController.TouchControllerType.ZXY100)
                        {
                            return false;
                        }

                        // A log name given as an argument is deleted and replaced by RAW_DATA.TXT
                        // in the current directory, so DumpData takes its text branch.
                        if (logFileName != string.Empty)
                        {
                            File.Delete(logFileName);
                        }

                        logFileName = "RAW_DATA.TXT";
                        this.logFileName = Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar + logFileName;

                        // Request the versions report from the controller
                        touchController.zxy100.GetVersionsReport();

                        // Setup a new ZXY100 TouchController message handler so that we
                        // see a new message when the firmware sends a packet of status data to the host in response
                        // to sending the "status" command
                        touchController.zxy100RawDataEvent += new TouchController.ZXY100RawDataEvent(ZXY100_TouchController_RawDataPacket);

                        // Turn display of raw data ON
                        touchController.SetRawDataMode(true);
                        g_bRawDataMode = true;
                        break;

                    case "SCANNED_DATA":
                        if (touchController.touchControllerType != TouchController.TouchControllerType.ZXY100)
                        {
                            return false;
                        }

                        // The same swap as in raw mode, with SCANNED_DATA.TXT as the new log file.
                        if (logFileName != string.Empty)
                        {
                            File.Delete(logFileName);
                        }

                        logFileName = "SCANNED_DATA.TXT";
                        this.logFileName = Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar + logFileName;

                        // Request the versions report from the controller
                        touchController.zxy100.GetVersionsReport();

                        // Setup a new ZXY100 TouchController message handler so that we
                        // see a new message when the firmware sends a packet of status data to the host in response
                        // to sending the "status" command
                        touchController.zxy100RawDataEvent += new TouchController.ZXY100RawDataEvent(ZXY100_TouchController_RawDataPacket);

                        // Turn display of scanned data ON
                        touchController.SetScannedDataMode(true);
                        g_bScannedDataMode = true;
                        break;

                    case "ALL":

                        g_StatusValuesToOutput.Clear();

                        // Which are the valid status byte positions available for that ZXY800 AND ZXY200 SW version?
                        byte SIZE_ZXY100_RESERVED;
                        // For the ZXY800 and ZXY200 types the leading 65 bytes are skipped, while
                        // ZXY100 and any other type start at byte 0.
                        switch (touchController.touchControllerType)
                        {
                            case TouchController.TouchControllerType.ZXY100:
                                SIZE_ZXY100_RESERVED = 0;
                                break;

                            case TouchController.TouchControllerType.ZXY800U:
                            case TouchController.TouchControllerType.ZXY800A:
                            case TouchController.TouchControllerType.ZXY800USB:
                            case TouchController.TouchControllerType.ZXY200:
                                SIZE_ZXY100_RESERVED = 65;
                                break;

                            default:
                                SIZE_ZXY100_RESERVED = 0;
                                break;
                        }
                        for (byte i_byte = 0; i_byte < SIZE_ZXY100_RESERVED; i_byte++)
                        {
                            g_StatusValuesToOutput.Add(i_byte);
                        }
                        byte SIZE_ZXY100_STATUS_DATA;
                        switch (touchController.touchControllerType)
                        {
                            case TouchController.TouchControllerType.ZXY100:
                                SIZE_ZXY100_STATUS_DATA = 0xFF; // 255 max bytes available
                                break;

                            case TouchController.TouchControllerType.ZXY800U:
                            case TouchController.TouchControllerType.ZXY800A:
                            case TouchController.TouchControllerType.ZXY800USB:
                            case TouchController.TouchControllerType.ZXY200:
                                SIZE_ZXY100_STATUS_DATA = 206;
                                break;

                            default:
                                SIZE_ZXY100_STATUS_DATA = 0xFF; // 255 max bytes available
                                break;
                        }
                        // The counter is an int so that the inclusive bound of 255 can end the
                        // loop; a byte counter would wrap back to 0 and never stop.
                        for (int i_integer = SIZE_ZXY100_RESERVED; i_integer <= SIZE_ZXY100_STATUS_DATA; i_integer++)
                        {
                            g_StatusValuesToOutput.Add((byte)i_integer);
                        }
                        // Traced for a ZXY200: the first loop adds 0 to 64, the second adds 65 to
                        // 206, and RemoveRange drops the first 65 entries, leaving bytes 65 to
                        // 206, which is 142 values. For a ZXY100 nothing is removed, and the list
                        // runs from 0 to 255.
                        g_StatusValuesToOutput.RemoveRange(0, SIZE_ZXY100_RESERVED);
                        break;

                    default:
                        g_StatusValuesToOutput.Clear();

                        // We either got a comma separated list of numbers, or a string describing a range e.g. '2-8'
                        // 17-3-250-67,89,21,24-28,223,55-80

                        fCommaIndex = 0;
                        StatusItemToCollect = 0;
                        StatusItemToCollect_Start = 0;
                        StatusItemToCollect_End = 0;

                        // Each pass takes one comma-separated segment off the front of tempString.
                        // For "17,24-28" the first pass adds 17 and leaves "24-28", and the second
                        // pass adds 24 to 28 and empties the string, which ends the loop.
                        do
                        {
                            // look for a comma in the string...
                            fCommaIndex = tempString.IndexOf(",");
                            if (fCommaIndex == -1)
                            {
                                // if no comma, string has been fully parsed

                                // grab the last part of the status from the whole string
                                strSegment = tempString;
                                // A single number must parse as a byte, so a value above 255 or a
                                // non-digit segment rejects the whole run.
                                if (strSegment.IndexOf("-") == -1)
                                {
                                    // if the last segment has no "-" in the string, its a single status number
                                    if (byte.TryParse(strSegment, out StatusItemToCollect))
                                    {
                                        g_StatusValuesToOutput.Add(StatusItemToCollect);
                                        tempString = string.Empty;
                                    }
                                    else
                                    {
                                        return false;
                                    }
                                }
                                else
                                {
                                    // otherwise its a range of status values
                                    if (ExtractStartAndEndNumber(strSegment, out StatusItemToCollect_Start, out StatusItemToCollect_End) == true)
                                    {
                                        // If the start is greater than the end, this loop adds
                                        // nothing and the segment is accepted without error.
                                        for (int i_byte = StatusItemToCollect_Start; i_byte <= StatusItemToCollect_End; i_byte++)
                                        {
                                            g_StatusValuesToOutput.Add((byte)i_byte);
                                        }
                                        tempString = string.Empty;
                                    }
                                    else
                                    {
                                        return false;
                                    }
                                }
                            }
                            else
                            {
                                // otherwise grab a segment of the string between the "-" and a ","
                                strSegment = tempString.Substring(0, fCommaIndex);

                                if (strSegment.IndexOf("-") == -1)
                                {
                                    // if the last segment has no "-" in the string, its a single status number
                                    if (byte.TryParse(strSegment, out StatusItemToCollect))
                                    {
                                        g_StatusValuesToOutput.Add(StatusItemToCollect);

                                        // truncate the parsed string to exclude the status byte number and comma value
                                        tempString = tempString.Remove(0, fCommaIndex + 1);
                                    }
                                    else
                                    {
                                        return false;
                                    }
                                }
                                else
                                {
                                    // otherwise its a range of status values
                                    strSegment = tempString.Substring(0, fCommaIndex);
                                    if (ExtractStartAndEndNumber(strSegment, out StatusItemToCollect_Start, out StatusItemToCollect_End) == true)
                                    {
                                        for (int i_byte = StatusItemToCollect_Start; i_byte <= StatusItemToCollect_End; i_byte++)
                                        {
                                            g_StatusValuesToOutput.Add((byte)i_byte);
                                        }

                                        // truncate the parsed string to exclude the status byte range and comma value
                                        tempString = tempString.Remove(0, fCommaIndex + 1);
                                    }
                                    else
                                    {
                                        return false;
                                    }
                                }
                            }
                        }
                        while (tempString.Length > 0);

                        break;
                }
            }

            // Check if we have any StatusValues to monitor
            if (g_StatusValuesToOutput.Count > 0)
            {
                g_bOutputStatusValue = true;
            }

            // Nothing is selected in any mode, so the session is abandoned before the console is
            // touched.
            if ((g_bRawDataMode == false) && (g_bScannedDataMode == false) && (g_bOutputStatusValue == false))
            {
                return false;
            }

            // The screen is cleared because the pseudo-console is redrawn in place from the
            // top-left corner.
            Console.Clear();

            // Modify previously fixed timer to take user input for date and time parameters
            // when using -m for continuous monitoring
            consoleLine = string.Empty;
            singleStatusValue = 0;

            currTIme = DateTime.Now;
            // The run ends samplingRate seconds after the start. Because nextSampleTime starts at
            // the current time, the first display tick also takes a sample.
            endTime = currTIme.AddSeconds(samplingRate);
            nextSampleTime = currTIme;
            nextDisplayTime = currTIme;

            // setup fixed size pseudo console
            SetupPseudoConsole(g_StatusValuesToOutput.Count);

            // Create empty list objects for our arrays
            allStatusValues = new List<uint>[256];
            // All 256 lists are created, even when only a few bytes are monitored, so any status
            // byte can be used as an index directly.
            for (int i = 0; i < allStatusValues.Length; i++)
            {
                allStatusValues[i] = new List<uint>();
            }

            bExitWhileLoop = false;
            while (bExitWhileLoop == false)
            {
                DateTime currentDateTime = DateTime.Now;
                if (nextDisplayTime < currentDateTime) // Every second update the display
                {
                    // Advances by exactly one second per tick instead of restarting from the
                    // current time, so the ticks stay on whole seconds after the start.
                    nextDisplayTime = nextDisplayTime.AddSeconds(1);

                    // Every sampling interval
                    if (nextSampleTime < currentDateTime)
                    {
                        // Advanced before the readings are taken, so the header shows the time of
                        // the next sample. With a 5-second interval starting at 10:00:00, the
                        // sample taken just after 10:00:00 shows 10:00:05.
                        nextSampleTime = nextSampleTime.AddSeconds(runningPeriod);
                        // Status lines are rewritten from the first row below the header on every
                        // sample.
                        ResetPseudoConsoleIndex();

                        // If we have requested the touch controller to send us raw/scanned data,
                        // trigger the dumpdata function to use the next data packet received
                        if (g_bRawDataMode | g_bScannedDataMode)
                        {
                            // dumpdata will run from within the ZXY100_TouchController_RawDataPacket event handler
                            lock (lock_SaveDataFlag)
                            {
                                // The handler writes the next packet that arrives after this
                                // point.
                                bSaveDataFlag = true;
                            }
                        }

                        if (g_bOutputStatusValue)
                        {
                            for (int i_segment = 0; i_segment < g_StatusValuesToOutput.Count; i_segment++)
                            {
                                byte i_statusValue = g_StatusValuesToOutput[i_segment];

                                // save the latest status value at the position in the array
                                // use UINT instead of USHORT to store MAX_USHORT as a status value,
                                // but also use it to denote a NULL DATA point, so that we can return it when
                                // performing a statistical analsys
                                TouchController.StatusValue readValue = touchController.GetStatusValue(i_statusValue);
                                if (readValue == null)
                                {
                                    // A missing reading is stored as the marker, so the history
                                    // keeps one entry per sample.
                                    allStatusValues[i_statusValue].Add(NULL_DATA_MARKER);
                                    consoleLine = "*" + i_statusValue.ToString("D3") + " : NO DATA";
                                }
                                else
                                {
                                    singleStatusValue = readValue.Value;
                                    allStatusValues[i_statusValue].Add(singleStatusValue);

                                    // do some maths using all values for that status byte, calculate min, max, mean
                                    ushort minValue = ushort.MaxValue;
                                    uint meanValue = 0;
                                    ushort maxValue = 0;

                                    // The statistics cover every sample since the run began, not
                                    // only the latest one.
                                    int sizeOfArray = allStatusValues[i_statusValue].Count;

                                    bool nullDataFound = false;
                                    int numValidValues = 0;
                                    for (int i = 0; i < sizeOfArray; i++)
                                    {
                                        uint statusValue = allStatusValues[i_statusValue][i];

                                        if (statusValue == NULL_DATA_MARKER)
                                        {
                                            nullDataFound = true;
                                        }
                                        else
                                        {
                                            if (statusValue < minValue)
                                            {
                                                // Casting back to ushort loses nothing, because the
                                                // marker, the only stored value above the ushort
                                                // range, is skipped by this branch.
                                                minValue = (ushort)statusValue;
                                            }

                                            if (statusValue > maxValue)
                                            {
                                                maxValue = (ushort)statusValue;
                                            }

                                            meanValue += statusValue;
                                            numValidValues++;
                                        }
                                    }

                                    // numValidValues is at least 1, because the reading just added
                                    // is valid, so this division cannot be by zero. Example: a
                                    // history of 10, marker, 30 gives MIN 10, MEAN 40/2 = 20, MAX
                                    // 30 and a leading "*".
                                    meanValue /= (uint)numValidValues;

                                    consoleLine = string.Empty;
                                    if (nullDataFound)
                                    {
                                        // Marks bytes whose history contains at least one sample
                                        // without data.
                                        consoleLine += "*";
                                    }

                                    consoleLine = consoleLine + i_statusValue.ToString("D3") + " : ";
                                    consoleLine = consoleLine + "MIN=" + minValue.ToString("D5") + ", ";
                                    consoleLine = consoleLine + "MEAN=" + meanValue.ToString("D5") + ", ";
                                    consoleLine = consoleLine + "MAX=" + maxValue.ToString("D5") + ", ";
                                    // maxValue is never below minValue here, because both come
                                    // from at least one valid value.
                                    consoleLine = consoleLine + "RANGE=" + (maxValue - minValue).ToString("D5") + ", ";
                                    consoleLine = consoleLine + "LATEST: " + singleStatusValue.ToString("D5");
                                }

                                WriteLinePseudoConsole(consoleLine);

                                // Redraws after every line, so progress shows while many status
                                // bytes are being read.
                                DisplayPseudoConsole(currTIme, nextSampleTime, endTime, "");
                            }

                            // With a log file, the full block including the header is appended to
                            // it once per sample. When the name is empty, this call only redraws
                            // the console again.
                            DisplayPseudoConsole(currTIme, nextSampleTime, endTime, this.logFileName);
                        }
                    }
                    else // if not time to update status values, just update the time
                    {
                        DisplayPseudoConsole(currTIme, nextSampleTime, endTime, "");
                    }
                }

                if (DateTime.Now > endTime)
                {
                    bExitWhileLoop = true;
                }

                // Stops right after the last sample that fits into the run, instead of looping on
                // until endTime.
                if (nextSampleTime > endTime)
                {
                    bExitWhileLoop = true;
                }
            }

            // Reset the cursor location to be on the new line below all the output data
            System.Console.SetCursorPosition(0, this.pseudoConsole.Length);
            System.Console.WriteLine();

            // Turn display of raw data OFF
            if (g_bRawDataMode)
            {
                // Removing a new delegate with the same target and method detaches the handler
                // that the mode switch attached.
                touchController.zxy100RawDataEvent -= new TouchController.ZXY100RawDataEvent(ZXY100_TouchController_RawDataPacket);
                touchController.SetRawDataMode(false);
            }

            // Tun display of scanned data OFF
            if (g_bScannedDataMode)
            {
                touchController.zxy100RawDataEvent -= new TouchController.ZXY100RawDataEvent(ZXY100_TouchController_RawDataPacket);
                touchController.SetScannedDataMode(false);
            }

            return true;
        }

        private void ZXY100_TouchController_RawDataPacket(object sender, ZXY100RawDataEventArgs e)
        {
            // The event may be raised on another thread. The lock makes testing and clearing the
            // flag a single step, so each request produces one dump.
            lock (lock_SaveDataFlag)
            {
                if (bSaveDataFlag)
                {
                    bSaveDataFlag = false;

                    ElroNia.tsLog(4, "dumpdata() ...");
                    DumpData(e.zxy100RawData.XWires, e.zxy100RawData.YWires);
                    ElroNia.tsLog(4, "dumpdata() - Done.");
                }
            }
        }

        private void DumpData(ushort[] _XWires, ushort[] _YWires)
        {
            ElroNia.tsLog(4, "START: dumpData()");

            // Binary layout: all X wire values followed by all Y wire values, two bytes each in
            // the machine's byte order, appended with no separator.
            if (logFileName.EndsWith("BIN"))
            {
                // Append binary contents of _Data object to the file denoted by the logFileName
                ushort NumXWires = this.touchController.NumberOfWiresX;
                ushort NumYWires = this.touchController.NumberOfWiresY;
                byte[] sortOut;
                // The buffer is sized from the controller's wire counts, so _XWires and _YWires
                // must hold at least that many values or BlockCopy throws.
                sortOut = new byte[(NumXWires + NumYWires) * 2];

                int offset = 0;
                int size = 0;

                offset = 0;
                size = NumXWires * sizeof(ushort);

                Buffer.BlockCopy(_XWires, 0, sortOut, offset, size);
                offset = NumXWires * sizeof(ushort);
                size = NumYWires * sizeof(ushort);
                Buffer.BlockCopy(_YWires, 0, sortOut, offset, size);

                using (FileStream fs = new FileStream(logFileName, FileMode.Append))
                {
                    fs.Write(sortOut, 0, sortOut.Length);
                }
            }

            if (logFileName.EndsWith("TXT"))
            {
                // Append string contents of _Data object to the file denoted by the logFileName
                string logText = string.Empty;
                // Writes one line per packet, each value as five digits followed by ", "; X {12,
                // 345} and Y {6} give "00012, 00345, 00006, ".
                foreach (ushort temp in _XWires)
                {
                    logText += temp.ToString("00000") + ", ";
                }

                foreach (ushort temp in _YWires)
                {
                    logText += temp.ToString("00000") + ", ";
                }

                logText += "\n";

                ElroNia.tsLog(4, "logFileName=" + logFileName);

                ElroNia.tsLog(4, "AppendAllText() ...");
                File.AppendAllText(logFileName, logText);
                ElroNia.tsLog(4, "Done.");
            }

            ElroNia.tsLog(4, "END: dumpData()");
        }

        private void SetupPseudoConsole(int _numStatusItems)
        {
            // Six header rows plus one row for each monitored status byte.
            pseudoConsole = new string[SIZE_PSEUDO_CONSOLE_HEADER + _numStatusItems];
            ResetPseudoConsoleIndex();
        }

        private void WriteLinePseudoConsole(string _newString)
        {
            pseudoConsole[pIndex] = _newString;
            pIndex++;
            // Wrapping returns to the first status row, so extra lines overwrite older status
            // lines and never the header.
            if (pIndex == pseudoConsole.Length)
            {
                ResetPseudoConsoleIndex();
            }
        }

        private void ResetPseudoConsoleIndex()
        {
            pIndex = SIZE_PSEUDO_CONSOLE_HEADER;
        }

        private void DisplayPseudoConsole(DateTime _startTime, DateTime _nextSampleTime, DateTime _endTime, string _logFileName)
        {
            pseudoConsole[0] = "***********************************************";
            pseudoConsole[1] = "      Start time=" + _startTime.ToLongTimeString();
            pseudoConsole[2] = "    Current time=" + DateTime.Now.ToLongTimeString();
            // No further sample fits before the end time, so a placeholder replaces the countdown.
            if (_nextSampleTime > _endTime)
            {
                pseudoConsole[3] = "Next sample time= XX:XX:XX (0000000000) seconds)";
            }
            else
            {
                uint secondsUntil;
                // Truncated to whole seconds and shown as ten digits.
                secondsUntil = (uint)(_nextSampleTime - DateTime.Now).TotalSeconds;
                pseudoConsole[3] = "Next sample time=" + _nextSampleTime.ToLongTimeString() + " ( " + secondsUntil.ToString("D10") + " seconds )";
            }

            pseudoConsole[4] = "        End time=" + _endTime.ToLongTimeString();
            pseudoConsole[5] = "***********************************************";
            // An empty name means draw to the console. Any other name sends the block to that file
            // instead of the screen.
            if (_logFileName == string.Empty)
            {
                System.Console.SetCursorPosition(0, 0);
                foreach (string s in pseudoConsole)
                {
                    System.Console.WriteLine(s);
                }

                // The cursor goes back to the top-left so the next redraw overwrites this one in
                // place.
                System.Console.SetCursorPosition(0, 0);
            }
            else
            {
                // Opened in append mode, so each call adds a complete block to the end of the
                // file.
                StreamWriter logFile = new StreamWriter(_logFileName, true);
                foreach (string s in pseudoConsole)
                {
                    logFile.WriteLine(s);
                }

                logFile.Close();
                logFile.Dispose();
            }
        }

        /// <summary>
        /// Parses a count followed by one unit letter, S, M, H or D in upper case only, into
        /// seconds; "2H" gives 2*3600 = 7200. With no recognised unit, an empty string or a count
        /// that does not parse, the result is 0, which Run then rejects.
        /// </summary>
        private uint GetNumberOfSecondsFromString(string _numString)
        {
            uint numSeconds = 0;
            uint numAddedSeconds = 0;
            char[] strChars;

            if (_numString.Length == 0)
            {
                return numSeconds;
            }

            strChars = _numString.ToCharArray();

            switch (strChars[strChars.Length - 1])
            {
                case 'S':
                    numAddedSeconds = 1;
                    break;
                case 'M':
                    numAddedSeconds = 60;
                    break;
                case 'H':
                    numAddedSeconds = 60 * 60;
                    break;
                case 'D':
                    numAddedSeconds = 60 * 60 * 24;
                    break;
                default:
                    numAddedSeconds = 0;
                    break;
            }

            if (numAddedSeconds > 0)
            {
                _numString = _numString.Remove(_numString.Length - 1, 1);
                if (uint.TryParse(_numString, out numSeconds))
                {
                    numSeconds *= numAddedSeconds;
                }
            }

            return numSeconds;
        }

        /// <summary>
        /// Splits "start-end" at the first dash into two bytes; "24-28" gives 24 and 28. It returns
        /// false when there is a comma, no dash, a value above 255 or a second dash, as in
        /// "3-250-67", whose end part "250-67" does not parse.
        /// </summary>
        private bool ExtractStartAndEndNumber(string _largeString, out byte _startNumber, out byte _endNumber)
        {
            bool valid;

            valid = false;
            _startNumber = 0;
            _endNumber = 0;

            int MinusIndex = _largeString.IndexOf("-");
            if ((_largeString.IndexOf(",") >= 0) || (MinusIndex == -1))
            {
                valid = false;
            }
            else
            {
                if (byte.TryParse(_largeString.Substring(0, MinusIndex), out _startNumber) &&
                    byte.TryParse(_largeString.Remove(0, MinusIndex + 1), out _endNumber))
                {
                    valid = true;
                }
            }

            return valid;
        }
    }
}
