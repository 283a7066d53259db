using System;
using System.Linq;
using System.Text;

namespace Bratetor.Comms { 
    public class ZXY100SysReports {
        public enum jobType {
            getFirst,		// get first system report
            normalGet,	// get any time lapse report
            baseline,		// get report stored as baseline
            baselineDelta,	// get difference between this and baseline
        };
        public static jobType job = jobType.getFirst;

        public const Int32 NUM_NOISE_ALGOS = 8;

        public static ZXY100SysReports firstReport; 
        public static ZXY100SysReports lastReport;
        public static ZXY100SysReports baselineReport;
        public static ZXY100SysReports baselineDelta;

        #region Report member variables
        DateTime ts;
        UInt32 uptime_seconds;	// number of seconds since system has been on
        UInt16 flash_writes;		// number of times flash memory has been written
        // system health counters
        public UInt16[] aNoiseCounters = new UInt16[NUM_NOISE_ALGOS];
        Byte ConfigOption;
        UInt16 FramesPerSecond;
        public UInt16 NumNoiseRecoveryEvents;
        public UInt16 NumEqualizations;
        #endregion Report member variables

        /// <summary>
        /// Initialise the firstReport instance for the report samples to be stored using
        /// the handleReportStream() method.
        /// </summary>
        public ZXY100SysReports() {
            ts = DateTime.Today;
            InitializeData();
        }

        /// <summary>
        /// Zero counters.
        /// </summary>
        public void InitializeData() {
            uptime_seconds = 0;
            flash_writes = 0;
            aNoiseCounters = new UInt16[NUM_NOISE_ALGOS];
            ConfigOption = 0;
            FramesPerSecond = 0;
            NumNoiseRecoveryEvents = 0;
            NumEqualizations = 0;
        }

        /// <summary>
        /// Get stream of data, and fill  appropriate vars in ZXY100SysReports
        /// See also SysReport_GetAll(), of which this function is a sub-set.
        /// 
        /// Assumes ordering i.e. report.firstReport refers to the 1st stored, until 
        /// report.job is changed in which case the 1st stored sample is firstReport.
        /// and new samples are stored to lastReport followed by baselineReport
        /// and finally baselineDelta. See also lastReport, baseline and baselinedelta.
        /// </summary><param name="e"></param>
        public static void handleReportStream(ProtocolPacketRX e)
        {
            Int32 n;

            switch (job)
            {
                default:
                    break;
                case jobType.normalGet:
                    if (lastReport != null)
                    {
                        lastReport.ts = DateTime.Now;
                        lastReport.uptime_seconds = e.GetLong();
                        lastReport.flash_writes = e.GetShort();
                        for (n = 0; n < NUM_NOISE_ALGOS; n++)
                        {	// ordering

                            lastReport.aNoiseCounters[n] = e.GetShort();
                        }
                        // discard the spare shorts
                        e.GetShort();
                        e.GetShort();
                        e.GetShort();

                        lastReport.ConfigOption  = e.GetByte();
                        lastReport.FramesPerSecond = e.GetShort();	
                        lastReport.NumNoiseRecoveryEvents = e.GetShort();
                        lastReport.NumEqualizations = e.GetShort();

                        break;
                    }
                    break;
                case jobType.getFirst:
                    if (lastReport != null && firstReport != null)
                    {
                        firstReport.ts = lastReport.ts = DateTime.Now;
                        firstReport.uptime_seconds = lastReport.uptime_seconds = e.GetLong();
                        firstReport.flash_writes = lastReport.flash_writes = e.GetShort();
                        for (n = 0; n < NUM_NOISE_ALGOS; n++)
                        {	// ordering

                            firstReport.aNoiseCounters[n] = lastReport.aNoiseCounters[n] = e.GetShort();
                        }
                        // discard the spare shorts
                        e.GetShort();
                        e.GetShort();
                        e.GetShort();

                        firstReport.ConfigOption = lastReport.ConfigOption = e.GetByte();
                        firstReport.FramesPerSecond = lastReport.FramesPerSecond = e.GetShort();
                        firstReport.NumNoiseRecoveryEvents = lastReport.NumNoiseRecoveryEvents = e.GetShort();
                        firstReport.NumEqualizations = lastReport.NumEqualizations = e.GetShort();

                        job = jobType.normalGet;

                        break;
                    }
                    break;
                case jobType.baseline:
                    if (baselineReport != null)
                    {
                        baselineReport.ts = DateTime.Now;
                        baselineReport.uptime_seconds = e.GetLong();
                        baselineReport.flash_writes = e.GetShort();
                        for (n = 0; n < NUM_NOISE_ALGOS; n++)
                        {	// ordering

                            baselineReport.aNoiseCounters[n] = e.GetShort();
                        }
                        // discard the spare shorts
                        e.GetShort();
                        e.GetShort();
                        e.GetShort();

                        baselineReport.ConfigOption = e.GetByte();
                        baselineReport.FramesPerSecond = e.GetShort();
                        baselineReport.NumNoiseRecoveryEvents = e.GetShort();
                        baselineReport.NumEqualizations = e.GetShort();
                        job = jobType.normalGet;

                        break;
                    }
                    break;
                case jobType.baselineDelta:
                    // get normal report stream but subtract baseline report
                    if (baselineReport != null && baselineDelta != null)
                    {
                        baselineDelta.ts = DateTime.Now;
                        baselineDelta.uptime_seconds = e.GetLong() - baselineReport.uptime_seconds;
                        baselineDelta.flash_writes = (UInt16)(e.GetShort() - baselineReport.flash_writes);

                        for (n = 0; n < NUM_NOISE_ALGOS; n++)
                        {	// ordering
                            baselineDelta.aNoiseCounters[n] = (UInt16)(e.GetShort() - baselineReport.aNoiseCounters[n]);
                        }
                        // discard the spare shorts
                        e.GetShort();
                        e.GetShort();
                        e.GetShort();

                        baselineDelta.ConfigOption = (Byte)(baselineReport.ConfigOption ^ e.GetByte());
                        baselineDelta.FramesPerSecond = e.GetShort();
                        baselineDelta.NumNoiseRecoveryEvents = (UInt16)(e.GetShort() - baselineReport.NumNoiseRecoveryEvents);
                        baselineDelta.NumEqualizations =  (UInt16)(e.GetShort() - baselineReport.NumEqualizations);

                        job = jobType.normalGet;
                    }
                    break;
            }
        }

        /// <summary>
        /// Build formatted system report string for use in Log messages.
        /// </summary>
        /// <param name="job">Which report to use</param>
        /// <returns>a string which is a formatted variation on ZXY100SysReports</returns>
        public string SystemResetReportString(ZXY100SysReports.jobType job)
        {
            ZXY100SysReports theReport;
            Char prefix = '#';
            switch (job)
            {
                case jobType.getFirst:
                    theReport = firstReport;
                    break;
                case jobType.normalGet:
                    theReport = lastReport;
                    break;
                case jobType.baseline:
                    theReport = baselineReport;
                    break;
                case jobType.baselineDelta:
                    prefix = 'd'; // for delta
                    theReport = baselineDelta;
                    break;
                default:
                    return "SysReport ERROR";
            }
            String str = theReport.ts.ToString("yyyy/MM/dd HH:mm:ss");
            StringBuilder sb = new StringBuilder(str);
            sb.Append(" FPS: " + theReport.FramesPerSecond.ToString());
            sb.Append(" " + prefix + "NRE: " + theReport.NumNoiseRecoveryEvents.ToString());
            sb.Append(" " + prefix + "EqE: " + theReport.NumEqualizations.ToString());
            sb.Append(" " + prefix + "NAE[ ");
            for (int n = 0; n < NUM_NOISE_ALGOS; n++) {
                sb.Append(((String)theReport.aNoiseCounters[n].ToString() + " "));
            }
            sb.Append("]");
            return sb.ToString();
        }

        #region Noise Algo counters
        /// <summary>
        /// Track number of equalize events.
        /// </summary>
        private static bool isFirstEqSample = true;
        private static int numEqualizations = 0; // we keep this copy rather than passing in the arg since we want a boolean once every X seconds
        private static int prevNumEqualizations = 0;

        /// <summary>
        /// Track noise events.
        /// </summary>
        private static bool isFirstNoiseSample = true;
        private static UInt16[] noiseDetectSamples_A = new UInt16[NUM_NOISE_ALGOS]; // we keep this copy rather than passing in the arg since we want a boolean once every X seconds
        private static UInt16[] noiseDetectSamples_B = new UInt16[NUM_NOISE_ALGOS]; 

        /// <summary>
        /// Call this method once before testing if equiailize has occurred.
        /// </summary>
        public static void updateSamples()
        {
            prevNumEqualizations = numEqualizations;
            noiseDetectSamples_B = (UInt16[])noiseDetectSamples_A.Clone();
            if (lastReport != null)
            {
                numEqualizations = lastReport.NumEqualizations;
                noiseDetectSamples_A = (UInt16[])lastReport.aNoiseCounters.Clone();
            }
        }

        /// <summary>
        /// Assumes that you have requested the system report by pressing 
        /// Request Reports button then Update Sample in Log Details tab. 
        /// </summary>
        /// <returns>True is controller has Recovered since last time it was called.</returns>
        public static bool hasEqualized()
        {
            bool hasRecovered = false;
            if (numEqualizations > prevNumEqualizations)
            {
                hasRecovered = true;
            }
            if (isFirstEqSample)
            {
                isFirstEqSample = false;
                hasRecovered = false;
            }
            return hasRecovered;
        }

        /// <summary>
        /// Assumes that you have requested the system report by pressing 
        /// Request Reports button then Update Sample in Log Details tab. 
        /// </summary>
        /// <returns>True is controller has Recovered since last time it was called.</returns>
        public static bool noiseDetected() {
            bool areSame = false;
            for (int i = 0; i < ZXY100SysReports.NUM_NOISE_ALGOS; i++) {
                if(noiseDetectSamples_B[i]<noiseDetectSamples_A[i]) areSame = true;
            }
            if (areSame) {
                StringBuilder sb = new StringBuilder("NOISE REPORT: " + DateTime.Now.ToString("mm:ss "));
                for (int i = 0; i < ZXY100SysReports.NUM_NOISE_ALGOS; i++)
                {
                    sb.Append(noiseDetectSamples_A[i].ToString("D3"));
                    sb.Append(' ');
                }
            }
            if (isFirstNoiseSample)
            {
                isFirstNoiseSample = false;
                areSame = false;
            }
            return areSame;
        }
        #endregion Noise Algo counters
    } // class

} // namespace
