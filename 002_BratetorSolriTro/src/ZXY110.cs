using System;
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;

namespace Bratetor.SolriTro
{
    public class ZXY110 : TouchController
    {
        public enum BaseFirmwareRelease
        {
            UNKNOWN = 1,
            FW_001_58 = 2,
            FW_001_63 = 3,
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public ZXY110()
        {
            BasicSetup_isSupported = true; //basic setup
            IntegrationTests_isSupported = true; //Integration tests
        }

        /// <summary>
        /// Reset the firmwarerelease variable - we can end up holding the incorrect firmware release. 
        /// </summary>
        public override void clearBaseFirmwareRelease()
        {
            baseFirmwareRelease = ZXY110.BaseFirmwareRelease.UNKNOWN;
        }

        BaseFirmwareRelease baseFirmwareRelease = BaseFirmwareRelease.UNKNOWN;

        bool queryingBaseFirmwareRelease = false;

        /// <summary>
        /// Firmware release can be established from the application firmware version string ID.
        /// If hade already been determined the we don't need to redo this. 
        /// 
        /// The firmware release can be used for zxy110 device then to determined what functionality is supported. 
        /// </summary>
        public override void manageBaseFirmwareRelease()
        {
            if (queryingBaseFirmwareRelease)
            {
                return;
            }

            clearVersionStringIds();

            //check to see if we know it yet
            // we have been unable to get chacteristics yet.
            if ((versionStringIds.appFw == String.Empty) ||
                (versionStringIds.appFw == "UNKNOWN")) 
            {
                // queries the device
                queryingBaseFirmwareRelease = true;
                try
                {
                    GetVersionStringId(VersionStringId.APPLICATION_FIRMWARE_VERSION_STRING_ID);
                }
                finally
                {
                    queryingBaseFirmwareRelease = false;
                }
            }

            // Evaluate the existing version string Ids 
            if (versionStringIds.appFw == "001.58")
            {
                baseFirmwareRelease = BaseFirmwareRelease.FW_001_58;
            }
            else
            {
                baseFirmwareRelease = BaseFirmwareRelease.FW_001_63;
            }

            if (baseFirmwareRelease < BaseFirmwareRelease.FW_001_63)
            {
                StatusValue_OptionBits_isSupported = false;
            }

            //Determine Controller Functionality
            DisableFlashWrite_isSupported = true;
            OnBoardCalibration_isSupported = true;
            TouchActiveArea_isSupported = false;
        }

        /// <summary>
        /// Overriding base class method. This should eventually result in a  Option Bits member variable value being set. 
        /// 
        /// By definition this is the bottom level STQ status value containing the equivelant of 8 boolean status values. 
        /// 
        /// In the first instance this byte is 0. 
        /// </summary>
        
        public override void manageOptionBits()
        {          
            //This algorithm to determine the option bits on the ZXY110 cannot be run until we have established what is the firmware revision
            if (baseFirmwareRelease == BaseFirmwareRelease.UNKNOWN )
            {
                manageBaseFirmwareRelease();
            }

            // We are unable to ascertain support for this STQ until it is known the Option Bits are supported          
            if (StatusValue_OptionBits_isSupported == true)
            {
                TouchController.StatusValue statusValue = null;
                statusValue = GetStatusValue((int)StatusValueIds.STATUS_VALUE_ID__OPTION_BITS);

                if (statusValue != null)
                {
                    UInt16 optionBits = statusValue.Value;                        
                    SetOptionBits(optionBits);
                }
            }
        }

        #region config / status values

        public enum ConfigParamIds
        {
            CONFIG_PARAM_ID__DEVICE_MODE = 0,
            CONFIG_PARAM_ID__SPARE_2 = 1,
            CONFIG_PARAM_ID__GLASS_THICKNESS = 2,
            CONFIG_PARAM_ID__LOWER_THRESHOLD = 3,
            CONFIG_PARAM_ID__UPPER_THRESHOLD = 4,
            CONFIG_PARAM_ID__INVERT_X = 5,
            CONFIG_PARAM_ID__INVERT_Y = 6,
            CONFIG_PARAM_ID__SWAP_XY = 7,
            CONFIG_PARAM_ID__SENSOR_FLIPPED = 8,
            CONFIG_PARAM_ID__PIXEL_AVERAGING = 9,
            CONFIG_PARAM_ID__STAB_FACTOR = 10,

            CONFIG_PARAM_ID__MIN_TOUCH_TIME = 11,
            CONFIG_PARAM_ID__MAX_TOUCH_TIME = 12, //NB NOT in ZXY100.

            CONFIG_PARAM_ID__TX_TIMER_PERIOD = 13,
            CONFIG_PARAM_ID__POINT_CLICK_ENABLED = 14,
            CONFIG_PARAM_ID__RAW_DATA_MODE = 15,
            CONFIG_PARAM_ID__FREQ_HOPPING_ENABLED = 16,
            CONFIG_PARAM_ID__FINE_TUNE_ENABLED = 17,
            CONFIG_PARAM_ID__DIGITAL_POT_VALUE = 18, //digitalResistor = 18

            CONFIG_PARAM_ID__CANDIDATE_COLUMN_TRESHOLD = 19,
            CONFIG_PARAM_ID__DYNAMIC_EQUALISATION_THRESHOLD = 20,
            CONFIG_PARAM_ID__DYNAMIC_EQUALISATION_RUNNING_TIME = 21,
            CONFIG_PARAM_ID__DYNAMIC_EQUALISE_SCANS = 22,
            CONFIG_PARAM_ID__FAKE_QUIET_MODE_CHECK_WIDTH = 23,
            CONFIG_PARAM_ID__FAKE_QUIET_DETECT_VALUE = 24,
            CONFIG_PARAM_ID__SPARE_0 = 25,

            CONFIG_PARAM_ID__LIFT_OFF_DELAY = 26,
            CONFIG_PARAM_ID__NUMBER_RESAMPLE_COMMON_FILTER = 27,
            CONFIG_PARAM_ID__MAX_RANGE_VALUE = 28,
            CONFIG_PARAM_ID__WEIGHT_COUNT_LIMIT_NO_TOUCH = 29,
            CONFIG_PARAM_ID__WEIGHT_COUNT_LIMIT_TOUCH = 30,
            CONFIG_PARAM_ID__NUMBER_OF_NOISY_WIRES = 31,
            CONFIG_PARAM_ID__FIRST_TOUCH_PROTECT_MODE_TIMER = 32,
            CONFIG_PARAM_ID__FIRST_TOUCH_MODE_MIN_TOUCH_TIMER = 33,
            CONFIG_PARAM_ID__FIRST_TOUCH_WEIGHT_COUNT_LIMIT_NO_TOUCH = 34,
            CONFIG_PARAM_ID__FIRST_TOUCH_WEIGHT_COUNT_LIMIT_TOUCH = 35, //NB Missing from ZXY100 enum? then skips
            CONFIG_PARAM_ID__FAKE_TOUCH_VALUE_UPPER = 36,
            CONFIG_PARAM_ID__FAKE_TOUCH_VALUE_LOWER = 37,
            CONFIG_PARAM_ID__FAKE_TOUCH_COUNTER = 38,

            CONFIG_PARAM_ID__SKIP_NOISY_WIRE_ENABLED = 39, //Missing from ZXY100 enum
            CONFIG_PARAM_ID__DEFAULT_FREQ_RECOVERY_NOISE_LEVEL = 40, //Missing from ZXY100 enum?
            CONFIG_PARAM_ID__DEFAULT_FREQ_RECOVERY_TIME = 41, //Missing from ZXY100 enum?
            CONFIG_PARAM_ID__NOISE_MEASURE_RESAMPLE = 42,
            CONFIG_PARAM_ID__SPARE_1 = 43,
            CONFIG_PARAM_ID__PALM_REJECT_THRESHOLD = 44, //Missing from ZXY100 enum
            
            //No settings in ZXY100
            CONFIG_PARAM_ID__TOUCHCAL_TL_TARGET_X = 45,
            CONFIG_PARAM_ID__TOUCHCAL_TL_TARGET_Y = 46,
            CONFIG_PARAM_ID__TOUCHCAL_TL_MEASURED_X = 47,
            CONFIG_PARAM_ID__TOUCHCAL_TL_MEASURED_Y = 48,
            CONFIG_PARAM_ID__TOUCHCAL_BR_TARGET_X = 49,
            CONFIG_PARAM_ID__TOUCHCAL_BR_TARGET_Y = 50,
            CONFIG_PARAM_ID__TOUCHCAL_BR_MEASURED_X = 51,
            CONFIG_PARAM_ID__TOUCHCAL_BR_MEASURED_Y = 52,
            CONFIG_PARAM_ID__PRESSURE_SMOOTHING = 53,
            CONFIG_PARAM_ID__PRESSURE_SCALING = 54,
            //No Settings in ZXY100
            CONFIG_PARAM_ID__ACTIVE_AREA_TL_X = 55,
            CONFIG_PARAM_ID__ACTIVE_AREA_TL_Y = 56 ,
            CONFIG_PARAM_ID__ACTIVE_AREA_BR_X = 57,
            CONFIG_PARAM_ID__ACTIVE_AREA_BR_Y = 58,
            NUM_CONFIG_PARAM_IDS = 59,
            CONFIG_PARAM_ID__NULL = 255 //Missing from ZXY100 enum
        }

        public enum StatusValueIds
        {
            STATUS_VALUE_ID__NUM_STATUS_VALUE_IDS = 0,
            STATUS_VALUE_ID__NUM_CONFIG_PARAM_IDS = 1,
            STATUS_VALUE_ID__NUM_TOUCHES_SINCE_LAST_REPORT = 2,
            STATUS_VALUE_ID__POWER_UP_TIMER_LOWER = 3,
            STATUS_VALUE_ID__POWER_UP_TIMER_UPPER = 4,
            STATUS_VALUE_ID__NUM_FLASH_WRITES = 5,
            STATUS_VALUE_ID__NUM_REPEATS = 6,
            STATUS_VALUE_ID__SCANNER_MODE = 7,
            STATUS_VALUE_ID__SCAN_FREQ = 8,
            STATUS_VALUE_ID__DIGITAL_POT_VALUE = 9,
            STATUS_VALUE_ID__DIVIDER_SETTING = 10,
            STATUS_VALUE_ID__FIRST_TOUCH_MODE_STATUS = 11,
            STATUS_VALUE_ID__SENSITIVITY_FACTOR= 12,
            STATUS_VALUE_ID__NUM_FAKE_QUIET_MODE_DETECTED= 13,
            STATUS_VALUE_ID__NUM_LIVE_TOUCHES= 14,
            STATUS_VALUE_ID__NUMBER_FREQ_HOPPED = 15,
            STATUS_VALUE_ID__CONFIG_RESISTOR_MASK = 16,
            STATUS_VALUE_ID__FPS= 17,
            STATUS_VALUE_ID__CURRENT_PHASE = 18,
            STATUS_VALUE_ID__MAX_WIRE_GRAPH = 19,
            STATUS_VALUE_ID__WEIGHT_COUNT_NOISE_LIMIT_NO_TOUCH = 20,
            STATUS_VALUE_ID__WEIGHT_COUNT_NOISE_LIMIT_TOUCH = 21,
            STATUS_VALUE_ID__NUM_NOISY_WIRES = 22,
            STATUS_VALUE_ID__23_SPARE = 23,
            STATUS_VALUE_ID__MAX_RANGE_VALUE = 24,
            STATUS_VALUE_ID__NUM_FIRST_TOUCH_MODE_ACTIVATIONS = 25,
            STATUS_VALUE_ID__FIRST_TOUCH_MODE_TIMER = 26,
            STATUS_VALUE_ID__DEDICATE_WIRE_INDEX = 27,
            STATUS_VALUE_ID__LED_STATUS = 28,
            STATUS_VALUE_ID__NUMBER_FAKE_TOUCH_MODE = 29,
            STATUS_VALUE_ID__DEFAULT_FREQ_RECOVERY_TIME = 30,
            STATUS_VALUE_ID__DYNAMIC_EQUALIZATION_STATUS = 31,
            STATUS_VALUE_ID__DYNAMIC_EQUALIZATION_ON_TIME = 32,
            STATUS_VALUE_ID__DEFAULT_FREQ_NOISE_LEVEL = 33,
            STATUS_VALUE_ID__FORCE_FREQ_SWITCH_TIME = 34,

            STATUS_VALUE_ID__PALM_REJECT_SIGNAL = 35,
            STATUS_VALUE_ID__NUM_EQUALIZATIONS = 36,
            STATUS_VALUE_ID__PROCESSOR_ID_0 = 37,
            STATUS_VALUE_ID__PROCESSOR_ID_1 = 38,
            STATUS_VALUE_ID__PROCESSOR_ID_2 = 39,
            STATUS_VALUE_ID__PROCESSOR_ID_3 = 40,
            STATUS_VALUE_ID__PROCESSOR_ID_4 = 41,
            STATUS_VALUE_ID__PROCESSOR_ID_5 = 42,
            STATUS_VALUE_ID__NUM_PALM_REJECTIONS_SINCE_LAST_REPORT = 43,
            STATUS_VALUE_ID__OPTION_BITS = 44,
            STATUS_VALUE_ID__PRESSURE_SIGNAL = 45,
            STATUS_VALUE_ID__DE_COUNTER__CHANGE_SCAN_FREQUENCY = 46,
            STATUS_VALUE_ID__DE_COUNTER__FIRST_TOUCH_MODE_LOWER= 47,
            STATUS_VALUE_ID__DE_COUNTER__FIRST_TOUCH_MODE_UPPER= 48,
            STATUS_VALUE_ID__DE_COUNTER__CHECK_WIRE_LEVELS_LOWER= 49,
            STATUS_VALUE_ID__DE_COUNTER__CHECK_WIRE_LEVELS_UPPER= 50,
            STATUS_VALUE_ID__DE_COUNTER__CHECK_WIRE_LEVELS_OLD_TEST_LOWER= 51,
            STATUS_VALUE_ID__DE_COUNTER__CHECK_WIRE_LEVELS_OLD_TEST_UPPER= 52,
            NUM_STATUS_VALUE_IDS = 53,
            STATUS_VALUE_ID__NULL = 255
        }

        /// <summary>
        /// How many comamnds are really supported on this device.
        /// 
        /// Necessary to establish for the closed loop tests. 
        /// </summary>
        public UInt16 GetNumConfigParamIds()
        {
            UInt16 tempIds = 0;

            TouchController.StatusValue statusValue = GetStatusValue((int)StatusValueIds.STATUS_VALUE_ID__NUM_CONFIG_PARAM_IDS);

            if (statusValue != null)
            {
                tempIds = statusValue.Value;
            }

            return tempIds;
        }

        /// <summary>
        /// How many status values are really supported on this device.
        /// 
        /// Necessary to establish for the closed loop tests. 
        /// </summary>
        public UInt16 GetNumStatusValueIds()
        {
            UInt16 tempIds = 0;

            TouchController.StatusValue statusValue = GetStatusValue((int)StatusValueIds.STATUS_VALUE_ID__NUM_STATUS_VALUE_IDS);

            if (statusValue != null)
            {
                tempIds = statusValue.Value;
            }

            return tempIds; 
        }

        #endregion

        
        /// <summary>
        /// Decodes the incoming packet from the controller. 
        /// This differs based on controller type. See STQ for more info. 
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        protected override bool ParseProtocolPacket(ProtocolPacketRX e)
        {
            bool retVal = true;
            byte buildId = 0;

            //ASSERTION REPLIES
                        
            if (e.CRCPassed == false)
            {
                retVal = false;
            }
            else
            {
                MsgRpt dbg = e.Command;
                switch (e.Command)
                {

                    case MsgRpt.PEEK:
                        ui16PeekResult = e.GetByte();
                        break;
                    case MsgRpt.GET_CONFIG_PARAM_VALUE:
                        configParam.Id = e.GetByte();
                        configParam.Value = e.GetShort();

                        switch (configParam.Id)
                        {
                            case (int)ConfigParamIds.CONFIG_PARAM_ID__LOWER_THRESHOLD:
                                LowerThreshold = configParam.Value;
                                break;
                            case (int)ConfigParamIds.CONFIG_PARAM_ID__UPPER_THRESHOLD:
                                UpperThreshold = configParam.Value;
                                break;

                            default:
                                break;
                        }
                        break;
                    case MsgRpt.GET_STATUS_VALUE:
                        statusValue.Id = e.GetByte();
                        statusValue.Value = e.GetShort();
                        break;
                    case MsgRpt.GET_VERSION_STRING_ID:
                        versionStringId = String.Empty;
                        buildId = e.GetByte();

                        //Ascii characters 32 to 126
                        Char[] chars = new Char[62];
                        for (int i = 0; i < 62; i++)
                        {
                            chars[i] = (Char)e.GetByte();
                        }

                        //find the end of the string
                        int str_end = 0;
                        for (; chars[str_end] != 0; str_end++) ;

                        versionStringId = new string(chars, 0, str_end);

                        // Only need to determine the how many wires there are once. 
                        if (buildId == 2)
                        {
                            NumberOfWiresX = 0;
                            NumberOfWiresY = 0;

                            string subString1 = "ZXY110-U-OFF-";
                            if (versionStringId.IndexOf(subString1) == 0)
                            {
                                string subString2 = versionStringId.Substring(subString1.Length, 3).Trim(new char[] { '-' });
                                UInt16 tempWireCount = 0;

                                if (UInt16.TryParse(subString2, out tempWireCount))
                                {
                                    tempWireCount /= 2; ;
                                    NumberOfWiresX = tempWireCount;
                                    NumberOfWiresY = tempWireCount;
                                }
                            }
                        }
                        break;
                    default:
                        retVal = false;
                        break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// The ZXY110 data structure is having to be changed from the way it was defined in the firmware! 
        /// 
        /// The Midspan does not match the zxy110's fixed data structure. Need to compensate for this in software. 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void commsPort_RawPacket(object sender, RawDataPacketEventArgs e)
        {
            switch (rawDataState)
            {
                case TouchController.RawDataState.ScannedDataMode:

                    // 2/5/18 - this has been inserted to accomodate a problem with the ZXY120-U-OFF-064-064-v1.3 (and presumably
                    // thoughout the xy120 range of products) firmware bug, which is currently preventing proper operation in 
                    // in scan mode. 

                    ScannedDataPacketEventArgs args = new ScannedDataPacketEventArgs();
                    args.DataBuffer = new byte[64] ;

                    for (int i = 0; i < e.DataBuffer.Length; i++)
                    {
                        args.DataBuffer[i] = e.DataBuffer[i];
                    }

                    OnScannedDataPacketEvent(args);
                    break;

                case TouchController.RawDataState.RawDataMode:
                case TouchController.RawDataState.SilentTouchDataMode:
                    RawDataPacketEventArgs re = new RawDataPacketEventArgs();
                    re.DataBuffer = new byte[64];  //must be 64, port applies a mask
                    for (int i=0; i<e.DataBuffer.Length; i++)
                    {
                        re.DataBuffer[i] = e.DataBuffer[i];     
                    }
                    OnRawDataPacketEvent(re);
                    break;

                default:
                    break;
            }
        }
        
        /// <summary>
        /// Get the requested version string ID.
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>  
        public override string GetVersionStringId(VersionStringId Id)
        {
            string returnValue = "UNKNOWN";
            versionStringId = "UNKNOWN";

            //Check collection object in case we've already obtained it and just need to return it.   
            returnValue = GetExistingVersionStringId(Id);
            if (returnValue != "UNKNOWN")
            {
                return returnValue;
            }

            //Need to make comms call.
            //See if we're in Application mode or Bootloader mode.                         
            if (commsPort.commsPortMode == CommsPort.CommsPortMode.APP)
            {   
                //"Get version string info [ 'V', 2, Id ]"
                //Returns: MsgCode--- < Version String > [ 0 - 61 ]--null terminated.- -
                //MsgRpt_GET_VERSION_STRING_ID--- [ String, 62 ]
                ProtocolPacketTX packet = new ProtocolPacketTX(MsgCode.GET_VERSION_STRING_ID);
                packet.AddByte((byte)Id);

                packet.FinalizePacket();
                //arrives in ParseProtocolPacket()
               
                if (commsPort.SendApplicationPacket(packet))
                {
                    returnValue = versionStringId;
                }    
                
                if (Id == VersionStringId.APPLICATION_FIRMWARE_VERSION_STRING_ID)
                {
                    versionStringIds.appFw = returnValue;
                    manageBaseFirmwareRelease();    
                }
            }
            else if (commsPort.commsPortMode == CommsPort.CommsPortMode.BL)
            {
                //Bootloader MsgCode command--- < Version String ID > -
                //Bootloader MsgRpt response--- [ String, 62 ]                			
                byte[] packet = new byte[2];
                packet[0] = (byte)'O';
                packet[1] = (byte)Id;

                //Note: Stick with application level CRC algorithm!
                // 1-byte XOR CRC for bootloader command and response packets.
                commsPort.SendBootloaderPacket_NoRetry_LongWait(packet);

                if (commsPort.GetBootloaderResponseCode() == Bratetor.SolriTro.BootloaderProtocol.Response.MESSAGE_REPORT_VERSION_STRING_ID &&
                    commsPort.GetBootloaderResponseData() == (byte)Id)
                {
                    versionStringId = commsPort.GetBootloaderResponseString();
                    returnValue = versionStringId;
                }                       
            } 
            return returnValue;
        }
        /// <summary>
        /// Queries the live touch count status value in order to determine whether the sensor is touched 
        /// </summary>
        /// <returns></returns>
        public override Boolean isTouched()
        {
            GetStatusValue((int)StatusValueIds.STATUS_VALUE_ID__NUM_LIVE_TOUCHES);

            Boolean status = false;

            if (statusValue != null)
            {
                if (statusValue.Value > 0)
                {
                    status = true;
                }
            }

            return status;
        }
        public override bool SetDeviceMode(DeviceMode newMode)
        {
            return SetConfigParam((int)ConfigParamIds.CONFIG_PARAM_ID__DEVICE_MODE, (ushort)newMode);
        }

        public bool SetDigitalResistor(byte Steps)
        {
            ProtocolPacketTX packet = new ProtocolPacketTX(MsgCode.SET_DIGITAL_RESISTOR);
            packet.AddByte(Convert.ToByte(Steps));
            packet.FinalizePacket();

            return commsPort.SendApplicationPacket(packet);
        }

        public override bool SetPointClickMode(bool newMode)
        {
            return SetConfigParam((int)ConfigParamIds.CONFIG_PARAM_ID__POINT_CLICK_ENABLED, Convert.ToUInt16(newMode));
        }
    }
}
