/*
 * Runs a timed console monitor over the touch controller's status values, and can also log raw or
 * scanned wire data. Run reads the arguments in order: a "refresh,timespan" pair, then a mode
 * (RAW_DATA, SCANNED_DATA, ALL, or a list of addresses), and the fourth argument as a log file
 * name. Until the timespan ends, each refresh reads every chosen address and adds the value to a
 * per-address history. It writes min, mean, max, range and latest into a text buffer that is
 * redrawn at the top of the console or appended to the log. In raw or scanned mode, a flag under a
 * lock lets the data event handler write one packet per refresh.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Bratetor.SolriTro;

namespace WelleRel
{
    public class StatusConsole
    {
        List<string> arguments;
        /// <summary>
        /// Position of the next argument to consume. The timing and mode arguments each advance it.
        /// </summary>
        int argIndex;
        TouchController touchController;
        /// <summary>
        /// An empty name means DisplayPseudoConsole draws to the console instead of writing to a
        /// file.
        /// </summary>
        string logFileName = "";
        /// <summary>
        /// Holds 256 histories, one for each possible byte address, so an address indexes the array
        /// directly.
        /// </summary>
        List<uint>[] allStatusValues;
        /// <summary>
        /// Written when a status read returns null. It lies outside the ushort range of real
        /// values, so it cannot collide with one.
        /// </summary>
        const uint NULL_DATA_MARKER = 0xFFFFFFFF;
        /// <summary>
        /// Guards bSaveDataFlag, which Run's loop sets and the raw-data handler clears.
        /// </summary>
        object lock_SaveDataFlag = new object();
        /// <summary>
        /// Armed once per refresh and cleared by the handler after one dump, so at most one packet
        /// is logged per refresh.
        /// </summary>
        bool bSaveDataFlag;

        /// <summary>
        /// Rows 0 to 5 are the header, and each later row holds the line for one status address.
        /// </summary>
        string[] pseudoConsole;
        int SIZE_PSEUDO_CONSOLE_HEADER = 6;
        /// <summary>
        /// Index of the next status row to write. It never points into the header.
        /// </summary>
        int pIndex;

        /// <summary>
        /// The index starts at the given position, so arguments before it are skipped.
        /// </summary>
        public StatusConsole(List<string>_newArguments, byte _newArgindex, ref TouchController _newTouchController)
        {
            arguments = _newArguments;
            argIndex = _newArgindex;
            touchController = _newTouchController;
        }

        public StatusConsole(List<string> _newArguments, TouchController _newTouchController)
        {
            arguments = _newArguments; ;
            argIndex = 0;
            touchController = _newTouchController;
        }

        public bool Run()
        {
            // Without a timing argument, the screen refreshes every second for 60 seconds.
            UInt32 _output_screen_refresh = 1;
            UInt32 _output_timespan = 60;
            bool _outputRawData = false;
            bool _outputScanData = false;
            bool _outputStatusData = false;
            List<byte> _statusIndexes = new List<byte>(0);

            if (arguments.Count > 1)
            {
                string volatileString = arguments[argIndex++].ToString();

                // The comma must come after the first character. For example, "5S,10M" gives a
                // refresh of 5 and a timespan of 600 seconds.
                if (volatileString.IndexOf(",") > 0)
                {
                    string[] timingValues = volatileString.Split(',');
                    _output_screen_refresh = GetNumberOfSecondsFromString(timingValues[0]);
                    _output_timespan = GetNumberOfSecondsFromString(timingValues[1]);

                    // Refresh is rejected when it is longer than the timespan or zero, and
                    // timespan when zero. An unknown suffix yields zero, so it is also rejected
                    // here.
                    if ((_output_screen_refresh > _output_timespan) ||
                        _output_screen_refresh < 1 ||
                        _output_timespan == 0)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            if (arguments.Count > 3)
            {
                // The file name is always taken from position 3, whatever argIndex holds.
                string vString = arguments[3].ToString();
                logFileName = vString;
            }

            if (arguments.Count > 2)
            {
                string volatileString = arguments[argIndex++].ToString();

                switch (volatileString)
                {
                    case "RAW_DATA":
                        {
                            if (touchController.touchControllerType != TouchController.TouchControllerType.ZXY100)
                            {
                                return false;
                            }

                            // The named file is deleted and output moves to a fixed file in the
                            // current directory, which is appended to and never cleared.
                            if (logFileName != "")
                            {
                                File.Delete(logFileName);
                            }

                            logFileName = "RAW_DATA.TXT";
                            this.logFileName = Directory.GetCurrentDirectory() + System.IO.Path.DirectorySeparatorChar + logFileName;

                            touchController.zxy100.GetVersionsReport();

                            // The handler is attached before the mode is switched on, and both are
                            // undone at the end of Run.
                            touchController.zxy100RawDataEvent += delegate_ZXY100_TouchController_RawDataPacket;
                            touchController.SetRawDataMode(true);
                            _outputRawData = true;

                            break;
                        }

                    case "SCANNED_DATA":
                        {
                            if (touchController.touchControllerType != TouchController.TouchControllerType.ZXY100)
                            {
                                return false;
                            }

                            if (logFileName != "")
                            {
                                File.Delete(logFileName);
                            }

                            logFileName = "SCANNED_DATA.TXT";                            
                            this.logFileName = Directory.GetCurrentDirectory() + System.IO.Path.DirectorySeparatorChar + logFileName;
                            
                            touchController.zxy100.GetVersionsReport();

                            touchController.zxy100RawDataEvent += delegate_ZXY100_TouchController_RawDataPacket;
                            touchController.SetScannedDataMode(true);
                            _outputScanData = true;
                            break;
                        }

                    case "ALL":
                        {
                            _statusIndexes.Clear();

                            // For the four listed types, ALL covers addresses 0 to 0x40 (65
                            // entries) and 207 to 255 (49 entries), 114 in total. For other types
                            // both loops add nothing, so Run returns false below.
                            byte numInFirstHalf = 0;
                            switch (touchController.touchControllerType)
                            {
                                case TouchController.TouchControllerType.ZXY100:
                                    numInFirstHalf = 0;
                                    break;

                                case TouchController.TouchControllerType.TX13:
                                case TouchController.TouchControllerType.TX13W:
                                case TouchController.TouchControllerType.ZyBridge:                                
                                case TouchController.TouchControllerType.TX21C02:
                                    numInFirstHalf = 0x41;
                                    break;

                                default:
                                    numInFirstHalf = 0;
                                    break;
                            }

                            for (byte address = 0; address < numInFirstHalf; address++)
                            {
                                _statusIndexes.Add(address);
                            }


                            //second half                                                        
                            byte firstInSecondHalf = 0;
                            switch (touchController.touchControllerType)
                            {
                                case TouchController.TouchControllerType.ZXY100:
                                    firstInSecondHalf = 255;
                                    break;

                                case TouchController.TouchControllerType.TX13:
                                case TouchController.TouchControllerType.TX13W:
                                case TouchController.TouchControllerType.ZyBridge:
                                case TouchController.TouchControllerType.TX21C02:
                                    firstInSecondHalf = 206;
                                    break;

                                default:
                                    firstInSecondHalf = 255;
                                    break;
                            }


                            // An int counter is used because a byte would wrap at 255 and never
                            // reach 256.
                            for (int address = firstInSecondHalf + 1; address < 256; address++)
                            {
                                _statusIndexes.Add((byte)address);
                            }

                            break;
                        }

                    default:
                        {
                            _statusIndexes.Clear();
                            byte firstOfRange = 0;
                            byte numberOfFlags = 0;
                            int nextCommaIndex = 0;
                            string volatileString2 = volatileString;
                            string addressString = "";

                            // Tokens are consumed from the front. For example, "1,5-7,9" adds 1,
                            // then 5, 6 and 7, then 9, and the emptied string ends the loop.
                            while (volatileString2.Length > 0)
                            {
                                nextCommaIndex = volatileString2.IndexOf(",");
                                if (nextCommaIndex == -1)
                                {
                                    //we are on last value
                                    addressString = volatileString2;

                                    //check for a dash
                                    if (addressString.IndexOf("-") == -1)
                                    {
                                        //ordinary number
                                        bool success = byte.TryParse(addressString, out firstOfRange);

                                        if (success)
                                        {
                                            _statusIndexes.Add(firstOfRange);
                                            volatileString2 = "";
                                        }
                                        else
                                        {
                                            // Any bad token returns false before sampling starts,
                                            // so nothing has been switched on.
                                            return false;
                                        }
                                    }
                                    else
                                    {
                                        //range
                                        if (ExtractStartAndEndNumber(addressString, out firstOfRange, out numberOfFlags))
                                        {
                                            // The range includes both ends, and a start greater
                                            // than the end adds nothing. The int counter stops a
                                            // range ending at 255 from wrapping.
                                            for (int range = firstOfRange; range <= numberOfFlags; range++)
                                            {
                                                _statusIndexes.Add((byte)range);
                                            }

                                            volatileString2 = "";
                                        }
                                        else
                                        {
                                            return false;
                                        }
                                    }
                                }
                                else
                                {
                                    addressString = volatileString2.Substring(0, nextCommaIndex);

                                    if (addressString.IndexOf("-") == -1)
                                    {
                                        //process normal same number
                                        bool success = byte.TryParse(addressString, out firstOfRange);

                                        if (success)
                                        {
                                            _statusIndexes.Add(firstOfRange);
                                            volatileString2 = volatileString2.Remove(0, nextCommaIndex + 1);
                                        }
                                        else
                                        {
                                            return false;
                                        }
                                    }
                                    else
                                    {
                                        //process range
                                        addressString = volatileString2.Substring(0, nextCommaIndex);

                                        if (ExtractStartAndEndNumber(addressString, out firstOfRange, out numberOfFlags))
                                        {
                                            for (int range = firstOfRange; range <= numberOfFlags; range++)
                                            {
                                                _statusIndexes.Add((byte)range);
                                            }

                                            volatileString2 = volatileString2.Remove(0, nextCommaIndex + 1);
                                        }
                                        else
                                        {
                                            return false;
                                        }
                                    }
                                }
                            }

                        }
                        break;
                }
            }

            if (_statusIndexes.Count > 0)
            {
                _outputStatusData = true;
            }

            // Run needs at least one kind of output, or it returns without touching the console.
            if (!_outputRawData && !_outputScanData && !_outputStatusData)
            {
                return false;
            }

            // The header and status rows are later drawn by moving the cursor to the top left, so
            // the screen starts blank.
            Console.Clear();

            //get all the values
            string logString = "";

            ushort latestValueInTimespan = 0;
            DateTime startTime = DateTime.Now;
            DateTime endTime = startTime.AddSeconds(_output_timespan);
            DateTime nextConsoleRefreshTime = startTime;
            // The loop checks the clock continuously and only does work once each one-second mark
            // has passed.
            DateTime nextSecondTime = startTime;            

            SetupPseudoConsole(_statusIndexes.Count);

            //prepare the "histogram"
            allStatusValues = new List<uint>[256];
            for (int i = 0; i < allStatusValues.Length; i++)
            {
                allStatusValues[i] = new List<uint>();
            }

            bool eof = false;
            while (!eof)
            {
                DateTime now = DateTime.Now;
                if (nextSecondTime < now)
                {
                    nextSecondTime = nextSecondTime.AddSeconds(1);

                    // A refresh happens every _output_screen_refresh seconds from the start time.
                    // In all other seconds, only the header clock is redrawn.
                    if (nextConsoleRefreshTime < now)
                    {
                        //show new screen
                        nextConsoleRefreshTime = nextConsoleRefreshTime.AddSeconds(_output_screen_refresh);

                        // Status lines overwrite the rows from the top of the list on each
                        // refresh.
                        ResetPseudoConsoleIndex();

                        //enable trap for value saving
                        if (_outputRawData | _outputScanData)
                        {
                            // Arming the flag makes the next data packet after this refresh get
                            // dumped.
                            lock (lock_SaveDataFlag)
                            {
                                bSaveDataFlag = true;
                            }
                        }


                        if (_outputStatusData)
                        {
                            for (int i = 0; i < _statusIndexes.Count; i++)
                            {
                                byte idx = _statusIndexes[i];

                                TouchController.StatusValue sv = touchController.GetStatusValue(idx);

                                if (sv == null)
                                {
                                    allStatusValues[idx].Add(NULL_DATA_MARKER);
                                    logString = "*" + idx.ToString("D3") + " : NO DATA";
                                }
                                else
                                {
                                    latestValueInTimespan = sv.Value;
                                    allStatusValues[idx].Add(latestValueInTimespan);

                                    //analyse data
                                    ushort min = 0xFFFF;
                                    UInt32 meanAccumulator = 0;
                                    ushort max = 0x0000;
                                    int cnt = allStatusValues[idx].Count;
                                    bool bDetectedNullData = false;
                                    int validCnt = 0;
                                    // Each refresh rescans the whole history of the address,
                                    // skipping markers.
                                    for (int history = 0; history < cnt; history++)
                                    {
                                        uint vlu = allStatusValues[idx][history];

                                        if (vlu == NULL_DATA_MARKER)
                                        {
                                            bDetectedNullData = true;
                                        }
                                        else
                                        {
                                            if (vlu < min)
                                            {
                                                min = (ushort)vlu;
                                            }

                                            if (vlu > max)
                                            {
                                                max = (ushort)vlu;
                                            }

                                            meanAccumulator += vlu;
                                            validCnt++;
                                        }
                                    }

                                    // Integer division truncates, so values 10 and 11 give a mean
                                    // of 10.
                                    meanAccumulator /= (uint)validCnt;

                                    logString = "";
                                    if (bDetectedNullData)
                                    {
                                        // An asterisk marks an address that had at least one
                                        // failed read in its history.
                                        logString += "*";
                                    }
                                    // Fixed widths keep the columns aligned, for example "007 :
                                    // MIN=00012, MEAN=00015, ...".
                                    logString += idx.ToString("D3") + " : ";
                                    logString += "MIN=" + min.ToString("D5") + ", ";
                                    logString += "MEAN=" + meanAccumulator.ToString("D5") + ", ";
                                    logString += "MAX=" + max.ToString("D5") + ", ";
                                    logString += "RANGE=" + (max - min).ToString("D5") + ", ";
                                    logString += "LATEST: " + latestValueInTimespan.ToString("D5");
                                }

                                WriteLinePseudoConsole(logString);

                                // Redrawing after each line shows progress while the reads are
                                // still running.
                                DisplayPseudoConsole(startTime, nextConsoleRefreshTime, endTime, "");
                            }

                            // With a log name set, the whole buffer is appended to the file once
                            // per refresh.
                            DisplayPseudoConsole(startTime, nextConsoleRefreshTime, endTime, logFileName);
                        }
                    }
                    else
                    {
                        DisplayPseudoConsole(startTime, nextConsoleRefreshTime, endTime, "");
                    }
                }

                // The run ends when the timespan has passed or when the next refresh would fall
                // after the end time.
                if (DateTime.Now > endTime)
                {
                    eof = true;
                }

                if (nextConsoleRefreshTime > endTime)
                {
                    eof = true;
                }
            }

            // The cursor moves below the buffer so that later output does not overwrite it.
            Console.SetCursorPosition(0, pseudoConsole.Length);
            Console.WriteLine();

            if (_outputRawData)
            {
                touchController.zxy100RawDataEvent -= delegate_ZXY100_TouchController_RawDataPacket;
                touchController.SetRawDataMode(false);
            }

            if (_outputScanData)
            {
                touchController.zxy100RawDataEvent -= delegate_ZXY100_TouchController_RawDataPacket;
                touchController.SetScannedDataMode(false);
            }

            return true;
        }


        /// <summary>
        /// The flag is tested and cleared under the lock, so only one packet per armed refresh is
        /// written. The dump runs while the lock is held, so Run's arming waits for it to finish.
        /// </summary>
        private void delegate_ZXY100_TouchController_RawDataPacket(Object sender, ZXY100RawDataEventArgs e)
        {
            //check if new touch data is required
            lock (lock_SaveDataFlag)
            {
                if (bSaveDataFlag)
                {
                    bSaveDataFlag = false;
                    ElroNia.tsLog(ElroNia.LogIndex.liCommsDetails, "dumpdata() ...");
                    DumpData(e.zxy100RawData.XWires, e.zxy100RawData.YWires);
                    ElroNia.tsLog(ElroNia.LogIndex.liCommsDetails, "dumpdata() - Done.");

                }
            }
        }

        /// <summary>
        /// Appends one packet of wire readings in the format given by the log file's extension.
        /// </summary>
        private void DumpData(UInt16[] _XWires, UInt16[] _YWires)
        {
            ElroNia.tsLog(ElroNia.LogIndex.liCommsDetails, "START: dumpData()");
            if (logFileName.EndsWith("BIN"))
            {
                UInt16 wiresX = touchController.NumberOfWiresX;
                UInt16 wiresY = touchController.NumberOfWiresY;

                // The size comes from the controller's wire counts, not the array lengths. For
                // example, 32 X and 24 Y wires give 112 bytes: X at 0 to 63 and Y at 64 to 111.
                byte[] allBytes = new byte[(wiresX + wiresY) * 2];

                int destinationIndex = 0;
                int count = 0;

                destinationIndex = 0;
                count = wiresX * 2;
                // BlockCopy copies the values in their in-memory byte order.
                Buffer.BlockCopy(_XWires, 0, allBytes, destinationIndex, count);

                destinationIndex = wiresX * 2;
                count = wiresY * 2;
                Buffer.BlockCopy(_YWires, 0, allBytes, destinationIndex, count);


                using (var stream = new System.IO.FileStream(logFileName, System.IO.FileMode.Append))
                {

                    stream.Write(allBytes, 0, allBytes.Length);
                }
            }


            if (logFileName.EndsWith("TXT"))
            {
                string someData = "";
                foreach (UInt16 _XWire in _XWires)
                {
                    // Each value takes five digits and a comma, for example 42 becomes "00042, ",
                    // and each packet ends one line.
                    someData += _XWire.ToString("00000") + ", ";
                }

                foreach (UInt16 _YWire in _YWires)
                {
                    someData += _YWire.ToString("00000") + ", ";
                }

                someData += "\n";
                ElroNia.tsLog(ElroNia.LogIndex.liCommsDetails, "logFileName=" + logFileName);
                ElroNia.tsLog(ElroNia.LogIndex.liCommsDetails, "AppendAllText() ...");
                System.IO.File.AppendAllText(logFileName, someData);
                ElroNia.tsLog(ElroNia.LogIndex.liCommsDetails, "Done.");
            }

            ElroNia.tsLog(ElroNia.LogIndex.liCommsDetails, "END: dumpData()");
        }

        /// <summary>
        /// The buffer is sized once per run, as 6 header rows plus one row per address.
        /// </summary>
        private void SetupPseudoConsole(int _numStatusItems)
        {
            //a screen has 6 fixed items and then a dynamic list
            pseudoConsole = new string[SIZE_PSEUDO_CONSOLE_HEADER + _numStatusItems];
            ResetPseudoConsoleIndex();
        }

        private void WriteLinePseudoConsole(string _newString)
        {
            pseudoConsole[pIndex] = _newString;
            pIndex++;
            // The index wraps back to the first status row when the buffer is full, so writes
            // never run past its end.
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

            // Row 3 shows a placeholder once the next refresh would fall after the end time.
            if (_nextSampleTime > _endTime)
            {
                pseudoConsole[3] = "Next sample time= XX:XX:XX (0000000000) seconds)";
            }
            else
            {
                // The cast keeps only whole seconds.
                uint numSecs = (uint)((_nextSampleTime - DateTime.Now).TotalSeconds);
                pseudoConsole[3] = "Next sample time=" + _nextSampleTime.ToLongTimeString()
                    + " ( " + numSecs.ToString("D10") + " seconds )";
            }

            pseudoConsole[4] = "        End time=" + _endTime.ToLongTimeString();
            pseudoConsole[5] = "***********************************************";
            
            if (_logFileName == "")
            {
                // The cursor goes back to the top left after drawing, so the next draw overwrites
                // the same rows.
                Console.SetCursorPosition(0, 0);
                foreach (string row in pseudoConsole)
                {
                    Console.WriteLine(row);
                }
                Console.SetCursorPosition(0, 0);
            }
            else
            {
                StreamWriter sw = new StreamWriter(_logFileName, true);
                foreach (string data in pseudoConsole)
                {
                    sw.WriteLine(data);
                }
                sw.Close();
                sw.Dispose();

            }
        }

        /// <summary>
        /// The last character sets the unit: "90S" gives 90, "2H" gives 7200 and "1D" gives 86400.
        /// An unknown or lowercase suffix returns 0. Non-digits before the suffix make UInt32.Parse
        /// throw a FormatException.
        /// </summary>
        private UInt32 GetNumberOfSecondsFromString(string _numString)
        {
            UInt32 seconds = 0;
            UInt32 multiplier = 0;
            char[] charArray = _numString.ToCharArray();
            char indicator = charArray[charArray.Length - 1];

            switch (indicator)
            {
                case 'S':
                    multiplier = 1;
                    break;
                case 'M':
                    multiplier = 60;
                    break;

                case 'H':
                    multiplier = 3600;
                    break;
                case 'D':
                    multiplier = 24 * 3600;
                    break;

                default:
                    multiplier = 0;
                    break;
            }

            if (multiplier > 0)
            {
                _numString = _numString.Remove(_numString.Length - 1, 1);
                seconds = UInt32.Parse(_numString) * multiplier;
            }


            return seconds;
        }

        private bool ExtractStartAndEndNumber(string _largeString, out byte _startNumber, out byte _endNumber)
        {
            bool success = false;
            _startNumber = 0;
            _endNumber = 0;

            int dashIndex = _largeString.IndexOf("-");

            // A token with a comma or without a dash is rejected.
            if (_largeString.IndexOf(",") >= 0 || dashIndex == -1)
            {
                success = false;
            }
            else
            {
                // Both sides must parse as bytes, so "5-7" gives 5 and 7, while "5-300" or "5-"
                // fail.
                if (Byte.TryParse(_largeString.Substring(0, dashIndex), out _startNumber)
                    && Byte.TryParse(_largeString.Remove(0, dashIndex + 1), out _endNumber))
                {
                    success = true;
                }
            }

            return success;
        }

    }
}
