namespace Bratetor.SolriTro
{
    using System;

    /// <summary>
    /// Contains definitions of the PC-Master Application protocol message codes.
    /// </summary>
    /// <remarks>This is a direct mapping of the [ICD] Master Application document
    /// into C# enums.  Any changes to protocol info that has affected these enumerations
    /// is henceforth emphasised with comments containing the text [ICD] as {ICD: DD-MM-YYYY},
    /// where DD-MM-YYYY is the date.</remarks>
    public enum MsgCode 
    {
        NULL = 0x00,
        SSM320_SEND_VIA_SPI = 0x22,
        READ_VIA_SPI = 0x25,
        RESTORE_FACTORY_SETTINGS = 0x29,                                    /* {ICD: 18-04-2007} */
        SET_COARSE_SENSITIVITY = 0x2A,
        SET_THRESHOLD = 0x2B,
        SET_DEVICE_MODE = 0x2E,                                             /* {ICD: 18-04-2007} */
        SET_FLEXI_TAIL_POSITION = 0x38,                                     /* {ICD: 18-04-2007} */
        SET_AXIS_FLIPS = 0x39,                                              /* {ICD: 18-04-2007} */
        SET_POINT_CLICK_MODE = 0x3B,                                        /* {ICD: 18-04-2007} */
        CONTROLLER_RESET = 0x3D,                                            /* {ICD: 05-04-2006} */
        FORCE_EQUALIZATION =0x3E, 
        SET_TOUCH_MODE = 0x3F,                                              /* {ICD: 18-04-2007} */
        SET_RAW_MODE = 0x40,                                                /* {ICD: 05-04-2006} */
        GET_SINGLE_TOUCH_DATA = 0x41,
        GET_SINGLE_RAW_DATA = 0x42,
        STORE_UPDD_CAL_DATA = 0x43,
        PING = 0x47,
        ECHO = 0x48,                                                        /* {ICD: 05-04-2006} */
        GET_VERSIONS_REPORT = 0x49,                                         /* {ICD: 18-04-2007} */
        GET_BASIC_SETTINGS = 0x4A,
        GET_ADVANCED_SETTINGS = 0x4B,
        GET_SYSTEM_REPORT = 0x4C,
        SET_CONFIG_PARAM_VALUE = 0x4D,                                      /* {ICD: 18-04-2007} */
        GET_CONFIG_PARAM_VALUE = 0x4E,                                      /* {ICD: 18-04-2007} */
        GET_VERSION_STRING_ID = 0x4F,                                       /* {ICD: 18-04-2007} */
        SET_SCANNED_DATA_MODE = 0x51,                                       /* {ICD: 05-04-2006} */
        SET_TEST_DATA_MODE = 0x52,                                          /* {ICD: 05-04-2006} */
        SET_SILENT_TOUCH_DATA_MODE = 0x53,
        SET_DIAGONAL_SCANNED_DATA_MODE = 0x54,
        SET_DIAGONAL_SHORTS_DATA_MODE = 0x55,
        SET_FAILSAFE_MODE = 0x56,
        SET_REGION_DATA_MODE = 0x57,
        BOOTLOADER_MSG_TO_ELVEZA_HID_ETS = 0x62,                          /* {ICD: 18-04-2007} */
        START_BOOTLOADER_FROM_APPLICATION = 0x63,                           /* {ICD: 19-04-2007} */
        RESET_SYSTEM_REPORT = 0x64,                                         /* {ICD: 18-04-2007} */
        SET_TOUCH_CALIBRATION_DATA = 0x67,                                  /* {ICD: 18-04-2007} */
        GET_TOUCH_CALIBRATION_DATA = 0x68,                                  /* {ICD: 18-04-2007} */
        SET_DIGITAL_RESISTOR = 0x6F,
        GET_STATUS_VALUE = 0x71,
        SET_SAMPLE_AND_HOLD_DELAY_OVERRIDE = 0x78,                          /* {ICD: 18-04-2007} */
        SET_RESAMPLE_SIGNAL_LEVEL_OVERRIDE = 0x79,                          /* {ICD: 18-04-2007} */
        DISABLE_FLASH_WRITE = 0x82,                                         /* {ICD: 19-04-2007} */
        ENABLE_FLASH_WRITE = 0x83,                                          /* {ICD: 19-04-2007} */
        FORCE_FLASH_WRITE = 0x84,                                           /* {ICD: 19-04-2007} */
        PEEK = 0x96,                                                        /* {ICD: 15-06-2007} */
        UPDATE_VIRTUAL_BUTTON_DEFINITION = 0x97,                            /* {ICD: 15-06-2007} */
        GET_VIRTUAL_BUTTON_DEFINITION = 0x98,                               /* {ICD: 15-06-2007} */
        CLEAR_VIRTUAL_BUTTON_DEFINITION = 0x99,                             /* {ICD: 15-06-2007} */
        GET_TOUCH_DATA = 0x9A,                                              /* {ICD: API v15-02-2008} */
        CONTROLLER_RESET_OVERRIDE_NO_SENSOR = 0x9B,                         /* {ICD: 11-01-2008} */
        SET_DISPLAY_AREA_DEFINITION = 0x9C,                                 /* {ICD: 24-04-2008} */
        GET_DISPLAY_AREA_DEFINITION = 0x9D,                                 /* {ICD: 24-04-2008} */
        MSGCODE_SET_TOUCHPAD_AREA_DEFINITION = 0x9E,                        /* {ICD: 18-08-2008} */
        MSGCODE_GET_TOUCHPAD_AREA_DEFINITION = 0x9F,                        /* {ICD: 18-08-2008} */
        MSGCODE_SET_CELL_MASK = 0xA0,                                       /* {ICD: 18-08-2008} */
        MSGCODE_RAW_DATA_SHOWS_DIRT_ENABLE = 0xA1,                          /* {ICD: 10-11-2008} */
        MSGCODE_REGION_DATA_DONE = 0xA2,                                    /* {SlaveConfigurationReport ICD: 11-11-2008} */
        MSGCODE_MASTER_ENUMERATED = 0xA3,                                   /* {EnumerationResult ICD: 11-11-2008} */
        MSGCODE_SLAVE_EQUALISATION_REPORT = 0xA4,                           /* {SlaveEqualisationReport ICD: 11-11-2008} */
        MSGCODE_SLAVE_CONFIGURATION_REPORT = 0xA5,                          /* {SlaveConfigurationReport ICD: 11-11-2008} */
        MSGCODE_SLAVE_REGION_REPORT = 0xA6,                                 /* {SlaveRegionReport ICD: 11-11-2008} */
        MSGCODE_MASTER_CONFIG_PARAM_REPORT = 0xA7,                          /* {MasterConfigParamReport ICD: 11-11-2008} */
        MSGCODE_SLAVE_RAW_DATA_REPORT = 0xA8,                               /* {SlaveRawDataReport ICD: 11-11-2008} */
        MSGCODE_SLAVE_SCANNED_DATA_REPORT = 0xA9,                           /* {SlaveScannedDataReport ICD: 11-11-2008} */
        MSGCODE_RUN_BL_FW = 0xAA,                                           /* {BlankICD: 23-02-2009} */
        MSGCODE_USB_COMMS_BYTE = 0xAB,                                      /* {BlankICD: 23-02-2009} */
        MSGCODE_USB_COMMS_BUFFER_SIZE = 0xAC,                               /* {BlankICD: 23-02-2009} */
        MSGCODE_MASTER_RESET = 0xAD,                                        /* {SlaveConfigurationReport ICD: 11-11-2008} */
        MSGCODE_MASTER_STATUS_VALUE_REPORT = 0xAE,                          /* {SlaveConfigurationReport ICD: 11-11-2008} */
        MSGCODE_READY = 0xAF,                                               /* {BlankICD: 14-03-2010} */
        MSGCODE_GO = 0xB0,                                                  /* {BlankICD: 14-03-2010} */
        MSGCODE_EQUALISE_DONE = 0xB1,                                       /* {SlaveConfigurationReport ICD: 14-03-2010} */
        MSGCODE_CHECK_BL_STATE = 0xB2,                                      /* {SlaveConfigurationReport ICD: ?} */
        MSGCODE_START_BOOTLOADER_FROM_APPLICATION_H7 = 0xB3,                /* {SlaveConfigurationReport ICD: ?} */
        MSGCODE_SET_MODE = 0xB4,                /* set system mode */
        MSGCODE_SET_COLOUR = 0xB5,              /* set current colour */
        MSGCODE_LERP_TO_COLOUR = 0xB6,          /* lerp to new colour over time, non-blocking */
        MSGCODE_START_RAINBOW = 0xB7,           /* start rainbow effect */
        MSGCODE_START_FADE = 0xB8,              /* start fade effect */
        MSGCODE_CLEAR = 0xB9,                   /* Clear all effects and lerp to OFF */
        MSGCODE_RECORD_DIAL_DATA = 0xBA,        /* Start or stop a dial data record */
    }

    public enum MsgRpt {  
        NULL = 0x00,
        ACK = 0x06,
        NAK = 0x15,
        RAW_DATA = 0x40,
        TOUCH_DATA = 0x41,
        SINGLE_RAW_DATA = 0x42,
        ECHO = 0x48,                               /* {ICD: 05-04-2006} */
        VERSIONS_REPORT = 0x49,                    /* {ICD: 18-04-2007} */
        BASIC_SETTINGS_REPORT = 0x4A,
        ADVANCED_SETTINGS_REPORT = 0x4B,
        SYSTEM_REPORT = 0x4C,
        GET_CONFIG_PARAM_VALUE = 0x4E,
        GET_VERSION_STRING_ID = 0x4F,              /* {ICD: 23.08.2007} */
        GET_SPI_REGISTER_VALUE = 0x50,
        GET_STATUS_VALUE = 0x71,
        PEEK = 0x96,                               /* {ICD: 15-06-2007} */
        GET_VIRTUAL_BUTTON_DEFINITION = 0x98,      /* {ICD: 15-06-2007} */
        GET_DISPLAY_AREA_DEFINITION = 0x9D,        /* {ICD: 24-04-2008} */
        GET_TOUCHPAD_DEFINITION = 0x9F             /* {ICD: 25-08-2008} */
    }
    
    /// <summary>
    /// PC-Master application protocol packet type.
    /// </summary>
    /// <remarks>Used only in this file to set expectations for 
    /// entries in the packet type field of the packet.</remarks>
    public enum PacketType
    {
        MasterRequest      = 0x66,  // 102
        SlaveBroadcast     = 0x68,  // 104
        SlaveResponse      = 0x6A   // 106
    };

    /// <summary>
    /// Protocol constants related to the device application, such as sizes.
    /// </summary>
    public struct AppProtocolConsts
    {
        public const int RawDataPayloadSize = 62;
    };

    /// <summary>
    /// Available Version string IDs for use with GetVersionString.
    /// </summary>
    /// <remarks>NextGen Controllers support more version strings than the baseline protocol.</remarks>
    public enum VersionStringId {
        BOOTLOADER_FIRMWARE_VERSION_STRING_ID     = 0x00, /* Get version string of the bootloader firmware. */
        APPLICATION_FIRMWARE_VERSION_STRING_ID    = 0x01, /* Get version string of the application's build version. */
        HARDWARE_VERSION_STRING_ID                = 0x02, /* Get version string that identifies the controller's hardware. */
        APPLICATION_FIRMWARE_CUSTOMIZATION_VERSION_STRING_ID = 0x03, /* Get version string of the application's customer specific build. */
        PROCESSOR_TYPE = 0x04,
        PROCESSOR_SN = 0x05,
        NUM_VERSION_STRING_IDS = 0x06,    /* Number of version string IDs supported. */
    };

    /// <summary>
    /// Holds the various part's version string.
    /// </summary>
    public struct VersionStringIds
    {
        public String appFw;                /* Application firmware version */
        public String blFw;                 /* Bootloader firmware version */
        public String hw;                   /* Hardware version */
        public String appFwCustomization;   /* Application firmware customization version */
        public String processorType;        /* Processor type */
        public String processorSn;          /* Processor Serial Number (S/N) (Available in H7 only) */
    }
}
