/*
 * Implements the ZXY110 touch controller on top of TouchController: it declares the configuration
 * parameter and status value IDs the firmware uses, works out the firmware release to set feature
 * flags, parses controller replies into shared fields, and forwards raw or scanned data packets as
 * events. Requests go out through commsPort, and replies are decoded by ParseProtocolPacket into
 * fields such as versionStringId, configParam and statusValue. GetVersionStringId and
 * manageBaseFirmwareRelease call each other, but only for one round: the version is stored in
 * versionStringIds.appFw before the nested call, so the nested call does not fetch again.
 */
using System;
using System.Windows.Forms;
using Bratetor.Utils;

namespace Bratetor.Comms
{
    /// <summary>
    /// Single-touch controller whose IDs, firmware detection and reply parsing are specific to this
    /// model.
    /// </summary>
    public class ZXY110 : TouchController
    {
        #region Enums
        // Order of enos is VERY IMPORTANT
        // Don't change these!!! Must match Firmware...
        public enum BaseFirmwareRelease
        {
            /// <summary>
            /// Starting at 1 makes FW_001_58 equal 2 and FW_001_63 equal 3, and the release checks
            /// below rely on this ascending order.
            /// </summary>
            UNKNOWN = 1,
            FW_001_58,
            FW_001_63,
        };

        // Don't change these!!! Must match Firmware...
        public enum ConfigParamIds
        {
            /// <summary>
            /// Values start at 0 and rise by one, and each value is sent as the parameter ID; for
            /// example LOWER_THRESHOLD is 3 and UPPER_THRESHOLD is 4.
            /// </summary>
            CONFIG_PARAM_ID__DEVICE_MODE,
            CONFIG_PARAM_ID__SPARE_2,
            CONFIG_PARAM_ID__GLASS_THICKNESS,
            CONFIG_PARAM_ID__LOWER_THRESHOLD,
            CONFIG_PARAM_ID__UPPER_THRESHOLD,
            CONFIG_PARAM_ID__INVERT_X,
            CONFIG_PARAM_ID__INVERT_Y,
            CONFIG_PARAM_ID__SWAP_XY,
            CONFIG_PARAM_ID__SENSOR_FLIPPED,
            CONFIG_PARAM_ID__PIXEL_AVERAGING,
            CONFIG_PARAM_ID__STAB_FACTOR,
            CONFIG_PARAM_ID__MIN_TOUCH_TIME,
            CONFIG_PARAM_ID__MAX_TOUCH_TIME,
            CONFIG_PARAM_ID__TX_TIMER_PERIOD,
            CONFIG_PARAM_ID__POINT_CLICK_ENABLED,
            CONFIG_PARAM_ID__RAW_DATA_MODE,
            CONFIG_PARAM_ID__FREQ_HOPPING_ENABLED,
            CONFIG_PARAM_ID__FINE_TUNE_ENABLED,
            CONFIG_PARAM_ID__DIGITAL_POT_VALUE,
            CONFIG_PARAM_ID__CANDIDATE_COLUMN_TRESHOLD,
            CONFIG_PARAM_ID__DYNAMIC_EQUALISATION_THRESHOLD,
            CONFIG_PARAM_ID__DYNAMIC_EQUALISATION_RUNNING_TIME,
            CONFIG_PARAM_ID__DYNAMIC_EQUALISE_SCANS,
            CONFIG_PARAM_ID__FAKE_QUIET_MODE_CHECK_WIDTH,
            CONFIG_PARAM_ID__FAKE_QUIET_DETECT_VALUE,
            CONFIG_PARAM_ID__SPARE_0,
            CONFIG_PARAM_ID__LIFT_OFF_DELAY,
            CONFIG_PARAM_ID__NUMBER_RESAMPLE_COMMON_FILTER,
            CONFIG_PARAM_ID__MAX_RANGE_VALUE,
            CONFIG_PARAM_ID__WEIGHT_COUNT_LIMIT_NO_TOUCH,
            CONFIG_PARAM_ID__WEIGHT_COUNT_LIMIT_TOUCH,
            CONFIG_PARAM_ID__NUMBER_OF_NOISY_WIRES,
            CONFIG_PARAM_ID__FIRST_TOUCH_PROTECT_MODE_TIMER,
            CONFIG_PARAM_ID__FIRST_TOUCH_MODE_MIN_TOUCH_TIMER,
            CONFIG_PARAM_ID__FIRST_TOUCH_WEIGHT_COUNT_LIMIT_NO_TOUCH,
            CONFIG_PARAM_ID__FIRST_TOUCH_WEIGHT_COUNT_LIMIT_TOUCH,
            CONFIG_PARAM_ID__FAKE_TOUCH_VALUE_UPPER,
            CONFIG_PARAM_ID__FAKE_TOUCH_VALUE_LOWER,
            CONFIG_PARAM_ID__FAKE_TOUCH_COUNTER,
            CONFIG_PARAM_ID__SKIP_NOISY_WIRE_ENABLED,
            CONFIG_PARAM_ID__DEFAULT_FREQ_RECOVERY_NOISE_LEVEL,
            CONFIG_PARAM_ID__DEFAULT_FREQ_RECOVERY_TIME,
            CONFIG_PARAM_ID__NOISE_MEASURE_RESAMPLE,
            CONFIG_PARAM_ID__SPARE_1,
            CONFIG_PARAM_ID__PALM_REJECT_THRESHOLD,
            CONFIG_PARAM_ID__TOUCHCAL_TL_TARGET_X,
            CONFIG_PARAM_ID__TOUCHCAL_TL_TARGET_Y,
            CONFIG_PARAM_ID__TOUCHCAL_TL_MEASURED_X,
            CONFIG_PARAM_ID__TOUCHCAL_TL_MEASURED_Y,
            CONFIG_PARAM_ID__TOUCHCAL_BR_TARGET_X,
            CONFIG_PARAM_ID__TOUCHCAL_BR_TARGET_Y,
            CONFIG_PARAM_ID__TOUCHCAL_BR_MEASURED_X,
            CONFIG_PARAM_ID__TOUCHCAL_BR_MEASURED_Y,
            CONFIG_PARAM_ID__PRESSURE_SMOOTHING,
            CONFIG_PARAM_ID__PRESSURE_SCALING,
            CONFIG_PARAM_ID__ACTIVE_AREA_TL_X,
            CONFIG_PARAM_ID__ACTIVE_AREA_TL_Y,
            CONFIG_PARAM_ID__ACTIVE_AREA_BR_X,
            CONFIG_PARAM_ID__ACTIVE_AREA_BR_Y,

            /// <summary>
            /// Counts the 59 real IDs (0 to 58), so it also serves as the number of parameters.
            /// </summary>
            NUM_CONFIG_PARAM_IDS,
            /// <summary>
            /// 255 is the largest byte value, well above every real ID.
            /// </summary>
            CONFIG_PARAM_ID__NULL = 255
        }

        // Don't change these!!! Must match Firmware...
        public enum StatusValueIds
        {
            /// <summary>
            /// Numbered from 0 upward; the blank lines in this list do not change numbering, so
            /// OPTION_BITS is 44, PRESSURE_SIGNAL is 45 and the DE_COUNTER entries run 46 to 52.
            /// </summary>
            STATUS_VALUE_ID__NUM_STATUS_VALUE_IDS,
            STATUS_VALUE_ID__NUM_CONFIG_PARAM_IDS,
            STATUS_VALUE_ID__NUM_TOUCHES_SINCE_LAST_REPORT,
            STATUS_VALUE_ID__POWER_UP_TIMER_LOWER,
            STATUS_VALUE_ID__POWER_UP_TIMER_UPPER,
            STATUS_VALUE_ID__NUM_FLASH_WRITES,
            STATUS_VALUE_ID__NUM_REPEATS,
            STATUS_VALUE_ID__SCANNER_MODE,
            STATUS_VALUE_ID__SCAN_FREQ,
            STATUS_VALUE_ID__DIGITAL_POT_VALUE,
            STATUS_VALUE_ID__DIVIDER_SETTING,
            STATUS_VALUE_ID__FIRST_TOUCH_MODE_STATUS,
            STATUS_VALUE_ID__SENSITIVITY_FACTOR,
            STATUS_VALUE_ID__NUM_FAKE_QUIET_MODE_DETECTED,
            /// <summary>
            /// Value 14; isTouched reads this status.
            /// </summary>
            STATUS_VALUE_ID__NUM_LIVE_TOUCHES,
            STATUS_VALUE_ID__NUMBER_FREQ_HOPPED,
            STATUS_VALUE_ID__CONFIG_RESISTOR_MASK,
            STATUS_VALUE_ID__FPS,
            STATUS_VALUE_ID__CURRENT_PHASE,
            STATUS_VALUE_ID__MAX_WIRE_GRAPH,
            STATUS_VALUE_ID__WEIGHT_COUNT_NOISE_LIMIT_NO_TOUCH,
            STATUS_VALUE_ID__WEIGHT_COUNT_NOISE_LIMIT_TOUCH,
            STATUS_VALUE_ID__NUM_NOISY_WIRES,
            STATUS_VALUE_ID__23_SPARE,
            STATUS_VALUE_ID__MAX_RANGE_VALUE,
            STATUS_VALUE_ID__NUM_FIRST_TOUCH_MODE_ACTIVATIONS,
            STATUS_VALUE_ID__FIRST_TOUCH_MODE_TIMER,
            STATUS_VALUE_ID__DEDICATE_WIRE_INDEX,
            STATUS_VALUE_ID__LED_STATUS,
            STATUS_VALUE_ID__NUMBER_FAKE_TOUCH_MODE,
            STATUS_VALUE_ID__DEFAULT_FREQ_RECOVERY_TIME,
            STATUS_VALUE_ID__DYNAMIC_EQUALIZATION_STATUS,
            STATUS_VALUE_ID__DYNAMIC_EQUALIZATION_ON_TIME,
            STATUS_VALUE_ID__DEFAULT_FREQ_NOISE_LEVEL,
            STATUS_VALUE_ID__FORCE_FREQ_SWITCH_TIME,
            STATUS_VALUE_ID__PALM_REJECT_SIGNAL,
            STATUS_VALUE_ID__NUM_EQUALIZATIONS,
            STATUS_VALUE_ID__PROCESSOR_ID_0,
            STATUS_VALUE_ID__PROCESSOR_ID_1,
            STATUS_VALUE_ID__PROCESSOR_ID_2,
            STATUS_VALUE_ID__PROCESSOR_ID_3,
            STATUS_VALUE_ID__PROCESSOR_ID_4,
            STATUS_VALUE_ID__PROCESSOR_ID_5,
            STATUS_VALUE_ID__NUM_PALM_REJECTIONS_SINCE_LAST_REPORT,
            STATUS_VALUE_ID__OPTION_BITS,

            STATUS_VALUE_ID__PRESSURE_SIGNAL,

            STATUS_VALUE_ID__DE_COUNTER__CHANGE_SCAN_FREQUENCY,
            STATUS_VALUE_ID__DE_COUNTER__FIRST_TOUCH_MODE_LOWER,
            STATUS_VALUE_ID__DE_COUNTER__FIRST_TOUCH_MODE_UPPER,
            STATUS_VALUE_ID__DE_COUNTER__CHECK_WIRE_LEVELS_LOWER,
            STATUS_VALUE_ID__DE_COUNTER__CHECK_WIRE_LEVELS_UPPER,
            STATUS_VALUE_ID__DE_COUNTER__CHECK_WIRE_LEVELS_OLD_TEST_LOWER,
            STATUS_VALUE_ID__DE_COUNTER__CHECK_WIRE_LEVELS_OLD_TEST_UPPER,

            /// <summary>
            /// Equals 53, one past the last real status ID.
            /// </summary>
            NUM_STATUS_VALUE_IDS,
            STATUS_VALUE_ID__NULL = 255
        }
        #endregion
        #region Variables
        /// <summary>
        /// Starts UNKNOWN so the first manageOptionBits call triggers firmware detection.
        /// </summary>
        private BaseFirmwareRelease baseFirmwareRelease = BaseFirmwareRelease.UNKNOWN;
        #endregion
        #region Constructors & Destructors
        public ZXY110()
        {
            BasicSetup_isSupported = true;
            IntegrationTests_isSupported = true;
        }
        #endregion
        #region Base Firmware Release
        /// <summary>
        /// Resetting to UNKNOWN makes the next manageOptionBits call detect the release again.
        /// </summary>
        public override void clearBaseFirmwareRelease()
        {
            baseFirmwareRelease = BaseFirmwareRelease.UNKNOWN;
        }

        /// <summary>
        /// Null version strings are replaced with "" first, so the comparisons and switch below
        /// never see null.
        /// </summary>
        public override void manageBaseFirmwareRelease()
        {
            if (versionStringIds.appFw == null)
                versionStringIds.appFw = "";
            if (versionStringIds.blFw == null)
                versionStringIds.blFw = "";
            if (versionStringIds.hw == null)
                versionStringIds.hw = "";
            if (versionStringIds.appFwCustomization == null)
                versionStringIds.appFwCustomization = "";

            // GetVersionStringId stores the result in versionStringIds.appFw, and if it gets a
            // real version it calls back into this method once; that nested run finds appFw set
            // and does not fetch again.
            if (versionStringIds.appFw == "" || versionStringIds.appFw == "UNKNOWN")
                GetVersionStringId(VersionStringId.APPLICATION_FIRMWARE_VERSION_STRING_ID);
            String vers = versionStringIds.appFw;
            switch (vers)
            {
                // Only an exact "001.58" maps to the older release. Any other text, including
                // "UNKNOWN" or "", becomes FW_001_63, so after this method the release is never
                // left UNKNOWN.
                case "001.58": baseFirmwareRelease = BaseFirmwareRelease.FW_001_58; break;
                default: baseFirmwareRelease = BaseFirmwareRelease.FW_001_63; break;
            }

            // True only for FW_001_58 (2 < 3). This line only clears the flag; it never sets it to
            // true.
            if (baseFirmwareRelease < BaseFirmwareRelease.FW_001_63)
                StatusValue_OptionBits_isSupported = false;

            // These three flags are set the same way whatever release was detected.
            DisableFlashWrite_isSupported = true;
            OnBoardCalibration_isSupported = true;
            TouchActiveArea_isSupported = false;
        }
        #endregion
        #region Custom Option Support
        public override void manageOptionBits()
        {
            // Detection runs at most once between calls to clearBaseFirmwareRelease, because
            // manageBaseFirmwareRelease always leaves a known release.
            if (baseFirmwareRelease == BaseFirmwareRelease.UNKNOWN)
                manageBaseFirmwareRelease();

            if (StatusValue_OptionBits_isSupported)
            {
                StatusValue sv = null;

                // Reads status ID 44; if no value comes back, the option bits are left as they
                // were.
                sv = GetStatusValue((UInt16)StatusValueIds.STATUS_VALUE_ID__OPTION_BITS);
                if (sv != null)
                {
                    UInt16 mask = sv.Value;
                    SetOptionBits(mask);
                }
            }
        }
        #endregion
        #region Misc additional functionality
        /// <summary>
        /// Returns 0 when GetStatusValue gives null, so 0 can also mean no reply.
        /// </summary>
        public UInt16 GetNumConfigParamIds()
        {
            UInt16 val = 0;
            StatusValue sv = GetStatusValue((UInt16)StatusValueIds.STATUS_VALUE_ID__NUM_CONFIG_PARAM_IDS);
            if (sv != null)
                val = sv.Value;
            return (val);
        }

        public UInt16 GetNumStatusValueIds()
        {
            UInt16 val = 0;
            StatusValue sv = GetStatusValue((UInt16)StatusValueIds.STATUS_VALUE_ID__NUM_STATUS_VALUE_IDS);
            if (sv != null)
                val = sv.Value;
            return (val);
        }
        #endregion
        #region Protocol Packet Parse Overriden Virtual Function
        /// <summary>
        /// Returns true only when the CRC passes and the command is one of the four handled here; a
        /// failed CRC or any other command gives false.
        /// </summary>
        protected override Boolean ParseProtocolPacket(ProtocolPacketRX packetRX)
        {
            Boolean result = true;
            Byte stringLen = 0;

            if (packetRX.CRCPassed)
            {
                switch (packetRX.Command)
                {
                    case MsgRpt.GET_CONFIG_PARAM_VALUE:
                        {
                            // Reads the ID byte and then the 16-bit value, in the order they
                            // appear in the packet.
                            configParam.Id = packetRX.GetByte();
                            configParam.Value = packetRX.GetShort();

                            // Only the two threshold IDs are copied into properties; other IDs
                            // stay only in configParam.
                            switch (configParam.Id)
                            {
                                case (Byte)ConfigParamIds.CONFIG_PARAM_ID__LOWER_THRESHOLD:
                                    LowerThreshold = configParam.Value;
                                    break;
                                case (Byte)ConfigParamIds.CONFIG_PARAM_ID__UPPER_THRESHOLD:
                                    UpperThreshold = configParam.Value;
                                    break;
                            }
                        }
                        break;

                    case MsgRpt.GET_STATUS_VALUE:
                        {
                            // Same byte-then-short layout as the config reply, stored in the
                            // shared statusValue field.
                            statusValue.Id = packetRX.GetByte();
                            statusValue.Value = packetRX.GetShort();
                        }
                        break;

                    case MsgRpt.GET_VERSION_STRING_ID:
                        {
                            versionStringId = "";
                            // This first byte is compared against a VersionStringId value below,
                            // so it is used as the echoed request ID rather than a length.
                            stringLen = packetRX.GetByte();
                            // The text field is a fixed 62 bytes, each byte widened to one char
                            // without any character decoding.
                            Char[] tempString = new Char[62];
                            for (int i = 0; i < 62; i++)
                            {
                                tempString[i] = (Char)packetRX.GetByte();
                            }
                            // The string length is the number of chars before the first zero byte.
                            Int32 len = 0;
                            while (tempString[len] != 0) len++;
                            versionStringId = new String(tempString, 0, len);

                            if (stringLen == (Byte)VersionStringId.ZAG_VERSION_STRING_ID)
                            {
                                // Cleared before parsing so a string that does not match leaves
                                // both counts at 0.
                                NumberOfWiresX = NumberOfWiresY = 0;
                                String prefix = "ZXY110-U-OFF-";
                                Int32 idx = versionStringId.IndexOf(prefix);
                                // An index of 0 means the version string begins with the prefix.
                                if (idx == 0)
                                {
                                    // Takes up to three chars after the prefix; Math.Min keeps the
                                    // Substring call within the string when fewer chars are left.
                                    // For example, "...-OFF-32-..." gives "32-", which trims to
                                    // "32".
                                    String s = versionStringId.Substring(prefix.Length, Math.Min(3, versionStringId.Length - prefix.Length));
                                    s = s.Trim(new char[] { '-' });
                                    UInt16 value = 0;
                                    if (UInt16.TryParse(s, out value))
                                    {
                                        // Integer halving, so 32 gives 16 wires on each axis and
                                        // 33 would also give 16.
                                        value = (UInt16)(value / 2);  //assume square sensors
                                        NumberOfWiresX = value;
                                        NumberOfWiresY = value;
                                    }
                                }
                            }
                        }
                        break;

                    case MsgRpt.PEEK:
                        {
                            // Only a single byte is read for the peek result.
                            ui16PeekResult = packetRX.GetByte();
                        }
                        break;

                    default:
                        result = false;
                        break;
                }
            }
            else
            {
                result = false;
            }

            return (result);
        }
        #endregion
        #region Comms Port Overriden Virtual Event Handlers
        /// <summary>
        /// Only the raw, silent-touch and scanned states forward anything; in any other state the
        /// packet is dropped.
        /// </summary>
        public override void commsPort_RawPacket(object sender, RawDataPacketEventArgs e)
        {
            switch (rawDataState)
            {
                case RawDataState.RawDataMode:
                case RawDataState.SilentTouchDataMode:
                    {
                        RawDataPacketEventArgs eventNew = new RawDataPacketEventArgs();
                        // Copies into a new 64-byte buffer so handlers get their own array; a
                        // shorter incoming buffer leaves the remaining bytes zero.
                        eventNew.DataBuffer = new Byte[64];
                        for (int i = 0; i < e.DataBuffer.Length; i++)
                            eventNew.DataBuffer[i] = e.DataBuffer[i];
                        OnRawDataPacketEvent(eventNew);
                        break;
                    }

                case RawDataState.ScannedDataMode:
                    {
                        ScannedDataPacketEventArgs eventNew = new ScannedDataPacketEventArgs();
                        eventNew.DataBuffer = new Byte[64];
                        for (int i = 0; i < e.DataBuffer.Length; i++)
                            eventNew.DataBuffer[i] = e.DataBuffer[i];
                        OnScannedDataPacketEvent(eventNew);
                        break;
                    }
            }
        }
        #endregion
        #region Virtual Functions
        public override String GetVersionStringId(VersionStringId Id)
        {
            // Both start as "UNKNOWN", so a failed request or an unhandled port mode returns that
            // text.
            String resp = "UNKNOWN";
            versionStringId = "UNKNOWN";

            if (commsPort.commsPortMode == CommsPort.CommsPortMode.APP)
            {
                ProtocolPacketTX packetTX = new ProtocolPacketTX(MsgCode.GET_VERSION_STRING_ID);
                packetTX.AddByte((Byte)Id);
                packetTX.FinalizePacket();
                // resp takes whatever versionStringId holds once the send returns true, which is
                // the text ParseProtocolPacket stored from a GET_VERSION_STRING_ID reply; if the
                // send fails, resp stays "UNKNOWN".
                if (commsPort.SendApplicationPacket(packetTX))
                    resp = versionStringId;

                // A failed request stores "UNKNOWN", which manageBaseFirmwareRelease treats as a
                // reason to fetch again.
                if (Id == VersionStringId.APPLICATION_FIRMWARE_VERSION_STRING_ID)
                {
                    versionStringIds.appFw = resp;
                    if (resp != "" && resp != "UNKNOWN")
                        manageBaseFirmwareRelease();
                }
            }
            else if (commsPort.commsPortMode == CommsPort.CommsPortMode.BL)
            {
                // The bootloader request is two bytes: the command code, then the requested ID.
                Byte[] data = new Byte[2];

                data[0] = (Byte)BootloaderProtocol.Command.MESSAGE_GET_VERSION_STRING_ID;
                data[1] = (Byte)Id;
                commsPort.SendBootloaderPacket_NoRetry_LongWait(data);

                // The reply is accepted only if both the response code and the echoed ID match the
                // request.
                if ((commsPort.GetBootloaderResponseCode() == BootloaderProtocol.Response.MESSAGE_REPORT_VERSION_STRING_ID) &&
                    (commsPort.GetBootloaderResponseData() == (Byte)Id))
                {
                    versionStringId = commsPort.GetBootloaderResponseString();
                    resp = versionStringId;
                }
            }

            return (resp);
        }

        public override Boolean isTouched()
        {
            // Reads status ID 14; a missing reply counts as not touched.
            StatusValue sv = GetStatusValue((UInt16)StatusValueIds.STATUS_VALUE_ID__NUM_LIVE_TOUCHES);
            Boolean touched = false;
            if (sv != null)
            {
                touched = sv.Value > 0;
            }
            return (touched);
        }

        public override Boolean SetDeviceMode(DeviceMode newMode)
        {
            // Device mode is written as configuration parameter 0.
            return (SetConfigParam((UInt16)ConfigParamIds.CONFIG_PARAM_ID__DEVICE_MODE, (UInt16)newMode));
        }

        public bool SetDigitalResistor(byte Steps)
        {
            // The step count goes out as one byte, and the result is only whether the send
            // succeeded.
            ProtocolPacketTX packetTX = new ProtocolPacketTX(MsgCode.SET_DIGITAL_RESISTOR);
            packetTX.AddByte(System.Convert.ToByte(Steps));
            packetTX.FinalizePacket();
            return (commsPort.SendApplicationPacket(packetTX));
        }
     
        public override Boolean SetPointClickMode(Boolean newMode)
        {
            // The flag is sent as 0 or 1 through configuration parameter 14.
            return (SetConfigParam((UInt16)ConfigParamIds.CONFIG_PARAM_ID__POINT_CLICK_ENABLED, System.Convert.ToUInt16(newMode)));
        }
        #endregion
    } //ZXY110
}
