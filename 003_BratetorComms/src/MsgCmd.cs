namespace Bratetor.Comms
{
    // This enumeration defines the command codes that are available in an MSG packet.
    public enum MsgCmd
    {
        /* SSM320 driver commands (31-34) */
        SSM320_RESET = 31,                                  // Reset the SSM320
        /// <summary>
        /// Value 33 is not assigned anywhere in this enum, so the SSM320 group uses 31, 32 and 34
        /// only.
        /// </summary>
        PUT_SSM320_IN_STANDBY = 32,                         // Put the SSM320 into standby mode
        SSM320_SEND_VIA_SPI = 34,                           // Send data via SPI port to the SSM320

        /* Device status commands (35-36) */
        ENTER_LOW_POWER_MODE = 35,                          // Put the device into low power mode
        /// <summary>
        /// Values 37 to 39 are unassigned; the next code is 40.
        /// </summary>
        SET_TOUCH_RELEASE_TIME = 36,                        // Sets the touch release time

        /* MTC_7_0_0_2012_02_24_Architecture */
        SET_FRAME_AVERAGING_SAMPLES = 40,                   // Sets the number of samples to perform frame averaging on

        /* Utility commands (41) */
        RESTORE_FACTORY_SETTINGS = 41,                      // Set device to default settings

        /* Controller parameter commands (42-59) */
        SET_COARSE_SENSITIVITY = 42,                        // Sets Coarse sensitivity 
        /// <summary>
        /// Codes 42 to 59 are a contiguous block; adding a setter here means taking a value outside
        /// this range because every slot is used.
        /// </summary>
        SET_THRESHOLD = 43,                                 // Sets Threshold value
        SET_AVERAGE_FRAMES = 44,                            // Sets the number of frames averaged
        SET_STAB_FACTOR = 45,                               // Sets the stabilisation factor       
        SET_DEVICE_MODE = 46,                               // Sets the Device Mode                         
        SET_MAX_TOUCH_TIME = 47,                            // Set the maximum touch time
        SET_TX_TIMER = 48,                                  // Sets the Tx timer period
        SET_SUBSENSOR_OUT = 49,                             // Sets the sub sensor output
        SET_AUTO_EQUALISATION = 50,                         // Enables/Disables Auto Equalisation
        SET_X_RESOLUTION = 51,                              // Resolution Max X
        SET_Y_RESOLUTION = 52,                              // Resolution Max Y
        SET_SERIAL_NUMBER = 53,                             // Store a device serial number
        SET_MIN_TOUCH_TIME = 54,                            // Set the minimum touch time
        SET_USB_HEARTBEAT_STATE = 55,                       // Enable or disable the USB heartbeat
        SET_FLEXI_TAIL_POSITION = 56,                       // Select a flexi tail position
        SET_AXIS_FLIPS = 57,                                // Enable or disable X or Y axis flip
        SET_DELTA_MODE = 58,                                // Enable or disable Delta Event/Data output from the device
        /// <summary>
        /// Values are sent as a single byte in the packet, so every code here must stay within 0 to
        /// 255.
        /// </summary>
        SET_POINT_CLICK_MODE = 59,                          // Enable or disable Point and Click 'Touch' Mode in the Controller

        /* Debug and Test commands (60-66) */
        SET_NOISE_FILTER_MASK = 60,                         // Enable/Disable noise filters
        CONTROLLER_RESET = 61,                              // Reset the controller via a command
        FORCE_EQUALIZATION = 62,                            // Force equalisation at run-time
        SET_TOUCH_MODE = 63,                                // Switch controller mode to touch output mode
        SET_RAW_MODE = 64,                                  // Switch controller mode to raw data mode
        GET_SINGLE_TOUCH_DATA = 65,                         // Return a single frame in the form of a touch event
        GET_SINGLE_RAW_DATA = 66,                           // Return a single frame in the form of a raw event

        /* MTC_2_9_4_2012_01_03_Architecture - Store/retrieve calibration parameters */
        STORE_CAL_DATA = 67,                                // Store the provided data in the non-volatile memory
        GET_CAL_DATA = 68,                                  // Return the stored data

        /// <summary>
        /// This code, 69, belongs to the block of debug, test and calibration commands that runs
        /// from 60 to 70.
        /// </summary>
        SET_PRESSURE_TRACKING_PARAMS = 69,                  // Change the pressure tracking parameters 

        /* Controller feature addition commands (70)*/
        SET_TEMP_COMPENSATION = 70,                         // Switch on or off temperature compensation 

        /* Host support commands (71-79)*/
        PING = 71,                                          // Check device connectivity
        ECHO = 72,                                          // Echo one byte to check correct operation of data line
        GET_VERSIONS = 73,                                  // Retrieve device versions
        GET_BASIC_SETTINGS = 74,                            // Return basic settings
        GET_ADVANCED_SETTINGS = 75,                         // Return advanced settings
        GET_SYSTEM_REPORT = 76,                             // Return the system report
        /// <summary>
        /// The parameter sent with this code and with GET_FLASH_PARAM_VALUE is chosen from
        /// FlashParamIds.
        /// </summary>
        SET_FLASH_PARAM_VALUE = 77,                         // Set the value of a parameter that is stored in Flash
        GET_FLASH_PARAM_VALUE = 78,                         // Get the value of a parameter that is stored in Flash
        /// <summary>
        /// Its value, 79, equals BootLoader.Command.MSGCODE_GET_VERSION_STRING and
        /// BootLoader.Response.MESSAGE_REPORT_VERSION_STRING_ID, so those constants must change
        /// together with this one.
        /// </summary>
        GET_VERSION_STRING_ID = 79,                         // Retrieve the device Version String

        /* MTC_5_0_1_2012_02_03_Architecture */
        SET_SCANNED_DATA_MODE = 81,                         // Set scanned data mode
        /// <summary>
        /// Value 80 is unassigned, and so are 83 to 98.
        /// </summary>
        SET_TEST_DATA_MODE = 82,                            // Set test data mode
        
        /* MTC_2_9_0_2011_11_25_Architecture : Commands to support further features (99-113) */
        START_BOOTLOADER_FROM_APPLICATION = 99,             // Instruct the Main Application to reset and move to the Boot Loader
        RESET_SYSTEM_REPORT = 100,                          // Reset the System Report Status
        OUTPUT_POINT_PREDICTIONS = 101,                     // Turn point prediction reporting on or off

        SEND_DEBUG_DATA = 102,                              // Request a debug data message 

        SET_CALIBRATION_COEFFICIENTS = 103,                 // Load the calibration coefficients
        GET_CALIBRATION_COEFFICIENTS = 104,                 // Req for current calibration coefficients

        START_FIXED_RAW_DATA_TIMER = 105,                   // Starts a timer which sends a raw data frame after a delay

        START_BAD_CRC_TIMER = 106,                          // Starts sending corrupted debug data frames. Used for testing the comms system

        /// <summary>
        /// Both this member and GET_WIRE_ACTIVE equal 110, so they compare equal and Enum.GetName
        /// or ToString on the value 110 can return either name.
        /// </summary>
        SET_TALVATO_POINT_CLICK_MODE = 110,                   // Sets the Talvato point click mode

        /// <summary>
        /// Members from here down are listed out of numeric order; the number, not the position, is
        /// what goes on the wire.
        /// </summary>
        SET_MAX_MEAN_STANDDARDDEV_DATA_MODE = 107,          // Max, Mean, Standard Deviations mode

        SET_RAWDATA_16BIT_TOGGLE_DATA_MODE = 108,           // Raw Sense Values mode, 16 bit toggled 

        SET_WIRE_ACTIVE = 109,                              // Enables/Disables the corresponding X or Y wire
        GET_WIRE_ACTIVE = 110,                              // Gets the corresponding Enabled/Disabled state flags        

        SET_DIGITAL_RESISTOR = 111,                         // Sets the digital resistor

        SET_FREQUENCY_AUTO_SCAN_DATA_MODE = 112,            // Frequency Auto Scan Data Mode
        
        /// <summary>
        /// Value 113 is the highest command code of this block.
        /// </summary>
        GET_READ_ONLY_PARAM_VALUE = 113,                    // Read a Read-Only Parameter

        /* Flash write control (130-132) */
        DISABLE_FLASH_WRITE = 130,                          // Config param changes go to RAM only
        ENABLE_FLASH_WRITE = 131,                           // Config param changes go to flash again
        FORCE_FLASH_WRITE = 132                             // Store the config params held in RAM to flash
    };
}
