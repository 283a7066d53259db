namespace Bratetor.Comms
{
    // Enumeration is based on the parameter ids in the params table defined in the sst25flash code,
    // and also in the embDevFlash.h firmware file. Please make sure to synch with these source code files.
    public enum FlashParamIds
    {
        /// <summary>
        /// Members without an explicit value count up from 0, so inserting or removing one
        /// renumbers every member after it and breaks agreement with the firmware's table.
        /// </summary>
        DEVICE_MODE_ID,                                 //0
        GLASS_THICKNESS,                                //1
        LOWER_THRESHOLD,//2
        UPPER_THRESHOLD,//3
        NUM_X_PIXELS,//4
        NUM_Y_PIXELS,//5
        FLEXI_POSITION,//6
        PIXEL_AVERAGING,//7
        STAB_FACTOR,//8
        MIN_TOUCH_TIME,//9
        MAX_TOUCH_TIME,//10
        TX_TIMER_PERIOD,//11
        AUTO_EQUALIZATION_STATE,//12
        TEMP_COMPENSATION_STATE,//13
        USB_HEARTBEAT_STATE,//14
        FLIP_X,//15
        FLIP_Y,//16
        DELTA_OUTPUT_STATE,//17
        POINT_CLICK_STATE,//18
        CUSTOM_FRAME_AVERAGING_ENABLED,//19                                                      
        FRAME_AVERAGING_SAMPLES,//20
        PRESSURE_TRACKING_STATE,//21
        PRESSURE_TRACKING_MARGIN,//22
        PRESSURE_TRACKING_HISTORY,//23
        NOISE_FILTER_MASK,//24
        NOISE_FILTER_NUM_PEAKS_SINGLE_TOUCH_ID, //25
        NOISE_FILTER_NUM_PEAKS_DUAL_TOUCH_ID,//26
        X_WIRES_SCAN_MASK,//27
        Y_WIRES_SCAN_MASK,//28
        MAXMIN_FILTER_VALUE,//29
        NOISE_RECOVERY_TIME_ID, //30
        TALVATO_POINT_CLICK_MODE, //31 
        MRI_HW_TIMER_BASE, //32 
        MRI_HW_TIMER_MULTIPLIER,//33 
        PERCENTAGE_SCANNER_ENABLED, //34
        SHORT_DURATION_EQUALIZATION_ENABLED, //35
        NUMBER_RESAMPLE_AVERAGING_SAMPLES, //36
        SENSE_MULTIPLICATION_FACTOR, //37
        /// <summary>
        /// Equals 38, the count of members 0 to 37 above it; it is a count, not a setting, and code
        /// can use it to tell those members apart from the ones that follow.
        /// </summary>
        NUM_PUBLIC_NV_SETTINGS,//38
        /// <summary>
        /// The explicit 39 keeps this member and the ones after it fixed, even though the implicit
        /// value would already be 39.
        /// </summary>
        VELRANEX_X_MIN = 39,//39
        VELRANEX_Y_MIN,//40
        VELRANEX_X_MAX,//41
        VELRANEX_Y_MAX,//42
        CONFIG_OPTIONS,//43
        DEBUG_DATA_1,//44
        DEBUG_DATA_2,//45
        DEBUG_DATA_3,//46
        DEBUG_DATA_4,//47
        NUM_FLASH_WRITES,//48
        /// <summary>
        /// Equals 49, the total count of IDs 0 to 48; it is suitable as a loop bound or array
        /// length, not as a parameter to send.
        /// </summary>
        NUM_NV_SETTINGS//49 not a real parameter
    }
}
