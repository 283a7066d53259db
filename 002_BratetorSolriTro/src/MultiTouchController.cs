/*
 * Works out the firmware release and feature flags of a multi-touch controller, and decodes the
 * controller's reply packets into shared fields. The enums give the numeric ids of configuration
 * parameters and status values. GetVersionStringId sends a version request, and
 * ParseProtocolPacket stores the decoded reply in fields such as versionStringId, statusValue and
 * configParam, which the requesting code then reads. Once the application firmware string is
 * known, manageBaseFirmwareRelease sets the touch limit and feature flags from it.
 * manageOptionBits depends on that step having run, and triggers it first while the release is
 * still UNKNOWN.
 */
using System;


namespace Bratetor.SolriTro
{
    /// <summary>
    /// Abstract base that adds firmware-release handling, report parsing and override commands on
    /// top of TouchController.
    /// </summary>
    public abstract class MultiTouchController : TouchController
    {


        /// <summary>
        /// Members are compared with &lt; and &gt;= in manageBaseFirmwareRelease, so their
        /// declaration order is the release order; a new release must be inserted at its proper
        /// position, not appended.
        /// </summary>
        public enum BaseFirmwareRelease
        {
            /// <summary>
            /// Starting at 1 makes the releases 2 to 8, and UNKNOWN sorts below every real release
            /// in the ordered comparisons.
            /// </summary>
            UNKNOWN = 1,
            FW_01_00_21,
            FW_01_00_22,
            FW_01_00_27,
            FW_01_01_10,
            FW_01_01_15,
            FW_02_02_12,
            FW_03_02_12
        }

        /// <summary>
        /// UNKNOWN marks "not yet determined"; manageOptionBits uses that value to decide whether
        /// detection must run first.
        /// </summary>
        public BaseFirmwareRelease baseFirmwareRelease = BaseFirmwareRelease.UNKNOWN;

        /// <summary>
        /// Resetting to UNKNOWN makes the next manageOptionBits call detect the release again.
        /// </summary>
        public override void clearBaseFirmwareRelease()
        {
            baseFirmwareRelease = BaseFirmwareRelease.UNKNOWN;
        }


        /// <summary>
        /// Maps the application firmware version string to a release, then derives
        /// maxAllowedTouches and the DisableFlashWrite, option-bits and touchpad support flags from
        /// that release.
        /// </summary>
        public override void manageBaseFirmwareRelease()
        {
            clearVersionStringIds();


            baseFirmwareRelease = BaseFirmwareRelease.FW_01_00_21;       // Lowest firmware, all firmware functionality to this release is included in all releases

            // The application firmware string is fetched only when it is empty or "UNKNOWN"; in
            // APP mode GetVersionStringId writes the fetched text into versionStringIds.appFw.
            if ((baseFirmwareRelease == BaseFirmwareRelease.UNKNOWN) || (versionStringIds.appFw == "") || (versionStringIds.appFw == "UNKNOWN"))
            {
                GetVersionStringId(VersionStringId.APPLICATION_FIRMWARE_VERSION_STRING_ID);
            }

            // Set defaults, can be overridden below.
            maxAllowedTouches = 40;

            // Only exact string matches select an older release. For example "01.00.22" gives
            // FW_01_00_22 and 10 touches, while "02.02.12" falls to the default FW_01_01_15,
            // because FW_02_02_12 and FW_03_02_12 are never assigned here.
            switch (versionStringIds.appFw)
            {
                case "01.00.21":
                    baseFirmwareRelease = BaseFirmwareRelease.FW_01_00_21;
                    maxAllowedTouches = 10;
                    break;

                case "01.00.22":
                    baseFirmwareRelease = BaseFirmwareRelease.FW_01_00_22;
                    maxAllowedTouches = 10;
                    break;

                case "01.00.27":
                    baseFirmwareRelease = BaseFirmwareRelease.FW_01_00_27;
                    DisableFlashWrite_isSupported = true;
                    maxAllowedTouches = 10;
                    break;

                // This release keeps the default limit of 40 touches.
                case "01.01.10":
                    baseFirmwareRelease = BaseFirmwareRelease.FW_01_01_10;
                    break;

                default:
                    baseFirmwareRelease = BaseFirmwareRelease.FW_01_01_15;   // Assume the lastest open release for all else.
                    break;

            }   // ~switch (versionStringIds.appFw)


            // Covers 01.00.27, 01.01.10 and every string that fell to the default FW_01_01_15.
            if (baseFirmwareRelease >= BaseFirmwareRelease.FW_01_00_27)
            {
                DisableFlashWrite_isSupported = true;
            }

            // This only switches the flag off, for 01.00.21, 01.00.22, 01.00.27 and 01.01.10; for
            // FW_01_01_15 the flag keeps whatever value it already had.
            if (baseFirmwareRelease < BaseFirmwareRelease.FW_01_01_15)
            {
                StatusValue_OptionBits_isSupported = false;
            }

            // Checked on the raw string, not on the release. For example, "04.05.31" matches no
            // case and becomes FW_01_01_15 with 40 touches, and also gets touchpad support; this
            // code only ever sets the flag to true.
            if (versionStringIds.appFw.StartsWith("04.05.3"))
            {
                Touchpad_isSupported = true;
            }

        }



        /// <summary>
        /// Reads the option-bits status value and applies it through SetOptionBits, but only when
        /// the detected release supports option bits.
        /// </summary>
        public override void manageOptionBits()
        {
            // Detection must come first, because it is what may clear
            // StatusValue_OptionBits_isSupported.
            if (baseFirmwareRelease == BaseFirmwareRelease.UNKNOWN)
            {
                manageBaseFirmwareRelease();
            }

            if (StatusValue_OptionBits_isSupported == true)
            {
                StatusValue sv = null;
                // OPTION_BITS has the value 215 (206 plus 9), so the cast to byte does not
                // truncate it.
                sv = GetStatusValue((byte)StatusValueIds.STATUS_VALUE_ID__OPTION_BITS);
                // A null result leaves the current option bits unchanged.
                if (sv != null)
                {
                    ushort optionBits = sv.Value;
                    SetOptionBits(optionBits);
                }
            }
        }


        /// <summary>
        /// Ids are sent as bytes. Public parameters count up from 0, and the private block starts
        /// after the explicit 212, so inserting or removing a member shifts every later id.
        /// </summary>
        public enum ConfigParamIds
        {
            CONFIG_PARAM_ID__LOWER_THRESHOLD,
            CONFIG_PARAM_ID__UPPER_THRESHOLD,
            CONFIG_PARAM_ID__INVERT_X,
            CONFIG_PARAM_ID__INVERT_Y,
            CONFIG_PARAM_ID__SWAP_XY,
            CONFIG_PARAM_ID__PALM_REJECT_WEIGHT_LIMIT,
            CONFIG_PARAM_ID__PIXEL_AVERAGING,
            CONFIG_PARAM_ID__MIN_TOUCH_TIME_MS,
            CONFIG_PARAM_ID__MAX_TOUCHES,
            CONFIG_PARAM_ID__FIRST_TOUCH_MODE_SELECTION,
            CONFIG_PARAM_ID__PALM_REJECT_FLOOD_RADIUS,
            CONFIG_PARAM_ID__TOUCHCAL_TL_TARGET_X,
            CONFIG_PARAM_ID__TOUCHCAL_TL_TARGET_Y,
            CONFIG_PARAM_ID__TOUCHCAL_TL_MEASURED_X,
            CONFIG_PARAM_ID__TOUCHCAL_TL_MEASURED_Y,
            CONFIG_PARAM_ID__TOUCHCAL_BR_TARGET_X,
            CONFIG_PARAM_ID__TOUCHCAL_BR_TARGET_Y,
            CONFIG_PARAM_ID__TOUCHCAL_BR_MEASURED_X,
            CONFIG_PARAM_ID__TOUCHCAL_BR_MEASURED_Y,
            CONFIG_PARAM_ID__ACTIVE_AREA_TL_X,
            CONFIG_PARAM_ID__ACTIVE_AREA_TL_Y,
            CONFIG_PARAM_ID__ACTIVE_AREA_BR_X,
            CONFIG_PARAM_ID__ACTIVE_AREA_BR_Y,
            CONFIG_PARAM_ID__FAULT_RECOVERY_TIMER,
            CONFIG_PARAM_ID__LOG_INDEX,
            CONFIG_PARAM_ID__LOG_SECONDS,
            CONFIG_PARAM_ID__LOG_TRIGGER,
            CONFIG_PARAM_ID__FIXED_DELAY,
            CONFIG_PARAM_ID__PRESSURE_SMOOTHING,
            CONFIG_PARAM_ID__PRESSURE_SCALING,
            CONFIG_PARAM_ID__HID_PRESSURE_MODE_ReportId_APP,
            CONFIG_PARAM_ID__PIXEL_STABILISATION,
            CONFIG_PARAM_ID__GAINSEL,
            CONFIG_PARAM_ID__HID_PRESSURE_MODE_ReportId_OS,
            CONFIG_PARAM_ID__PRESSURE_ADJUST_CAPTURE_TIME_MS,
            CONFIG_PARAM_ID__PRESSURE_PRESS_THRESHOLD_PERCENTAGE,
            CONFIG_PARAM_ID__PRESSURE_ZERO_AREA,
            CONFIG_PARAM_ID__DYNAMIC_PIXEL_AVERAGING,
            CONFIG_PARAM_ID__DYNAMIC_PIXEL_AVERAGING_MIN,
            CONFIG_PARAM_ID__SAMPLE_CLIPPING_THRESHOLD,
            CONFIG_PARAM_ID__RM_HALF_TARGET,
            CONFIG_PARAM_ID__USB_HBR_MODE,
            CONFIG_PARAM_ID__SAMPLE_AND_HOLD_GLOBAL,
            CONFIG_PARAM_ID__RAW_DATA_REF_GLOBAL,
            CONFIG_PARAM_ID__NEW_POINT_RADIUS,
            CONFIG_PARAM_ID__TOUCH_DATA_INTERVAL_TIMER_MS,
            CONFIG_PARAM_ID__PIXEL_STABILISATION_REDUCED,
            CONFIG_PARAM_ID__RM_RANGE_MIN,
            CONFIG_PARAM_ID__RM_RANGE_MAX,
            CONFIG_PARAM_ID__CMX_MODE,
            CONFIG_PARAM_ID__NUM_ESTIMATES,
            CONFIG_PARAM_ID__NUM_NOISE_REFS,
            CONFIG_PARAM_ID__RAW_DATA_OFFSET,
            CONFIG_PARAM_ID__DYNAMIC_EQUALISE_FAST_FIRST_SECONDS,
            CONFIG_PARAM_ID__WATER_ON_SENSOR_THRESHOLD_INCREASE,
            CONFIG_PARAM_ID__TX_REPEAT,
            CONFIG_PARAM_ID__RM_PERCENTAGE_TARGET,
            CONFIG_PARAM_ID__SENSOR_TYPE_MODE,
            CONFIG_PARAM_ID__NUM_ROWS_OF_SENSORS,
            CONFIG_PARAM_ID__GIVE_UP_SIZE_INITIAL,
            CONFIG_PARAM_ID__GIVE_UP_LIMIT_INITIAL,
            CONFIG_PARAM_ID__GIVE_UP_LIMIT_EARLY,
            CONFIG_PARAM_ID__GIVE_UP_LIMIT_LATE,
            CONFIG_PARAM_ID__SENSOR_SKIP_MASK_0,
            CONFIG_PARAM_ID__SENSOR_SKIP_MASK_1,
            CONFIG_PARAM_ID__HIGH_PASS_FILTER_THRESHOLD,
            CONFIG_PARAM_ID__MOUSE_MODE_SCREEN_ROTATION,
            CONFIG_PARAM_ID__TOUCHPAD_SCREEN_ROTATION,
            /// <summary>
            /// Has the value 68, one past the last public parameter id.
            /// </summary>
            CONFIG_PARAM_ID__AFTER_LAST_PUBLIC_PARAM,
            CONFIG_PARAM_ID__BEFORE_FIRST_PRIVATE_PARAM = 212,
            /// <summary>
            /// Private ids run from 213 to 255. The RESERVED_nnn names match their numeric values
            /// and can be used to check the numbering, for example RESERVED_229 is 229 and READ_X
            /// is 255.
            /// </summary>
            CONFIG_PARAM_ID__SET_SAMPLE_AND_HOLD_STATE,
            CONFIG_PARAM_ID__PULSE_TX_WIRES,
            CONFIG_PARAM_ID__FIRST_TOUCH_MODE_ON_PERSIST,
            CONFIG_PARAM_ID__ALT_RESAMPLE_THRESHOLD_MAX,
            CONFIG_PARAM_ID__ALT_MAX_TOUCHES,
            CONFIG_PARAM_ID__DYNAMIC_EQUALISE_BY_COLUMN,
            CONFIG_PARAM_ID__SHOW_INACTIVE_CELLS,
            CONFIG_PARAM_ID__RESAMPLE_THRESHOLD_MAX,
            CONFIG_PARAM_ID__SHOULDER_RATIO,
            CONFIG_PARAM_ID__CONFIG_SYNC_PINS,
            CONFIG_PARAM_ID__WRITE_SYNC_PINS,
            CONFIG_PARAM_ID__NEARBY_POINT_RADIUS,
            CONFIG_PARAM_ID__DATA_TIMER_MS,
            CONFIG_PARAM_ID__SAMPLE_AND_HOLD_DELAY_DELTA,
            CONFIG_PARAM_ID__RANDOM_DELAY_MAX,
            CONFIG_PARAM_ID__ZERO_READING_WARNING_LEVEL,
            CONFIG_PARAM_ID__RESERVED_229,
            CONFIG_PARAM_ID__INTERPOLATOR_BIAS,
            CONFIG_PARAM_ID__ALT_PIXEL_AVERAGING,
            CONFIG_PARAM_ID__ALT_MAX_TRACK_DISTANCE,
            CONFIG_PARAM_ID__ALT_RESAMPLE_MAX,
            CONFIG_PARAM_ID__ALT_SAMPLE_REPEATS,
            CONFIG_PARAM_ID__ALT_DYNAMIC_EQUALISE_TIME_MS,
            CONFIG_PARAM_ID__ALT_MIN_TOUCH_TIME_MS,
            CONFIG_PARAM_ID__FIRST_TOUCH_MODE_OFF_THRESHOLD,
            CONFIG_PARAM_ID__FIRST_TOUCH_MODE_ON_THRESHOLD,
            CONFIG_PARAM_ID__FIRST_TOUCH_MODE_DELAY,
            CONFIG_PARAM_ID__INHIBIT_TIMER,
            CONFIG_PARAM_ID__RESERVED_241,
            CONFIG_PARAM_ID__RESERVED_242,
            CONFIG_PARAM_ID__RESERVED_243,
            CONFIG_PARAM_ID__NOISE_REJECT_WEIGHT_LIMIT,
            CONFIG_PARAM_ID__RESERVED_245,
            CONFIG_PARAM_ID__RESERVED_246,
            CONFIG_PARAM_ID__RESERVED_247,
            CONFIG_PARAM_ID__RESERVED_248,
            CONFIG_PARAM_ID__RESAMPLE_MAX,
            CONFIG_PARAM_ID__SAMPLE_REPEATS,
            CONFIG_PARAM_ID__DYNAMIC_EQUALISE_TIME_MS,
            CONFIG_PARAM_ID__MAX_TRACK_DISTANCE,
            CONFIG_PARAM_ID__RESERVED_253,
            CONFIG_PARAM_ID__RESERVED_254,
            CONFIG_PARAM_ID__READ_X
        };




        /// <summary>
        /// Status value ids, numbered the same way as ConfigParamIds: public ones from 0, private
        /// ones after the explicit 206.
        /// </summary>
        public enum StatusValueIds
        {
            STATUS_VALUE_ID__CURRENT_SIGNAL_LEVEL,
            STATUS_VALUE_ID__PALM_REJECT_WEIGHT,
            STATUS_VALUE_ID__NUM_LIVE_TOUCHES,
            STATUS_VALUE_ID__NUM_RESAMPLES,
            STATUS_VALUE_ID__NUM_LIVE_ROWS,
            STATUS_VALUE_ID__NUM_LIVE_COLUMNS,
            STATUS_VALUE_ID__FRAME_RATE,
            STATUS_VALUE_ID__NUM_ACTIVE_CELLS,
            STATUS_VALUE_ID__CONNECTED_WIRE_X_FIRST,
            STATUS_VALUE_ID__CONNECTED_WIRE_X_LAST,
            STATUS_VALUE_ID__CONNECTED_WIRE_Y_FIRST,
            STATUS_VALUE_ID__CONNECTED_WIRE_Y_LAST,
            STATUS_VALUE_ID__STATUS_ACTIVE,
            STATUS_VALUE_ID__STATUS_OR_SINCE_PREVIOUS,
            STATUS_VALUE_ID__STATUS_AND_SINCE_PREVIOUS,
            STATUS_VALUE_ID__NUM_CONFIG_PARAMS,
            STATUS_VALUE_ID__NUM_STATUS_PARAMS,
            STATUS_VALUE_ID__PROCESSOR_ID_0,
            STATUS_VALUE_ID__PROCESSOR_ID_1,
            STATUS_VALUE_ID__PROCESSOR_ID_2,
            STATUS_VALUE_ID__PROCESSOR_ID_3,
            STATUS_VALUE_ID__PROCESSOR_ID_4,
            STATUS_VALUE_ID__PROCESSOR_ID_5,
            STATUS_VALUE_ID__FAULT_RECOVERY_COUNTER,
            STATUS_VALUE_ID__NUM_BOOTUPS,
            STATUS_VALUE_ID__LIMIT_TO_DECLARE_CONNECTED,
            STATUS_VALUE_ID__REGION_SUM_OF_ALL_CELL_VALUES,
            STATUS_VALUE_ID__MAX_NUM_VIRTUAL_BUTTONS,
            STATUS_VALUE_ID__NUM_DEFINED_VIRTUAL_BUTTONS,
            STATUS_VALUE_ID__NUM_EQUALISATIONS,
            STATUS_VALUE_ID__LAST_RESET_CODE,
            STATUS_VALUE_ID__SHORT_TO_GND_MIN,
            STATUS_VALUE_ID__SHORT_TO_WIRE_MIN,
            STATUS_VALUE_ID__NUM_ASIC_POR_SINCE_BOOT,
            STATUS_VALUE_ID__FAILSAFE_REASON_CODES,
            STATUS_VALUE_ID__REGION_WEIGHT,
            STATUS_VALUE_ID__NUM_CLIPPED_SAMPLES,
            STATUS_VALUE_ID__RM_INSTANTANEOUS,
            STATUS_VALUE_ID__RM_MIN,
            STATUS_VALUE_ID__RM_MAX,
            STATUS_VALUE_ID__NUM_ZEROS_AT_TOP_OF_STACK,
            STATUS_VALUE_ID__MEDIAN_AXIS_CROSSING,
            STATUS_VALUE_ID__NUM_TIMES_ALL_COLUMNS_USED_ALL_RESAMPLES,
            STATUS_VALUE_ID__SENSOR_PRODUCTION_TEST_WIRE_0,
            STATUS_VALUE_ID__SENSOR_PRODUCTION_TEST_WIRE_1,
            STATUS_VALUE_ID__RX_IDLE_MAX,
            STATUS_VALUE_ID__SENSOR_TYPE,
            STATUS_VALUE_ID__SENSOR_TYPE_BEST_ABS_DIFF,
            STATUS_VALUE_ID__SUGGESTED_CAL_L_X,
            STATUS_VALUE_ID__SUGGESTED_CAL_L_Y,
            STATUS_VALUE_ID__SUGGESTED_CAL_T_X,
            STATUS_VALUE_ID__SUGGESTED_CAL_T_Y,
            STATUS_VALUE_ID__SUGGESTED_CAL_B_X,
            STATUS_VALUE_ID__SUGGESTED_CAL_B_Y,
            STATUS_VALUE_ID__SUGGESTED_CAL_R_X,
            STATUS_VALUE_ID__SUGGESTED_CAL_R_Y,
            STATUS_VALUE_ID__NUM_ACTIVE_CELLS_HIGH,
            STATUS_VALUE_ID__NUM_ACTIVE_CELLS_CORE_HIGH,
            STATUS_VALUE_ID__VW_MODE,
            STATUS_VALUE_ID__NUM_VW_ROWS,
            STATUS_VALUE_ID__NUM_VW_COLUMNS,
            STATUS_VALUE_ID__VW_POPULATED,
            /// <summary>
            /// Has the value 62, one past the last public status value id.
            /// </summary>
            STATUS_VALUE_ID__AFTER_LAST_PUBLIC_STATUSVALUE,
            STATUS_VALUE_ID__BEFORE_FIRST_PRIVATE_STATUSVALUE = 206,
            /// <summary>
            /// Private ids run from 207 to 255, for example OPTION_BITS is 215 and RESERVED_230 is
            /// 230, so each fits in the byte cast used by GetStatusValue callers.
            /// </summary>
            STATUS_VALUE_ID__SHIELD_WIRE,
            STATUS_VALUE_ID__NUM_INACTIVE_WIRES_Y,
            STATUS_VALUE_ID__NUM_INACTIVE_WIRES_X,
            STATUS_VALUE_ID__NEXT_INACTIVE_WIRE_Y,
            STATUS_VALUE_ID__NEXT_INACTIVE_WIRE_X,
            STATUS_VALUE_ID__NUM_ACTIVE_CELLS_CORE,
            STATUS_VALUE_ID__NUM_FLASH_WRITES,
            STATUS_VALUE_ID__FRAME_RATE_INSTANTANEOUS,
            STATUS_VALUE_ID__OPTION_BITS,
            STATUS_VALUE_ID__READ_SYNC_PINS,
            STATUS_VALUE_ID__NUM_Y_WIRES,
            STATUS_VALUE_ID__NUM_X_WIRES,
            STATUS_VALUE_ID__NUM_INHIBIT_MODE_ACTIVATIONS,
            STATUS_VALUE_ID__NUM_FIRST_TOUCH_MODE_ACTIVATIONS,
            STATUS_VALUE_ID__POWER_UP_TIMER_SECONDS,
            STATUS_VALUE_ID__POWER_UP_TIMER_SECONDS_HIGH,
            STATUS_VALUE_ID__STATUS_LEDS,
            STATUS_VALUE_ID__CURRENT_SIGNAL_LEVEL_MIN,
            STATUS_VALUE_ID__CURRENT_SIGNAL_LEVEL_MAX,
            STATUS_VALUE_ID__CURRENT_SIGNAL_LEVEL_Y,
            STATUS_VALUE_ID__CURRENT_SIGNAL_LEVEL_X,
            STATUS_VALUE_ID__NUM_ZEROS_WARNING_MAX,
            STATUS_VALUE_ID__NUM_ZEROS_WARNING,
            STATUS_VALUE_ID__RESERVED_230,
            STATUS_VALUE_ID__AVERAGE_SIGNAL_LEVEL,
            STATUS_VALUE_ID__RESERVED_232,
            STATUS_VALUE_ID__RESERVED_233,
            STATUS_VALUE_ID__RESERVED_234,
            STATUS_VALUE_ID__RESERVED_235,
            STATUS_VALUE_ID__NUM_PRIVATE_CONFIG_PARAMS,
            STATUS_VALUE_ID__NUM_PRIVATE_STATUS_PARAMS,
            STATUS_VALUE_ID__SAMPLE_AND_HOLD_DELAY,
            STATUS_VALUE_ID__RESERVED_239,
            STATUS_VALUE_ID__STATUS_OR_SINCE_BOOT,
            STATUS_VALUE_ID__STATUS_AND_SINCE_BOOT,
            STATUS_VALUE_ID__NUM_TOUCHES_SINCE_BOOT,
            STATUS_VALUE_ID__CURRENT_MAX_AGE,
            STATUS_VALUE_ID__CURRENT_MAX_AGE_X,
            STATUS_VALUE_ID__CURRENT_MAX_AGE_Y,
            STATUS_VALUE_ID__RESERVED_246,
            STATUS_VALUE_ID__RESERVED_247,
            STATUS_VALUE_ID__RESERVED_248,
            STATUS_VALUE_ID__MEAN_ABS_DIFF_SAMPLE_REPEATS,
            STATUS_VALUE_ID__RESERVED_250,
            STATUS_VALUE_ID__RESERVED_251,
            STATUS_VALUE_ID__RESERVED_252,
            STATUS_VALUE_ID__RESERVED_253,
            STATUS_VALUE_ID__RESERVED_254,
            STATUS_VALUE_ID__RESERVED_255

        };





        /// <summary>
        /// Defaults to 40; manageBaseFirmwareRelease resets it to 40 and lowers it to 10 for
        /// releases 01.00.21, 01.00.22 and 01.00.27.
        /// </summary>
        public int maxAllowedTouches = 40;


        /// <summary>
        /// Pairs a position in a test data block with the label shown for it.
        /// </summary>
        public struct TestDataItem
        {
            public int dataIndex;
            public string name;

            public TestDataItem(int location, string str)
            {
                this.dataIndex = location;
                this.name = str;
            }
        };


        /// <summary>
        /// The 29 entries cover each dataIndex from 0 to 28 exactly once, but named items come
        /// first and SPARE items last. Array position therefore differs from dataIndex (entry 6
        /// holds index 7), and lookups must match on dataIndex.
        /// </summary>
        public static TestDataItem[] TestDataStrings = {

            new TestDataItem(0		,"FrameRate"						),
            new TestDataItem(1		,"NumLiveTouches"					),
            new TestDataItem(2		,"NumTouchesSinceBoot"				),
            new TestDataItem(3		,"NumLiveRows"						),
            new TestDataItem(4		,"NumLiveColumns"					),
            new TestDataItem(5		,"NumResampledCells"				),
            new TestDataItem(7		,"MeanAbsDiffSampleRepeats"			),
            new TestDataItem(8		,"ui16GetMaxRegionsTracked"			),
            new TestDataItem(12		,"ScanTime"							),
            new TestDataItem(13		,"ui16NumEqualizations"				),
            new TestDataItem(15		,"StatusActive"						),
            new TestDataItem(16		,"StatusOrSincePrevious"			),
            new TestDataItem(17		,"StatusAndSincePrevious"			),
            new TestDataItem(18		,"StatusOrSinceBoot"				),
            new TestDataItem(19		,"StatusAndSinceBoot"				),
            new TestDataItem(20		,"CurrentMaxAge"					),
            new TestDataItem(21		,"CurrentMaxAgeX"					),
            new TestDataItem(22		,"CurrentMaxAgeY"					),
            new TestDataItem(23		,"NumZerosWarning"					),
            new TestDataItem(24		,"NumZerosWarningMax"				),
            new TestDataItem(25		,"CurrentSignalLevel"				),
            new TestDataItem(6		,"SPARE(6)"							),
            new TestDataItem(9		,"SPARE(9)"							),
            new TestDataItem(10		,"SPARE(10)"						),
            new TestDataItem(11		,"SPARE(11)"						),
            new TestDataItem(14		,"SPARE(14)"						),
            new TestDataItem(26		,"SPARE(26)"						),
            new TestDataItem(27		,"SPARE(27)"						),
            new TestDataItem(28		,"SPARE(28)"						)

        };


        /// <summary>
        /// Returns the requested version string from the cache if present, otherwise asks the
        /// controller using the protocol of the current port mode; "UNKNOWN" means no answer was
        /// obtained.
        /// </summary>
        public override string GetVersionStringId(VersionStringId Id)
        {
            string s = "UNKNOWN";
            // Clearing the shared field first means a stale string from an earlier request cannot
            // be returned if this request gets no reply.
            versionStringId = "UNKNOWN";


            // Any cached value other than "UNKNOWN" is returned without contacting the controller.
            s = GetExistingVersionStringId(Id);
            if (s != "UNKNOWN")
            {
                return s;
            }

            ProtocolPacketTX p;
            byte[] pb;

            // Port modes other than BL and APP send nothing and return "UNKNOWN".
            switch (commsPort.commsPortMode)
            {
                case CommsPort.CommsPortMode.BL:
                    // The bootloader request is two bytes: the get-version command code followed
                    // by the id being asked for.
                    pb = new byte[2];
                    pb[0] = (byte)BootloaderProtocol.Command.MSGCODE_GET_VERSION_STRING;
                    pb[1] = (byte)Id;
                    commsPort.SendBootloaderPacket_NoRetry_LongWait(pb);
                    if (commsPort.GetBootloaderResponseCode() == BootloaderProtocol.Response.MESSAGE_REPORT_VERSION_STRING_ID)
                    {
                        // The reply is accepted only when its data byte echoes the requested id,
                        // so a reply for a different id leaves the result "UNKNOWN".
                        if (commsPort.GetBootloaderResponseData() == (byte)Id)
                        {
                            versionStringId = commsPort.GetBootloaderResponseString();
                            s = versionStringId;
                        }
                    }
                    break;

                case CommsPort.CommsPortMode.APP:

                    p = new ProtocolPacketTX(MsgCode.GET_VERSION_STRING_ID);
                    p.AddByte((byte)Id);
                    p.FinalizePacket();

                    // On success the text is taken from versionStringId, which ParseProtocolPacket
                    // fills when it decodes a GET_VERSION_STRING_ID report.
                    if (commsPort.SendApplicationPacket(p))
                    {
                        s = versionStringId;
                    }
                    // A newly read application firmware string is stored and triggers release
                    // detection, so the touch limit and feature flags follow the firmware actually
                    // reported.
                    if ((Id == VersionStringId.APPLICATION_FIRMWARE_VERSION_STRING_ID) & (s != "UNKNOWN"))
                    {
                        versionStringIds.appFw = s;
                        manageBaseFirmwareRelease();
                    }

                    break;
            }

            return s;

        }




        /// <summary>
        /// Protected because the class is abstract; only derived controller types construct it.
        /// </summary>
        protected MultiTouchController() { }




        /// <summary>
        /// Requests the live-touch count and reports true when it is above zero. The count is read
        /// from the shared statusValue field rather than from the call's return value, and a null
        /// statusValue yields false.
        /// </summary>
        public override bool isTouched()
        {
            GetStatusValue((byte)MultiTouchController.StatusValueIds.STATUS_VALUE_ID__NUM_LIVE_TOUCHES);
            bool b = false;
            if (statusValue != null)
            {
                b = (statusValue.Value > 0);
            }
            return b;
        }




        /// <summary>
        /// Decodes one received report into the matching shared field and returns false for failed
        /// CRCs and unhandled commands, so the caller can pass those on. Each case must read the
        /// payload with GetByte and GetShort in exactly the order the fields appear on the wire.
        /// </summary>
        protected override bool ParseProtocolPacket(ProtocolPacketRX p)
        {
            bool messageHandled = true;

            // A packet with a failed CRC is rejected before any field is touched.
            if (p.CRCPassed == false)
            {
                messageHandled = false;
                return messageHandled;
            }

            switch (p.Command)
            {
                case MsgRpt.ECHO:
                    ui8EchoByte = p.GetByte();
                    break;

                case MsgRpt.GET_CONFIG_PARAM_VALUE:
                    // configParam and statusValue are updated in place rather than replaced, so
                    // both must already refer to objects before these reports arrive.
                    configParam.Id = p.GetByte();
                    configParam.Value = p.GetShort();
                    ElroNia.tsLog(3, "MTC Got Config Param, Id=" + configParam.Id.ToString() + " Value=" + configParam.Value.ToString());
                    break;

                case MsgRpt.GET_STATUS_VALUE:
                    statusValue.Id = p.GetByte();
                    statusValue.Value = p.GetShort();
                    ElroNia.tsLog(3, "MTC Got Status Value, Id= " + statusValue.Id.ToString() + " Value=" + statusValue.Value.ToString());
                    break;

                case MsgRpt.GET_VERSION_STRING_ID:
                    // The payload is one id byte followed by a fixed 62-byte text field.
                    versionStringId = "";
                    var ByteId = p.GetByte();
                    int i;
                    char[] chars = new char[62];
                    for (i = 0; i < 62; i++)
                    {
                        // Each byte becomes one char in the range 0 to 255.
                        chars[i] = (char)p.GetByte();
                    }
                    i = 0;
                    // The text ends at the first zero byte, or after all 62 chars if there is
                    // none. For example "01.00.21" followed by zeros gives a string of length 8,
                    // and a leading zero gives "".
                    while ((i < chars.Length) && (chars[i] != 0))
                    {
                        i++;
                    }
                    versionStringId = new String(chars, 0, i);
                    break;

                case MsgRpt.GET_SPI_REGISTER_VALUE:
                    // SPI register reports are decoded only for a ZXY500 controller; for other
                    // types the packet is left unhandled.
                    if (multiTouchController.touchControllerType == TouchControllerType.ZXY500)
                    {
                        zxy500.registerValue.Id = p.GetByte();
                        zxy500.registerValue.Value = p.GetShort();
                    ElroNia.tsLog(3, "MTC SPI register value=" + zxy500.registerValue.Value.ToString());
                    }
                    else
                    {
                        messageHandled = false;
                    }
                    break;

                case MsgRpt.GET_VIRTUAL_BUTTON_DEFINITION:
                    // A new object is created for each report, so any reference taken from an
                    // earlier report is not overwritten. The payload is 15 bytes: an id, four
                    // 16-bit corners, a key modifier, a key code and four reserved bytes.
                    virtualButtonDefinition = new VirtualButtonDefinition();
                    virtualButtonDefinition.Id = p.GetByte();
                    virtualButtonDefinition.TopLeft.X = p.GetShort();
                    virtualButtonDefinition.TopLeft.Y = p.GetShort();
                    virtualButtonDefinition.BottomRight.X = p.GetShort();
                    virtualButtonDefinition.BottomRight.Y = p.GetShort();
                    virtualButtonDefinition.KeyModifier = p.GetByte();
                    virtualButtonDefinition.KeyCode = p.GetByte();
                    virtualButtonDefinition.Reserved0 = p.GetByte();
                    virtualButtonDefinition.Reserved1 = p.GetByte();
                    virtualButtonDefinition.Reserved2 = p.GetByte();
                    virtualButtonDefinition.Reserved3 = p.GetByte();
                    break;

                case MsgRpt.GET_DISPLAY_AREA_DEFINITION:
                    // The payload is four 16-bit values giving the top-left and bottom-right
                    // corners.
                    displayAreaDefinition = new DisplayAreaDefinition();
                    displayAreaDefinition.TopLeft.X = p.GetShort();
                    displayAreaDefinition.TopLeft.Y = p.GetShort();
                    displayAreaDefinition.BottomRight.X = p.GetShort();
                    displayAreaDefinition.BottomRight.Y = p.GetShort();
                    break;

                case MsgRpt.GET_TOUCHPAD_DEFINITION:
                    // The payload is four 16-bit corner values followed by the left button's width
                    // and height as single bytes.
                    touchpadDefinition = new TouchpadDefinition();
                    touchpadDefinition.TopLeft.X = p.GetShort();
                    touchpadDefinition.TopLeft.Y = p.GetShort();
                    touchpadDefinition.BottomRight.X = p.GetShort();
                    touchpadDefinition.BottomRight.Y = p.GetShort();
                    touchpadDefinition.LeftButtonWidth = p.GetByte();
                    touchpadDefinition.LeftButtonHeight = p.GetByte();
                    break;

                default:
                    messageHandled = false;
                    break;
            }

            return messageHandled;
        }



        /// <summary>
        /// Forwards a raw data packet to subscribers as a copy, so handlers never share the
        /// sender's buffer.
        /// </summary>
        public override void commsPort_RawPacket(object sender, RawDataPacketEventArgs e)
        {
            RawDataPacketEventArgs newE = new RawDataPacketEventArgs();
            // The copy is always 63 bytes: a shorter source leaves the tail zero, and a source
            // longer than 63 bytes makes the loop throw IndexOutOfRangeException.
            newE.DataBuffer = new byte[63];

            for (int i = 0; i < e.DataBuffer.Length; i++)
            {
                newE.DataBuffer[i] = e.DataBuffer[i];
            }

            OnRawDataPacketEvent(newE);
        }



        /// <summary>
        /// Sends an enable flag followed by the delay value and returns whether the send succeeded.
        /// </summary>
        public bool SetSampleAndHoldDelayOverride(bool enableOverride, UInt16 sampleAndHoldDelayOverride)
        {
            ProtocolPacketTX p = new ProtocolPacketTX(MsgCode.SET_SAMPLE_AND_HOLD_DELAY_OVERRIDE);

            // The flag goes on the wire as 1 or 0.
            if (enableOverride)
            {
                p.AddByte((byte)1);
            }
            else
            {
                p.AddByte((byte)0);
            }

            // The value is sent even when the override is being disabled, which keeps the payload
            // length fixed.
            p.AddShort(sampleAndHoldDelayOverride);

            p.FinalizePacket();
            return commsPort.SendApplicationPacket(p);
        }



        /// <summary>
        /// Same payload layout as SetSampleAndHoldDelayOverride: a 1 or 0 enable byte, then the
        /// 16-bit level, sent under a different message code.
        /// </summary>
        public bool SetResampleSignalLevelOverride(bool enableOverride, UInt16 resampleSignalLevelOverride)
        {
            ProtocolPacketTX p = new ProtocolPacketTX(MsgCode.SET_RESAMPLE_SIGNAL_LEVEL_OVERRIDE);

            if (enableOverride)
            {
                p.AddByte((byte)1);
            }
            else
            {
                p.AddByte((byte)0);
            }

            p.AddShort(resampleSignalLevelOverride);

            p.FinalizePacket();
            return commsPort.SendApplicationPacket(p);
        }


    }
}
