/*
 * Decodes system-report packets into static report slots, formats a chosen slot as one line of
 * text, and compares successive samples to detect new equalizations and rising noise counters. The
 * static job field decides which slot handleReportStream fills. The getFirst, baseline and
 * baselineDelta jobs switch job to normalGet once their slots are filled. The callers must assign
 * the static report instances before packets arrive; if a target slot is null, the packet is left
 * unread and job stays the same. updateSamples copies values from lastReport into two-sample
 * buffers, which hasEqualized and noiseDetected then compare; each of those two methods returns
 * false on its first call.
 */
using System;
using System.Linq;
using System.Text;
using System.Timers;

namespace Bratetor.SolriTro
{
    public class ZXY100SysReports
    {
        /// <summary>
        /// Selects which static report slot the next incoming report packet is written to, and how
        /// its values are stored.
        /// </summary>
        public enum jobType
        {
            getFirst = 0,
            normalGet,
            baseline,
            baselineDelta
        }

        private DateTime ts;
        private uint uptime_seconds;
        private UInt16 flash_writes;
        public UInt16[] aNoiseCounters;
        private byte ConfigOption;
        private UInt16 FramesPerSecond;
        public UInt16 NumNoiseRecoveryEvents;
        public UInt16 NumEqualizations;

        public const int NUM_NOISE_ALGOS = 8;
        /// <summary>
        /// Shared by every instance. It starts at getFirst, so the first packet seeds both
        /// firstReport and lastReport.
        /// </summary>
        public static jobType job = jobType.getFirst;
        /// <summary>
        /// The four slots below are read by handleReportStream and SystemResetReportString but
        /// never created here; a slot that is still null is skipped.
        /// </summary>
        public static ZXY100SysReports firstReport;
        public static ZXY100SysReports lastReport;
        public static ZXY100SysReports baselineReport;
        public static ZXY100SysReports baselineDelta;

        public ZXY100SysReports()
        {
            // Gives midnight of the current day until a packet stamps the report with
            // DateTime.Now.
            ts = DateTime.Today;
            InitializeData();
        }

        public void InitializeData()
        {
            uptime_seconds = 0;
            flash_writes = 0;
            // handleReportStream writes the counters by index 0 to 7, so the array must exist
            // before the first packet reaches this report.
            aNoiseCounters = new UInt16[NUM_NOISE_ALGOS];
            ConfigOption = 0;
            FramesPerSecond = 0;
            NumNoiseRecoveryEvents = 0;
            NumEqualizations = 0;
        }

        /// <summary>
        /// Every case reads the same field order: uptime, flash writes, eight noise counters, three
        /// discarded spare shorts, a config byte, then FPS, noise recovery events and
        /// equalizations. The discarded reads keep the fields that follow them in step.
        /// </summary>
        public static void handleReportStream(ProtocolPacketRX e)
        {
            switch (job)
            {
                case jobType.normalGet:
                    if (lastReport != null)
                    {
                        lastReport.ts = DateTime.Now;
                        // Only lastReport is refreshed here, and job stays normalGet for later
                        // packets.
                        lastReport.uptime_seconds = e.GetLong();
                        lastReport.flash_writes = e.GetShort();
                        for (int i = 0; i < NUM_NOISE_ALGOS; i++)
                        {
                            lastReport.aNoiseCounters[i] = e.GetShort();
                        }
                        //spare
                        e.GetShort();
                        e.GetShort();
                        e.GetShort();
                        //config opt
                        lastReport.ConfigOption = e.GetByte();
                        lastReport.FramesPerSecond = e.GetShort();
                        lastReport.NumNoiseRecoveryEvents = e.GetShort();
                        lastReport.NumEqualizations = e.GetShort();
                    }
                    break;
                case jobType.getFirst:
                    if (lastReport != null && firstReport != null)
                    {
                        // The chained assignments store each decoded value in both slots, so first
                        // and last start out identical.
                        firstReport.ts = lastReport.ts = DateTime.Now;
                        firstReport.uptime_seconds = lastReport.uptime_seconds = e.GetLong();
                        firstReport.flash_writes = lastReport.flash_writes = e.GetShort();
                        for (int i = 0; i < NUM_NOISE_ALGOS; i++)
                        {
                            firstReport.aNoiseCounters[i] = lastReport.aNoiseCounters[i] = e.GetShort();
                        }
                        //spare
                        e.GetShort();
                        e.GetShort();
                        e.GetShort();
                        //config opt
                        firstReport.ConfigOption = lastReport.ConfigOption = e.GetByte();
                        firstReport.FramesPerSecond = lastReport.FramesPerSecond = e.GetShort();
                        firstReport.NumNoiseRecoveryEvents = lastReport.NumNoiseRecoveryEvents = e.GetShort();
                        firstReport.NumEqualizations = lastReport.NumEqualizations = e.GetShort();

                        // Only reached when both slots exist, so a missing slot leaves job at
                        // getFirst for the next packet.
                        job = jobType.normalGet; 
                    }
                    break;
                case jobType.baseline:
                    if (baselineReport != null)
                    {
                        baselineReport.ts = DateTime.Now;
                        baselineReport.uptime_seconds = e.GetLong();
                        baselineReport.flash_writes = e.GetShort();
                        for (int i = 0; i < NUM_NOISE_ALGOS; i++)
                        {
                            baselineReport.aNoiseCounters[i] = e.GetShort();
                        }
                        //spare
                        e.GetShort();
                        e.GetShort();
                        e.GetShort();
                        //config opt
                        baselineReport.ConfigOption = e.GetByte();
                        baselineReport.FramesPerSecond = e.GetShort();
                        baselineReport.NumNoiseRecoveryEvents = e.GetShort();
                        baselineReport.NumEqualizations = e.GetShort();

                        job = jobType.normalGet;
                    }
                    break; 
                case jobType.baselineDelta:
                    if (baselineReport != null && baselineDelta != null)
                    {
                        baselineDelta.ts = DateTime.Now;
                        // Stores the growth since the baseline rather than the raw reading.
                        baselineDelta.uptime_seconds = e.GetLong() - baselineReport.uptime_seconds;
                        // The ushort difference is computed as int and cast back: a baseline of 10
                        // and a reading of 13 store 3, while a reading of 5 stores 65531.
                        baselineDelta.flash_writes = (ushort)(e.GetShort() - baselineReport.flash_writes);
                        for (int i = 0; i < NUM_NOISE_ALGOS; i++)
                        {
                            baselineDelta.aNoiseCounters[i] = (ushort)(e.GetShort() - baselineReport.aNoiseCounters[i]);
                        }
                        //spare
                        e.GetShort();
                        e.GetShort();
                        e.GetShort();
                        //config opt
                        baselineDelta.ConfigOption = (byte)(baselineReport.ConfigOption ^ e.GetByte());
                        // FPS is stored as read, not as a difference from the baseline.
                        baselineDelta.FramesPerSecond = e.GetShort();
                        baselineDelta.NumNoiseRecoveryEvents = (ushort)(e.GetShort() - baselineReport.NumNoiseRecoveryEvents);
                        baselineDelta.NumEqualizations = (ushort)(e.GetShort() - baselineReport.NumEqualizations);

                        job = jobType.normalGet;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The parameter shadows the static job, so the caller picks the slot. Delta fields get a
        /// 'd' prefix instead of '#'. The output looks like "&lt;timestamp&gt; FPS: n #NRE: n #EqE:
        /// n #NAE[ c0 ... c7 ]", and the chosen slot must be non-null.
        /// </summary>
        public string SystemResetReportString(jobType job)
        {
            ZXY100SysReports report;
            char sign = '#';

            switch (job)
            {
                case jobType.getFirst:
                    report = firstReport;
                    break;
                case jobType.normalGet:
                    report = lastReport;
                    break;
                case jobType.baseline:
                    report = baselineReport;
                    break;
                case jobType.baselineDelta:
                    sign = 'd';
                    report = baselineDelta;
                    break;
                default:
                    return "SysReport ERROR";
            }
            StringBuilder sb = new StringBuilder(report.ts.ToString("yyyy/MM/dd HH:mm:ss") ?? "");
            sb.Append(" FPS: " + report.FramesPerSecond.ToString());
            sb.Append(" " + sign.ToString() + "NRE: " + report.NumNoiseRecoveryEvents.ToString());
            sb.Append(" " + sign.ToString() + "EqE: " + report.NumEqualizations.ToString());
            sb.Append(" " + sign.ToString() + "NAE[ ");
            for (int i = 0; i < NUM_NOISE_ALGOS; i++)
            {
                sb.Append(report.aNoiseCounters[i].ToString() + " ");
            }
            sb.Append("]");
 
            return sb.ToString();
        }

        /// <summary>
        /// This method will only be called if SPUA config options determine we
        /// want to test for system equalization and noise detection events
        /// </summary>
        static bool isFirstEqSample = true;
        /// <summary>
        /// Only updateSamples changes these two counts; hasEqualized compares them.
        /// </summary>
        static int numEqualizations = 0;
        static int prevNumEqualizations = 0;
        /// <summary>
        /// The order matters: the previous values are saved before the current ones are refreshed,
        /// so B and prevNumEqualizations hold the older sample. If lastReport is null, A and the
        /// count keep their old values.
        /// </summary>
        public static void updateSamples()
        {
            prevNumEqualizations = numEqualizations;
            //swap the two buffers. Client will use these as the NMI algorithm metrics
            noiseDetectSamples_B = (UInt16[])noiseDetectSamples_A.Clone();
            if (lastReport != null)
            {
                numEqualizations = lastReport.NumEqualizations;
                noiseDetectSamples_A = (UInt16[])lastReport.aNoiseCounters.Clone();
            }
        }
        public static bool hasEqualized()
        {
            bool rMsg = false;
            // For example, a previous count of 3 and a current count of 4 report an equalization.
            if (numEqualizations > prevNumEqualizations)
            {
                rMsg = true;
            }
            // The first call seeds the comparison and always returns false.
            if (isFirstEqSample)
            {
                // Seed the counters with the first packet of the session
                // Don't report on first packet.
                isFirstEqSample = false;
                rMsg = false;
            }
            return rMsg;
        }

        /// <summary>
        /// This method will only be called if SPUA config options determine we
        /// want to test for system equalization and noise detection events
        /// </summary>
        static bool isFirstNoiseSample = true;
        /// <summary>
        /// A holds the newest noise-counter sample and B the one before it, as set by
        /// updateSamples.
        /// </summary>
        private static ushort[] noiseDetectSamples_A = new ushort[NUM_NOISE_ALGOS];
        private static ushort[] noiseDetectSamples_B = new ushort[NUM_NOISE_ALGOS];
        public static bool noiseDetected()
        {
            bool rMsg = false;
            for (int i = 0; i < NUM_NOISE_ALGOS; i++)
            {
                // Any counter that rose counts as noise, for example B[2]=5 and A[2]=6. An equal
                // or lower value does not.
                if (noiseDetectSamples_B[i] < noiseDetectSamples_A[i])
                {
                    rMsg = true;
                }
            }
            if (rMsg)
            {
                StringBuilder sb = new StringBuilder("NOISE REPORT: " + DateTime.Now.ToString("mm:ss "));
                for (int i = 0; i < NUM_NOISE_ALGOS; i++)
                {
                    sb.Append(noiseDetectSamples_A[i].ToString("D3"));
                    sb.Append(' ');
                }
            }
            // As in hasEqualized, the first call returns false whatever the counters show.
            if (isFirstNoiseSample)
            {
                // Seed the counters with the first packet of the session
                // Don't report on first packet.
                isFirstNoiseSample = false;
                rMsg = false;
            }
            return rMsg;
        }
    }
}
