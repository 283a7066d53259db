/*
 * Drives a ZXY500 touch controller over a USB comms port, building on the MultiTouchController
 * base. Register writes and reads for up to four sensing ASICs are packed into one code byte,
 * holding the ASIC number, the register address and a shadow flag, and sent as SPI messages.
 * Register reads are formatted into hex text tables, one per ASIC or combined across all four. The
 * number of ASICs fitted is worked out from the hardware version string. Fail-safe and
 * equalisation state are read back through status values, and a static table pairs
 * integration-test status ids with display labels.
 */
using System;
namespace Bratetor.SolriTro
{
public class ZXY500 : MultiTouchController
{
	// --- some more specialised commands here...

	// get / set SPI register values
	public const int MaxCountASIC = 4;
	/// <summary>
	/// Registers 0 to 5 are read for each ASIC, and their names are looked up in SpiRegNames by the
	/// same index.
	/// </summary>
	public const int RegCountASIC = 6;


	/// <summary>
	/// Holds the result of the last ASIC register read, with GetAsicRegisterValue's reply cast to
	/// this type.
	/// </summary>
	public class RegisterValue
	{
		public byte   Id    { get; set; }
		public UInt16 Value { get; set; }
	}

	// --- Registers ---
	public RegisterValue registerValue = new RegisterValue();

	public int maxAllowedTouches = 80;

	/// <summary>
	/// Indexed by register number and padded to a fixed width so that formatted dumps line up in
	/// columns.
	/// </summary>
	public readonly string[] SpiRegNames = {
		"0 Bias Voltage ",
		"1 Resistor     ",
		"2 Tx Rx        ",
		"3 Hv Converter ",
		"4 Bias Current ",
		"5 Test         ",
		"6 Rx Address   "
	};


	public ZXY500()
	{
		// Wire counts are zero because this controller has no fixed number of wires.
		commsPort         = new CommsPortUSB();

		NumberOfWiresX    = 0;      // 0 because there is no fixed number...  (mostly useful for the GUI)
		NumberOfWiresY    = 0;

		BasicSetup_isSupported     = true;
		IntegrationTests_isSupported = true;
	}


	/// <summary>
	/// Writes a 16-bit value over SPI and returns the port's acknowledgement of the application
	/// packet.
	/// </summary>
	public bool UpdateASICRegister(byte ASIC, byte address, UInt16 ui16Register)
	{
		ProtocolPacketTX txPkt = new ProtocolPacketTX( MsgCode.SSM320_SEND_VIA_SPI );
		// The ASIC number sits in the upper nibble and the address is shifted left one bit,
		// leaving bit 0 clear. For example, ASIC 2 and address 3 give 0x20 | 0x06 = 0x26.
		byte ASIC_code = (byte)((ASIC<<4) | (address<<1));
		txPkt.AddByte(ASIC_code);
		txPkt.AddShort(ui16Register);
		txPkt.FinalizePacket();
		return commsPort.SendApplicationPacket(txPkt);
	}

	/// <summary>
	/// Uses the same code layout as UpdateASICRegister but ORs shadowRegister into bit 0, so it
	/// should be 0 or 1; a larger value would spill into the address bits. For example, ASIC 1,
	/// address 5 and shadow 1 give 0x10 | 0x0A | 1 = 0x1B. The reply replaces the shared
	/// registerValue field.
	/// </summary>
	public UInt16 RequestASICRegister(byte ASIC, byte address, byte shadowRegister)
	{
		byte ASIC_code = (byte)((ASIC << 4) | (address << 1) | shadowRegister);
		registerValue = (RegisterValue) GetAsicRegisterValue(ASIC_code);
		return registerValue.Value;
	}


	public string[] GetASICState(byte asic, byte useShadowRegister, bool showNames)
	{
		// Because asic is a byte, only the upper bound can reject it; ASIC 4 and above return
		// null.
		if (asic<0 || asic >= MaxCountASIC)
			return null;

		string[] result;
		result = new string[RegCountASIC];
		for (byte register=0; register < RegCountASIC; register++)
		{
			UInt16 value = RequestASICRegister(asic, register, useShadowRegister);

			if (showNames)
				result[register] = String.Format("{1} {0:X4}", value, SpiRegNames[register]);
			else
				result[register] = String.Format("{0:X4}", value);
		}
		return result;
	}


	/// <summary>
	/// Builds one row per register, and each row lists that register's value across all four ASICs
	/// in order. Each row ends with a trailing space.
	/// </summary>
	public string[] GetAllASICState(byte useShadowRegister, bool showNames)
	{
		string[] result = new string[RegCountASIC];
		for (byte ASIC = 0; ASIC< MaxCountASIC; ASIC++)
		{
			string[] asicValues = GetASICState(ASIC, useShadowRegister, showNames);
			for (int idx = 0; idx < RegCountASIC; idx++)
			{
				// The array slots start as null, and string concatenation treats null as empty, so
				// the first ASIC's value starts each row.
				result[idx] += asicValues[idx] + " ";
			}
		}
		return result;
	}

	/// <summary>
	/// Reads the touch count from the fourth dash-separated piece and divides it by the 64
	/// receivers each ASIC has. For example, "...-0192" gives 192 / 64 = 3, and 100 would give 1 by
	/// integer division.
	/// </summary>
	public int GetNumASICsFitted(string hwVersion)
	{
		// hardware version comes back as a string...
		// ZXY500-001-088-0192 (088 is 'date code', 0192 is touches per screen)

		int numberOfTouches;

		string[] pieces = hwVersion.Split('-');
		if (!pieces[0].Contains("ZXY500"))
			return 0;

		// If parsing fails, TryParse leaves numberOfTouches at 0, so the method returns 0 ASICs.
		int.TryParse(pieces[3], out numberOfTouches);
		if (numberOfTouches >0)
			numberOfTouches /= 64; // each ASIC has 64 rx

		return numberOfTouches;
	}

	public enum HbrModes
	{
		OFF                    = 0, // default for product... but...
		Debug                  = 1, // debug document
		LiteTestData           = 2, // lightweight data report
		AllTestData            = 3, // all data report
		AllStatusValues        = 4, // all values website version
		AllConfigParams        = 5  // all configuration parameters
	}

	/// <summary>
	/// Sends 1 to enable fail-safe mode or 0 to disable it.
	/// </summary>
	public bool SetFailSafeMode(bool Enabled)
	{
		ProtocolPacketTX txPkt = new ProtocolPacketTX( MsgCode.SET_FAILSAFE_MODE );
		txPkt.AddByte(Convert.ToByte(Enabled));
		txPkt.FinalizePacket();
		bool ack = commsPort.SendApplicationPacket(txPkt);

		// The local state changes only when the controller acknowledged an enable request; a
		// disable leaves the raw data state and transfer type as they were.
		if (ack & Enabled)
		{
			// put the controller into raw data... and use the interrupt transfer mode
			rawDataState = RawDataState.RawDataMode;
			commsPort.rxTransferType = Bratetor.SolriTro.CommsPort.RxTransferType.INTERRUPT;
		}
		return ack;
	}

	/// <summary>
	/// Each reason has its own bit, so a reported code can combine several reasons.
	/// </summary>
	public enum FailSafeReasonCodes
	{
		NULL                                  = 0,
		ASIC0_REG_CHECK_FAILURE               = 0x0001,
		ASIC1_REG_CHECK_FAILURE               = 0x0002,
		ASIC2_REG_CHECK_FAILURE               = 0x0004,
		ASIC3_REG_CHECK_FAILURE               = 0x0008,
		ALL_WIRES_SHORTED                     = 0x0010,
		BOARD_VAR_NOT_RECOGNISED              = 0x0020,
		DFU_HARDWARE_STRING_IS_CORRUPT        = 0x0040,
		HVCONV_NOT_REGULATING                 = 0x0080,
		USER_REQUESTED                        = 0x0100, // fail safe mode requested...
		NO_SENSOR                             = 0x0200, // most common fail safe... unless you have a weak touch or short circuit on the sensor...
		UNKNOWN_SENSOR                        = 0x0400
	}

	/// <summary>
	/// Bit positions within the LED control status byte: bits 4 to 6 hold the LED1 reason code, and
	/// bit 2 shows that LED3 is on.
	/// </summary>
	private static readonly int LED1_REASON_CODE_BIT = 4;
	private static readonly int LED3_ON_BIT = 2;

	public bool isEqualizing()
	{
		bool result = false;

		// 223 - status code, LED1 HBX bits 4:6 - reason code, LED3 ON = FailSafe
		UInt16 statusLEDs;
		statusLEDs = GetStatusValue(Donkey_Sensor_Utility.ExpandStatusId.ExpLEDsCtrlByte1).Value;
		// The shift binds tighter than the mask, so this takes bits 4 to 6. For example, 0x40
		// gives 4, which means equalising, while 0x50 gives 5, which does not.
		if ((statusLEDs >> LED1_REASON_CODE_BIT & 7) == 0b100 )
			result = true;

		return result;
	}

	public bool isInFailSafe()
	{
		bool result = false;

		// 223 - status code, LED1 HBX bits 4:6 - reason code, LED3 ON = FailSafe
		UInt16 statusLEDs;

		statusLEDs = GetStatusValue(Donkey_Sensor_Utility.ExpandStatusId.ExpLEDsCtrlByte1).Value;
		// Tests bit 2, which is mask 0x04.
		if ((statusLEDs & (1 << LED3_ON_BIT)) != 0)
			result = true;

		return result;
	}

	// this takes a little longer...
	public bool isInFailSafe_NoSensorMode()
	{
		bool result = false;

		// look at LED 3 flag first... if this is not set, then no need to check the failsafe reason...
		if (isInFailSafe())
			if (GetStatusValue(Donkey_Sensor_Utility.StatusId.FailSafeCodes).Value == (ushort)FailSafeReasonCodes.NO_SENSOR)
				result = true;

		return result;
	}

	/// <summary>
	/// Pairs each integration-test status id, cast to int, with the label shown for it; the final
	/// entry is labelled "SPARE".
	/// </summary>
	public static MultiTouchController.TestDataItem[] TestDataStrings = new[] {
#region #integration test stuff...
			new TestDataItem( (int)Donkey_Sensor_Utility.StatusId.TestData_FrameRate                            , "FrameRate"),
			new TestDataItem( (int)Donkey_Sensor_Utility.StatusId.TestData_NumLiveTouches                       , "NumLiveTouches"),
			new TestDataItem( (int)Donkey_Sensor_Utility.StatusId.TestData_NumTouchesSinceBoot                  , "NumTouchesSinceBoot"),
			new TestDataItem( (int)Donkey_Sensor_Utility.StatusId.TestData_NumLiveRows                          , "NumLiveRows"),
			new TestDataItem( (int)Donkey_Sensor_Utility.StatusId.TestData_NumLiveColumns                       , "NumLiveColumns"),
			new TestDataItem( (int)Donkey_Sensor_Utility.StatusId.TestData_NumResamples                         , "NumResamples"),
			new TestDataItem( (int)Donkey_Sensor_Utility.StatusId.TestData_NumClippedSamples                    , "NumClippedSamples"),
			new TestDataItem( (int)Donkey_Sensor_Utility.StatusId.TestData_RM_Instantaneous                     , "RM_Instantaneous"),
			new TestDataItem( (int)Donkey_Sensor_Utility.StatusId.TestData_RM_Min                               , "RM_Min"),
			new TestDataItem( (int)Donkey_Sensor_Utility.StatusId.TestData_RM_Max                               , "RM_Max"),
			new TestDataItem( (int)Donkey_Sensor_Utility.StatusId.TestData_NumTimesAllColumnsUsedAllResample    , "NumTimesAllColumnsUsedAllResample"),
			new TestDataItem( (int)Donkey_Sensor_Utility.StatusId.TestData_ScanTime                             , "ScanTime"),   // this is in units of 100us...
			new TestDataItem( (int)Donkey_Sensor_Utility.StatusId.TestData_NumEqualisations                     , "NumEqualisations"),
			new TestDataItem( (int)Donkey_Sensor_Utility.StatusId.TestData_StatusActive                         , "StatusActive"),
			new TestDataItem( (int)Donkey_Sensor_Utility.StatusId.TestData_StatusOrSincePrevious                , "StatusOrSincePrevious"),
			new TestDataItem( (int)Donkey_Sensor_Utility.StatusId.TestData_StatusAndSincePrevious               , "StatusAndSincePrevious"),
			new TestDataItem( (int)Donkey_Sensor_Utility.StatusId.TestData_StatusOrSinceBoot                    , "StatusOrSinceBoot"),
			new TestDataItem( (int)Donkey_Sensor_Utility.StatusId.TestData_StatusAndSinceBoot                   , "StatusAndSinceBoot"),
			new TestDataItem( (int)Donkey_Sensor_Utility.StatusId.TestData_CurrentMaxAge                        , "CurrentMaxAge"),
			new TestDataItem( (int)Donkey_Sensor_Utility.StatusId.TestData_CurrentMaxAgeX                       , "CurrentMaxAgeX"),
			new TestDataItem( (int)Donkey_Sensor_Utility.StatusId.TestData_CurrentMaxAgeY                       , "CurrentMaxAgeY"),
			new TestDataItem( (int)Donkey_Sensor_Utility.StatusId.TestData_WaterMetricMax                       , "WaterMetricMax"),
			new TestDataItem( (int)Donkey_Sensor_Utility.StatusId.TestData_WaterMetricMin                       , "WaterMetricMin"),
			new TestDataItem( (int)Donkey_Sensor_Utility.StatusId.TestData_NumTimesWaterMetricExceeded          , "NumTimesWaterMetricExceeded"),
			new TestDataItem( (int)Donkey_Sensor_Utility.StatusId.TestData_WaterOnSensorThresholdAdjustment     , "WaterOnSensorThresholdAdjustment"),
			new TestDataItem( (int)Donkey_Sensor_Utility.StatusId.TestData_CurrentSignalLevel                   , "CurrentSignalLevel"),
			new TestDataItem( (int)Donkey_Sensor_Utility.StatusId.FailSafeCodes                                 , "FailSafeCodes"),
			new TestDataItem( (int)Donkey_Sensor_Utility.StatusId.ResetCode                                     , "ResetCode"),
			new TestDataItem( (int)Donkey_Sensor_Utility.StatusId.TestData_PEN_Events                           , "SPARE")
#endregion
		};

}   // class ZXY500
}   // namespace
