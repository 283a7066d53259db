/*
 * Talks to a touch controller over USB. It writes and reads registers on its sensing ASICs through
 * SPI messages, switches fail-safe mode, asks for dial data to be recorded, and reads status
 * values to tell whether the controller is equalizing or in fail-safe. Each register read goes
 * through RequestASICRegister, which stores the reply in the shared registerValue field before
 * returning its 16-bit value. GetASICState and GetAllASICState build text tables from repeated
 * reads. The override hooks turn features on from the application firmware version and from option
 * bits read as a status value.
 */
using System;

namespace Bratetor
{
    namespace SolriTro
    {
        public class ZXY500 : MultiTouchController
        {
            /// <summary>
            /// Six ASICs with six registers each. GetASICState rejects any ASIC number of 6 or
            /// more, and GetAllASICState reads all 36 registers whether or not every ASIC is
            /// fitted.
            /// </summary>
            public const int MaxCountASIC = 6;
            public const int RegCountASIC = 6;

            /// <summary>
            /// Bit positions within status value 223. Bits 4 to 6 hold the three-bit field that
            /// isEqualizing tests, and bit 2 is the flag that isInFailSafe tests.
            /// </summary>
            private static readonly int LED1_REASON_CODE_BIT = 4;
            private static readonly int LED3_ON_BIT          = 2;

            /// <summary>
            /// Holds the most recent reply from RequestASICRegister. Each read overwrites it, so
            /// copy the fields out before the next read.
            /// </summary>
            public RegisterValue registerValue = new RegisterValue();

            /// <summary>
            /// Register names used by GetASICState, indexed by register address and padded to one
            /// width so the hex values line up in columns.
            /// </summary>
            public readonly string[] SpiRegNames = new string[]
            {
                "0 Bias Voltage ",
                "1 Resistor     ",
                "2 Tx Rx        ",
                "3 Hv Converter ",
                "4 Bias Current ",
                "5 Test         ",
                "6 Rx Address   "
            };

            /// <summary>
            /// Pairs each test-data id with its name. An entry's position is not its id: position 7
            /// holds id 8, and id 7 comes last, so look entries up by id.
            /// </summary>
            public static TestDataItem[] TestDataStrings = new TestDataItem[]
            {
                new TestDataItem(0,  "FrameRate"),
                new TestDataItem(1,  "NumLiveTouches"),
                new TestDataItem(2,  "NumTouchesSinceBoot"),
                new TestDataItem(3,  "NumLiveRows"),
                new TestDataItem(4,  "NumLiveColumns"),
                new TestDataItem(5,  "NumResamples"),
                new TestDataItem(6,  "NumClippedSamples"),
                new TestDataItem(8,  "RM_Instantaneous"),
                new TestDataItem(9,  "RM_Min"),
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
                new TestDataItem(7,  "SPARE")
            };

            /// <summary>
            /// Uses a USB port for commsPort, sets both wire counts to zero and sets the basic
            /// setup and integration test flags to true.
            /// </summary>
            public ZXY500()
            {
                commsPort                    = new CommsPortUSB();
                NumberOfWiresX               = 0;
                NumberOfWiresY               = 0;
                BasicSetup_isSupported       = true;
                IntegrationTests_isSupported = true;
            }

            /// <summary>
            /// Builds a target byte with the ASIC number in bit 4 and up and the address in bits 1
            /// to 3, leaving bit 0 clear. For example, ASIC 2 and address 3 give 0x20 | 0x06 =
            /// 0x26. An address above 7 spills into the ASIC bits, and an ASIC number of 16 or more
            /// loses its high bits in the byte cast. Returns the send result.
            /// </summary>
            public bool UpdateASICRegister(byte ASIC, byte address, ushort ui16Register)
            {
                ProtocolPacketTX packet = new ProtocolPacketTX(MsgCode.SSM320_SEND_VIA_SPI);
                byte target = (byte)(ASIC << 4 | address << 1);
                packet.AddByte(target);
                packet.AddShort(ui16Register);
                packet.FinalizePacket();
                return commsPort.SendApplicationPacket(packet);
            }

            /// <summary>
            /// Builds the same target byte as UpdateASICRegister but puts shadowRegister in bit 0,
            /// so ASIC 2, address 3 and shadowRegister 1 give 0x27. shadowRegister must be 0 or 1,
            /// because larger values overlap the address bits. The reply is cast to RegisterValue
            /// and kept in registerValue, and its Value is returned.
            /// </summary>
            public ushort RequestASICRegister(byte ASIC, byte address, byte shadowRegister)
            {
                byte target = (byte)(ASIC << 4 | address << 1 | shadowRegister);
                registerValue = (RegisterValue)GetAsicRegisterValue(target);
                return registerValue.Value;
            }

            /// <summary>
            /// Sends the dial-data record code with no payload and returns the send result.
            /// </summary>
            public bool RecordDataDial()
            {
                ProtocolPacketTX packet = new ProtocolPacketTX(MsgCode.MSGCODE_RECORD_DIAL_DATA);
                packet.FinalizePacket();
                return commsPort.SendApplicationPacket(packet);
            }

            /// <summary>
            /// Reads all six registers of one ASIC and formats each value as four hex digits. When
            /// showNames is set, the padded name comes first, so a value of 0x1A3 prints as the
            /// name followed by 01A3. Returns null for an ASIC number of 6 or more.
            /// </summary>
            public string[] GetASICState(byte asic, byte useShadowRegister, bool showNames)
            {
                if (asic < 0 || asic >= MaxCountASIC)
                {
                    return null;
                }

                string[] state = new string[RegCountASIC];
                for (byte reg = 0; reg < RegCountASIC; reg++)
                {
                    ushort value = RequestASICRegister(asic, reg, useShadowRegister);
                    if (showNames)
                    {
                        // Argument 1, the name, is printed before argument 0, the value.
                        state[reg] = string.Format("{1} {0:X4}", value, SpiRegNames[reg]);
                    }
                    else
                    {
                        state[reg] = string.Format("{0:X4}", value);
                    }
                }
                return state;
            }

            /// <summary>
            /// Turns the per-ASIC reads into rows: row reg holds register reg of ASICs 0 to 5 in
            /// order, each followed by a space. Every row starts as null, and concatenating null
            /// with a string gives that string, so the first ASIC needs no special case.
            /// </summary>
            public string[] GetAllASICState(byte useShadowRegister, bool showNames)
            {
                string[] allState = new string[RegCountASIC];
                for (byte asic = 0; asic < MaxCountASIC; asic++)
                {
                    string[] asicState = GetASICState(asic, useShadowRegister, showNames);
                    for (int reg = 0; reg < RegCountASIC; reg++)
                    {
                        allState[reg] = allState[reg] + asicState[reg] + " ";
                    }
                }
                return allState;
            }

            /// <summary>
            /// Returns 0 unless the first dash-separated field contains ZXY500. Otherwise it parses
            /// the fourth field and, if the result is positive, divides it by 64 with truncation,
            /// so 384 gives 6 and 100 gives 1. A failed parse leaves 0, which is returned. The
            /// string needs at least four fields, because fewer makes parts[3] throw
            /// IndexOutOfRangeException.
            /// </summary>
            public int GetNumASICsFitted(string hwVersion)
            {
                int numAsics;
                string[] parts = hwVersion.Split(new char[] { '-' });
                if (!parts[0].Contains("ZXY500"))
                {
                    return 0;
                }

                int.TryParse(parts[3], out numAsics);
                if (numAsics > 0)
                {
                    numAsics /= 64;
                }
                return numAsics;
            }

            /// <summary>
            /// Sends 1 to enable or 0 to disable. Only when the send succeeds and Enabled is true
            /// does this object switch to raw data mode and interrupt receive. Disabling leaves
            /// both settings as they were.
            /// </summary>
            public bool SetFailSafeMode(bool Enabled)
            {
                ProtocolPacketTX packet = new ProtocolPacketTX(MsgCode.SET_FAILSAFE_MODE);
                packet.AddByte(Convert.ToByte(Enabled));
                packet.FinalizePacket();
                bool result = commsPort.SendApplicationPacket(packet);
                // The non-short-circuit & evaluates both bools but gives the same result as &&.
                if (result & Enabled)
                {
                    rawDataState = TouchController.RawDataState.RawDataMode;
                    commsPort.rxTransferType = CommsPort.RxTransferType.INTERRUPT;
                }
                return result;
            }

            /// <summary>
            /// Shift binds tighter than &amp;, so the test reads (value &gt;&gt; 4) &amp; 7 from
            /// status value 223, and a result of 4 means equalizing. For example, 0x0040 gives 4
            /// and true, while 0x0030 gives 3 and false. A null status gives false.
            /// </summary>
            public bool isEqualizing()
            {
                bool equalizing = false;
                TouchController.StatusValue status = GetStatusValue(223);
                if (status != null && (status.Value >> LED1_REASON_CODE_BIT & 7) == 4)
                {
                    equalizing = true;
                }
                return equalizing;
            }

            /// <summary>
            /// True when bit 2 (mask 4) of status value 223 is set, so 0x0044 counts as fail-safe
            /// and 0x0040 does not. A null status gives false.
            /// </summary>
            public bool isInFailSafe()
            {
                bool inFailSafe = false;
                TouchController.StatusValue status = GetStatusValue(223);
                if (status != null && (status.Value & 1 << LED3_ON_BIT) != 0)
                {
                    inFailSafe = true;
                }
                return inFailSafe;
            }

            /// <summary>
            /// Makes up to two status reads and reads status value 34 only when isInFailSafe is
            /// true. It compares that whole value with NO_SENSOR (512). Because the match must be
            /// exact, 512 combined with another reason bit, such as 528, gives false.
            /// </summary>
            public bool isInFailSafe_NoSensorMode()
            {
                bool noSensor = false;
                if (isInFailSafe())
                {
                    TouchController.StatusValue code = GetStatusValue(34);
                    if (code != null && code.Value == (ushort)FailSafeReasonCodes.NO_SENSOR)
                    {
                        noSensor = true;
                    }
                }
                return noSensor;
            }

            public override void clearBaseFirmwareRelease()
            {
            }

            /// <summary>
            /// Turns touchpad support on when the application firmware version begins with 04.05.3,
            /// so 04.05.31 matches as well. It never turns the support off, and a null version is
            /// skipped.
            /// </summary>
            public override void manageBaseFirmwareRelease()
            {
                if (versionStringIds.appFw != null && versionStringIds.appFw.StartsWith("04.05.3"))
                {
                    Touchpad_isSupported = true;
                }
            }

            /// <summary>
            /// When option bits are supported, reads status value 215 and passes it to
            /// SetOptionBits. If the reply is null, SetOptionBits is not called.
            /// </summary>
            public override void manageOptionBits()
            {
                if (StatusValue_OptionBits_isSupported)
                {
                    TouchController.StatusValue optionBits = GetStatusValue(215);
                    if (optionBits != null)
                    {
                        ushort value = optionBits.Value;
                        SetOptionBits(value);
                    }
                }
            }

            /// <summary>
            /// The Id and Value of one register reply. RequestASICRegister keeps the latest reply
            /// in registerValue and returns only its Value.
            /// </summary>
            public class RegisterValue
            {
                public byte   Id    { get; set; }
                public ushort Value { get; set; }
            }

            /// <summary>
            /// Each reason is a single bit, from 1 to 1024, so several can be combined in one
            /// value. isInFailSafe_NoSensorMode matches NO_SENSOR only when it stands alone.
            /// </summary>
            public enum FailSafeReasonCodes
            {
                NULL                            = 0,
                ASIC0_REG_CHECK_FAILURE         = 1,
                ASIC1_REG_CHECK_FAILURE         = 2,
                ASIC2_REG_CHECK_FAILURE         = 4,
                ASIC3_REG_CHECK_FAILURE         = 8,
                ALL_WIRES_SHORTED               = 16,
                BOARD_VAR_NOT_RECOGNISED        = 32,
                DFU_HARDWARE_STRING_IS_CORRUPT  = 64,
                HVCONV_NOT_REGULATING           = 128,
                USER_REQUESTED                  = 256,
                NO_SENSOR                       = 512,
                UNKNOWN_SENSOR                  = 1024
            }

            public enum HbrModes
            {
                OFF             = 0,
                Debug           = 1,
                LiteTestData    = 2,
                AllTestData     = 3,
                AllStatusValues = 4,
                AllConfigParams = 5
            }
        }
    }
}
