using System;          // for conversion to C# enums

namespace Bratetor.SolriTro
{
	public struct AppProtocolConsts
	{
		public const int RawDataPayloadSize = 62;
	}




	public struct BootloaderProtocol
	{
		public const int DataSize    = 64;
		public const int CRCSize     = 2;
		public const int PInfoSize   = 2;
		public const int FileCRCOffset   = 4;


		public enum Command
		{
			DOWNLOAD                              = 0x01,
			REBOOT                                = 0x02,
			START_BOOTLOADER                      = 0x03,
			PING                                  = 0x04,
			GET_BL_VERSIONS                       = 0x05,
			DOWNLOAD_H7                           = 0x0a,
			MSGCODE_GET_VERSION_STRING            = 79,
			GET_INTEGRITY_TEST_STATE              = 101,
			CMD_PEEK                              = 102,
			CMD_XFER_HASH                         = 103,
			CMD_XFER_RSA_SIGNATURE                = 104,
			CMD_XFER_APPLICATION_VERSION_STRING   = 105
		}

		public enum Response
		{
			NULL                                       = 0,
			PINFO_FILE_SIZE_FAILURE                    = 0x01,
			BLOCK_WRITTEN                              = 0x02,
			PROGRAMMING_COMPLETE                       = 0x03,
			PING                                       = 0x04,
			BL_VERSIONS                                = 0x05,
			CRC_FAIL                                   = 0x06,
			PROGRAMMING_FAILED                         = 0x07,
			UNKNOWN_COMMS_FAILURE                      = 0x08,
            MESSAGE_REPORT_VERSION_STRING_ID           = 79,
			INTEGRITY_TEST_STATE                       = 101,
			PEEK                                       = 102,
			RSP_XFER_HASH                              = 103,
			RSP_XFER_RSA_SIGNATURE                     = 104,
			RSP_XFER_APPLICATION_VERSION_STRING        = 105,
			ACK                                        = 170,
			ELVEZA_HID_ETS_NULL                      = 255
		}
	}


	// this is really a byte enum
	public enum MsgCode
	{
		NULL                       = 0,      // do nothing!

		SSM320_SEND_VIA_SPI        = 34,     // send a single byte via SPI to the ASIC
		READ_VIA_SPI               = 37,     // read a single byte via SPI from the ASIC

		RESTORE_FACTORY_SETTINGS   = 41,
		SET_COARSE_SENSITIVITY     = 42,     // for a single channel, for all channels etc. (will be in EEPROM...)
		SET_THRESHOLD              = 43,     // for a single channel, for all channels etc. (will be in EEPROM...)
		//   a feature of this command is that if the threshold is set to 0, then the channel will be DISABLED!
		//   the command should be immediately reflected by a GET_BASIC_SETTINGS (so that you can see that
		//   the channel is disabled...)

		SET_DEVICE_MODE            = 46,     // for a single channel, for all channels etc. (will be in EEPROM...)

		SET_FLEXI_TAIL_POSITION    = 56,     // Zagi boards allow flexi-tails to be routed either up or down the device,
		//   and this command tells the controller which direction has been chosen...

		SET_AXIS_FLIPS             = 57,     // Just in case the wires on the glass are routed 'the wrong way around'...

		SET_POINT_CLICK_MODE       = 59,     // touch on one wire, release on the other

		CONTROLLER_RESET           = 61,

		FORCE_EQUALIZATION         = 62,     // trigger either a double equalization or a reset (reset saves power...)

		SET_TOUCH_MODE             = 63,
		SET_RAW_MODE               = 64,
		GET_SINGLE_TOUCH_DATA      = 65,     // provide a single touch result, after the 'touch mode' has been set
		GET_SINGLE_RAW_DATA        = 66,     // provide a single raw data, after the 'raw mode' has been set

		STORE_UPDD_CAL_DATA        = 67,     // user process data to save 'cal' data in EEPROM for an UPDD

		PING                       = 71,     // master role - controller responds with its unique ID
		ECHO                       = 72,     // master role - controller simply sends the data back in its response

		GET_VERSIONS_REPORT        = 73,     // request a report containing the current hardware/software versions

		GET_BASIC_SETTINGS         = 74,     // all the settings you might want in order to make the simple application
		//   which demonstrates basic FW capabilities
		GET_ADVANCED_SETTINGS      = 75,     // all the settings you might want in order to construct an advanced application
		//   which makes full use of the capabilities of the FW
		GET_SYSTEM_REPORT          = 76,     // when the MessagePacket that you receive does not look like you expect (or is all zeros)
		//   it's nice to know what happened...
		//   this command should zero the 'cause' while it reports... so that the next time you ask you can
		//   receive a fresh report...

		SET_CONFIG_PARAM_VALUE          = 77,     // provides an universal extension capability...  just a list of 'command blocks' really
		GET_CONFIG_PARAM_VALUE          = 78,

        GET_VERSION_STRING_ID           = 79, // get a string id for the version

		SET_SCANNED_DATA_MODE           = 81,
		SET_TEST_DATA_MODE              = 82,
		SET_SILENT_TOUCH_DATA_MODE      = 83,
		SET_DIAGONAL_SCANNED_DATA_MODE  = 84,
		SET_DIAGONAL_SHORTS_DATA_MODE   = 85,
		SET_FAILSAFE_MODE               = 86,
		SET_REGION_DATA_MODE            = 87,

		BOOTLOADER_MSG_TO_ELVEZA_HID_ETS       = 98, // developmental command to allow .NET GUI to send messages to the door lock bootloader
		START_BOOTLOADER_FROM_APPLICATION        = 99, // request for the controller to reset into bootloader mode
		RESET_SYSTEM_REPORT                      = 100, // request to zero the reset reason after it's declared...

		SET_TOUCH_CALIBRATION_DATA               = 103,
		GET_TOUCH_CALIBRATION_DATA               = 104,

		SET_DIGITAL_RESISTOR                     = 111, // set the values (x0R - x2R) of the digital pots

		GET_STATUS_VALUE                         = 113, // a command which returns a status value which depends on the argument supplied

		SET_SAMPLE_AND_HOLD_DELAY_OVERRIDE  = 120, // factory debug - override the sample and HOLD delays
		SET_RESAMPLE_SIGNAL_LEVEL_OVERRIDE  = 121, // factory debug - override the 'resample signal level' value

		DISABLE_FLASH_WRITE                 = 130, // don't allow the physical memory to be updated...
		ENABLE_FLASH_WRITE                  = 131, // allow the physical memory to be updated...
		FORCE_FLASH_WRITE                   = 132, // update the physical memory (if this is enabled...)

		PEEK                                = 150, // example: debug command

		UPDATE_VIRTUAL_BUTTON_DEFINITION    = 151, // (BSC) define a virtual button zone...
		GET_VIRTUAL_BUTTON_DEFINITION       = 152, // (BSC) get the 'BSC' zone definition
		CLEAR_VIRTUAL_BUTTON_DEFINITION     = 153, // (BSC) remove all the virtual button zones...

		GET_TOUCH_DATA                      = 154, // Q&D - returns touch data

		CONTROLLER_RESET_OVERRIDE_NO_SENSOR = 155, // sometimes the sensor is not connected / isolated...

		SET_DISPLAY_AREA_DEFINITION         = 156, // set resolution which display map will be mapped onto...
		GET_DISPLAY_AREA_DEFINITION         = 157, // get the current resolution...
		MSGCODE_SET_TOUCHPAD_AREA_DEFINITION = 158, // set the size of the touchable area...
		MSGCODE_GET_TOUCHPAD_AREA_DEFINITION = 159, // get the area...
		MSGCODE_SET_CELL_MASK               = 160, // update multiple cell 'mask' bits
		MSGCODE_RAW_DATA_SHOWS_DIRT_ENABLE  = 161, // 1: raw data will show 'dirt'  0: raw data will show signal levels

		MSGCODE_REGION_DATA_DONE            = 162, // host -> controller message
		MSGCODE_MASTER_ENUMERATED           = 163, // master -> host message... broadcast after enumeration completed
		MSGCODE_SLAVE_EQUALISATION_REPORT   = 164, // slave -> master message...
		MSGCODE_SLAVE_CONFIGURATION_REPORT  = 165, // slave -> master message...
		MSGCODE_SLAVE_REGION_REPORT         = 166, // slave -> master message...
		MSGCODE_MASTER_CONFIG_PARAM_REPORT  = 167,
		MSGCODE_SLAVE_RAW_DATA_REPORT       = 168, // unused message code - careful!
		MSGCODE_SLAVE_SCANNED_DATA_REPORT   = 169, // unused message code - careful!

		MSGCODE_RUN_BL_FW                   = 170, // calling this will cease application execution and run the bootloader
		MSGCODE_USB_COMMS_BYTE              = 171, // check the control byte for USB Comms legacy restrictions
		MSGCODE_USB_COMMS_BUFFER_SIZE       = 172, // change the usb transfer buffer size (bulk & interrupt)

		MSGCODE_MASTER_RESET                = 173, // master -> slave self reset

		MSGCODE_MASTER_STATUS_VALUE_REPORT  = 174, // master -> host status report

		MSGCODE_READY                       = 175, // slave -> master / message -> application code
		MSGCODE_GO                          = 176, // master -> slave / message -> application code
		MSGCODE_EQUALISE_DONE               = 177, // message -> application code
		MSGCODE_CHECK_BL_STATE              = 178, // command -> check for DECODE_BL_STATE_MASK flag
		MSGCODE_START_BOOTLOADER_FROM_APPLICATION_H7 = 179, // request for the controller to reset into bootloader mode for H7 BL
	};

	public enum MsgRpt
	{
		NULL                             = 0,
		ACK                              = 0x06, // ACK - no command has yet been received for this controller...
		NAK                              = 0x15, // NAK

		RAW_DATA                         = 0x40,    // 64 - raw data for all channels is being sent
		TOUCH_DATA                       = 0x41,    // 65 - touch data for all channels is being sent
		SINGLE_RAW_DATA                  = 0x42,    // 66 - a reply to GET_SINGLE_RAW_DATA message

		ECHO                             = 72,
		VERSIONS_REPORT                  = 73,  // contains version information...
		BASIC_SETTINGS_REPORT            = 74,
		ADVANCED_SETTINGS_REPORT         = 75,
		SYSTEM_REPORT                    = 76,
		GET_CONFIG_PARAM_VALUE           = 78,

        GET_VERSION_STRING_ID            = 79 /* 0x4f */,

		GET_SPI_REGISTER_VALUE           = 80,
		GET_STATUS_VALUE                 = 113, // response code for GET_STATUS_VALUE command - value depends on command argument

		PEEK                             = 150,
		GET_VIRTUAL_BUTTON_DEFINITION    = 152, // get the 'BSC' zone definition
		GET_DISPLAY_AREA_DEFINITION      = 157, // get the current resolution...
		GET_TOUCHPAD_DEFINITION          = 159, // get the touchpad
	}



	public enum PacketType
	{
		MasterRequest      = 0x66,
		SlaveBroadcast     = 0x68,
		SlaveResponse      = 0x6a
	}




	public enum VersionStringId
	{
		BOOTLOADER_FIRMWARE_VERSION_STRING_ID                = 0x00,
		APPLICATION_FIRMWARE_VERSION_STRING_ID               = 0x01,
		HARDWARE_VERSION_STRING_ID                           = 0x02,
		APPLICATION_FIRMWARE_CUSTOMIZATION_VERSION_STRING_ID = 0x03,
		PROCESSOR_TYPE                                       = 0x04,
		PROCESSOR_SN                                         = 0x05,
		NUM_VERSION_STRING_IDS                               = 0x06,
	}

	public struct VersionStringIds
	{
		public string appFw;
		public string blFw;
		public string hw;
		public string appFwCustomization;
		public string processorType;
		public string processorSn;
	}
}
