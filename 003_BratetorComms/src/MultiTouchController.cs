/*
 * Derives a firmware release from the application firmware version string, and from that release
 * sets the touch limit and the feature flags for flash-write disabling and option bits. It decodes
 * replies carrying a config parameter, a status value or a version string into the shared
 * configParam, statusValue and versionStringId fields, which the getters then read.
 * GetVersionStringId works in application or bootloader mode. For the application firmware string
 * it records the result and calls manageBaseFirmwareRelease again, so the release is refreshed as
 * soon as a real version arrives. manageOptionBits needs a known release first and derives one
 * when it is UNKNOWN.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;

namespace Bratetor.Comms
{
    /// <summary>
    /// Abstract base for multi-touch controllers. It keeps the firmware release state and the
    /// protocol details that its subclasses share.
    /// </summary>
    public abstract class MultiTouchController : TouchController
    {

        /// <summary>
        /// The numbers rise with each release, so the byte comparisons in manageBaseFirmwareRelease
        /// depend on this order. A new release must be inserted at its place in the sequence.
        /// </summary>
        public enum BaseFirmwareRelease
        {
            UNKNOWN = 1,
            FW_01_00_21 = 2,
            FW_01_00_22 = 3,
            FW_01_00_27 = 4,
            FW_01_01_10 = 5,
            FW_01_01_15 = 6,
            FW_02_02_12 = 7,
            FW_03_02_12 = 8
        }
        /// <summary>
        /// Set to 10 for releases 01.00.21, 01.00.22 and 01.00.27. Any other version string gives
        /// 40.
        /// </summary>
        public int maxAllowedTouches;
        /// <summary>
        /// Starts UNKNOWN, and manageOptionBits uses that value to trigger detection.
        /// </summary>
        public BaseFirmwareRelease baseFirmwareRelease = BaseFirmwareRelease.UNKNOWN;
        /// <summary>
        /// Sets the release back to UNKNOWN, so the next manageOptionBits call derives it again
        /// from the version string.
        /// </summary>
        public override void clearBaseFirmwareRelease()
        {
            this.baseFirmwareRelease = BaseFirmwareRelease.UNKNOWN;
        }

        /// <summary>
        /// Maps versionStringIds.appFw onto a release, then sets maxAllowedTouches and the support
        /// flags from it. It may ask the controller for the version first, and in application mode
        /// that request can call back into this method.
        /// </summary>
        public override void manageBaseFirmwareRelease()
        {
            // Firstly, ensure that strings are not null!
            if (null == this.versionStringIds.appFw)
            {
                // The null-to-empty replacements let the string comparisons and the switch below
                // treat missing versions as empty strings.
                this.versionStringIds.appFw = "";
            }
            if (null == this.versionStringIds.blFw)
            {
                this.versionStringIds.blFw = "";
            }
            if (null == this.versionStringIds.hw)
            {
                this.versionStringIds.hw = "";
            }
            if (null == this.versionStringIds.appFwCustomization)
            {
                this.versionStringIds.appFwCustomization = "";
            }
            // Because of this assignment, the test below fires only on an empty or "UNKNOWN" appFw
            // string.
            this.baseFirmwareRelease = BaseFirmwareRelease.FW_01_00_21; // force to be 01_00_21 for compatibility
            // In application mode a successful request stores the new version and, if it is real,
            // calls this method again. The outer call then continues with the refreshed appFw
            // value.
            if ((this.baseFirmwareRelease == BaseFirmwareRelease.UNKNOWN) ||
                (this.versionStringIds.appFw == "") ||
                (this.versionStringIds.appFw == "UNKNOWN"))
            {
                // The baseFirmwareRelease is unknown, but we should ALWAYS know it by now! Lets request it from the controller.
                this.GetVersionStringId(VersionStringId.APPLICATION_FIRMWARE_VERSION_STRING_ID); // don't care about response
            } // if (unknown)
            // This is the default for every version string not matched below.
            this.maxAllowedTouches = 40;
            // Exact string match, so a version must look like "01.00.27" to be recognised. Any
            // other text, including an empty string, falls to the default case.
            switch (versionStringIds.appFw)
            {
                case "01.00.21":
                    this.baseFirmwareRelease = BaseFirmwareRelease.FW_01_00_21;
                    this.maxAllowedTouches = 10;
                    break;
                case "01.00.22":
                    this.baseFirmwareRelease = BaseFirmwareRelease.FW_01_00_22;
                    this.maxAllowedTouches = 10;
                    break;
                case "01.00.27":
                    this.baseFirmwareRelease = BaseFirmwareRelease.FW_01_00_27;
                    // This is also set by the range check below. Both paths give the same result
                    // for this release.
                    this.DisableFlashWrite_isSupported = true;
                    this.maxAllowedTouches = 10;
                    break;
                case "01.01.10":
                    this.baseFirmwareRelease = BaseFirmwareRelease.FW_01_01_10;
                    break;
                default:
                    // Releases without their own case are treated as 01.01.15 (enum value 6).
                    this.baseFirmwareRelease = BaseFirmwareRelease.FW_01_01_15;
                    break;
            } // switch
            // Value 4 or higher means 01.00.27, 01.01.10, 01.01.15 or any later release, so all of
            // them get the flash-write flag. For example, "01.01.10" maps to 5, and 5 ≥ 4.
            if ((byte)(this.baseFirmwareRelease) >= (byte)(BaseFirmwareRelease.FW_01_00_27))
            {
                this.DisableFlashWrite_isSupported = true;
            }
            // Values below 6 cover the four named 01.00.x and 01.01.10 releases. They lose
            // option-bit support. At 6 or above the flag keeps whatever value it already had.
            if ((byte)(this.baseFirmwareRelease) < (byte)(BaseFirmwareRelease.FW_01_01_15))
            {
                this.StatusValue_OptionBits_isSupported = false;
            }
        }
        /// <summary>
        /// Reads the option-bits status value from the controller and applies it with
        /// SetOptionBits. It does this only when the release supports option bits.
        /// </summary>
        public override void manageOptionBits()
        {
            // The support flag is only valid once the release has been derived, so detection must
            // run before the check below.
            if (this.baseFirmwareRelease == BaseFirmwareRelease.UNKNOWN)
            {
                // First check that we have the required firmware version.
                this.manageBaseFirmwareRelease();
            } // if (unknown)
            if (true == this.StatusValue_OptionBits_isSupported)
            {
                TouchController.StatusValue statusValueObj = null;
                // Get Status struct for this parameter.
                statusValueObj = this.GetStatusValue((byte)StatusValueIds.STATUS_VALUE_ID__OPTION_BITS);
                if (statusValueObj != null)
                {
                    UInt16 newOptionBits = statusValueObj.Value;
                    this.SetOptionBits(newOptionBits);
                } // if (statusValueObj != null)
            }
            return;
        }
        /// <summary>
        /// Decodes one received packet into the shared fields. It returns false when the CRC fails
        /// or the command is not one of the three handled here, which leaves the packet to other
        /// handling.
        /// </summary>
        protected override Boolean ParseProtocolPacket(ProtocolPacketRX packet)
        {
            // Only the CRC failure and the default case clear this flag.
            Boolean packetRecognised = true; // remains true until some condition changes this. This is a 'pessimistic boolean'.
            int x;
            int valuePos;
            char [] versionString;
            // Check packet integrity.
            if (packet.CRCPassed == false)
            {
                packetRecognised = false;
            }
            else // packet is intact, parse it
            {
                MsgRpt side;
                // Each case reads its payload in wire order with sequential Get calls. Skipping or
                // reordering a read would shift every later field.
                switch (side = packet.Command)
                {
                    // Payload is a one-byte parameter Id followed by a 16-bit value.
                    case MsgRpt.GET_CONFIG_PARAM_VALUE: // MsgCode.GET_CONFIG_PARAM_VALUE -> result from a GET
                        this.configParam.Id = packet.GetByte();
                        this.configParam.Value = packet.GetShort();
                        this.tsLog("MTC Got Config Param ID " + this.configParam.Id + ":" + this.configParam.Value);
                        break;
                    // Same layout as the config reply: a one-byte Id, then a 16-bit value.
                    case MsgRpt.GET_STATUS_VALUE: // MsgCode.GET_STATUS_VALUE -> result from a GET
                        this.statusValue.Id = packet.GetByte();
                        this.statusValue.Value = packet.GetShort();
                        this.tsLog("MTC Got Status Param ID " + this.statusValue.Id + ":" + this.statusValue.Value);
                        break;
                    case MsgRpt.GET_VERSION_STRING_ID: // MsgCode.GET_VERSION_STRING_ID
                        // Cleared first, so a partly read reply never leaves the previous string
                        // in place.
                        this.versionStringId = "";
                        // We need to parse the next sequential data ourselves before its confused with another packet's data!
                        // First byte is Id of string obtained.
                        packet.GetByte(); // discard for now...
                        // The string field is a fixed 62 bytes. All 62 are consumed even when the
                        // text is shorter, which keeps the packet read position aligned.
                        versionString = new char[62];
                        for (x = 0; x < 62; x++)
                        {
                            versionString[x] = (char)packet.GetByte();
                        }
                        // Convert the character array into the verion ID string
                        valuePos = 0;
                        // Stops at the first zero byte or at the end of the array. For example,
                        // bytes '0','1','.',0,… give length 3, and 62 non-zero bytes give the full
                        // 62-character string.
                        while ((valuePos < versionString.Length) && (versionString[valuePos] != 0x00))
                        {
                            valuePos++;
                        }
                        this.versionStringId = new string(versionString, 0, valuePos);
                        break;
                    default:
                        packetRecognised = false;
                        break;
                }// END OF - SWITCH
            }
            return packetRecognised;
        }
        /// <summary>
        /// Copies the incoming raw packet into a new 63-byte buffer and raises OnRawDataPacketEvent
        /// with the copy. Listeners therefore never share the source array. If the source is
        /// shorter than 63 bytes, the remaining bytes stay zero.
        /// </summary>
        public override void commsPort_RawPacket(object sender, RawDataPacketEventArgs e)
        {
            /* Protocol for sending data to a subscribee: we currently only ever have one subscriber, the controller object itself. Nonetheless, the controller 
             * should check before sending back data. */
            // push the raw data packet to the Public bus after doing a deep copy of the data buffer.
            RawDataPacketEventArgs returnArgs = new RawDataPacketEventArgs();
            returnArgs.DataBuffer = new byte[63];
            for (int i = 0; i < e.DataBuffer.Length; ++i)
            {
                returnArgs.DataBuffer[i] = e.DataBuffer[i];
            }
            this.OnRawDataPacketEvent(returnArgs);
        }
        /// <summary>
        /// Requests one version string and returns it, or "UNKNOWN" when no valid reply is
        /// obtained. How it sends and how it reads the reply depend on the port's current mode.
        /// </summary>
        public override String GetVersionStringId(VersionStringId Id)
        {
            String retVal = "UNKNOWN";
            // Reset before sending, so a stale string from an earlier request cannot be returned
            // as this reply.
            this.versionStringId = "UNKNOWN";
            BootloaderProtocol.Response blResponse;
            switch (commsPort.commsPortMode)
            {
                case (CommsPort.CommsPortMode.APP):
                    ProtocolPacketTX packetTX = new ProtocolPacketTX(MsgCode.GET_VERSION_STRING_ID);
                    packetTX.AddByte((byte)Id);
                    packetTX.FinalizePacket();
                    // When the send succeeds, the result is taken from versionStringId, the field
                    // ParseProtocolPacket fills from a version reply. If nothing was parsed into
                    // it, it is still "UNKNOWN".
                    if (commsPort.SendApplicationPacket(packetTX) == true)
                    {
                        retVal = this.versionStringId;
                    }
                    // The application firmware string is stored even when the result is "UNKNOWN".
                    // Only a real value re-runs release detection, and that call can re-enter from
                    // manageBaseFirmwareRelease.
                    if (Id == VersionStringId.APPLICATION_FIRMWARE_VERSION_STRING_ID)
                    {
                        this.versionStringIds.appFw = retVal;
                        if ((retVal != "") && (retVal != "UNKNOWN"))
                        {
                            this.manageBaseFirmwareRelease();
                        }
                    }
                    break;
                case (CommsPort.CommsPortMode.BL): // Bootload mode    
                    // Bootloader request: command byte 79 followed by the requested Id.
                    Byte[] response = new byte[2];
                    response[0] = 79;
                    response[1] = (byte)(Id);
                    commsPort.SendBootloaderPacket_NoRetry_LongWait(response);
                    blResponse = commsPort.GetBootloaderResponseCode();
                    // The reply is accepted only if it is a version-string report and it echoes
                    // the requested Id. Any other reply leaves the result as "UNKNOWN".
                    if ((blResponse == BootloaderProtocol.Response.MESSAGE_REPORT_VERSION_STRING_ID) &&
                        (commsPort.GetBootloaderResponseData() == (byte)(Id)))
                    {
                        this.versionStringId = commsPort.GetBootloaderResponseString();
                        retVal = this.versionStringId;
                    }
                    break;
                default:
                    break;
            } // switch
            return retVal;
        }
        /// <summary>
        /// Asks the controller for the live-touch count and reports a touch when it is above zero.
        /// </summary>
        public override Boolean isTouched()
        {
             // The return value is ignored. The count is read from the shared statusValue field
             // instead.
             GetStatusValue((byte)(StatusValueIds.STATUS_VALUE_ID__NUM_LIVE_TOUCHES));
             Boolean isTouched = false; // initialisation
             // If statusValue is null, the method reports no touch.
             if (statusValue != null)
             {
                 isTouched = statusValue.Value > 0;
             }
             return isTouched;
        }

        // Protocol V2 methods ==========
        public Boolean SetSampleAndHoldDelayOverride(Boolean enableOverride, UInt16 sampleAndHoldDelayOverride)
        {
            // Payload is an enable flag byte (1 or 0) followed by the 16-bit delay. The result is
            // whatever SendApplicationPacket returns.
            ProtocolPacketTX sendPacket = new ProtocolPacketTX(MsgCode.SET_SAMPLE_AND_HOLD_DELAY_OVERRIDE);
            if (enableOverride == true)
            {
                sendPacket.AddByte(0x01);
            }
            else
            {
                sendPacket.AddByte(0x00);
            }
            sendPacket.AddShort(sampleAndHoldDelayOverride);
            sendPacket.FinalizePacket();
            return commsPort.SendApplicationPacket(sendPacket);
        }
        public Boolean SetResampleSignalLevelOverride(Boolean enableOverride, UInt16 resampleSignalLevelOverride)
        {
            // Same layout as the sample-and-hold override: an enable flag byte, then the 16-bit
            // level.
            ProtocolPacketTX sendPacket = new ProtocolPacketTX(MsgCode.SET_RESAMPLE_SIGNAL_LEVEL_OVERRIDE);
            if (enableOverride == true)
            {
                sendPacket.AddByte(0x01);
            }
            else
            {
                sendPacket.AddByte(0x00);
            }
            sendPacket.AddShort(resampleSignalLevelOverride);
            sendPacket.FinalizePacket();
            return commsPort.SendApplicationPacket(sendPacket);
        }

        /// <summary>
        /// Parameter Ids as sent on the wire in one byte. The public Ids run 0x00 to 0x1A, and the
        /// private Ids run 215 to 255.
        /// </summary>
        public enum ConfigParamIds
        {
            // ========== Public config params ==========
            CONFIG_PARAM_ID__LOWER_THRESHOLD = 0x00,
            CONFIG_PARAM_ID__UPPER_THRESHOLD = 0x01,
            CONFIG_PARAM_ID__INVERT_X = 0x02,
            CONFIG_PARAM_ID__INVERT_Y = 0x03,
            CONFIG_PARAM_ID__SWAP_XY = 0x04,
            CONFIG_PARAM_ID__PALM_REJECT_WEIGHT_LIMIT = 0x05,
            CONFIG_PARAM_ID__PIXEL_AVERAGING = 0x06,
            CONFIG_PARAM_ID__MIN_TOUCH_TIME_MS = 0x07,
            CONFIG_PARAM_ID__MAX_TOUCHES = 0x08,
            CONFIG_PARAM_ID__FIRST_TOUCH_MODE_SELECTION = 0x09,
            CONFIG_PARAM_ID__PALM_REJECT_FLOOD_RADIUS = 0x0A,
            CONFIG_PARAM_ID__TOUCHCAL_TL_TARGET_X = 0x0B,
            CONFIG_PARAM_ID__TOUCHCAL_TL_TARGET_Y = 0x0C,
            CONFIG_PARAM_ID__TOUCHCAL_TL_MEASURED_X = 0x0D,
            CONFIG_PARAM_ID__TOUCHCAL_TL_MEASURED_Y = 0x0E,
            CONFIG_PARAM_ID__TOUCHCAL_BR_TARGET_X = 0x0F,
            CONFIG_PARAM_ID__TOUCHCAL_BR_TARGET_Y = 0x10,
            CONFIG_PARAM_ID__TOUCHCAL_BR_MEASURED_X = 0x11,
            CONFIG_PARAM_ID__TOUCHCAL_BR_MEASURED_Y = 0x12,
            CONFIG_PARAM_ID__ACTIVE_AREA_TL_X = 0x13,
            CONFIG_PARAM_ID__ACTIVE_AREA_TL_Y = 0x14,
            CONFIG_PARAM_ID__ACTIVE_AREA_BR_X = 0x15,
            CONFIG_PARAM_ID__ACTIVE_AREA_BR_Y = 0x16,
            CONFIG_PARAM_ID__FAULT_RECOVERY_TIMER = 0x17,
            CONFIG_PARAM_ID__LOG_INDEX = 0x18,
            CONFIG_PARAM_ID__LOG_SECONDS = 0x19,
            CONFIG_PARAM_ID__LOG_TRIGGER = 0x1A,
            /// <summary>
            /// 27 is the count of public Ids 0x00 through 0x1A (0 to 26), so it also serves as a
            /// range end.
            /// </summary>
            CONFIG_PARAM_ID__AFTER_LAST_PUBLIC_PARAM = 27, // = BEFORE_FIRST_PRIVATE_PARAM - START_OF_PUBLIC_CONFIG_PARAMS

            // ========== Private parameters ==========
            CONFIG_PARAM_ID__BEFORE_FIRST_PRIVATE_PARAM = 214, // = START_OF_PRIVATE_CONFIG_PARAMS + START_OF_PUBLIC_CONFIG_PARAMS
            CONFIG_PARAM_ID__FIRST_TOUCH_MODE_ON_PERSIST = 215,
            CONFIG_PARAM_ID__ALT_RESAMPLE_THRESHOLD_MAX = 216,
            CONFIG_PARAM_ID__ALT_MAX_TOUCHES = 217,
            CONFIG_PARAM_ID__DYNAMIC_EQUALISE_BY_COLUMN = 218,
            CONFIG_PARAM_ID__SHOW_INACTIVE_CELLS = 219,
            CONFIG_PARAM_ID__RESAMPLE_THRESHOLD_MAX = 220,
            CONFIG_PARAM_ID__SHOULDER_RATIO = 221,
            CONFIG_PARAM_ID__CONFIG_SYNC_PINS = 222,
            CONFIG_PARAM_ID__WRITE_SYNC_PINS = 223,
            CONFIG_PARAM_ID__NEARBY_POINT_RADIUS = 224,
            CONFIG_PARAM_ID__DATA_TIMER_MS = 225,
            CONFIG_PARAM_ID__SAMPLE_AND_HOLD_DELAY_DELTA = 226,
            CONFIG_PARAM_ID__RANDOM_DELAY_MAX = 227,
            CONFIG_PARAM_ID__ZERO_READING_WARNING_LEVEL = 228,
            CONFIG_PARAM_ID__RESERVED_229 = 229,
            CONFIG_PARAM_ID__DEFAULT_CURVE = 230,
            CONFIG_PARAM_ID__ALT_PIXEL_AVERAGING = 231,
            CONFIG_PARAM_ID__ALT_MAX_TRACK_DISTANCE = 232,
            CONFIG_PARAM_ID__ALT_RESAMPLE_MAX = 233,
            CONFIG_PARAM_ID__ALT_SAMPLE_REPEATS = 234,
            CONFIG_PARAM_ID__ALT_DYNAMIC_EQUALISE_TIME_MS = 235,
            CONFIG_PARAM_ID__ALT_MIN_TOUCH_TIME_MS = 236,
            CONFIG_PARAM_ID__FIRST_TOUCH_MODE_OFF_THRESHOLD = 237,
            CONFIG_PARAM_ID__FIRST_TOUCH_MODE_ON_THRESHOLD = 238,
            CONFIG_PARAM_ID__FIRST_TOUCH_MODE_DELAY = 239,
            CONFIG_PARAM_ID__INHIBIT_TIMER = 240,
            CONFIG_PARAM_ID__RESERVED_241 = 241,
            CONFIG_PARAM_ID__RESERVED_242 = 242,
            CONFIG_PARAM_ID__RESERVED_243 = 243,
            CONFIG_PARAM_ID__NOISE_REJECT_WEIGHT_LIMIT = 244,
            CONFIG_PARAM_ID__RESERVED_245 = 245,
            CONFIG_PARAM_ID__RESERVED_246 = 246,
            CONFIG_PARAM_ID__RESERVED_247 = 247,
            CONFIG_PARAM_ID__RESERVED_248 = 248,
            CONFIG_PARAM_ID__RESAMPLE_MAX = 249,
            CONFIG_PARAM_ID__SAMPLE_REPEATS = 250,
            CONFIG_PARAM_ID__DYNAMIC_EQUALISE_TIME_MS = 251,
            CONFIG_PARAM_ID__MAX_TRACK_DISTANCE = 252,
            CONFIG_PARAM_ID__RESERVED_253 = 253,
            CONFIG_PARAM_ID__RESERVED_254 = 254, // = MAX_CONFIG_PARAM_ID
            /// <summary>
            /// 255 is the largest value a one-byte Id can hold.
            /// </summary>
            CONFIG_PARAM_ID__READ_X = 255
        };

        /// <summary>
        /// Status Ids as sent in the one-byte Id of a status request or reply. The public Ids run
        /// 0x00 to 0x18, and the private Ids run 207 to 255.
        /// </summary>
        public enum StatusValueIds
        {
            // ========== Public status values ==========
            STATUS_VALUE_ID__CURRENT_SIGNAL_LEVEL = 0x00,
            STATUS_VALUE_ID__PALM_REJECT_WEIGHT = 0x01,
            /// <summary>
            /// isTouched reads this Id and treats any value above zero as touched.
            /// </summary>
            STATUS_VALUE_ID__NUM_LIVE_TOUCHES = 0x02,
            STATUS_VALUE_ID__NUM_RESAMPLED_CELLS = 0x03,
            STATUS_VALUE_ID__NUM_LIVE_ROWS = 0x04,
            STATUS_VALUE_ID__NUM_LIVE_COLUMNS = 0x05,
            STATUS_VALUE_ID__FRAME_RATE = 0x06,
            STATUS_VALUE_ID__NUM_ACTIVE_CELLS = 0x07,
            STATUS_VALUE_ID__CONNECTED_WIRE_X_FIRST = 0x08,
            STATUS_VALUE_ID__CONNECTED_WIRE_X_LAST = 0x09,
            STATUS_VALUE_ID__CONNECTED_WIRE_Y_FIRST = 0x0A,
            STATUS_VALUE_ID__CONNECTED_WIRE_Y_LAST = 0x0B,
            STATUS_VALUE_ID__STATUS_ACTIVE = 0x0C,
            STATUS_VALUE_ID__STATUS_OR_SINCE_PREVIOUS = 0x0D,
            STATUS_VALUE_ID__STATUS_AND_SINCE_PREVIOUS = 0x0E,
            STATUS_VALUE_ID__NUM_CONFIG_PARAMS = 0x0F,
            STATUS_VALUE_ID__NUM_STATUS_PARAMS = 0x10,
            STATUS_VALUE_ID__PROCESSOR_ID_0 = 0x11,
            STATUS_VALUE_ID__PROCESSOR_ID_1 = 0x12,
            STATUS_VALUE_ID__PROCESSOR_ID_2 = 0x13,
            STATUS_VALUE_ID__PROCESSOR_ID_3 = 0x14,
            STATUS_VALUE_ID__PROCESSOR_ID_4 = 0x15,
            STATUS_VALUE_ID__PROCESSOR_ID_5 = 0x16,
            STATUS_VALUE_ID__FAULT_RECOVERY_COUNTER = 0x17,
            STATUS_VALUE_ID__NUM_BOOTUPS = 0x18,
            /// <summary>
            /// 25 is the count of public status Ids 0x00 through 0x18.
            /// </summary>
            STATUS_VALUE_ID__AFTER_LAST_PUBLIC_PARAM = 25, // = BEFORE_FIRST_PRIVATE_PARAM - START_OF_PUBLIC_STATUS_VALUES
            
            // ========== Private status values ==========
            STATUS_VALUE_ID__BEFORE_FIRST_PRIVATE_PARAM = 206,
            STATUS_VALUE_ID__SHIELD_WIRE = 207,
            STATUS_VALUE_ID__NUM_INACTIVE_WIRES_Y = 208,
            STATUS_VALUE_ID__NUM_INACTIVE_WIRES_X = 209,
            STATUS_VALUE_ID__NEXT_INACTIVE_WIRE_Y = 210,
            STATUS_VALUE_ID__NEXT_INACTIVE_WIRE_X = 211,
            STATUS_VALUE_ID__NUM_ACTIVE_CELLS_CORE = 212,
            STATUS_VALUE_ID__NUM_FLASH_WRITES = 213,
            STATUS_VALUE_ID__FRAME_RATE_INSTANTANEOUS = 214,
            /// <summary>
            /// manageOptionBits reads this Id and passes its 16-bit value to SetOptionBits.
            /// </summary>
            STATUS_VALUE_ID__OPTION_BITS = 215,
            STATUS_VALUE_ID__READ_SYNC_PINS = 216,
            STATUS_VALUE_ID__NUM_Y_WIRES = 217,
            STATUS_VALUE_ID__NUM_X_WIRES = 218,
            STATUS_VALUE_ID__NUM_INHIBIT_MODE_ACTIVATIONS = 219,
            STATUS_VALUE_ID__NUM_FIRST_TOUCH_MODE_ACTIVATIONS = 220,
            STATUS_VALUE_ID__POWER_UP_TIMER_SECONDS = 221,
            STATUS_VALUE_ID__POWER_UP_TIMER_SECONDS_HIGH = 222,
            STATUS_VALUE_ID__STATUS_LEDS = 223,
            STATUS_VALUE_ID__CURRENT_SIGNAL_LEVEL_MIN = 224,
            STATUS_VALUE_ID__CURRENT_SIGNAL_LEVEL_MAX = 225,
            STATUS_VALUE_ID__CURRENT_SIGNAL_LEVEL_Y = 226,
            STATUS_VALUE_ID__CURRENT_SIGNAL_LEVEL_X = 227,
            STATUS_VALUE_ID__NUM_ZEROS_WARNING_MAX = 228,
            STATUS_VALUE_ID__NUM_ZEROS_WARNING = 229,
            STATUS_VALUE_ID__RESERVED_230 = 230,
            STATUS_VALUE_ID__AVERAGE_SIGNAL_LEVEL = 231,
            STATUS_VALUE_ID__RESERVED_232 = 232,
            STATUS_VALUE_ID__RESERVED_233 = 233,
            STATUS_VALUE_ID__RESERVED_234 = 234,
            STATUS_VALUE_ID__RESERVED_235 = 235,
            STATUS_VALUE_ID__NUM_PRIVATE_CONFIG_PARAMS = 236,
            STATUS_VALUE_ID__NUM_PRIVATE_STATUS_PARAMS = 237,
            STATUS_VALUE_ID__SAMPLE_AND_HOLD_DELAY = 238,
            STATUS_VALUE_ID__RESERVED_239 = 239,
            STATUS_VALUE_ID__STATUS_OR_SINCE_BOOT = 240,
            STATUS_VALUE_ID__STATUS_AND_SINCE_BOOT = 241,
            STATUS_VALUE_ID__NUM_TOUCHES_SINCE_BOOT = 242,
            STATUS_VALUE_ID__CURRENT_MAX_AGE = 243,
            STATUS_VALUE_ID__CURRENT_MAX_AGE_X = 244,
            STATUS_VALUE_ID__CURRENT_MAX_AGE_Y = 245,
            STATUS_VALUE_ID__RESERVED_246 = 246,
            STATUS_VALUE_ID__RESERVED_247 = 247,
            STATUS_VALUE_ID__RESERVED_248 = 248,
            STATUS_VALUE_ID__MEAN_ABS_DIFF_SAMPLE_REPEATS = 249,
            STATUS_VALUE_ID__RESERVED_250 = 250,
            STATUS_VALUE_ID__RESERVED_251 = 251,
            STATUS_VALUE_ID__RESERVED_252 = 252,
            STATUS_VALUE_ID__RESERVED_253 = 253,
            STATUS_VALUE_ID__RESERVED_254 = 254,
            STATUS_VALUE_ID__RESERVED_255 = 255
        };

    }//END OF CLASS
}//END OF NAMESPACE
