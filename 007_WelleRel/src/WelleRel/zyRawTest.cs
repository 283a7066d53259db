/*
 * Collects raw per-wire sensor frames from a touch controller and judges them against fixed noise
 * and touch limits. Frames arrive through the two event handlers, or directly through dataSampler.
 * dataSampler keeps running sums, frame means, minimums and maximums, and counts of frames whose
 * samples rise above 30, 50 and 70 percent of a threshold. setUThreshold must be called before
 * frames arrive and before runDataTests, which turns the gathered figures into named TestResult
 * entries. Callers then read each verdict and its detail text by name; FAIL_ALL instead marks
 * every test failed.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace WelleRel
{
    internal class RawDataStore
    {
        public int NumberOfFramesReceived;

        /// <summary>
        /// Means and standard deviations must be strictly below these limits to pass.
        /// </summary>
        private const float PASSFAIL_THRESHOLD_MeanWireValueTest = 5;
        private const float PASSFAIL_THRESHOLD_StdDevWireTest = 2.5f;

        /// <summary>
        /// The wire counts drive the packet-to-wire mapping for ZXY110 data and the
        /// standard-deviation loops, so every frame needs at least this many values per axis.
        /// </summary>
        private readonly int numWiresX;
        private readonly int numWiresY;

        public delegate void WriteOutFunc(string s);
        private bool FileData = false;
        private int Verbose = 0;
        private FileStream fs;
        private WriteOutFunc outputLine;
        private Dictionary<string, TestResult> results; 
        private List<SampleFrame> SampleSet;

        private uint xMax, xMin, yMax, yMin;
        /// <summary>
        /// Per-wire running sums of samples over all frames, sized from the first frame.
        /// </summary>
        int[] xWireAverages;
        int[] yWireAverages;
        /// <summary>
        /// Upper touch threshold; the 30, 50 and 70 percent levels are derived from it with integer
        /// arithmetic.
        /// </summary>
        uint UThreshold;
        /// <summary>
        /// Frame counters for the threshold tests; dataSampler decides which axes must cross each
        /// level.
        /// </summary>
        uint numFramesGT70pcUpperThresh;
        uint numFramesGT50pcUpperThresh;
        uint numFramesGT30pcUpperThresh;
        /// <summary>
        /// Sums of per-frame means, and the standard deviations from the last test run.
        /// </summary>
        float xAvgTally, yAvgTally;
        float xStdDev, yStdDev;
        /// <summary>
        /// Wire buffers for ZXY110 packets, created on first use and filled piece by piece as
        /// packets arrive.
        /// </summary>
        ushort[] ui16XWireValues;
        ushort[] ui16YWireValues;

        public RawDataStore(int _newNumWiresX, int _newNumWiresY)
        {
            numWiresX = _newNumWiresX;
            numWiresY = _newNumWiresY;

            results = new Dictionary<string, TestResult>();

            SampleSet = new List<SampleFrame>();
            xMax = yMax = 0;
            xMin = yMin = 65535;
            xWireAverages = yWireAverages = null;
            UThreshold = 0;
            numFramesGT70pcUpperThresh = numFramesGT50pcUpperThresh = numFramesGT30pcUpperThresh = 0;
            xAvgTally = yAvgTally = 0;
            xStdDev = yStdDev = 0;
            outputLine = new WriteOutFunc(Console.WriteLine);
        }



        public void delegate_ZXY100_DataSampler(object sender, Bratetor.SolriTro.ZXY100RawDataEventArgs e)
        {
                dataSampler(e.zxy100RawData.XWires, e.zxy100RawData.YWires);
        }

        public void delegate_ZXY110_DataSampler(object sender, Bratetor.SolriTro.RawDataPacketEventArgs e)
        {
            // Byte 0 is a packet index; only indices up to 4 are used, and other packets are
            // dropped.
            int wiresThisPacket = e.DataBuffer[0];
            bool usable = false;
            byte[] bha = new byte[64];

            if (wiresThisPacket <= 4)
            {
                usable = true;
                bha = e.DataBuffer;
            }
            else
            {
                usable = false;
                bha = null;
            }

            if (usable)
            {
                if (ui16XWireValues == null)
                {
                    ui16XWireValues = new ushort[numWiresX];
                }
                if (ui16YWireValues == null)
                {
                    ui16YWireValues = new ushort[numWiresY];
                }

                int dataIdx = 0;
                wiresThisPacket = bha[dataIdx++];
                // Each packet carries 31 two-byte samples after the index byte, so packet k fills
                // wires 31k to 31k+30, X wires first and then Y. E.g. with 40 X wires and enough Y
                // wires, packet 1 writes X wires 31 to 39 and Y wires 0 to 21. The loop stops at
                // the total wire count.
                int wiresToRead = ((64 - 2) / 2);

                for (int wire = 0, wireIdx = wire + (wiresThisPacket * wiresToRead);
                    wire < wiresToRead && wireIdx < numWiresX + numWiresY; wire++, wireIdx++)
                {
                    // Samples are little-endian, low byte first, so bytes 10 then 2 give 2*256+10
                    // = 522.
                    byte low = bha[dataIdx++];
                    ushort sample = (ushort)((bha[dataIdx++] * 256) + low);

                    if (wireIdx < numWiresX)
                    {
                        ui16XWireValues[wireIdx] = sample;
                    }
                    else
                    {
                        ui16YWireValues[wireIdx - numWiresX] = sample;
                    }
                }
                // dataSampler runs after every accepted packet, not only once all wires have been
                // filled.
                dataSampler((ushort[])ui16XWireValues.Clone(), (ushort[])ui16YWireValues.Clone());
            }
        }

        public void dataSampler(ushort[] _XWires, ushort[] _YWires)
        {
            bool flg70Y = false, flg50Y = false, flg30Y = false;
            bool flg70X = false, flg50X = false, flg30X = false;

            // The sum arrays take their sizes from the first frame, so later frames must not have
            // more wires per axis.
            if (xWireAverages == null)
            {
                xWireAverages = new int[_XWires.Length];
                yWireAverages = new int[_YWires.Length];
            }

            SampleFrame thisSample = new SampleFrame(_XWires, _YWires);


            for (ushort wire = 0; wire < _XWires.Length; wire++)
            {
                ushort sample = _XWires[wire];
                // Zero samples never set a threshold flag but still count toward the minimum and
                // the mean. With UThreshold 200 the levels are 60, 100 and 140, so a sample of 120
                // sets the 30 and 50 percent flags.
                if (sample != 0)
                {
                    if (sample > (((30 * UThreshold) / 100)))
                    {
                        flg30X = true;
                        if (sample > (((50 * UThreshold) / 100)))
                        {
                            flg50X = true;
                            if (sample > (((70 * UThreshold) / 100)))
                            {
                                flg70X = true;
                            }
                        }
                    }
                }
                if (sample > thisSample.xMax) { thisSample.xMax = sample; }
                if (sample < thisSample.xMin) { thisSample.xMin = sample; }

                thisSample.xAvg += sample;
                xWireAverages[wire] += sample;
            }

            // Mean of this frame's X wires; the tally sums frame means, so the overall mean later
            // weights every frame equally.
            thisSample.xAvg /= _XWires.Length;
            xAvgTally += thisSample.xAvg;

            //=========================

            for (ushort wire = 0; wire < _YWires.Length; wire++)
            {
                ushort sample = _YWires[wire];
                if (sample != 0)
                {
                    if (sample > ((30 * UThreshold) / 100)) 
                    {
                        flg30Y = true;
                        if (sample > ((50 * UThreshold) / 100)) 
                        {
                            flg50Y = true;
                            if (sample > ((70 * UThreshold) / 100)) 
                            {
                                flg70Y = true;
                            }
                        }
                    }
                }
                if (sample > thisSample.yMax) { thisSample.yMax = sample; }
                if (sample < thisSample.yMin) { thisSample.yMin = sample; }

                thisSample.yAvg += sample;
                yWireAverages[wire] += sample;
            }

            thisSample.yAvg /= _YWires.Length;
            yAvgTally += thisSample.yAvg;
           

            thisSample.max = Math.Max(thisSample.xMax, thisSample.yMax);
            thisSample.min = Math.Min(thisSample.xMin, thisSample.yMin);

            xMax = Math.Max(thisSample.xMax, xMax);
            xMin = Math.Min(thisSample.xMin, xMin);
            yMax = Math.Max(thisSample.yMax, yMax);
            yMin = Math.Min(thisSample.yMin, yMin);

            // A frame counts at 30 percent if either axis crossed that level, but at 50 and 70
            // percent only if both axes did. Because the checks are nested, a frame counted at 70
            // was also counted at 50 and 30.
            if ((flg30X | flg30Y)) 
            {
                numFramesGT30pcUpperThresh++;
                if ((flg50X & flg50Y)) 
                {
                    numFramesGT50pcUpperThresh++;
                    if ((flg70X & flg70Y)) 
                    {
                        numFramesGT70pcUpperThresh++;
                    }
                }
            }

            SampleSet.Add(thisSample);

        }


        /// <summary>
        /// Unknown test names report false, and getTestDetails returns an empty string for them.
        /// </summary>
        public bool getTestResult(string _name)
        {
            bool flag = false;
            if (results.Keys.Contains(_name))
            {
                flag = results[_name].passed;
            }

            return flag;
        }

        public string getTestDetails(string _name)
        {
            string thisDet = "";
            if (results.Keys.Contains(_name))
            {
                thisDet = results[_name].debugDetail;
            }

            return thisDet;
        }

        public bool runDataTests()
        {
            // When FileData is set, output for this run is appended to results.txt, closed with a
            // terminator line, and then sent to the console again.
            if (FileData)
            {
                fs = new FileStream("results.txt", FileMode.Append);
                outputLine = new WriteOutFunc(writeToFile);
            }


            bool testResult = runRawDataTests();

            if (FileData)
            {
                outputLine("///:~\n");
                outputLine = new WriteOutFunc(Console.WriteLine);
                fs.Close();
                fs.Dispose();
            }

            return testResult;
        }

        public void setUThreshold(ushort _threshold)
        {
            UThreshold = _threshold;
        }

        private bool runRawDataTests()
        {
            // With no threshold set, the tests do not run and this call records no results.
            if (UThreshold == 0)
            {
                return false;
            }

            NumberOfFramesReceived = SampleSet.Count;
            string tName;
            // Average of frame means per axis. With no frames the float division gives NaN, which
            // fails the comparison, so meanXY is recorded as failed. E.g. X frame means 2, 4 and 6
            // average to 4, which passes the limit of 5 if Y also passes.
            float avg_x = xAvgTally / NumberOfFramesReceived;
            float avg_y = yAvgTally / NumberOfFramesReceived;
            tName = "meanXY";
            bool pass = (avg_x < PASSFAIL_THRESHOLD_MeanWireValueTest && avg_y < PASSFAIL_THRESHOLD_MeanWireValueTest);
            results[tName] = new TestResult(pass, "Means: ", avg_x, avg_y, PASSFAIL_THRESHOLD_MeanWireValueTest);

            

            if(Verbose>0){
        outputLine("numFrames>XXpcUpperThresh:" + numFramesGT70pcUpperThresh.ToString() + " " + numFramesGT50pcUpperThresh.ToString() + " " + numFramesGT30pcUpperThresh.ToString());
            
           outputLine("xTtlAvg:" + avg_x.ToString("F3") + " yTtlAvg:" + avg_y.ToString("F3"));
            }

            //std deviation test.
            if (NumberOfFramesReceived <= 1 || SampleSet[0].xWireValues == null)
            {
                // Reached with fewer than two frames or no wire arrays; meanXY is already stored
                // by then, but the deviation and threshold results are not.
                outputLine("RawDataTest Failure");
                return false; 
            }
            else
            {
                float xSd = 0;
                float ySd = 0;

                // Every wire value of every frame is compared with the overall axis mean and the
                // squares are divided by frames times wires, a population standard deviation. E.g.
                // values 3 and 5 around a mean of 4 give sqrt((1+1)/2) = 1.
                foreach (SampleFrame frame in SampleSet)
                {
                    for (int i = 0; i < numWiresX; i++)
                    {
                        float ax = frame.xWireValues[i] - avg_x;
                        xSd += ax * ax;
                    }
                    for (int i = 0; i < numWiresY; i++)
                    {

                        float ay = frame.yWireValues[i] - avg_y;
                        ySd += ay * ay;
                    }
                }

                xStdDev = (float)Math.Sqrt(xSd / (NumberOfFramesReceived * numWiresX));
                yStdDev = (float)Math.Sqrt(ySd / (NumberOfFramesReceived * numWiresY));
                if(Verbose>0){
                outputLine("xyStdDev " + xStdDev.ToString("F3") + " " + yStdDev.ToString("F3"));
                }
                tName = "stdDevXY";
                pass = (xStdDev < PASSFAIL_THRESHOLD_StdDevWireTest && yStdDev < PASSFAIL_THRESHOLD_StdDevWireTest); 
                results[tName] = new TestResult(pass, "Deviations: ", xStdDev, yStdDev, PASSFAIL_THRESHOLD_StdDevWireTest);
            }
            tName = "70% Threshold";
            // Any frame counted at a level fails that level's test, and the detail text gives the
            // count out of all frames.
            if (numFramesGT70pcUpperThresh > 0)
            {
                results[tName] = new TestResult(false, numFramesGT70pcUpperThresh.ToString() + " of " + NumberOfFramesReceived.ToString() + " frames over " + tName );
            }
            else
            {
                results[tName] = new TestResult(true, "Zero frames with touch over 70% after " + NumberOfFramesReceived.ToString() + " frames");
            }
            
            tName = "50% Threshold";
            if (numFramesGT50pcUpperThresh > 0)
            {
                results[tName] = new TestResult(false, numFramesGT50pcUpperThresh.ToString() + " of " + NumberOfFramesReceived.ToString() + " frames over " + tName);
            }
            else
            {
                results[tName] = new TestResult(true, "Zero frames with touch over 50% after " + NumberOfFramesReceived.ToString() + " frames");
            }
            tName = "30% Threshold";
            if (numFramesGT30pcUpperThresh > 0)
            {
                results[tName] = new TestResult(false, numFramesGT30pcUpperThresh.ToString() + " of " + NumberOfFramesReceived.ToString() + " frames over " + tName);
            }
            else
            {
                results[tName] = new TestResult(true, "Zero frames with touch over 30% after " + NumberOfFramesReceived.ToString() + " frames");
            }

            // True means the tests ran, not that they passed; the verdicts are read by name
            // afterwards.
            return true;
        }

        private void writeToFile(string _s)
        {
            _s += "\n";
            // ASCII encoding gives one byte per character, so the string length equals the byte
            // count written.
            fs.Write(Encoding.ASCII.GetBytes(_s), 0, _s.Length);
        }

        /// <summary>
        /// Records all five named tests as failed, overwriting earlier results. It uses fixed
        /// counts and reports the mean limit as both axis values.
        /// </summary>
        internal void FAIL_ALL()
        {
            string tName;
            tName = "70% Threshold";
            results[tName] = new TestResult(false, 99.ToString() + " of " + NumberOfFramesReceived.ToString() + " frames over " + tName);

            tName = "50% Threshold";
            results[tName] = new TestResult(false, 99.ToString() + " of " + NumberOfFramesReceived.ToString() + " frames over " + tName);

            tName = "30% Threshold";
            results[tName] = new TestResult(false, 99.ToString() + " of " + NumberOfFramesReceived.ToString() + " frames over " + tName);
            tName = "meanXY";
            bool pass = false;
            float avg_x = PASSFAIL_THRESHOLD_MeanWireValueTest; float avg_y = PASSFAIL_THRESHOLD_MeanWireValueTest;
            results[tName] = new TestResult(pass, "Means: ", avg_x, avg_y, PASSFAIL_THRESHOLD_MeanWireValueTest);
            tName = "stdDevXY";
            pass = false;
            results[tName] = new TestResult(pass, "Deviations: ", avg_x, avg_y, PASSFAIL_THRESHOLD_StdDevWireTest);
        }
    }

    /// <summary>
    /// One recorded frame: the wire arrays it was built with, plus the minimum, maximum and mean
    /// per axis that dataSampler fills in.
    /// </summary>
    public class SampleFrame
    {
        public ushort[] xWireValues; 
        public ushort[] yWireValues; 
        public uint xMin;
        public uint xMax;
        public uint yMin;
        public uint yMax;
        public float xAvg;
        public float yAvg;
        public uint min;
        public uint max;

        public SampleFrame(ushort[] _xVals, ushort[] _yVals)
        {
          
            xWireValues = _xVals;
            yWireValues = _yVals;

            // Minimums start at 65535, the largest ushort, and maximums at 0, so the first sample
            // replaces both.
            min = xMin = yMin = 65535;
            max = xMax = yMax = 0;
            xAvg = yAvg = 0;
        }

        public SampleFrame()
        {
            xWireValues = null;
            yWireValues = null; 

            min = xMin = yMin = 65535;
            max = xMax = yMax = 0;
            xAvg = yAvg = 0;

        }
        
    }

    public class TestResult
    {
        public bool passed;
        public string debugDetail;
        public TestResult(bool _p, string _comment)
        {
            passed = _p;
            debugDetail = _comment;
        }

       /// <summary>
       /// The detail reads like "Means: 4.000/5.000 &amp; 3.200/5.000", each value over the limit
       /// to three decimals.
       /// </summary>
       public TestResult(bool _p, string _comment, float _v1, float _v2, float _referenceVal)
        {
            passed = _p;
            debugDetail = _comment+_v1.ToString("F3")+"/"+_referenceVal.ToString("F3")+ " & " 
                               + _v2.ToString("F3") + "/" + _referenceVal.ToString("F3");
        }
    }
}
