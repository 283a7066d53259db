/*
 * Drives one ZXY100 touch controller over a comms port: it sends request packets, parses the
 * replies in ParseProtocolPacket and commsPort_RawPacket, and keeps the decoded reports and flags
 * in fields that the Get methods then poll. The firmware version string is parsed into a
 * BaseFirmwareRelease. That release decides which features are flagged as supported, how many
 * config and status ids the controller exposes, and whether version strings are asked of the
 * controller or built locally from the versions report. Raw wire data arrives in frames of up to
 * 62 bytes; these are reassembled in a shared buffer and raised as an event once a full scan is
 * in. Most raw-data and version work needs a versions report first, because it supplies the wire
 * counts.
 */
using System;
using System.Linq;
using System.Threading;
using System.IO.Ports;
using System.Windows.Forms;
using System.Drawing;

namespace Bratetor.SolriTro
{
    /// <summary>
    /// The request methods and the parsing methods talk only through the fields below. A request's
    /// result is therefore read from a field after the send returns, not from a return value.
    /// </summary>
    public class ZXY100 : TouchController
    {
        /// <summary>
        /// Each report object is replaced with a new one when its reply is parsed. Each Get method
        /// sets its report to null before asking, so a null after the request means no reply was
        /// parsed.
        /// </summary>
        public BasicSettingsReport basicSettingsReport;
        public AdvancedSettingsReport advancedSettingsReport;
        public VersionsReport versionsReport;

        /// <summary>
        /// The smaller of the largest X-wire byte and the largest Y-wire byte from the last raw
        /// report parsed. For example, an X maximum of 90 and a Y maximum of 70 give 70.
        /// </summary>
        public int zxy100_frameMax;

        /// <summary>
        /// Computed from the latest frame number and packet length, not summed across frames. It is
        /// reset to 0 once a full scan has been decoded.
        /// </summary>
        private int RawBytesReceived = 0;
        /// <summary>
        /// Total of X plus Y wires. It is 32 until a versions report sets it, and it decides how
        /// many bytes each raw-data frame carries and which frame is the last.
        /// </summary>
        private int WireCount = 32;

        /// <summary>
        /// Holds one byte per wire, X wires first. Any frame that would write past these 128 bytes
        /// is rejected before copying.
        /// </summary>
        private byte[] zxy100_rawBytes = new byte[128];
        /// <summary>
        /// Set by touch-data and raw-data replies and read by isTouched. It keeps the last reported
        /// state until a new reply changes it.
        /// </summary>
        private bool touched;

        /// <summary>
        /// Reassembly buffer shared by the scanned-data path and the display path. Each frame's
        /// payload is placed at frame number times 62.
        /// </summary>
        private byte[] rawBuffer = new byte[512];

        /// <summary>
        /// Stays UNKNOWN until manageBaseFirmwareRelease runs. manageOptionBits treats UNKNOWN as
        /// the cue to run it.
        /// </summary>
        private BaseFirmwareRelease baseFirmwareRelease = BaseFirmwareRelease.UNKNOWN;

        public ZXY100()
            : base()
        {
            // Every optional feature starts unsupported. manageBaseFirmwareRelease raises
            // individual flags once the firmware version is known.
            BasicSetup_isSupported = false;
            IntegrationTests_isSupported = false;
            DisableFlashWrite_isSupported = false;
            OnBoardCalibration_isSupported = false;
            TouchActiveArea_isSupported = false;

            // The ZXY100SysReports members assigned here are static, so all ZXY100 instances share
            // them. Constructing another instance replaces the first, last, baseline and delta
            // reports for every instance.
            zxy100SysReports = new ZXY100SysReports();
            ZXY100SysReports.firstReport = zxy100SysReports;
            ZXY100SysReports.lastReport = new ZXY100SysReports();
            ZXY100SysReports.baselineReport = new ZXY100SysReports();
            ZXY100SysReports.baselineDelta = new ZXY100SysReports();
        }

        /// <summary>
        /// After this reset, the next manageOptionBits call re-reads the firmware version and
        /// re-derives the feature flags.
        /// </summary>
        public override void clearBaseFirmwareRelease()
        {
            baseFirmwareRelease = BaseFirmwareRelease.UNKNOWN;
        }

        /// <summary>
        /// Determines the base release from the version string IDs. Try and retrieve the app.
        /// firmware version string if we don't have it yet. Start with latest version and
        /// work backwards.
        /// </summary>
        public override void manageBaseFirmwareRelease()
        {
            // Starts from FW_40173, so a version string that cannot be parsed leaves the oldest
            // known release in place.
            clearVersionStringIds();

            baseFirmwareRelease = BaseFirmwareRelease.FW_40173;

            // GetVersionStringId for the application firmware id stores its result in
            // versionStringIds.appFw. It also calls this method again before control returns here.
            if (versionStringIds.appFw == "")
            {
                GetVersionStringId(VersionStringId.APPLICATION_FIRMWARE_VERSION_STRING_ID);
            }

            // These two values gate the parse below: the string must be six characters long with
            // its point at index 3.
            int len = versionStringIds.appFw.Length;
            int decPtIdx = versionStringIds.appFw.IndexOf(".");

            // Only the form NNN.NN is parsed. For "401.89", v1 is 401 and v2 is 89; any other
            // shape leaves FW_40173. UInt16.Parse throws a FormatException if either part is not
            // all digits.
            if (len == 6 && decPtIdx == 3)
            {
                String versionStringEntryMainString = versionStringIds.appFw.Substring(0, 3);
                String versionStringEntrySubString = versionStringIds.appFw.Substring(4, 2);
                ushort v1 = UInt16.Parse(versionStringEntryMainString);
                ushort v2 = UInt16.Parse(versionStringEntrySubString);

                // Every major version from 501 upward counts as FW_501; the minor number then
                // adjusts single features for specific majors. For "501.30", DisableFlashWrite is
                // raised (30 >= 26) and so is OnBoardCalibration (30 >= 17). Option bits are left
                // alone (30 > 27), and TouchActiveArea stays off (30 < 33).
                if (v1 >= 501)
                {
                    baseFirmwareRelease = BaseFirmwareRelease.FW_501;
                    if (v1 == 501)
                    {
                        if (v2 >= 26)
                        {
                            DisableFlashWrite_isSupported = true;
                        }
                        if (v2 >= 17)
                        {
                            OnBoardCalibration_isSupported = true;
                        }
                        if (v2 <= 27)
                        {
                            StatusValue_OptionBits_isSupported = false;
                        }
                        if (v2 >= 33)
                        {
                            TouchActiveArea_isSupported = true;
                        }
                    }
                    // For major 550, on-board calibration needs minor 10 or higher, so "550.09"
                    // leaves it as it was.
                    if (v1 == 550)
                    {
                        if (v2 >= 10)
                        {
                            OnBoardCalibration_isSupported = true;
                        }
                    }
                    // Majors 550 to 557 lose option-bit support. For 556, the check further down
                    // raises it again when the minor is 9 or more, because that check runs after
                    // this one.
                    if (v1 >= 550 && v1 <= 557)
                    {
                        StatusValue_OptionBits_isSupported = false;
                    }
                    // For 554 with minor 1 or higher, this lowers DisableFlashWrite even if an
                    // earlier branch had raised it.
                    if (v1 == 554)
                    {
                        if (v2 >= 1)
                        {
                            DisableFlashWrite_isSupported = false;
                            OnBoardCalibration_isSupported = true;
                        }
                    }
                    // Major 556 always gets on-board calibration. Flash-write disabling needs
                    // minor 5 or more, and option bits need minor 9 or more.
                    if (v1 == 556)
                    {
                        if (v2 >= 5)
                        {
                            DisableFlashWrite_isSupported = true;
                        }
                        OnBoardCalibration_isSupported = true;

                        if (v2 >= 9)
                        {
                            StatusValue_OptionBits_isSupported = true;
                        }
                    }
                }
                else
                {
                    // Below 501, each known major maps to one of the older releases, and later
                    // checks overwrite earlier ones: "401.95" first gets FW_40173, then FW_40189.
                    // A major not listed keeps FW_40173.
                    switch (v1)
                    {
                        case 401:
                            if (v2 >= 73)
                            {
                                baseFirmwareRelease = BaseFirmwareRelease.FW_40173;
                            }
                            if (v2 >= 89)
                            {
                                baseFirmwareRelease = BaseFirmwareRelease.FW_40189;
                            }
                            break;

                        case 402:
                            if (v2 >= 31)
                            {
                                baseFirmwareRelease = BaseFirmwareRelease.FW_40231;
                            }
                            if (v2 >= 43)
                            {
                                baseFirmwareRelease = BaseFirmwareRelease.FW_40243;
                            }
                            break;

                        case 466:
                            baseFirmwareRelease = BaseFirmwareRelease.FW_40189;
                            if (v2 >= 4)
                            {
                                baseFirmwareRelease = BaseFirmwareRelease.FW_40231;
                            }
                            break;

                        case 469:
                            if (v2 >= 10)
                            {
                                baseFirmwareRelease = BaseFirmwareRelease.FW_40243;
                            }
                            break;

                        // For major 474, a minor of 0, 2, 3 or 4 matches neither branch, so it
                        // keeps FW_40173.
                        case 474:
                            if (v2 >= 5)
                            {
                                baseFirmwareRelease = BaseFirmwareRelease.FW_40243;
                            }
                            else if (v2 == 1)
                            {
                                baseFirmwareRelease = BaseFirmwareRelease.FW_40231;
                            }
                            break;
                        case 478:
                            // Major 478 maps to FW_40231 whatever its minor number.
                            baseFirmwareRelease = BaseFirmwareRelease.FW_40231;
                            break;
                        case 482:
                        case 484:
                        case 485:
                        case 486:
                            baseFirmwareRelease = BaseFirmwareRelease.FW_40243;
                            break;
                    }
                }
            }

            // Relies on the enum's numeric order (UNKNOWN 1 up to FW_501 6). Every release after
            // FW_40173 enables integration tests and basic setup; these two flags are only ever
            // raised here.
            if (baseFirmwareRelease > BaseFirmwareRelease.FW_40173)
            {
                IntegrationTests_isSupported = true;
                BasicSetup_isSupported = true;
            }

            // Covers every release before FW_501, so option bits are only read from FW_501
            // controllers.
            if (baseFirmwareRelease < BaseFirmwareRelease.FW_501)
            {
                StatusValue_OptionBits_isSupported = false;
            }

            ElroNia.tsLog(ElroNia.VerbosityLevels.Exhaustive, "baseFirmwareRelease is " + baseFirmwareRelease.ToString());

        }

        /// <summary>
        /// If the release is still UNKNOWN, it is worked out first. Option bits are then read as
        /// status value 0x1d and passed to SetOptionBits. Nothing is set when the release lacks
        /// option-bit support or the status read returns null.
        /// </summary>
        public override void manageOptionBits()
        {
            if (baseFirmwareRelease == BaseFirmwareRelease.UNKNOWN)
            {
                manageBaseFirmwareRelease();
            }

            if (StatusValue_OptionBits_isSupported)
            {
                StatusValue statVal = null;
                // The returned object's Value is the 16-bit word sent with the status reply.
                statVal = GetStatusValue((int)StatusValueIds.STATUS_VALUE_ID__OPTION_BITS);
                if (statVal != null)
                {
                    UInt16 uiOptionBits = statVal.Value;
                    SetOptionBits(uiOptionBits);
                }
            }
        }

        /// <summary>
        /// Returns the number of options sent in the basic config report.
        /// This prevents overreads reading in this report.
        /// </summary>
        /// <returns>Defines the number of options sent in the basic config report.</returns>
        public UInt16 GetNumConfigParamIds()
        {
            // Older releases use a fixed count per release. FW_501 asks the controller through
            // status id 1 and falls back to 47 if no value comes back. UNKNOWN and FW_40173 both
            // give 0.
            UInt16 NUM_PUBLIC_CONFIG_PARAM_IDS = 0;
            switch (baseFirmwareRelease)
            {
                case BaseFirmwareRelease.FW_40173:
                    NUM_PUBLIC_CONFIG_PARAM_IDS = 0;
                    break;

                case BaseFirmwareRelease.FW_40189:
                    NUM_PUBLIC_CONFIG_PARAM_IDS = 25;
                    break;

                case BaseFirmwareRelease.FW_40231:
                    NUM_PUBLIC_CONFIG_PARAM_IDS = 45;
                    break;

                case BaseFirmwareRelease.FW_40243:
                    NUM_PUBLIC_CONFIG_PARAM_IDS = 46;
                    break;

                case BaseFirmwareRelease.FW_501:
                    // Status id 1 is STATUS_VALUE_ID__NUM_PUBLIC_CONFIG_PARAM_IDS.
                    StatusValue stat = GetStatusValue((int)StatusValueIds.STATUS_VALUE_ID__NUM_PUBLIC_CONFIG_PARAM_IDS);
                    if (stat == null)
                    {
                        NUM_PUBLIC_CONFIG_PARAM_IDS = 47;
                    }
                    else
                    {
                        NUM_PUBLIC_CONFIG_PARAM_IDS = stat.Value;
                    }
                    break;

                default:
                    NUM_PUBLIC_CONFIG_PARAM_IDS = 0;
                    break;
            }
            return NUM_PUBLIC_CONFIG_PARAM_IDS;
        }

        /// <summary>
        /// Returns the number of normal status values correctly for the controller.
        /// </summary>
        /// <returns>Defines the number of normal status values.</returns>
        public UInt16 GetNumStatusIds()
        {
            // Only FW_501 controllers report a status count, read from status id 0. Every other
            // release, and a failed read, give 0.
            UInt16 NUM_STATUS_VALUE_IDS = 0;
            if (baseFirmwareRelease == BaseFirmwareRelease.FW_501)
            {
                StatusValue stat = GetStatusValue(0);
                if (stat != null)
                {
                    NUM_STATUS_VALUE_IDS = stat.Value;
                }
            }
            else
            {
                NUM_STATUS_VALUE_IDS = 0;
            }
            return NUM_STATUS_VALUE_IDS;
        }

        #region Message Response Handler ****************************************************************************
        /// <summary>
        /// Each case reads its fields with GetByte, GetShort and the like in the exact order they
        /// sit in the reply, because the packet is consumed in sequence. A packet with a failed
        /// CRC, or an unknown command, returns false. Raw-data packets also return false while no
        /// versions report exists.
        /// </summary>
        protected override bool ParseProtocolPacket(ProtocolPacketRX e)
        {
            bool handled = true;
            UInt16 fps;

            if (!e.CRCPassed)
            {
                handled = false;
            }
            else
            {
                switch (e.Command)
                {
                    case MsgRpt.ECHO:
                        // The single byte of an echo reply is kept in ui8EchoByte.
                        ui8EchoByte = e.GetByte();
                        break;

                    case MsgRpt.GET_CONFIG_PARAM_VALUE:
                        {
                            // The reply is one id byte followed by a 16-bit value. Threshold ids
                            // are also copied into LowerThreshold and UpperThreshold, the same
                            // properties the basic settings report updates.
                            configParam.Id = e.GetByte();
                            configParam.Value = e.GetShort();
                            if (configParam.Id == (byte)ConfigParamIds.CONFIG_PARAM_ID__LOWER_THRESHOLD)
                            {
                                LowerThreshold = configParam.Value;
                            }
                            if (configParam.Id == (byte)ConfigParamIds.CONFIG_PARAM_ID__UPPER_THRESHOLD)
                            {
                                UpperThreshold = configParam.Value;
                            }
                        }
                        break;

                    case MsgRpt.GET_STATUS_VALUE:
                        {
                            // Overwrites the shared statusValue object, so only the most recent
                            // status reply is held.
                            statusValue.Id = e.GetByte();
                            statusValue.Value = e.GetShort();
                        }
                        break;

                    case MsgRpt.GET_VERSION_STRING_ID:
                        {
                            // The echoed id byte is skipped. A fixed 62-byte field is then read
                            // and cut at the first zero byte: bytes 'A', 'B', 0 give "AB", and 62
                            // non-zero bytes give the whole field. GetVersionStringId reads
                            // versionStringId after its send returns.
                            versionStringId = "";

                            e.GetByte(); // actually xmitted Id.
                            char[] thisBuffer = new char[62];
                            for (int k = 0; k < 62; k++)
                            {
                                thisBuffer[k] = (char)e.GetByte();
                            }
                            int j;
                            for (j = 0; j < thisBuffer.Length && thisBuffer[j] != 0x00; j++) ;
                            versionStringId = new string(thisBuffer, 0, j);
                        }
                        break;

                    // System reports are passed straight to the static ZXY100SysReports handler.
                    case MsgRpt.SYSTEM_REPORT:
                        ZXY100SysReports.handleReportStream(e);
                        break;

                    // The sum TOUCH_0 + TOUCH_1 + TOUCH_2 is 0x07. That exact byte is the only
                    // value taken as touched here; any other value clears the flag.
                    case MsgRpt.TOUCH_DATA:
                        {
                            // Determine if a touch is present.
                            if (e.GetByte() == (byte)TouchList.TOUCH_0 + (byte)TouchList.TOUCH_1 + (byte)TouchList.TOUCH_2)
                            {
                                touched = true;
                            }
                            else
                            {
                                touched = false;
                            }
                        }
                        break;

                    case MsgRpt.RAW_DATA:
                    case MsgRpt.SINGLE_RAW_DATA:
                        #region raw report processing
                        // Without a versions report the wire counts are unknown, so the packet is
                        // refused.
                        if (versionsReport == null) // Need to know the size of the report.
                        {
                            return false;
                        }

                        // In RawDataMode the payload, capped at 70 bytes, is copied out and
                        // reassembled by handleRawDataForDisplay instead of the frame logic below.
                        if (rawDataState == RawDataState.RawDataMode)
                        {
                            RawDataPacketEventArgs newRawPacket = new RawDataPacketEventArgs();
                            // Bytes past the message length stay zero. A message longer than 70
                            // bytes is truncated.
                            newRawPacket.DataBuffer = new Byte[70];
                            for (int MessageIdx = 0; MessageIdx < e.MessageDataLength && MessageIdx < newRawPacket.DataBuffer.Length; MessageIdx++)
                            {
                                newRawPacket.DataBuffer[MessageIdx] = e.GetByte();
                            }

                            handleRawDataForDisplay(newRawPacket);
                            return handled;
                        }

                        // Each frame starts with its number and carries up to 62 wire bytes. With
                        // WireCount 70, frame 0 carries 62 bytes and frame 1 carries 70 - 62 = 8.
                        byte bFrameNumber = e.GetByte();
                        int WireCount_Per_Report = 62;
                        if (WireCount < WireCount_Per_Report)
                        {
                            WireCount_Per_Report = WireCount;
                        }
                        if (WireCount - (bFrameNumber * 62) < WireCount_Per_Report)
                        {
                            WireCount_Per_Report = WireCount - (bFrameNumber * 62);
                        }
                        // Rejects any frame whose bytes would end past the 128-byte array. For
                        // example, frame 2 with 62 bytes would end at 186.
                        if ((bFrameNumber * 62) + WireCount_Per_Report > zxy100_rawBytes.Length)
                        {
                            return false;
                        }

                        int i;
                        for (i = 0; i < WireCount_Per_Report; i++)
                        {
                            zxy100_rawBytes[(bFrameNumber * 62) + i] = e.GetByte();
                        }
                        // Only the frame that ends exactly at WireCount carries the trailer. The
                        // trailer is a little-endian 16-bit frame rate, then a touch byte in which
                        // only 0x01 (TOUCH_0) means touched. In the 70-wire example this is frame
                        // 1, since 62 + 8 = 70.
                        if ((bFrameNumber * 62) + i == WireCount)
                        {
                            fps = e.GetByte();
                            fps |= (ushort)(e.GetByte() << 8);
                            FPS = fps;

                            // Determine if a touch is present.
                            if (e.GetByte() == (byte)TouchList.TOUCH_0)
                            {
                                touched = true;
                            }
                            else
                            {
                                touched = false;
                            }
                        }

                        // Recomputed after every frame from whatever the array holds at that
                        // moment. X values are read from index 0 and Y values from index
                        // NumberOfWiresX, bounded by the 128 bytes.
                        int maximumXWire = 0;
                        int maximumYWire = 0;
                        bFrameNumber = (byte)(versionsReport.NumberOfWiresX);
                        for (int j = 0; j < versionsReport.NumberOfWiresX && versionsReport.NumberOfWiresX + j < zxy100_rawBytes.Length; j++)
                        {
                            if (zxy100_rawBytes[j] > maximumXWire) maximumXWire = zxy100_rawBytes[j];
                            if (zxy100_rawBytes[versionsReport.NumberOfWiresX + j] > maximumYWire) maximumYWire = zxy100_rawBytes[versionsReport.NumberOfWiresX + j];
                        }
                        zxy100_frameMax = maximumXWire;
                        if (zxy100_frameMax > maximumYWire) zxy100_frameMax = maximumYWire;
                        #endregion
                        break;

                    case MsgRpt.VERSIONS_REPORT:
                        {
                            // Fields are read in wire order: hardware, firmware and bootloader
                            // floats, the comms type byte, the X and Y wire counts, and one
                            // skipped byte. Then 12 processor-id bytes become 24 uppercase hex
                            // characters.
                            versionsReport = new VersionsReport();
                            versionsReport.Hardware = e.GetFloat();
                            versionsReport.Firmware = e.GetFloat();
                            versionsReport.Bootloader = e.GetFloat();
                            versionsReport.CommsType = (VersionsReport.ControllerCommsType)e.GetByte();
                            versionsReport.NumberOfWiresX = e.GetByte();
                            versionsReport.NumberOfWiresY = e.GetByte();
                            // Updated here so that raw-data frames parsed afterwards are split by
                            // the real wire total rather than the default 32.
                            WireCount = versionsReport.NumberOfWiresX + versionsReport.NumberOfWiresY;
                            e.GetByte(); // IsTouchAvailable
                            versionsReport.UniqueProcessorID = e.GetByte().ToString("X2");
                            versionsReport.UniqueProcessorID += e.GetByte().ToString("X2");
                            versionsReport.UniqueProcessorID += e.GetByte().ToString("X2");
                            versionsReport.UniqueProcessorID += e.GetByte().ToString("X2");
                            versionsReport.UniqueProcessorID += e.GetByte().ToString("X2");
                            versionsReport.UniqueProcessorID += e.GetByte().ToString("X2");
                            versionsReport.UniqueProcessorID += e.GetByte().ToString("X2");
                            versionsReport.UniqueProcessorID += e.GetByte().ToString("X2");
                            versionsReport.UniqueProcessorID += e.GetByte().ToString("X2");
                            versionsReport.UniqueProcessorID += e.GetByte().ToString("X2");
                            versionsReport.UniqueProcessorID += e.GetByte().ToString("X2");
                            versionsReport.UniqueProcessorID += e.GetByte().ToString("X2");
                            UniqueProcessorID = versionsReport.UniqueProcessorID;

                            NumberOfWiresX = versionsReport.NumberOfWiresX;
                            NumberOfWiresY = versionsReport.NumberOfWiresY;

                        }
                        break;

                    case MsgRpt.BASIC_SETTINGS_REPORT:
                        basicSettingsReport = new BasicSettingsReport();

                        // Only a byte equal to 1 enables touch mode. A 0, or any other value,
                        // disables it.
                        if (e.GetByte() == 1)
                        {
                            basicSettingsReport.TouchModeEnabled = true;
                        }
                        else
                        {
                            basicSettingsReport.TouchModeEnabled = false;
                        }

                        basicSettingsReport.GlassThickness = e.GetByte();
                        basicSettingsReport.LowerThreshold = e.GetByte();
                        basicSettingsReport.UpperThreshold = e.GetByte();

                        // The thresholds are also copied into the base-class properties, the same
                        // way a single config-param reply does.
                        LowerThreshold = basicSettingsReport.LowerThreshold;
                        UpperThreshold = basicSettingsReport.UpperThreshold;
                        break;

                    case MsgRpt.ADVANCED_SETTINGS_REPORT:
                        advancedSettingsReport = new AdvancedSettingsReport();

                        // The layout is a serial number, then width and height as shorts, then one
                        // byte per setting in the order below. Convert.ToBoolean maps any non-zero
                        // byte to true.
                        advancedSettingsReport.SerialNumber = e.GetLong();

                        UInt16 width;
                        UInt16 height;

                        width = e.GetShort();
                        height = e.GetShort();

                        advancedSettingsReport.Resolution = new System.Drawing.Size(width, height);

                        advancedSettingsReport.FlexPosition = (FlexPosition)e.GetByte();
                        advancedSettingsReport.AveragingLevel = e.GetByte();
                        advancedSettingsReport.StabilisationFactor = e.GetByte();
                        advancedSettingsReport.MaxTouchTime = e.GetByte();
                        advancedSettingsReport.TransmitionRate = e.GetByte();
                        advancedSettingsReport.PointClickMode = Convert.ToBoolean(e.GetByte());
                        advancedSettingsReport.AutoEqualizationEnabled = Convert.ToBoolean(e.GetByte());
                        advancedSettingsReport.HeartBeatEnabled = Convert.ToBoolean(e.GetByte());
                        advancedSettingsReport.XAxisIsFlipped = Convert.ToBoolean(e.GetByte());
                        advancedSettingsReport.YAxisIsFlipped = Convert.ToBoolean(e.GetByte());
                        advancedSettingsReport.DeltaMode = Convert.ToBoolean(e.GetByte());
                        advancedSettingsReport.DeviceMode = (DeviceMode)e.GetByte();
                        advancedSettingsReport.MinTouchTime = e.GetByte();
                        advancedSettingsReport.FrameAveragingState = Convert.ToBoolean(e.GetByte());
                        advancedSettingsReport.NoiseFilterMask = (byte)e.GetByte();
                        advancedSettingsReport.PressureTrackingState = Convert.ToBoolean(e.GetByte());
                        advancedSettingsReport.PressureTrackingMargin = (byte)e.GetByte();
                        advancedSettingsReport.PressureTrackingHistorySize = (byte)e.GetByte();
                        advancedSettingsReport.FrameAveragingSamples = (byte)e.GetByte();

                        break;

                    case MsgRpt.PEEK:
                        // A peek reply carries one byte, which is widened into ui16PeekResult.
                        ui16PeekResult = e.GetByte();
                        break;

                    default:
                        // Commands not listed here leave the packet unread and report false.
                        handled = false;
                        break;
                }
            }
            return handled;
        }

        /// <summary>
        /// Packets are routed by rawDataState. Silent touch mode forwards them unchanged as an
        /// event, RawDataMode decodes one byte per wire through handleRawDataForDisplay, and
        /// ScannedDataMode decodes two bytes per wire here. Both decoding modes drop packets until
        /// a versions report with non-zero X and Y counts exists.
        /// </summary>
        public override void commsPort_RawPacket(object sender, RawDataPacketEventArgs e)
        {
            switch (rawDataState)
            {
                case RawDataState.SilentTouchDataMode:
                    OnRawDataPacketEvent(e);
                    break;

                case RawDataState.RawDataMode:
                    if (versionsReport == null) // Need to know the size of the report.
                    {
                        return;
                    }

                    if ((versionsReport.NumberOfWiresX == 0) || (versionsReport.NumberOfWiresY == 0))
                    {
                        return;
                    }

                    handleRawDataForDisplay(e);
                    break;

                case RawDataState.ScannedDataMode:
                    if (versionsReport == null) // Need to know the size of the report.
                    {
                        return;
                    }

                    if ((versionsReport.NumberOfWiresX == 0) || (versionsReport.NumberOfWiresY == 0))
                    {
                        return;
                    }

                    // Two bytes per wire, low byte first. With 32 X and 32 Y wires this is 128
                    // bytes, needing 1 + 128 / 62 = 3 frames numbered 0 to 2. The bytes after each
                    // frame's number go to frame number times 62.
                    int TotalNumChars = 2 * (versionsReport.NumberOfWiresX + versionsReport.NumberOfWiresY);

                    if (TotalNumChars > 0)
                    {
                        if (e.DataBuffer == null || e.DataBuffer.Length < 1 || TotalNumChars > rawBuffer.Length)
                        {
                            return;
                        }
                        int FrameNumber = e.DataBuffer[0];
                        if ((FrameNumber * 62) + e.DataBuffer.Length - 1 > rawBuffer.Length)
                        {
                            return;
                        }
                        int ChunksRequired = 1 + ((TotalNumChars) / 62);

                        for (int j = 1; j < e.DataBuffer.Length; j++)
                        {
                            rawBuffer[(j) - 1 + (FrameNumber * 62)] = e.DataBuffer[j];
                        }
                        // Counts as if every earlier frame had already arrived. With 63-byte
                        // packets, frame 1 gives 62 + 63 = 125, still short of 128, and frame 2
                        // gives 124 + 63 = 187, so decoding runs on frame 2.
                        RawBytesReceived = (1 - 1) + ((FrameNumber) * 62) + e.DataBuffer.Length;

                        if (RawBytesReceived >= TotalNumChars)
                        {
                            RawBytesReceived = 0;
                            // New arrays are built for each decoded scan, so a handler may keep
                            // the arrays it receives.
                            ZXY100RawDataEventArgs rawDataPacket = new ZXY100RawDataEventArgs();
                            UInt16[] XWires = new UInt16[versionsReport.NumberOfWiresX];
                            UInt16[] YWires = new UInt16[versionsReport.NumberOfWiresY];

                            UInt16 rawData;
                            int i = 0;
                            // X wires occupy the first 2 × NumberOfWiresX bytes and Y wires
                            // follow. For example, bytes 0x34, 0x12 decode to 0x1234.
                            for (i = 0; i < versionsReport.NumberOfWiresX; i++)
                            {
                                rawData = (UInt16)rawBuffer[i * 2];
                                rawData = (UInt16)(rawData | ((UInt16)rawBuffer[(i * 2) + 1] << 8));
                                XWires[i] = rawData;
                            }
                            for (i = 0; i < versionsReport.NumberOfWiresY; i++)
                            {
                                rawData = (UInt16)rawBuffer[(versionsReport.NumberOfWiresX * 2) + (i * 2)];
                                rawData = (UInt16)(rawData | ((UInt16)(rawBuffer[((versionsReport.NumberOfWiresX) * 2) + (i * 2) + 1]) << 8));
                                YWires[i] = rawData;
                            }

                            rawDataPacket.zxy100RawData.XWires = XWires;
                            rawDataPacket.zxy100RawData.YWires = YWires;

                            // The event is raised only when the packet that completed the count is
                            // frame ChunksRequired - 1.
                            if (FrameNumber == ChunksRequired - 1) // synchronise on last packet recevied
                            {
                                OnZXY100RawDataEvent(rawDataPacket);
                            }
                        }
                    }
                    break;
            }
        }
        #endregion

        #region Command_Responder *************************************************
        /// <summary>
        /// A cached value wins: any result other than "UNKNOWN" from GetExistingVersionStringId is
        /// returned at once. Otherwise the source depends on the port mode: the bootloader in BL
        /// mode, and in APP mode either the controller itself or a string built from the versions
        /// report.
        /// </summary>
        public override string GetVersionStringId(VersionStringId Id)
        {
            String s = "UNKNOWN";
            versionStringId = "UNKNOWN"; // Cleared first.
            s = GetExistingVersionStringId(Id);
            if (s != "UNKNOWN")
            {
                return s;
            }

            // In BL mode only the bootloader id is looked up. A float of 0 means it is not yet
            // known, so GET_BL_VERSIONS is sent and the float is read again if the response code
            // is BL_VERSIONS. Every other id returns "UNKNOWN".
            if (commsPort.commsPortMode == CommsPort.CommsPortMode.BL)
            {
                if (Id == VersionStringId.BOOTLOADER_FIRMWARE_VERSION_STRING_ID)
                {
                    s = commsPort.GetBootloaderVersionFloat().ToString();
                    // A float of 0 formats as "0", which is the value this test looks for.
                    if (s == "0")
                    {
                        byte[] Buffer = new byte[1];
                        Buffer[0] = (byte)BootloaderProtocol.Command.GET_BL_VERSIONS;
                        commsPort.SendBootloaderPacket_NoRetry_LongWait(Buffer);
                        if (commsPort.GetBootloaderResponseCode() == BootloaderProtocol.Response.BL_VERSIONS)
                        {
                            s = commsPort.GetBootloaderVersionFloat().ToString();
                        }
                    }
                    versionStringIds.blFw = s;
                }
            }
            else if (commsPort.commsPortMode == CommsPort.CommsPortMode.APP)
            {
                // Releases FW_40231, FW_40243 and FW_501 answer GET_VERSION_STRING_ID directly,
                // and the customization id is always asked of the controller. Other releases,
                // including UNKNOWN, get strings built from the versions report.
                bool retrievedFromController = false;
                switch (baseFirmwareRelease)
                {
                    case BaseFirmwareRelease.FW_40231:
                    case BaseFirmwareRelease.FW_40243:
                    case BaseFirmwareRelease.FW_501:
                        retrievedFromController = true;
                        break;
                    default:
                        retrievedFromController = false;
                        break;
                }

                if (Id == VersionStringId.APPLICATION_FIRMWARE_CUSTOMIZATION_VERSION_STRING_ID)
                {
                    retrievedFromController = true;
                }

                if (retrievedFromController)
                {
                    ProtocolPacketTX newPacket = new ProtocolPacketTX(MsgCode.GET_VERSION_STRING_ID);
                    newPacket.AddByte((byte)Id);
                    newPacket.FinalizePacket();
                    // ParseProtocolPacket puts the reply into versionStringId, which is read right
                    // after the send returns true. A failed send leaves "UNKNOWN".
                    if (commsPort.SendApplicationPacket(newPacket))
                    {
                        s = versionStringId;
                    }
                }
                else
                {
                    // A missing versions report is fetched once. If that fetch fails too, the
                    // result stays "UNKNOWN".
                    if (versionsReport == null)
                    {
                        GetVersionsReport();
                    }

                    if (versionsReport != null)
                    {
                        switch (Id)
                        {
                            case VersionStringId.BOOTLOADER_FIRMWARE_VERSION_STRING_ID:
                                // A NaN bootloader float leaves "UNKNOWN". Otherwise the value is
                                // given two decimals, so 1.5 becomes "1.50".
                                if (!float.IsNaN(versionsReport.Bootloader))
                                {
                                    s = versionsReport.Bootloader.ToString("0.00");
                                    s = s.Replace(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".");
                                }
                                break;

                            case VersionStringId.APPLICATION_FIRMWARE_VERSION_STRING_ID:
                                // This fixed format is what manageBaseFirmwareRelease parses:
                                // 401.89 becomes "401.89" and 51.5 becomes "051.50". The culture's
                                // decimal separator is replaced by ".", so a comma locale still
                                // gives "401.89".
                                s = versionsReport.Firmware.ToString("000.00");
                                s = s.Replace(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".");
                                break;

                            case VersionStringId.HARDWARE_VERSION_STRING_ID:
                                // Built as "ZXY", the hardware value, a port suffix, "-OFF-", the
                                // total wire count and "-A". Hardware 2 on a USB port where
                                // isElvezaHidEtsDevice() is false, with 32 X and 32 Y wires, gives
                                // "ZXY2-U-OFF-64-A".
                                string hwString = "ZXY" + versionsReport.Hardware.ToString();
                                switch (commsPort.commsPortType)
                                {
                                    case CommsPort.CommsPortType.USB:
                                        if (commsPort.isElvezaHidEtsDevice())
                                        {
                                            hwString += "-S";
                                        }
                                        else
                                        {
                                            hwString += "-U";
                                        }
                                        break;

                                    case CommsPort.CommsPortType.SERIAL:
                                        hwString += "-S";
                                        break;

                                    default:
                                        hwString += "-X";   //IE: Unknown
                                        break;
                                }
                                hwString += "-OFF-";
                                int numWires = (int)versionsReport.NumberOfWiresX + (int)versionsReport.NumberOfWiresY;
                                hwString += numWires.ToString() + "-A";     //A for alphanumeric.

                                s = hwString;
                                break;

                            case VersionStringId.APPLICATION_FIRMWARE_CUSTOMIZATION_VERSION_STRING_ID:
                                s = "1";
                                break;
                        }
                    }
                }

                // The result, even "UNKNOWN", is stored in the matching versionStringIds field.
                // The application firmware id also re-runs manageBaseFirmwareRelease on the new
                // string. An id with no case here throws a plain Exception.
                switch (Id)
                {
                    case VersionStringId.APPLICATION_FIRMWARE_VERSION_STRING_ID:
                        versionStringIds.appFw = s;
                        manageBaseFirmwareRelease();
                        break;

                    case VersionStringId.BOOTLOADER_FIRMWARE_VERSION_STRING_ID:
                        versionStringIds.blFw = s;
                        break;

                    case VersionStringId.HARDWARE_VERSION_STRING_ID:
                        versionStringIds.hw = s;
                        break;

                    case VersionStringId.APPLICATION_FIRMWARE_CUSTOMIZATION_VERSION_STRING_ID:
                        versionStringIds.appFwCustomization = s;
                        break;

                    case VersionStringId.PROCESSOR_TYPE:
                        versionStringIds.processorType = s;
                        break;

                    case VersionStringId.PROCESSOR_SN:
                        versionStringIds.processorSn = s;
                        break;

                    default:
                        throw new Exception();
                }
            }
            return s;
        }

        /// <summary>
        /// Sends a touch request without retry, then returns the flag as last set by a touch-data
        /// or raw-data reply. If the reply is lost, the previous state is returned.
        /// </summary>
        public override bool isTouched()
        {
            GetSingleTouchReport_NoRetry();
            return this.touched;
        }

        #region Device Function (Get) *********************************************
        /// <summary>
        /// The result of the send is not checked.
        /// </summary>
        public void GetSingleTouchReport_NoRetry()
        {
            ProtocolPacketTX newPacket =
                new ProtocolPacketTX(MsgCode.GET_SINGLE_TOUCH_DATA);
            newPacket.FinalizePacket();
            commsPort.SendApplicationPacket_NoRetry(newPacket);
        }

        /// <summary>
        /// Like the touch request, this sends once and ignores the send result.
        /// </summary>
        public void GetSingleRawReport_NoRetry()
        {
            ProtocolPacketTX newPacket =
                new ProtocolPacketTX(MsgCode.GET_SINGLE_RAW_DATA);
            newPacket.FinalizePacket();
            commsPort.SendApplicationPacket_NoRetry(newPacket);
        }

        /// <summary>
        /// The report is cleared first so that success shows as it becoming non-null. There are up
        /// to three sends, each counted only while no report has been parsed, and commsOK is set
        /// false if none arrives.
        /// </summary>
        public void GetVersionsReport()
        {
            ElroNia.tsLog(ElroNia.VerbosityLevels.Exhaustive, "START: GetVersionsReport");
            // We need to make sure that we have the versionsReport otherwise the controller won't know the resolution
            versionsReport = null;
            ProtocolPacketTX newPacket = new ProtocolPacketTX(MsgCode.GET_VERSIONS_REPORT);
            newPacket.FinalizePacket();
            int tries = 0;
            while ((versionsReport == null) && (tries < 3))
            {
                ElroNia.tsLog(ElroNia.VerbosityLevels.Exhaustive, "GVR, SAP ...(" + (tries + 1).ToString() + "/3)");
                commsPort.SendApplicationPacket(newPacket);
                if (versionsReport == null)
                {
                    tries++;
                }
            }
            if (versionsReport == null)
            {
                commsOK = false;
                ElroNia.tsLog(ElroNia.VerbosityLevels.Progress, "WARNING: commsOK=false");
            }

            ElroNia.tsLog(ElroNia.VerbosityLevels.Exhaustive, "END: GetVersionsReport");
        }

        /// <summary>
        /// Allows up to four sends, with tries running from 0 to 3. After a successful send, serial
        /// and HID ETS ports get 100 ms for the reply to be parsed. A still-missing report, or a
        /// failed send, adds a 932 ms pause before the next try. commsOK is cleared if no report
        /// ever arrives.
        /// </summary>
        public void GetBasicSettingsReport()
        {
            this.basicSettingsReport = null;
            ProtocolPacketTX newPacket = new ProtocolPacketTX(MsgCode.GET_BASIC_SETTINGS);
            newPacket.FinalizePacket();

            int tries = 0;
            while ((this.basicSettingsReport == null) && (tries <= 3))
            {
                if (commsPort.SendApplicationPacket(newPacket))
                {
                    tries++;

                    if ((commsPort.commsPortType == CommsPort.CommsPortType.SERIAL) || commsPort.isElvezaHidEtsDevice())
                    {
                        Thread.Sleep(100);
                    }

                    if (this.basicSettingsReport == null)
                    {
                        ElroNia.tsLog(ElroNia.VerbosityLevels.Progress, "WARNING: 1 Failed to GetBasicSettingsReport, sleep ...");
                        Thread.Sleep(932);
                    }
                }
                else
                {
                    tries++;
                    ElroNia.tsLog(ElroNia.VerbosityLevels.Progress, "WARNING: 2 Failed to GetBasicSettingsReport, sleep ...");
                    Thread.Sleep(932);
                }
            }
            if (this.basicSettingsReport == null)
            {
                this.commsOK = false;
            }
        }

        /// <summary>
        /// Follows the same four-try pattern, pauses and commsOK handling as
        /// GetBasicSettingsReport, for the advanced settings report.
        /// </summary>
        public void GetAdvancedSettingsReport()
        {
            this.advancedSettingsReport = null;
            ProtocolPacketTX newPacket = new ProtocolPacketTX(MsgCode.GET_ADVANCED_SETTINGS);
            newPacket.FinalizePacket();
            int tries = 0;
            while ((advancedSettingsReport == null) && (tries <= 3))
            {
                if (commsPort.SendApplicationPacket(newPacket))
                {
                    tries++;
                    if ((commsPort.commsPortType == CommsPort.CommsPortType.SERIAL) || commsPort.isElvezaHidEtsDevice())
                    {
                        Thread.Sleep(100);
                    }

                    if (this.advancedSettingsReport == null)
                    {
                        ElroNia.tsLog(ElroNia.VerbosityLevels.Progress, "WARNING: 1 Failed to GetAdvancedSettingsReport, sleep ...");
                        Thread.Sleep(932);
                    }
                }
                else
                {
                    tries++;
                    ElroNia.tsLog(ElroNia.VerbosityLevels.Progress, "WARNING: 2 Failed to GetAdvancedSettingsReport, sleep ...");
                    Thread.Sleep(932);
                }
            }
            if (this.advancedSettingsReport == null)
            {
                this.commsOK = false;
            }
        }
        #endregion Device Function (Get)

        #region Device function command (Set) **************************************
        /// <summary>
        /// Each setter sends one packet and returns the port's send result. Nothing here reads the
        /// setting back afterwards.
        /// </summary>
        public override bool SetDeviceMode(DeviceMode newMode)
        {
            ProtocolPacketTX newPacket = new ProtocolPacketTX(MsgCode.SET_DEVICE_MODE);
            newPacket.AddByte((byte)newMode);
            newPacket.FinalizePacket();
            return commsPort.SendApplicationPacket(newPacket);
        }

        /// <summary>
        /// Sent with SET_COARSE_SENSITIVITY. The same byte is reported back as GlassThickness in
        /// the basic settings report.
        /// </summary>
        public bool SetGlassThickness(byte newValue)
        {
            ProtocolPacketTX newPacket = new ProtocolPacketTX(MsgCode.SET_COARSE_SENSITIVITY);
            newPacket.AddByte(newValue);
            newPacket.FinalizePacket();
            return commsPort.SendApplicationPacket(newPacket);
        }

        /// <summary>
        /// Lower is sent before Upper, matching their order in the basic settings report.
        /// </summary>
        public bool SetTouchThresholds(byte Lower, byte Upper)
        {
            ProtocolPacketTX newPacket = new ProtocolPacketTX(MsgCode.SET_THRESHOLD);
            newPacket.AddByte(Lower);
            newPacket.AddByte(Upper);
            newPacket.FinalizePacket();
            return commsPort.SendApplicationPacket(newPacket);
        }
        public bool SetFlexPosition(FlexPosition newValue)
        {
            ProtocolPacketTX newPacket = new ProtocolPacketTX(MsgCode.SET_FLEXI_TAIL_POSITION);
            newPacket.AddByte((byte)newValue);
            newPacket.FinalizePacket();
            return commsPort.SendApplicationPacket(newPacket);
        }

        /// <summary>
        /// Each flag goes out as one byte: 1 for true, 0 for false.
        /// </summary>
        public bool SetAxisFlips(bool XFlipped, bool YFlipped)
        {
            ProtocolPacketTX newPacket = new ProtocolPacketTX(MsgCode.SET_AXIS_FLIPS);
            newPacket.AddByte(Convert.ToByte(XFlipped));
            newPacket.AddByte(Convert.ToByte(YFlipped));
            newPacket.FinalizePacket();
            return commsPort.SendApplicationPacket(newPacket);
        }

        public override bool SetPointClickMode(bool newMode)
        {
            ProtocolPacketTX newPacket = new ProtocolPacketTX(MsgCode.SET_POINT_CLICK_MODE);
            newPacket.AddByte(Convert.ToByte(newMode));
            newPacket.FinalizePacket();
            return commsPort.SendApplicationPacket(newPacket);
        }
        #endregion Device function command (Set)

        #endregion Command_Responder *************************************************


        /// <summary>
        /// Unlike the scanned path, this uses one byte per wire, followed by a trailer: a
        /// little-endian 16-bit frame rate and a touch byte. With 32 X and 32 Y wires, the 64 bytes
        /// need 1 + 64 / 62 = 2 frames. The rate then sits at buffer bytes 64 and 65 and the touch
        /// byte at 66.
        /// </summary>
        private void handleRawDataForDisplay(RawDataPacketEventArgs e)
        {
            int TotalNumChars;
            TotalNumChars = versionsReport.NumberOfWiresX + versionsReport.NumberOfWiresY;

            if (TotalNumChars > 0)
            {
                // TotalNumChars + 3 leaves room for the three trailer bytes. A frame whose bytes
                // would run past the 512-byte buffer is dropped.
                if (e.DataBuffer == null || e.DataBuffer.Length < 1 || TotalNumChars + 3 > rawBuffer.Length)
                {
                    return;
                }
                int FrameNumber = e.DataBuffer[0];
                if ((FrameNumber * 62) + e.DataBuffer.Length - 1 > rawBuffer.Length)
                {
                    return;
                }
                int ChunksRequired = 1 + ((TotalNumChars) / 62);

                int len = 0;
                for (int j = 1; j < e.DataBuffer.Length; j++)
                {
                    len = FrameNumber * 62 + j - 1;
                    rawBuffer[len] = e.DataBuffer[j];
                }
                RawBytesReceived = (1 - 1) + ((FrameNumber) * 62) + e.DataBuffer.Length;

                // With 63-byte packets, frame 0 counts 63 (short of 64) and frame 1 counts 62 + 63
                // = 125, which completes the scan.
                if (RawBytesReceived >= TotalNumChars)
                {
                    RawBytesReceived = 0;
                    ZXY100RawDataEventArgs rawDataPacket = new ZXY100RawDataEventArgs();
                    UInt16[] XWires = new UInt16[versionsReport.NumberOfWiresX];
                    UInt16[] YWires = new UInt16[versionsReport.NumberOfWiresY];

                    ushort rawData;
                    for (int j = 0; j < versionsReport.NumberOfWiresX; j++)
                    {
                        XWires[j] = (UInt16)rawBuffer[j];
                    }
                    for (int j = 0; j < versionsReport.NumberOfWiresY; j++)
                    {
                        YWires[j] = (UInt16)rawBuffer[versionsReport.NumberOfWiresX + j];
                    }

                    rawDataPacket.zxy100RawData.XWires = XWires;
                    rawDataPacket.zxy100RawData.YWires = YWires;
                    // Only the last expected frame reads the trailer at index X + Y, updates FPS
                    // and touched, and raises the event. touched is true only for 0x01 (TOUCH_0).
                    if (FrameNumber == ChunksRequired - 1) // synchronise on last packet recevied
                    {
                        int index = versionsReport.NumberOfWiresX + versionsReport.NumberOfWiresY;
                        rawData = (UInt16)rawBuffer[index++];
                        rawData = (UInt16)(rawData | ((UInt16)rawBuffer[index++] << 8));
                        rawDataPacket.zxy100RawData.FPS = rawData;

                        FPS = rawDataPacket.zxy100RawData.FPS;

                        // Determine if a touch is present.
                        if (rawBuffer[index++] == (byte)TouchList.TOUCH_0)
                        {
                            touched = true;
                        }
                        else
                        {
                            touched = false;
                        }

                        rawDataPacket.zxy100RawData.Touch0IsTouched = touched;

                        OnZXY100RawDataEvent(rawDataPacket);
                    }
                }
            }
        }

        // sys reports

        /// <summary>
        /// Wrapper for the ZXY100SystemReports class.  Detects if system reports are suspected and in what quantities.
        /// </summary>
        /// <returns>True if a match is detected for a symptom.</returns>
        public bool noiseDetected()
        {
            // Delegates to the static ZXY100SysReports, so the answer covers the reports that all
            // instances share.
            return ZXY100SysReports.noiseDetected();
        }

        public bool hasEqualized()
        {
            return ZXY100SysReports.hasEqualized();
        }

        /// <summary>
        /// USB ports use the retrying send and serial ports a single try; other port types send
        /// nothing. Samples are updated only after a successful send.
        /// </summary>
        public void UpdateSystemReport()
        {
            bool success = false;

            switch (commsPort.commsPortType)
            {
                case CommsPort.CommsPortType.USB:
                    success = GetSystemReport();
                    break;
                case CommsPort.CommsPortType.SERIAL:
                    success = GetSystemReport_NoRetry();
                    break;
                default:
                    success = false;
                    break;
            }
            if (success)
            {
                ZXY100SysReports.updateSamples();
            }
        }

        public bool GetSystemReport_NoRetry()
        {
            ProtocolPacketTX newPacket = new ProtocolPacketTX(MsgCode.GET_SYSTEM_REPORT);
            newPacket.FinalizePacket();

            // Returns the port's send result without retrying.
            return commsPort.SendApplicationPacket_NoRetry(newPacket);
        }
        public bool GetSystemReport()
        {
            ProtocolPacketTX newPacket = new ProtocolPacketTX(MsgCode.GET_SYSTEM_REPORT);
            newPacket.FinalizePacket();

            return commsPort.SendApplicationPacket(newPacket);
        }

        /// <summary>
        /// The local last and baseline reports are reset before the reset command is sent. The
        /// local reset happens even if the send fails.
        /// </summary>
        public bool ClearSystemReport()
        {
            ZXY100SysReports.lastReport.InitializeData();
            ZXY100SysReports.baselineReport.InitializeData();
            ProtocolPacketTX newPacket = new ProtocolPacketTX(MsgCode.RESET_SYSTEM_REPORT);
            newPacket.FinalizePacket();
            return commsPort.SendApplicationPacket(newPacket);
        }

        /// <summary>
        /// The static job is set before the request is sent and stays set after this call, for all
        /// instances. GetSystemResetReportDelta does the same with the delta job.
        /// </summary>
        public bool BaseLineSystemResetReport()
        {
            ZXY100SysReports.job = ZXY100SysReports.jobType.baseline;

            return this.GetSystemReport();
        }
        public bool GetSystemResetReportDelta()
        {
            ZXY100SysReports.job = ZXY100SysReports.jobType.baselineDelta;
            return this.GetSystemReport();
        }


        #region Device Function Reports / interation classes ******************************
        /// <summary>
        /// Holds a parsed basic settings reply; a new instance is made for each reply.
        /// </summary>
        public class BasicSettingsReport
        {
            public bool TouchModeEnabled;
            public byte GlassThickness { get; set; }
            public byte LowerThreshold { get; set; }
            public byte UpperThreshold { get; set; }

            /// <summary>
            /// Lists glass thickness, upper and lower thresholds, one per line, after a leading
            /// newline.
            /// </summary>
            public override string ToString()
            {
                return Environment.NewLine + "ZXY100 Basic Settings:" +
                    Environment.NewLine + "Glass Thickness: " + GlassThickness.ToString() +
                    Environment.NewLine + "Upper Threshold: " + UpperThreshold.ToString() +
                    Environment.NewLine + "Lower Threshold: " + LowerThreshold.ToString();
            }
        }

        /// <summary>
        /// Filled by ParseProtocolPacket from an advanced settings reply. Resolution is built from
        /// the width and height shorts.
        /// </summary>
        public class AdvancedSettingsReport
        {
            public uint SerialNumber;
            public DeviceMode DeviceMode;

            public Size Resolution { get; set; }
            public FlexPosition FlexPosition { get; set; }
            public bool XAxisIsFlipped { get; set; }
            public bool YAxisIsFlipped { get; set; }
            public bool SwapXY { get; set; }
            public byte AveragingLevel { get; set; }
            public byte StabilisationFactor { get; set; }
            public bool AutoEqualizationEnabled { get; set; }
            public byte MinTouchTime { get; set; }
            public byte MaxTouchTime { get; set; }
            public bool HeartBeatEnabled { get; set; }
            public byte TransmitionRate { get; set; }
            public bool DeltaMode { get; set; }
            public bool PointClickMode { get; set; }


            public bool FrameAveragingState { get; set; }
            public byte NoiseFilterMask { get; set; }
            public bool PressureTrackingState { get; set; }
            public byte PressureTrackingMargin { get; set; }
            public byte PressureTrackingHistorySize { get; set; }
            public byte FrameAveragingSamples { get; set; }

            /// <summary>
            /// Builds one line per setting after a leading newline. Resolution prints as width then
            /// height, for example "Resolution: 800, 600".
            /// </summary>
            public override string ToString()
            {
                string sReturn = Environment.NewLine + "ZXY100 Advanced Settings:";
                sReturn = sReturn + Environment.NewLine + "SerialNumber: " + SerialNumber.ToString();
                sReturn = sReturn + Environment.NewLine + "Flexitail position: " + this.FlexPosition.ToString();
                sReturn = sReturn + Environment.NewLine + "X Axis flipped: " + this.XAxisIsFlipped.ToString();
                sReturn = sReturn + Environment.NewLine + "Y Axis flipped: " + this.YAxisIsFlipped.ToString();
                sReturn = sReturn + Environment.NewLine + "Swap XY: " + this.SwapXY.ToString();
                sReturn = sReturn + Environment.NewLine + "Delta Mode: " + this.DeltaMode.ToString();
                sReturn = sReturn + Environment.NewLine + "Device Mode: " + this.DeviceMode.ToString();
                sReturn = sReturn + Environment.NewLine + "Point & Click Mode: " + this.PointClickMode.ToString();
                sReturn = sReturn + Environment.NewLine + "AutoEqualizationEnabled: " + this.AutoEqualizationEnabled.ToString();
                sReturn = sReturn + Environment.NewLine + "Stabilisation: " + this.StabilisationFactor.ToString();
                sReturn = sReturn + Environment.NewLine + "MinTouchTime: " + this.MinTouchTime.ToString();
                sReturn = sReturn + Environment.NewLine + "MaxTouchTime: " + this.MaxTouchTime.ToString();
                sReturn = sReturn + Environment.NewLine + "Averaging Level: " + this.AveragingLevel.ToString();

                sReturn = sReturn + Environment.NewLine + "FrameAveragingSamples: " + FrameAveragingSamples.ToString();
                sReturn = sReturn + Environment.NewLine + "FrameAveragingState: " + FrameAveragingState.ToString();
                sReturn = sReturn + Environment.NewLine + "NoiseFilterMask: " + NoiseFilterMask.ToString();
                sReturn = sReturn + Environment.NewLine + "Resolution: " + this.Resolution.Width.ToString() + ", " + this.Resolution.Height.ToString();
                return sReturn;
            }
        }

        /// <summary>
        /// Decoded from a versions reply. The wire counts size the raw-data decoding, and the
        /// hardware and firmware floats feed the locally built version strings.
        /// </summary>
        public class VersionsReport
        {
            /// <summary>
            /// Values 1 and 2 match the comms type byte. Any other byte casts to an unnamed value.
            /// </summary>
            public enum ControllerCommsType
            {
                SERIAL = 1,
                USB = 2,
            }

            public float Hardware { get; set; }
            public float Firmware { get; set; }
            public float Bootloader { get; set; }
            public ControllerCommsType CommsType { get; set; }
            public byte NumberOfWiresX { get; set; }
            public byte NumberOfWiresY { get; set; }
            public string UniqueProcessorID { get; set; }
        }
        #endregion Device Function Reports / interation classes

        #region ZXY100_SETTINGS / Enumerations *********************************************

        /// <summary>
        /// manageBaseFirmwareRelease compares these with &gt; and &lt;, so a new release must be
        /// numbered in release order.
        /// </summary>
        public enum BaseFirmwareRelease
        {
            UNKNOWN = 1,
            FW_40173 = 2,
            FW_40189 = 3,
            FW_40231 = 4,
            FW_40243 = 5,
            FW_501 = 6
        }

        protected struct CalMessageStructure
        {
            public const byte SIZE_CAL_OFFSET_DATA = 1;
            public const byte SIZE_SINGLE_CAL_DATA_BLOCK = 32;
            public const UInt16 SIZE_DATA_BLOCK = 1024;
            public const byte MAX_CAL_DATA_OFFSET_VALUE = 32;
        }

        /// <summary>
        /// Ids travel as one byte in config-param replies. NUMBER_OF_CONFIG_PARAM_IDS follows 0x4d
        /// and so equals 0x4e, while NULL (0xFF) lies outside that range.
        /// </summary>
        public enum ConfigParamIds
        {
            CONFIG_PARAM_ID__DEVICE_MODE = 0x0,
            CONFIG_PARAM_ID__GLASS_THICKNESS = 0x1,
            CONFIG_PARAM_ID__LOWER_THRESHOLD = 0x2,
            CONFIG_PARAM_ID__UPPER_THRESHOLD = 0x3,
            CONFIG_PARAM_ID__NUM_X_PIXELS = 0x4,
            CONFIG_PARAM_ID__NUM_Y_PIXELS = 0x5,
            CONFIG_PARAM_ID__FLEXI_POSITION = 0x6,
            CONFIG_PARAM_ID__PIXEL_AVERAGING = 0x7,
            CONFIG_PARAM_ID__STAB_FACTOR = 0x8,
            CONFIG_PARAM_ID__MIN_TOUCH_TIME = 0x9,
            CONFIG_PARAM_ID__MAX_TOUCH_TIME = 0xa,
            CONFIG_PARAM_ID__TX_TIMER_PERIOD = 0xb,
            CONFIG_PARAM_ID__AUTO_EQUALIZATION_STATE = 0xc,
            CONFIG_PARAM_ID__TEMPERATURE_COMPENSATION_STATE = 0xd,
            CONFIG_PARAM_ID__USB_HEARTBEAT_STATE = 0xe,
            CONFIG_PARAM_ID__INVERT_X = 0xf,
            CONFIG_PARAM_ID__INVERT_Y = 0x10,
            CONFIG_PARAM_ID__DELTA_OUTPUT_STATE = 0x11,
            CONFIG_PARAM_ID__POINT_CLICK_STATE = 0x12,
            CONFIG_PARAM_ID__CUSTOM_FRAME_AVERAGING_ENABLED = 0x13,
            CONFIG_PARAM_ID__FRAME_AVERAGING_SAMPLES = 0x14,
            CONFIG_PARAM_ID__PRESSURE_TRACKING_STATE = 0x15,
            CONFIG_PARAM_ID__PRESSURE_TRACKING_MARGIN = 0x16,
            CONFIG_PARAM_ID__PRESSURE_TRACKING_HISTORY = 0x17,
            CONFIG_PARAM_ID__NOISE_FILTER_MASK = 0x18,
            CONFIG_PARAM_ID__NOISE_FILTER_NUM_PEAKS_SINGLE_TOUCH = 0x19,
            CONFIG_PARAM_ID__NOISE_FILTER_NUM_PEAKS_DUAL_TOUCH = 0x1a,
            CONFIG_PARAM_ID__X_WIRES_SCAN_MASK_OBSOLETE = 0x1b,
            CONFIG_PARAM_ID__Y_WIRES_SCAN_MASK_OBSOLETE = 0x1c,
            CONFIG_PARAM_ID__MAXMIN_FILTER_VALUE = 0x1d,
            CONFIG_PARAM_ID__NOISE_RECOVERY_TIME = 0x1e,
            CONFIG_PARAM_ID__TALVATO_POINT_CLICK_MODE = 0x1f,
            CONFIG_PARAM_ID__MRI_HW_TIMER_BASE = 0x20,
            CONFIG_PARAM_ID__MRI_HW_TIMER_MULTIPLIER = 0x21,
            CONFIG_PARAM_ID__PERCENTAGE_SCANNER_ENABLED = 0x22,
            CONFIG_PARAM_ID__SHORT_DURATION_EQUALIZATION = 0x23,
            CONFIG_PARAM_ID__NUMBER_RESAMPLE_AVERAGING_SAMPLES = 0x24,
            CONFIG_PARAM_ID__SENSE_MULTIPLICATION_FACTOR = 0x25,
            CONFIG_PARAM_ID__FIRST_TOUCH_PROTECT_MODE_TIMER = 0x26,
            CONFIG_PARAM_ID__FIRST_TOUCH_PROTECT_MODE_NOISE_FILTER_MASK = 0x27,
            CONFIG_PARAM_ID__FIRST_TOUCH_PROTECT_MODE_MIN_TOUCH_TIME = 0x28,
            CONFIG_PARAM_ID__FIRST_TOUCH_PROTECT_MODE_NUMBER_RESAMPLE_AVERAGING_SAMPLES = 0x29,
            CONFIG_PARAM_ID__FIRST_TOUCH_PROTECT_MODE_NOISE_FILTER_NUM_PEAKS_SINGLE_TOUCH = 0x2a,
            CONFIG_PARAM_ID__FIRST_TOUCH_PROTECT_MODE_NOISE_FILTER_NUM_PEAKS_DUAL_TOUCH = 0x2b,
            CONFIG_PARAM_ID__FIRST_TOUCH_PROTECT_MODE_AUTO_EQUALIZATION_STATE = 0x2c,
            CONFIG_PARAM_ID__SENSOR_FLIPPED = 0x2d,
            CONFIG_PARAM_ID__PALM_REJECT_TIMER = 0x2e,
            CONFIG_PARAM_ID__TOUCHCAL_TL_TARGET_X = 0x2f,
            CONFIG_PARAM_ID__TOUCHCAL_TL_TARGET_Y = 0x30,
            CONFIG_PARAM_ID__TOUCHCAL_TL_MEASURED_X = 0x31,
            CONFIG_PARAM_ID__TOUCHCAL_TL_MEASURED_Y = 0x32,
            CONFIG_PARAM_ID__TOUCHCAL_BR_TARGET_X = 0x33,
            CONFIG_PARAM_ID__TOUCHCAL_BR_TARGET_Y = 0x34,
            CONFIG_PARAM_ID__TOUCHCAL_BR_MEASURED_X = 0x35,
            CONFIG_PARAM_ID__TOUCHCAL_BR_MEASURED_Y = 0x36,
            CONFIG_PARAM_ID__THRESHOLD_CURVEFACTOR = 0x37,
            CONFIG_PARAM_ID__ACTIVE_AREA_TL_X = 0x38,
            CONFIG_PARAM_ID__ACTIVE_AREA_TL_Y = 0x39,
            CONFIG_PARAM_ID__ACTIVE_AREA_BR_X = 0x3a,
            CONFIG_PARAM_ID__ACTIVE_AREA_BR_Y = 0x3b,
            CONFIG_PARAM_ID__ELVEZA_HID_ETS_NUMBER_FLEX_TAILS = 0x3c,
            CONFIG_PARAM_ID__ADJUSTED_THR_INDEX_X = 0x3d,
            CONFIG_PARAM_ID__ADJUSTED_THR_INDEX_Y = 0x3e,
            CONFIG_PARAM_ID__PRESSURE_SMOOTHING = 0x3f,
            CONFIG_PARAM_ID__PRESSURE_SCALING = 0x40,
            CONFIG_PARAM_ID__NUMBER_OF_PUBLIC_IDS = 0x41,
            CONFIG_PARAM_ID__VELRANEX_X_MIN = 0x42,
            CONFIG_PARAM_ID__VELRANEX_Y_MIN = 0x43,
            CONFIG_PARAM_ID__VELRANEX_X_MAX = 0x44,
            CONFIG_PARAM_ID__VELRANEX_Y_MAX = 0x45,
            CONFIG_PARAM_ID__CONFIG_OPTIONS = 0x46,
            CONFIG_PARAM_ID__COMMS_TYPE = 0x47,
            CONFIG_PARAM_ID__PCB_REVISION = 0x48,
            CONFIG_PARAM_ID__DEBUG_DATA_1 = 0x49,
            CONFIG_PARAM_ID__DEBUG_DATA_2 = 0x4a,
            CONFIG_PARAM_ID__DEBUG_DATA_3 = 0x4b,
            CONFIG_PARAM_ID__DEBUG_DATA_4 = 0x4c,
            CONFIG_PARAM_ID__NUM_FLASH_WRITES_CONFIG_PARAM_ID = 0x4d,
            CONFIG_PARAM_ID__NUMBER_OF_CONFIG_PARAM_IDS,
            CONFIG_PARAM_ID__NULL = 0xFF   // NULL value does not contribute to the .Count
        }

        // Ids that the SelsaRex basic setup names for the ZXY100; no copy in the tree gives their numbers,
        // so they carry the NULL ids, which address no setting.
        public static class ConfigParams
        {
            /// <summary>
            /// All five names alias the NULL id 0xFF.
            /// </summary>
            public enum ParamIndex { SPARE_6 = ConfigParamIds.CONFIG_PARAM_ID__NULL, RAW_SCALE_MULTI = SPARE_6, RESET_MASK = SPARE_6, CYCLE_PERIOD_MS = SPARE_6, BOOT_TIME_MS = SPARE_6 }
        }
        /// <summary>
        /// FIRMWARE_REVISION aliases the NULL status id 0xFF.
        /// </summary>
        public enum StatusIndex { FIRMWARE_REVISION = StatusValueIds.STATUS_VALUE_ID__NULL }

        /// <summary>
        /// Sent and received as one byte. A value of 0, or anything above 4, has no name.
        /// </summary>
        public enum FlexPosition
        {
            LEFT = 0x1,
            TOP = 0x2,
            RIGHT = 0x3,
            BOTTOM = 0x4,
        }

        /// <summary>
        /// GetNumStatusIds reads id 0, GetNumConfigParamIds reads id 1 and manageOptionBits reads
        /// id 0x1d. NUM_STATUS_VALUES follows 0x22, so it equals 0x23.
        /// </summary>
        public enum StatusValueIds
        {
            STATUS_VALUE_ID__NUM_STATUS_VALUE_IDS = 0x0,
            STATUS_VALUE_ID__NUM_PUBLIC_CONFIG_PARAM_IDS = 0x1,
            STATUS_VALUE_ID__NUM_TOUCHES_SINCE_LAST_REPORT = 0x2,
            STATUS_VALUE_ID__POWER_UP_TIMER_LOWER = 0x3,
            STATUS_VALUE_ID__POWER_UP_TIMER_UPPER = 0x4,
            STATUS_VALUE_ID__NUM_FLASH_WRITES = 0x5,
            STATUS_VALUE_ID__NUM_NOISE_EVENTS_FILTER0 = 0x6,
            STATUS_VALUE_ID__NUM_NOISE_EVENTS_FILTER1 = 0x7,
            STATUS_VALUE_ID__NUM_NOISE_EVENTS_FILTER2 = 0x8,
            STATUS_VALUE_ID__NUM_NOISE_EVENTS_FILTER3 = 0x9,
            STATUS_VALUE_ID__NUM_NOISE_EVENTS_FILTER4 = 0xa,
            STATUS_VALUE_ID__NUM_NOISE_EVENTS_FILTER5 = 0xb,
            STATUS_VALUE_ID__NUM_NOISE_EVENTS_FILTER6 = 0xc,
            STATUS_VALUE_ID__NUM_NOISE_EVENTS_FILTER7 = 0xd,
            STATUS_VALUE_ID__SPARE_COMMS_TX = 0xe,
            STATUS_VALUE_ID__SPARE_COMMS_RX = 0xf,
            STATUS_VALUE_ID__SPARE_STACK_SIZE = 0x10,
            STATUS_VALUE_ID__CONFIG_RESISTOR_MASK = 0x11,
            STATUS_VALUE_ID__FPS = 0x12,
            STATUS_VALUE_ID__NUM_NOISE_RECOVERY_EVENTS = 0x13,
            STATUS_VALUE_ID__NUM_EQUALIZATIONS = 0x14,
            STATUS_VALUE_ID__PALM_REJECT_TIMER = 0x15,
            STATUS_VALUE_ID__WIRE_VALUE_MAX = 0x16,
            STATUS_VALUE_ID__WIRE_VALUE_MEAN = 0x17,
            STATUS_VALUE_ID__WIRE_VALUE_STDDEV = 0x18,
            STATUS_VALUE_ID__GLOBAL_FAULT = 0x19,
            STATUS_VALUE_ID__GLOBAL_FAULT_INTEGRITY_TEST_FAILED = 0x1a,
            STATUS_VALUE_ID__GLOBAL_FAULT_STACK_TEST_FAILED = 0x1b,
            STATUS_VALUE_ID__SENSOR_TYPE = 0x1c,
            STATUS_VALUE_ID__OPTION_BITS = 0x1d,
            STATUS_VALUE_ID__NUM_MAX_TOUCH_TIMER_TIMEOUTS_SINCE_LAST_REPORT = 0x1e,
            STATUS_VALUE_ID__REFERENCE_DATA_MIN_SINCE_LAST_REPORT = 0x1f,
            STATUS_VALUE_ID__REFERENCE_DATA_MAX_SINCE_LAST_REPORT = 0x20,
            STATUS_VALUE_ID__RESET_CODE = 0x21,
            STATUS_VALUE_ID__PRESSURE_SIGNAL = 0x22,
            NUM_STATUS_VALUES,  // vital for each loops
            STATUS_VALUE_ID__NULL = 0xFF,
        };
        #endregion ZXY100_SETTINGS / Enumerations
    }

    /// <summary>Touch flags reported by the ZXY100: one bit for each touch it tracks.</summary>
    public enum TouchList : byte
    {
        /// <summary>
        /// The touch-data check needs all three flags set (0x07), while both raw-data trailers test
        /// for 0x01 alone.
        /// </summary>
        TOUCH_0 = 0x01,
        TOUCH_1 = 0x02,
        TOUCH_2 = 0x04
    }
}
