using System;
namespace Bratetor.SolriTro
{
	public class ZXY500 : MultiTouchController
	{
		public ZXY500()
		{
			commsPort = new CommsPortUSB();
			NumberOfWiresX = 0; // Columns will be set in basic firmware version information function
			NumberOfWiresY = 0; // Rows will be set in basic firmware version information function
			BasicSetup_isSupported = true;
			IntegrationTests_isSupported = true;
		}

        public class RegisterValue
        {
            public byte Id { get; set; }
            public ushort Value { get; set; }
        }

        private static readonly int LED1_REASON_CODE_BIT = 4;
        private static readonly int LED3_ON_BIT = 2;
        public const int MaxCountASIC = 6;						// number of ASICS that exist on the system
        public const int RegCountASIC = 6;						// number of registers in an SSM320-HV ASIC

        public RegisterValue registerValue = new RegisterValue();

		public readonly string[] SpiRegNames = new string[]	{	
													"0 Bias Voltage ",
													"1 Resistor     ",
													"2 Tx Rx        ",
													"3 Hv Converter ",
													"4 Bias Current ",
													"5 Test         ",
													"6 Rx Address   ",
												};

        public static TestDataItem[] TestDataStrings = new TestDataItem[]
        {
            new TestDataItem(0, "FrameRate"),
            new TestDataItem(1, "NumLiveTouches"),
            new TestDataItem(2, "NumTouchesSinceBoot"),
            new TestDataItem(3, "NumLiveRows"),
            new TestDataItem(4, "NumLiveColumns"),
            new TestDataItem(5, "NumResamples"),
            new TestDataItem(6, "NumClippedSamples"),
            new TestDataItem(8, "RM_Instantaneous"),
            new TestDataItem(9, "RM_Min"),
            new TestDataItem(10, "RM_Max"),
            new TestDataItem(11, "NumTimesAllColumnsUsedAllResample"),
            new TestDataItem(12, "ScanTime"),
            new TestDataItem(13, "NumEqualisations"),
            new TestDataItem(15, "StatusActive"),
            new TestDataItem(16, "StatusOrSincePrevious"),
            new TestDataItem(17, "StatusAndSincePrevious"),
            new TestDataItem(18, "StatusOrSinceBoot"),
            new TestDataItem(19, "StatusAndSinceBoot"),
            new TestDataItem(20, "CurrentMaxAge"),
            new TestDataItem(21, "CurrentMaxAgeX"),
            new TestDataItem(22, "CurrentMaxAgeY"),
            new TestDataItem(23, "WaterMetricMax"),
            new TestDataItem(24, "WaterMetricMin"),
            new TestDataItem(14, "NumTimesWaterMetricExceeded"),
            new TestDataItem(26, "WaterOnSensorThresholdAdjustment"),
            new TestDataItem(25, "CurrentSignalLevel"),
            new TestDataItem(27, "FailSafeCodes"),
            new TestDataItem(28, "ResetCode"),
            new TestDataItem(7, "SPARE"),
        };

        public enum FailSafeReasonCodes
        {
            NULL = 0,
            ASIC0_REG_CHECK_FAILURE = 1 << 0,
            ASIC1_REG_CHECK_FAILURE = 1 << 1,
            ASIC2_REG_CHECK_FAILURE = 1 << 2,
            ASIC3_REG_CHECK_FAILURE = 1 << 3,
            ALL_WIRES_SHORTED = 1 << 4,
            BOARD_VAR_NOT_RECOGNISED = 1 << 5,
            DFU_HARDWARE_STRING_IS_CORRUPT = 1 << 6,
            HVCONV_NOT_REGULATING = 1 << 7,
            USER_REQUESTED = 1 << 8,
            NO_SENSOR = 1 << 9,
            UNKNOWN_SENSOR = 1 << 10,
        }

        public enum HbrModes
        {
            OFF = 0,		// HBR is off no payload
            Debug = 1,      // A subset report for debug / support
            LiteTestData = 2,		// HBR is configured to send an HBR LITE test data message as the payload
            AllTestData = 3,		// HBR is configured to send an HBR ALL test data message as the payload
            AllStatusValues = 4,	// HBR is configured to send all status values
            AllConfigParams = 5     // HBR is configured to send all paramter values
        };


        // Configuration Register Accessor Functions *************************************************

        /// Function:   UpdateASICRegister ---------------------------------------------
        ///             Write data to an ASIC Register
        /// 
        /// <param name="ASIC">
        /// Index of the ASIC
        /// </param> 
        /// <param name="address">
        /// Address of specific ASIC register in the chip
        /// </param> 
        /// <return> true for successful tx
        /// false for not sucessful tx </return>
        public bool UpdateASICRegister(byte ASIC, byte address, UInt16 ui16Register)
        {
            ProtocolPacketTX tx = new ProtocolPacketTX(MsgCode.SSM320_SEND_VIA_SPI);

            byte hwMappedAsic = (byte)(ASIC << 4 | address << 1);
            tx.AddByte(hwMappedAsic);
            tx.AddShort(ui16Register);
            tx.FinalizePacket();

            return commsPort.SendApplicationPacket(tx);
        }

        /// Function:   RequestASICRegister -----------------------
        ///    Send a message to the controller to request 
        ///    An ASIC register value
        /// <param name="ASIC"> Which ASIC to read </param>
        /// <param name="address"> ASIC register to read </param>
        /// <param name="shadowRegister"> selects the shadow register </param>
        /// <return> ushort value of the register </return>
        public UInt16 RequestASICRegister(byte ASIC, byte address, byte shadowRegister)
        {
            byte hwMappedAsic = (byte)(ASIC << 4 | address << 1 | shadowRegister);
            registerValue = (RegisterValue)GetAsicRegisterValue(hwMappedAsic);
            return registerValue.Value;
        }


        //*****************************************************************
        // Record Dial
        //*****************************************************************

        public bool RecordDataDial()
        {
            ProtocolPacketTX tx = new ProtocolPacketTX(MsgCode.MSGCODE_RECORD_DIAL_DATA);

            tx.FinalizePacket();

            return commsPort.SendApplicationPacket(tx);
        }

        // Supporting Functions *************************************************

        public string[] GetASICState(byte asic, byte useShadowRegister, bool showNames = false)
        {
            if (asic < 0 || asic >= MaxCountASIC)
                return null;

            string[] ret = new string[RegCountASIC];

            UInt16 val;
            for (byte i = 0; i < RegCountASIC; i++)
            {
                val = this.RequestASICRegister(asic, i, useShadowRegister);
                if (showNames)
                    ret[i] = string.Format("{1} {0:X4}", val, SpiRegNames[i]);
                else
                    ret[i] = string.Format("{0:X4}", val);
            }

            return ret;
        }

        public string[] GetAllASICState(byte useShadowRegister, bool showNames)
        {
            string[] ret = new string[RegCountASIC];            

            for (byte j = 0; j < MaxCountASIC; j++)
            {
                string[] curVals = GetASICState(j, useShadowRegister, showNames);
                for (int i = 0; i < RegCountASIC; i++)
                {
                    ret[i] += curVals[i] + " ";
                }

            }
            return ret;
        }


        public int GetNumASICsFitted(string hwVersion)
        {
            int totalSensors;
            string[] tmp = hwVersion.Split('-');
            if (!tmp[0].Contains("ZXY500"))
                return 0;

            int.TryParse(tmp[3], out totalSensors);
            if (totalSensors > 0)
                totalSensors /= 64;

            return totalSensors;
        }

        public bool SetFailSafeMode(bool Enabled)
        {
            ProtocolPacketTX tx = new ProtocolPacketTX(MsgCode.SET_FAILSAFE_MODE);
            tx.AddByte(Convert.ToByte(Enabled));
            tx.FinalizePacket();
            bool result = commsPort.SendApplicationPacket(tx);

            if (result & Enabled)
            {
                this.rawDataState = RawDataState.RawDataMode;
                this.commsPort.rxTransferType = CommsPort.RxTransferType.INTERRUPT;
            }
            return result;
        }

        public bool isEqualizing()
        {
            bool equalizing = false;
            TouchController.StatusValue status = GetStatusValue(223);
            if (status != null && ((status.Value >> LED1_REASON_CODE_BIT) & 0x0007) == 0x0004)
            {
                equalizing = true;
            }
            return equalizing;
        }

        // In an attempt to make variables more readable this test is done via a bitwise comparison on the bit representing LED3
        // via a function to make any subsequent change trivial and to prevent human error in repeated code.
        public bool isInFailSafe()
        {
            bool failsafe = false;
            TouchController.StatusValue status = GetStatusValue(223);
            if (status != null && (status.Value & (1 << LED3_ON_BIT)) != 0)
            {
                failsafe = true;
            }
            return failsafe;
        }

        public bool isInFailSafe_NoSensorMode()
        {
            bool noSensorMode = false;
            if (this.isInFailSafe())
            {
                TouchController.StatusValue previousFailSafeCode = this.GetStatusValue(34);
                if (previousFailSafeCode != null && previousFailSafeCode.Value == (ushort)ZXY500.FailSafeReasonCodes.NO_SENSOR)
                {
                    noSensorMode = true;
                }
            }
            return noSensorMode;
        }

        public override void clearBaseFirmwareRelease()
        {
        }

        public override void manageBaseFirmwareRelease()
        {
            if (versionStringIds.appFw != null && versionStringIds.appFw.StartsWith("04.05.3"))
            {
                Touchpad_isSupported = true;
            }
        }

        public override void manageOptionBits()
        {
            if (StatusValue_OptionBits_isSupported)
            {
                TouchController.StatusValue optionBits = this.GetStatusValue(215); //OB_215_ZXY500_OTHER_OPTIONS, OB_213_STEP_MODE or OB_214_PROFILE_MODE
                if (optionBits != null)
                {
                    ushort optionBitsValue = optionBits.Value;
                    base.SetOptionBits(optionBitsValue);
                }
            }
        }
    }
}
