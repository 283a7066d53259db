namespace Bratetor.Comms
{
    public enum FlashParamId
    {
        DEVICE_MODE_FLASH_ID = 0, //NOTE: Previously this value was fixed so don't change!
        GLASS_THICKNESS_FLASH_ID = 1, //NOTE: Previously this value was fixed so don't change!
        LOWER_THRESHOLD_FLASH_ID = 2, //NOTE: Previously this value was fixed so don't change!
        UPPER_THRESHOLD_FLASH_ID = 3, //NOTE: Previously this value was fixed so don't change!
        NUM_X_PIXELS_FLASH_ID = 4, //NOTE: Previously this value was fixed so don't change!
        NUM_Y_PIXELS_FLASH_ID = 5, //NOTE: Previously this value was fixed so don't change!
        FLEXI_POSITION_FLASH_ID = 6, //NOTE: Previously this value was fixed so don't change!
        PIXEL_AVERAGING_FLASH_ID = 7, //NOTE: Previously this value was fixed so don't change!
        STAB_FACTOR_FLASH_ID = 8, //NOTE: Previously this value was fixed so don't change!
        MIN_TOUCH_TIME_FLASH_ID = 9, //NOTE: Previously this value was fixed so don't change!
        MAX_TOUCH_TIME_FLASH_ID = 10, //NOTE: Previously this value was fixed so don't change!
        TX_TIMER_PERIOD_FLASH_ID = 11, //NOTE: Previously this value was fixed so don't change!
        AUTO_EQUALIZATION_STATE_FLASH_ID = 12, //NOTE: Previously this value was fixed so don't change!
        TEMPERATURE_COMPENSATION_STATE_FLASH_ID = 13, //NOTE: Previously this value was fixed so don't change!
        USB_HEARTBEAT_STATE_FLASH_ID = 14, //NOTE: Previously this value was fixed so don't change!
        FLIP_X_FLASH_ID = 15, //NOTE: Previously this value was fixed so don't change!
        FLIP_Y_FLASH_ID = 16, //NOTE: Previously this value was fixed so don't change!
        DELTA_OUTPUT_STATE_FLASH_ID = 17, //NOTE: Previously this value was fixed so don't change!
        POINT_CLICK_STATE_FLASH_ID = 18, //NOTE: Previously this value was fixed so don't change!
        CUSTOM_FRAME_AVERAGING_ENABLED_FLASH_ID = 19, //NOTE: Previously this value was fixed so don't change!
        FRAME_AVERAGING_SAMPLES_FLASH_ID = 20, //NOTE: Previously this value was fixed so don't change!
        PRESSURE_TRACKING_STATE_FLASH_ID = 21, //NOTE: Previously this value was fixed so don't change!
        PRESSURE_TRACKING_MARGIN_FLASH_ID = 22, //NOTE: Previously this value was fixed so don't change!
        PRESSURE_TRACKING_HISTORY_FLASH_ID = 23, //NOTE: Previously this value was fixed so don't change!
        NOISE_FILTER_MASK_FLASH_ID = 24, //NOTE: Previously this value was fixed so don't change!
        NOISE_FILTER_NUM_PEAKS_SINGLE_TOUCH_FLASH_ID = 25, //NOTE: Previously this value was fixed so don't change!
        NOISE_FILTER_NUM_PEAKS_DUAL_TOUCH_FLASH_ID = 26, //NOTE: Previously this value was fixed so don't change!
        X_WIRES_SCAN_MASK_FLASH_ID = 27, //NOTE: Previously this value was fixed so don't change!
        Y_WIRES_SCAN_MASK_FLASH_ID = 28, //NOTE: Previously this value was fixed so don't change!
        MAXMIN_FILTER_VALUE_FLASH_ID = 29, //NOTE: Previously this value was fixed so don't change!
        NOISE_RECOVERY_TIME_FLASH_ID = 30, //NOTE: Previously this value was fixed so don't change!
        SANYO_POINT_CLICK_MODE_FLASH_ID = 31, //NOTE: Previously this value was fixed so don't change!
        MRI_HW_TIMER_BASE_FLASH_ID = 32, //NOTE: Previously this value was fixed so don't change!
        MRI_HW_TIMER_MULTIPLIER_FLASH_ID = 33, //NOTE: Previously this value was fixed so don't change!
        PERCENTAGE_SCANNER_ENABLED_FLASH_ID = 34, //NOTE: Previously this value was fixed so don't change!
        SHORT_DURATION_EQUALIZATION_FLASH_ID = 35, //*** Missing entry added here (temporarily) ***
        NUMBER_RESAMPLE_AVERAGING_SAMPLES_FLASH_ID = 36, //*** Missing entry added here (temporarily) ***
        SENSE_MULTIPLICATION_FACTOR_FLASH_ID = 37, //*** Missing entry added here (temporarily) ***
        FIRST_TOUCH_PROTECT_MODE_TIMER_FLASH_ID = 38, //NOTE: Previously this value was fixed so don't change!
        FIRST_TOUCH_PROTECT_MODE_NOISE_FILTER_MASK_FLASH_ID = 39, //NOTE: Previously this value was fixed so don't change!
        FIRST_TOUCH_PROTECT_MODE_MIN_TOUCH_TIME_FLASH_ID = 40, //NOTE: Previously this value was fixed so don't change!
        FIRST_TOUCH_PROTECT_MODE_NUMBER_RESAMPLE_AVERAGING_SAMPLES_FLASH_ID = 41, //NOTE: Previously this value was fixed so don't change!
        FIRST_TOUCH_PROTECT_MODE_NOISE_FILTER_NUM_PEAKS_SINGLE_TOUCH_FLASH_ID = 42, //NOTE: Previously this value was fixed so don't change!
        FIRST_TOUCH_PROTECT_MODE_NOISE_FILTER_NUM_PEAKS_DUAL_TOUCH_FLASH_ID = 43, //NOTE: Previously this value was fixed so don't change!
        FIRST_TOUCH_PROTECT_MODE_AUTO_EQUALIZATION_STATE_FLASH_ID = 44, //NOTE: Previously this value was fixed so don't change!
        SENSOR_FLIPPED_FLASH_ID = 45, //NOTE: Previously this value was fixed so don't change!
        NUMBER_OF_PUBLIC_FLASH_IDS = 46, //NOTE: Add new public flash ids to list above this line!

        BALLY_X_MIN_FLASH_ID = 47, //NOTE: Previously this value was fixed so don't change!
        BALLY_Y_MIN_FLASH_ID = 48, //NOTE: Previously this value was fixed so don't change!
        BALLY_X_MAX_FLASH_ID = 49, //NOTE: Previously this value was fixed so don't change!
        BALLY_Y_MAX_FLASH_ID = 50, //NOTE: Previously this value was fixed so don't change!

        CONFIG_OPTIONS_FLASH_ID = 51, //NOTE: Added 03 July 2013. Config options baitset flags

        COMMS_TYPE_FLASH_ID = 52, //NOTE: Added 28 Feb 2014, Comm mode setting
        PCB_REVISION_FLASH_ID = 53, //NOTE: Added 6 March 2014, PCB_REVISION

        DEBUG_DATA_1_FLASH_ID = 54, //NOTE: Added 24 April 2014. Periodically assigned a debug value.
        DEBUG_DATA_2_FLASH_ID = 55, //NOTE: Added 24 April 2014. Periodically assigned a debug value.
        DEBUG_DATA_3_FLASH_ID = 56, //NOTE: Added 24 April 2014. Periodically assigned a debug value.
        DEBUG_DATA_4_FLASH_ID = 57, //NOTE: Added 24 April 2014. Periodically assigned a debug value.
        NUM_FLASH_WRITES_FLASH_ID = 58, //add new flash IDs this line!

        NUMBER_OF_FLASH_IDS = 59, //Total number of all flash IDs!

        NULL = 255
    };

}
