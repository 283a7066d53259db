/*
 * Collects raw X/Y wire readings from a touch controller, frame by frame, and judges them against
 * five pass/fail tests. Either packet handler turns device data into two wire arrays and hands
 * them to dataSampler, which adds the frame to SampleSet and updates the running sums, extremes
 * and threshold counters. setUThreshold must be called first, since the threshold tests count
 * readings as fractions of that value. runDataTests then computes the mean and standard deviation
 * tests and the three threshold tests and stores them in the results map, which getTestResult and
 * getTestDetails read by name. FAIL_ALL can fill that map with failures instead.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.IO;
using System.Text;
using WelleRel;

namespace WelleRel
{
    class RawDataStore
    {
        private readonly int numWiresX;
        private readonly int numWiresY;
        /// <summary>
        /// When true, runDataTests writes its output to results.txt instead of the console.
        /// </summary>
        private bool FileData = false;
        /// <summary>
        /// Both X and Y mean wire values must be strictly below this for "meanXY" to pass.
        /// </summary>
        private const float PASSFAIL_THRESHOLD_MeanWireValueTest = 5.0f;
        /// <summary>
        /// Both X and Y standard deviations must be strictly below this for "stdDevXY" to pass.
        /// </summary>
        private const float PASSFAIL_THRESHOLD_StdDevWireTest = 2.5f;
        /// <summary>
        /// Above zero, runRawDataTests prints the frame counts, means and deviations; the failure
        /// line is printed regardless.
        /// </summary>
        private int Verbose = 0;

        /// <summary>
        /// Open only between the two FileData checks in runDataTests; writeToFile relies on it.
        /// </summary>
        private FileStream fs;

        /// <summary>
        /// Set from SampleSet.Count when the tests run, not on each sample.
        /// </summary>
        public int NumberOfFramesReceived = 0;

        public delegate void WriteOutFunc(string s);

        /// <summary>
        /// Every test message goes through this, so runDataTests can point it at the console or the
        /// file.
        /// </summary>
        private WriteOutFunc outputLine;
        /// <summary>
        /// Keyed by the five test names "meanXY", "stdDevXY" and "70%", "50%", "30% Threshold"; a
        /// later run overwrites each entry.
        /// </summary>
        private Dictionary<string, TestResult> results;

        private List<SampleFrame> SampleSet;
        /// <summary>
        /// Extremes across all frames; the constructor starts minimums high and maximums at zero,
        /// so the first frame sets both.
        /// </summary>
        private uint xMax, xMin, yMax, yMin;
        /// <summary>
        /// Per-wire running sums, sized by the first frame that arrives.
        /// </summary>
        private int[] xWireAverages = null, yWireAverages = null;

        /// <summary>
        /// Upper threshold the 30/50/70 percent bands are taken from; zero means the tests cannot
        /// run.
        /// </summary>
        private uint UThreshold;

        /// <summary>
        /// How many frames reached each band; a frame counted at 70 percent is also counted at 50
        /// and 30.
        /// </summary>
        private uint numFramesGT70pcUpperThresh, numFramesGT50pcUpperThresh, numFramesGT30pcUpperThresh;

        #region Used for RawDataTest
        /// <summary>
        /// Sum of each frame's average, divided by the frame count to get the mean test value.
        /// </summary>
        private float xAvgTally, yAvgTally;
        private float xStdDev, yStdDev;

        /// <summary>
        /// Reassembly buffers for the ZXY110 path, kept across packets so each packet fills in its
        /// own part.
        /// </summary>
        private ushort[] ui16XWireValues;
        private ushort[] ui16YWireValues;
        #endregion


        public RawDataStore(int _newNumWiresX, int _newNumWiresY)
        {
            numWiresX = _newNumWiresX;
            numWiresY = _newNumWiresY;
            results = new Dictionary<string, TestResult>();
            SampleSet = new List<SampleFrame>();
            xMax = yMax = 0;
            // 0xFFFF is the largest 16-bit reading, so any real value lowers it.
            xMin = yMin = 0xFFFF;
            xWireAverages = yWireAverages = null;
            UThreshold = 0;
            numFramesGT70pcUpperThresh = numFramesGT50pcUpperThresh = numFramesGT30pcUpperThresh = 0;

            xAvgTally = yAvgTally = 0.0f;
            xStdDev = yStdDev = 0.0f;

            // Output defaults to the console until runDataTests redirects it.
            outputLine = new WriteOutFunc(Console.WriteLine);
        }


        /* Delegate function to pass raw data packets to the RawDataStore object of type ZXY100 */
        public void delegate_ZXY100_DataSampler(object sender, ZXY100RawDataEventArgs e)
        {
            // ZXY100 data already comes as separate X and Y arrays, so it passes straight through.
            dataSampler(e.zxy100RawData.XWires, e.zxy100RawData.YWires);
        }


        /* Delegate function to pass raw data packets to the RawDataStore object of type ZXY110 */
        public void delegate_ZXY110_DataSampler(object sender, RawDataPacketEventArgs e)
        {
            // The first byte is the packet index; more than 4 is treated as bad data and the
            // packet is dropped.
            uint num = e.DataBuffer[0];
            bool validData = false;
            byte[] dataBuffer = new byte[64];

            if (num <= 4)
            {//number of packets
                validData = true;
                dataBuffer = e.DataBuffer;
            }
            else
            {  // num is greater then we expect 4, a sign of bad data, no trigger for data sampling.
                validData = false;
                //dataBuffer is null due to validdata being false.
                dataBuffer = null;
            }

            if (validData)
            {
                // Created once and reused, so values written by earlier packets stay in place.
                if (ui16XWireValues == null)
                {
                    ui16XWireValues = new ushort[numWiresX];
                }
                if (ui16YWireValues == null)
                {
                    ui16YWireValues = new ushort[numWiresY];
                }

                /* Do the extraction */
                int i = 0;

                num = dataBuffer[i++];    // # packets
                // Each packet holds 31 readings of two bytes after the index byte, 63 bytes in
                // all.
                uint numToSave = (62 / 2) * 1;

                uint x = 0;

                // The packet index sets the starting wire: with 40 X and 30 Y wires, index 1
                // writes wires 31 to 61, so 31 to 39 land in X and 40 to 61 in Y slots 0 to 21;
                // the loop stops at 31 readings or the last wire.
                for (uint end = x + (num * numToSave); x < numToSave && end < numWiresX + numWiresY; x++, end++)
                {
                    uint lsb = dataBuffer[i++];
                    // Readings are little-endian, low byte first.
                    ushort checkSum = (ushort)((dataBuffer[i++] << 8) | (lsb));
                    /* Pack the values into the arrays */
                    if (end < numWiresX) /* pack X */
                    {
                        ui16XWireValues[end] = checkSum;
                    }
                    else  /* Pack Y */
                    {
                        ui16YWireValues[end - numWiresX] = checkSum;
                    }
                }
                // A frame is sampled after every packet, using the arrays as they stand, including
                // parts left from earlier packets.
                dataSampler(ui16XWireValues, ui16YWireValues);
            }
        }


        /* Something that the delegate functions could call to pass us dataSamples */
        public void dataSampler(ushort[] _XWires, ushort[] _YWires)
        {
            bool overThres70 = false;
            bool overThres50 = false;
            bool overThres30 = false;
            bool trigger70 = false;
            bool trigger50 = false;
            bool trigger30 = false;

            /* Create the container of wire sums for the average test if required */
            if (xWireAverages == null)
            {
                // Sizes come from the incoming arrays, so later frames must not be longer than the
                // first.
                xWireAverages = new int[_XWires.Length];
                yWireAverages = new int[_YWires.Length];
            }

            /* Create a new Frame storing all the data, and augment the data store accordingly */
            SampleFrame newFrame = new SampleFrame(_XWires, _YWires);

            /* Store the X Wire values */
            for (ushort i = 0; i < _XWires.Length; i++)
            {
                // Bands use integer division: with UThreshold 200 the limits are 60, 100 and 140,
                // so a reading of 120 sets the 30 and 50 flags but not 70; zero readings never
                // count.
                ushort newValue = _XWires[i];

                /* update % threshold status */
                if (newValue != 0 && newValue > ((30 * UThreshold) / 100))
                {
                    trigger30 = true;
                    if (newValue > ((50 * UThreshold) / 100))
                    {
                        trigger50 = true;
                        if (newValue > ((70 * UThreshold) / 100))
                        {
                            trigger70 = true;
                        }
                    }
                }

                /* Update the data store accordingly, frame stats etc*/
                if (newValue > newFrame.xMax)
                    newFrame.xMax = newValue;

                if (newValue < newFrame.xMin)
                    newFrame.xMin = newValue;

                // Summed here and divided by the wire count after the loop to give the frame
                // average.
                newFrame.xAvg += newValue;

                xWireAverages[i] += newValue;
            }
            /* and average them */
            newFrame.xAvg /= _XWires.Length;
            xAvgTally += newFrame.xAvg;

            /* Store the Y Wire values */
            for (ushort i = 0; i < _YWires.Length; i++)
            {
                // Same band checks as X, kept in separate flags so the frame counts can combine
                // the two axes.
                ushort newValue = _YWires[i];

                /* update % threshold status */
                if (newValue != 0 && newValue > ((30 * UThreshold) / 100))
                {
                    overThres30 = true;
                    if (newValue > ((50 * UThreshold) / 100))
                    {
                        overThres50 = true;
                        if (newValue > ((70 * UThreshold) / 100))
                        {
                            overThres70 = true;
                        }
                    }
                }

                /* Update the data store accordingly, frame stats etc*/
                if (newValue > newFrame.yMax)
                    newFrame.yMax = newValue;

                if (newValue < newFrame.yMin)
                    newFrame.yMin = newValue;

                newFrame.yAvg += newValue;

                yWireAverages[i] += newValue;
            }

            /* and average them */
            newFrame.yAvg /= _YWires.Length;
            yAvgTally += newFrame.yAvg;

            /* Store the overall max, min */
            newFrame.max = ((newFrame.xMax > newFrame.yMax) ? newFrame.xMax : newFrame.yMax);
            // Overall frame extremes across both axes.
            newFrame.min = ((newFrame.xMin < newFrame.yMin) ? newFrame.xMin : newFrame.yMin);

            /* Augment the store-wide max, min */
            xMax = ((newFrame.xMax > xMax) ? newFrame.xMax : xMax);
            xMin = ((newFrame.xMin < xMin) ? newFrame.xMin : xMin);
            yMax = ((newFrame.yMax > yMax) ? newFrame.yMax : yMax);
            yMin = ((newFrame.yMin < yMin) ? newFrame.yMin : yMin);

            // A frame counts at 30 percent if either axis crossed it, but at 50 or 70 percent only
            // if both X and Y crossed that band.
            if (trigger30 || overThres30)
            {
                this.numFramesGT30pcUpperThresh++;
                if (trigger50 && overThres50)
                {
                    this.numFramesGT50pcUpperThresh++;
                    if (trigger70 && overThres70)
                    {
                        this.numFramesGT70pcUpperThresh++;
                    }
                }
            }
            /* Store the new frame */
            SampleSet.Add(newFrame);
        }


        public bool getTestResult(string _name)
        {
            bool result = false;
            // An unknown or not-yet-run test reads as failed.
            if (results.Keys.Contains(_name))
            {
                result = results[_name].passed;
            };
            return result;
        }

        public string getTestDetails(string _name)
        {
            // Empty when the test has no result.
            string result = "";
            if (results.Keys.Contains(_name))
            {
                result = results[_name].debugDetail;
            };
            return result;
        }


        public bool runDataTests()
        {
            if (FileData)
            {
                // Output is appended, so results.txt keeps the lines of earlier runs.
                fs = new FileStream("results.txt", FileMode.Append);
                outputLine = new WriteOutFunc(this.writeToFile);
            }
            bool result = runRawDataTests();
            if (FileData)
            {
                outputLine("///:~\n");
                // Output goes back to the console before the stream is closed, so no later message
                // is written to a closed file.
                outputLine = new WriteOutFunc(Console.WriteLine);
                fs.Close();
                fs.Dispose();
            }
            return result;
        }

        public void setUThreshold(ushort _threshold)
        {
            // Must be set before runDataTests, or runRawDataTests returns false and stores
            // nothing.
            UThreshold = _threshold;
        }


        private bool runRawDataTests()
        {
            // Without a threshold the band counts mean nothing, so no results are stored.
            if (UThreshold == 0)
            {
                return false;
            }
            NumberOfFramesReceived = SampleSet.Count;
            string ID;

            #region Average_RawDataTest
            //naming fixed between test types so that results structure can be represented interchangably
            //Mean = (Sum of all values / Number of values)
            ID = "meanXY";
            // Example: three frames with X averages 2, 4 and 6 give 12 / 3 = 4, under the limit of
            // 5; with no frames this is 0 / 0 and the test fails.
            float meanXValue = xAvgTally / NumberOfFramesReceived;
            float meanYValue = yAvgTally / NumberOfFramesReceived;
            bool meanDeviationPassed = (meanXValue < PASSFAIL_THRESHOLD_MeanWireValueTest && meanYValue < PASSFAIL_THRESHOLD_MeanWireValueTest);
            results[ID] = new TestResult(meanDeviationPassed, "Means: ", meanXValue, meanYValue, PASSFAIL_THRESHOLD_MeanWireValueTest);

            if (Verbose > 0) outputLine("numFrames>XXpcUpperThresh:"
                + numFramesGT70pcUpperThresh.ToString()
                + " " + numFramesGT50pcUpperThresh.ToString()
                + " " + numFramesGT30pcUpperThresh.ToString());
            if (Verbose > 0) outputLine("xTtlAvg:" + meanXValue.ToString("F3") + " yTtlAvg:" + meanYValue.ToString("F3"));
            #endregion

            #region Deviation_RawDataTest
            //compute and store resutls in result structure...
            //STD-Dev = SQRT(sum of squared deviations from the mean / number of values)
            if (NumberOfFramesReceived > 1 && SampleSet[0].xWireValues != null)
            {
                //sum the squares of all the deviations from the mean
                float xDeviationSquaredSummedForStdDev = 0.0f;
                float yDeviationSquaredSummedForStdDev = 0.0f;
                // Needs at least two frames; otherwise the mean result already stored stays and
                // the method returns false.
                foreach (SampleFrame sample in this.SampleSet)
                {
                    // Loops run to the configured wire counts, so each stored frame needs at least
                    // that many values.
                    for (int i = 0; i < this.numWiresX; i++)
                    {
                        float dif = sample.xWireValues[i] - meanXValue;
                        xDeviationSquaredSummedForStdDev += (dif * dif);
                    }
                    for (int i = 0; i < this.numWiresY; i++)
                    {
                        float dif = sample.yWireValues[i] - meanYValue;
                        yDeviationSquaredSummedForStdDev += (dif * dif);
                    }
                }
                //divide by the total number wires and get square root for std. deviation
                xStdDev = (float)Math.Sqrt((double)(xDeviationSquaredSummedForStdDev / (NumberOfFramesReceived * this.numWiresX)));
                yStdDev = (float)Math.Sqrt((double)(yDeviationSquaredSummedForStdDev / (NumberOfFramesReceived * this.numWiresY)));

                if (Verbose > 0) outputLine("xyStdDev " + xStdDev.ToString("F3") + " " + yStdDev.ToString("F3"));

                // threshold check on results
                ID = "stdDevXY";
                // Example: two frames of two X wires reading 3, 5, 3, 5 have mean 4; squares sum
                // to 4, divided by 2 * 2 and rooted gives 1, which passes.
                bool stdDeviationPassed = xStdDev < PASSFAIL_THRESHOLD_StdDevWireTest && yStdDev < PASSFAIL_THRESHOLD_StdDevWireTest;
                results[ID] = new TestResult(stdDeviationPassed, "Deviations: ", xStdDev, yStdDev, PASSFAIL_THRESHOLD_StdDevWireTest);

            }
            else
            {
                // Threshold results are not stored on this path.
                outputLine("RawDataTest Failure");
                return false;
            } 
            #endregion

            #region Threshold_Tests 
            /* new results and pass/fail thresholds for the pc upper thresh values */
            ID = "70% Threshold";
            // Any single frame in a band fails that test; the detail text gives the count out of
            // all frames.
            if (this.numFramesGT70pcUpperThresh > 0)
            {
                results[ID] = new TestResult(false, numFramesGT70pcUpperThresh.ToString()
                    + " of " + NumberOfFramesReceived.ToString()
                    + " frames over " + ID);

            }
            else
            {
                results[ID] = new TestResult(true, "Zero frames with touch over 70% after "
                    + NumberOfFramesReceived.ToString()
                    + " frames");
            }

            ID = "50% Threshold";
            if (this.numFramesGT50pcUpperThresh > 0)
            {
                results[ID] = new TestResult(false, numFramesGT50pcUpperThresh.ToString()
                    + " of " + NumberOfFramesReceived.ToString()
                    + " frames over " + ID);
            }
            else
            {
                results[ID] = new TestResult(true, "Zero frames with touch over 50% after "
                    + NumberOfFramesReceived.ToString()
                    + " frames");
            }

            ID = "30% Threshold";
            if (this.numFramesGT30pcUpperThresh > 0)
            {
                results[ID] = new TestResult(false, numFramesGT30pcUpperThresh.ToString()
                    + " of " + NumberOfFramesReceived.ToString()
                    + " frames over " + ID);

            }
            else
            {
                results[ID] = new TestResult(true, "Zero frames with touch over 30% after "
                    + NumberOfFramesReceived.ToString()
                    + " frames");
            } //end else
            #endregion

            // True means the tests ran, not that they passed; pass or fail is read per test
            // through getTestResult.
            return true;
        }   /* end runRawDataTests() */

        private void writeToFile(string _s)
        {
            _s += "\n";
            // The length in characters matches the byte count because ASCII encodes one byte per
            // character.
            fs.Write(Encoding.ASCII.GetBytes(_s), 0, _s.Length);
        }


        internal void FAIL_ALL()
        {
            string name;

            name = "70% Threshold";
            // Overwrites all five results with failures, so getTestResult returns false for each
            // whatever was sampled; the threshold texts report 99 frames.
            results[name] = new TestResult(false, 99.ToString()
                + " of " + this.NumberOfFramesReceived.ToString()
                + " frames over " + name);

            name = "50% Threshold";
            results[name] = new TestResult(false, 99.ToString()
                + " of " + this.NumberOfFramesReceived.ToString()
                + " frames over " + name);

            name = "30% Threshold";
            results[name] = new TestResult(false, 99.ToString()
                + " of " + this.NumberOfFramesReceived.ToString()
                + " frames over " + name);

            name = "meanXY";
            bool passes = false;
            float values = 5.0f;
            // Both mean values are set to 5.0, which is not below either limit.
            results[name] = new TestResult(passes, "Means: ", values, values, PASSFAIL_THRESHOLD_MeanWireValueTest);

            name = "stdDevXY";
            passes = false;
            results[name] = new TestResult(passes, "Deviations: ", values, values, PASSFAIL_THRESHOLD_StdDevWireTest);
        }
    } //end class RawDataStore  

} //end namespace
