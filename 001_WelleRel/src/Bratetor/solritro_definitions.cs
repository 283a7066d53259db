/*
 * Defines the numbers the controller protocol uses: packet type markers, message codes sent to the
 * controller, report codes it returns, version string ids, and bootloader command and response
 * codes with their size constants. Everything here is an enum or a constant, so nothing runs. Many
 * report codes reuse the number of the request code with the same name, such as 73 for the
 * versions report and 113 for a status value.
 */
using System;

namespace Bratetor
{
    namespace SolriTro
    {
        /// <summary>
        /// Three markers spaced two apart, 0x66, 0x68 and 0x6A; each trailing hex comment is the
        /// same value as its decimal.
        /// </summary>
        public enum PacketType
        {
            MasterRequest = 102,  // 0x66
            SlaveBroadcast = 104, // 0x68
            SlaveResponse = 106,  // 0x6a
        }

        /// <summary>
        /// Codes for messages sent to the controller. Every value, up to 186, fits in one byte. The
        /// numbering has gaps, and the later entries carry a MSGCODE_ prefix while earlier ones do
        /// not, so look a code up by its value as well as by its name.
        /// </summary>
        public enum MsgCode
        {
            /// <summary>
            /// Zero is named NULL, so a default-initialized MsgCode reads as NULL.
            /// </summary>
            NULL     = 0x00,	// 0x00

            /// <summary>
            /// ZXY500.UpdateASICRegister sends this code with a target byte followed by a 16-bit
            /// register value.
            /// </summary>
            SSM320_SEND_VIA_SPI = 34,
            READ_VIA_SPI = 37,
            RESTORE_FACTORY_SETTINGS            = 41,   //(0x29)
            SET_COARSE_SENSITIVITY              = 42,   //(0x2A)
            SET_THRESHOLD                       = 43,   //(0x2B)
            SET_DEVICE_MODE                     = 46,   // 0x2e
            SET_FLEXI_TAIL_POSITION             = 56,   //(0x38)
            SET_AXIS_FLIPS                      = 57,   // 0x39
            SET_POINT_CLICK_MODE                = 59,   // 0x3b
            CONTROLLER_RESET                    = 61,   // 0x3d
            FORCE_EQUALIZATION                  = 62,   // 0x3e
            SET_TOUCH_MODE                      = 63,   // 0x3f
			SET_RAW_MODE                        = 64,   // 0x40
            GET_SINGLE_TOUCH_DATA               = 65,   // 0x41
			GET_SINGLE_RAW_DATA                 = 66,   // 0x42
			STORE_UPDD_CAL_DATA                 = 67,   // 0x43
			PING                                = 71,   // 0x47
			ECHO                                = 72,	// 0x48
			GET_VERSIONS_REPORT                 = 73,   // 0x49
			GET_BASIC_SETTINGS                  = 74,	// 0x4a
			GET_ADVANCED_SETTINGS               = 75,	// 0x4b
			GET_SYSTEM_REPORT                   = 76,	// 0x4c
			SET_CONFIG_PARAM_VALUE              = 77,	// 0x4d
			GET_CONFIG_PARAM_VALUE              = 78,	// 0x4e
			GET_VERSION_STRING_ID               = 79,	// 0x4F
			SET_SCANNED_DATA_MODE               = 81,   // 0x51
			SET_TEST_DATA_MODE                  = 82,   // 0x52
			SET_SILENT_TOUCH_DATA_MODE          = 83,   // 0x53
			SET_DIAGONAL_SCANNED_DATA_MODE      = 84,   // 0x54
			SET_DIAGONAL_SHORTS_DATA_MODE       = 85,   // 0x55
			/// <summary>
			/// ZXY500.SetFailSafeMode sends this code with one byte, 1 to enable and 0 to disable.
			/// </summary>
			SET_FAILSAFE_MODE                   = 86,   // 0x56
			SET_REGION_DATA_MODE                = 87,   // 0x57
			BOOTLOADER_MSG_TO_ELVEZA_HID_ETS  = 98,   //(0x62)
			START_BOOTLOADER_FROM_APPLICATION   = 99,   //(0x63)
			RESET_SYSTEM_REPORT                 = 100,  //(0x64)	
			SET_TOUCH_CALIBRATION_DATA          = 103,  // 0x67
			GET_TOUCH_CALIBRATION_DATA          = 104,	// 0x68
			SET_DIGITAL_RESISTOR                = 111,	// 0x6F - Digital Resistor Control Message
			GET_STATUS_VALUE                    = 113,  //(0x71)
            SET_SAMPLE_AND_HOLD_DELAY_OVERRIDE  = 120,  //(0x78)
            SET_RESAMPLE_SIGNAL_LEVEL_OVERRIDE  = 121,  //(0x79)	
            DISABLE_FLASH_WRITE                 = 130,  //(0x82)
            ENABLE_FLASH_WRITE                  = 131,  //(0x83)
            FORCE_FLASH_WRITE                   = 132,  //(0x84)
            PEEK                                = 150,  //(0x96)
            UPDATE_VIRTUAL_BUTTON_DEFINITION    = 151,  //(0x97)
            GET_VIRTUAL_BUTTON_DEFINITION       = 152,  //(0x98)
            CLEAR_VIRTUAL_BUTTON_DEFINITION     = 153,  //(0x99)
            GET_TOUCH_DATA                      = 154,  //(0x9A)	
            CONTROLLER_RESET_OVERRIDE_NO_SENSOR = 155,  //(0x9B)
            SET_DISPLAY_AREA_DEFINITION         = 156,  //(0x9C)
            GET_DISPLAY_AREA_DEFINITION         = 157,  //(0x9D)
            MSGCODE_SET_TOUCHPAD_AREA_DEFINITION= 158,  //(0x9E)
            MSGCODE_GET_TOUCHPAD_AREA_DEFINITION= 159,  //(0x9F)
            MSGCODE_SET_CELL_MASK               = 160,  //(0xA0)
            MSGCODE_RAW_DATA_SHOWS_DIRT_ENABLE  = 161,  //(0xA1)
            MSGCODE_REGION_DATA_DONE            = 162,  //(0xA2)
            MSGCODE_MASTER_ENUMERATED           = 163,  //(0xA3)
            MSGCODE_SLAVE_EQUALISATION_REPORT   = 164,  //(0xA4)
            MSGCODE_SLAVE_CONFIGURATION_REPORT  = 165,  //(0xA5)
            MSGCODE_SLAVE_REGION_REPORT         = 166,  //(0xA6)
            MSGCODE_MASTER_CONFIG_PARAM_REPORT  = 167,  //(0xA7)
            MSGCODE_SLAVE_RAW_DATA_REPORT       = 168,  //(0xA8)
            MSGCODE_SLAVE_SCANNED_DATA_REPORT   = 169,  //(0xA9)
            MSGCODE_RUN_BL_FW                   = 170,  //(0xAA)
            MSGCODE_USB_COMMS_BYTE              = 171,  //(0xAB)
            MSGCODE_USB_COMMS_BUFFER_SIZE       = 172,  //(0xAC)
            MSGCODE_MASTER_RESET                = 173,  //(0xAD)
            MSGCODE_MASTER_STATUS_VALUE_REPORT  = 174,  //(0xAE)
            MSGCODE_READY                       = 175,  //(0xAF)
            MSGCODE_GO                          = 176,  //(0xB0)
            MSGCODE_EQUALISE_DONE               = 177,  //(0xB1)
            MSGCODE_CHECK_BL_STATE              = 178,  //(0xB2)
            MSGCODE_START_BOOTLOADER_FROM_APPLICATION_H7 = 179,  //(0xB3)
            MSGCODE_SET_MODE                    = 180,  //(0xB4)
            MSGCODE_SET_COLOUR                  = 181,  //(0xB5)
            MSGCODE_LERP_TO_COLOUR              = 182,  //(0xB6)
            MSGCODE_START_RAINBOW               = 183,  //(0xB7)
            MSGCODE_START_FADE                  = 184,  //(0xB8)
            MSGCODE_CLEAR                       = 185,  //(0xB9)
            /// <summary>
            /// ZXY500.RecordDataDial sends this code with no payload.
            /// </summary>
            MSGCODE_RECORD_DIAL_DATA            = 186,  //(0xBA)
        }

        /// <summary>
        /// Response Messages sent by the controller to an HID query from the host computer.</summary>
        public enum MsgRpt
        {
			/// <summary>
			/// Zero is named NULL, so a default-initialized MsgRpt reads as NULL.
			/// </summary>
			NULL            = 0x00,			// 0 (0x00)

            /// <summary>
            /// ACK and NAK take the ASCII control-character values 6 and 21.
            /// </summary>
            ACK = 6,                    // 6 (0x06)	
            NAK = 21,                   // 21 (0x15)	

            /// <summary>
            /// Data reports 64 to 66 share their numbers with MsgCode SET_RAW_MODE,
            /// GET_SINGLE_TOUCH_DATA and GET_SINGLE_RAW_DATA.
            /// </summary>
            RAW_DATA         = 64,		// 64 (0x40)
            TOUCH_DATA       = 65,		// 65 (0x41)
            SINGLE_RAW_DATA  = 66,		// 66 (0x42)

            /// <summary>
            /// From here on, most reports reuse the number of the MsgCode with the same name, for
            /// example ECHO at 72 and PEEK at 150.
            /// </summary>
            ECHO                    = 72,   // 72 (0x48)
            VERSIONS_REPORT         = 73,   // 73 (0x49)	
            BASIC_SETTINGS_REPORT   = 74,   // 74 (0x4A)
            ADVANCED_SETTINGS_REPORT= 75,   // 75 (0x4B)
	        SYSTEM_REPORT           = 76,   // 76 (0x4C)	
	        GET_CONFIG_PARAM_VALUE  = 78,   // 78 (0x4E)
	        GET_VERSION_STRING_ID   = 79,   // 79 (0x4F)
	        /// <summary>
	        /// No MsgCode carries 80, so this report has no request with the same number.
	        /// </summary>
	        GET_SPI_REGISTER_VALUE  = 80,   // 80 (0x50)
            GET_STATUS_VALUE        = 113,   // 113 (0x71)
            PEEK                    = 150,   // 150 (0x96)
            GET_VIRTUAL_BUTTON_DEFINITION= 152,   // 152 (0x98)
            GET_DISPLAY_AREA_DEFINITION  = 157,   // 157 (0x9D)
            /// <summary>
            /// 159 matches the number of MsgCode MSGCODE_GET_TOUCHPAD_AREA_DEFINITION, even though
            /// the names differ.
            /// </summary>
            GET_TOUCHPAD_DEFINITION      = 159    // 159 (0x9F)
        }; // MsgRpt

        /// <summary>
        /// Ids 0 to 5 each select one version string.
        /// </summary>
        public enum VersionStringId
        {
            BOOTLOADER_FIRMWARE_VERSION_STRING_ID = 0,       // 0x00
            APPLICATION_FIRMWARE_VERSION_STRING_ID = 1,       // 0x01
            HARDWARE_VERSION_STRING_ID = 2,       // 0x02
            APPLICATION_FIRMWARE_CUSTOMIZATION_VERSION_STRING_ID = 3,       // 0x03
            PROCESSOR_TYPE = 4,       // 0x04
            PROCESSOR_SN = 5,       // 0x05
            /// <summary>
            /// This is a count and not a real id. It stays one past the last real id, so update it
            /// if an id is added.
            /// </summary>
            NUM_VERSION_STRING_IDS                = 6        // 0x06
        } //Version String Ids

        /// <summary>
        /// Holds one string per VersionStringId, but the fields are not in id order: appFw comes
        /// first although its id is 1, and blFw's id is 0. Every field defaults to null, which
        /// ZXY500.manageBaseFirmwareRelease checks for before reading appFw.
        /// </summary>
        public struct VersionStringIds
        {
            public string appFw;
            public string blFw;
            public string hw;
            public string appFwCustomization;
            public string processorType;
            public string processorSn;
        }

        /// <summary>
        /// A struct that only holds a constant, reached as AppProtocolConsts.RawDataPayloadSize
        /// without an instance.
        /// </summary>
        public struct AppProtocolConsts
        {
            public const int RawDataPayloadSize = 62;
        }

        /// <summary>
        /// Groups the bootloader sizes and offset with two nested enums, referenced as
        /// BootloaderProtocol.Command and BootloaderProtocol.Response.
        /// </summary>
        public struct BootloaderProtocol
        {
            public const int DataSize = 64;                 // bytes == 0x40
	        public const int CRCSize = 2;                   // bytes == 0x02
	        /// <summary>
	        /// Defined as CRCSize, so both are 2 bytes and change together.
	        /// </summary>
	        public const int PInfoSize  = CRCSize;
            public const int FileCRCOffset = 0x004;


            // Bootloader Command Message Codes
            public enum Command
            {
                /// <summary>
                /// Commands form two groups, 1 to 5 with 10 and 11, and 79 with 101 to 105. The
                /// value 79 equals MsgCode.GET_VERSION_STRING_ID.
                /// </summary>
                DOWNLOAD = 1,
                REBOOT = 2,
                START_BOOTLOADER = 3,
                PING = 4,
                GET_BL_VERSIONS = 5,
                DOWNLOAD_H7 = 10,
                DOWNLOAD_MULTI = 11,
                MSGCODE_GET_VERSION_STRING = 79,  // 0x4F
                GET_INTEGRITY_TEST_STATE = 101,
                CMD_PEEK = 102,
                CMD_XFER_HASH = 103,
                CMD_XFER_RSA_SIGNATURE = 104,
                CMD_XFER_APPLICATION_VERSION_STRING = 105
            }

            // Bootloader Response Message Codes
            public enum Response
            {
                NULL        = 0x00,     // 0 (0x00)
                
                PINFO_FILE_SIZE_FAILURE = 1,
                BLOCK_WRITTEN = 2,
                PROGRAMMING_COMPLETE = 3,
                /// <summary>
                /// PING, BL_VERSIONS, MESSAGE_REPORT_VERSION_STRING_ID and the codes 101 to 105
                /// reuse the numbers of the matching Command members.
                /// </summary>
                PING = 4,
                BL_VERSIONS = 5,
                CRC_FAIL = 6,
                PROGRAMMING_FAILED = 7,
                UNKNOWN_COMMS_FAILURE = 8,
                MESSAGE_REPORT_VERSION_STRING_ID = 79,
                INTEGRITY_TEST_STATE = 101,
                PEEK = 102,
                RSP_XFER_HASH = 103,
                RSP_XFER_RSA_SIGNATURE = 104,
                RSP_XFER_APPLICATION_VERSION_STRING = 105,
                /// <summary>
                /// Here ACK is 170, whereas MsgRpt.ACK is 6, so a bootloader acknowledgement and an
                /// application acknowledgement are told apart by enum type and not by name.
                /// </summary>
                ACK = 170,
                ELVEZA_HID_ETS_NULL = 255
            }
        }

    }
}
